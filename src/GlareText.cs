/*
 * Sweeps a glare image from its starting local position to the mirror position across x, once per
 * second-long pass. Before each pass it waits a random time between m_interval_min and
 * m_interval_max seconds, and it repeats forever. Enabling the object restarts the cycle from the
 * start position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
 
public class GlareText : MonoBehaviour {
	private Image m_image_glare;

	public float m_interval_min = 3f;
    public float m_interval_max = 7f;

	Vector3	m_start_position = new Vector3();
	Vector3	m_stop_position = new Vector3();

	void Awake()
	{
		m_image_glare = transform.GetComponent<Image>();

		m_start_position = m_image_glare.transform.localPosition;
		// Flips x, so -200 becomes 200. This two-argument constructor sets z to 0.
		m_stop_position = new Vector3(m_start_position.x * -1, m_start_position.y);
	}

    void Start()
	{
		long timer = System.DateTime.UtcNow.Ticks;
		int seed = (int)timer;
		Random.InitState (seed);
	}


	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine("GlareMove");
		// Setting the position right after starting is fine, because the coroutine's first step is
		// only a wait.
		m_image_glare.transform.localPosition = m_start_position;
	}
 
	IEnumerator GlareMove()
	{
		yield return new WaitForSeconds( Random.Range(m_interval_min, m_interval_max));

        float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_image_glare.transform.localPosition = Vector3.Lerp(m_start_position, m_stop_position, (ElapsedTime / TotalTime));
            yield return null;
        }
        // Between passes the glare stays at the stop position until the next lerp snaps it back to
        // the start.
        StartCoroutine("GlareMove");
    }
}
