/*
 * Scrolls a smoke image leftward at m_speed units per second and snaps it back to its start
 * position once its right half-width edge passes x = 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Smoke : MonoBehaviour {
	public float m_speed = 30.0f;
	private Vector3 m_start_position;
	private float m_width_smoke;
	private bool is_visible = true;
	// Use this for initialization
	void Start() {
		m_start_position = transform.position;
		m_width_smoke = GetComponent<Image>().rectTransform.sizeDelta.x;
	}

	// Update is called once per frame
	void Update() {
		transform.position -= transform.right * m_speed * Time.deltaTime;
		if (transform.position.x + (m_width_smoke / 2) < 0) {
			transform.position = m_start_position;
		}
	}
}
