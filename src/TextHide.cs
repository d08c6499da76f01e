/*
 * Floats a pooled object one unit along its up axis from where it was enabled, then despawns it.
 * Each frame moves it by a 2·deltaTime share of the remaining gap, so arrival is taken as being
 * within 0.1 units.
 */
using UnityEngine;

public class TextHide : MonoBehaviour {
	private bool m_is_hide;
	private Vector3 m_begin_pos;

	private float m_distance = 1.0f;
	private float m_move_speed = 2f;
	
	void OnEnable(){
		Hide();
	}



	void OnDisable(){
	}



	// Update is called once per frame
	void Update () {
		if(m_is_hide){
			transform.position = Vector3.Lerp(transform.position,m_begin_pos,m_move_speed * Time.deltaTime);
			if(Vector3.Distance(transform.position,m_begin_pos)<0.1){
				destroy_object();
			}
		}
	}

	public void Hide(){
		m_is_hide = true;
		m_begin_pos = transform.position + transform.up * m_distance;
	}

	private void destroy_object(){
		m_is_hide = false;
		SimplePool.Despawn(this.gameObject);
	}
}
