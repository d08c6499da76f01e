/*
 * Shows a text label on a roll image at full opacity. After six seconds it fades both to
 * transparent over 1.3 s, then returns the object to the pool. Calling init again restarts the
 * timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RollFruitHide : MonoBehaviour {
	Image m_image_roll;
	Text m_text;

	void Awake () {
		m_image_roll = transform.Find ("Roll").GetComponent<Image> ();
		m_text = transform.Find ("Text").GetComponent<Text> ();
	}

	public void init(string text) {
		m_text.text = text;
		m_image_roll.color = set_aplha_color (m_image_roll.color, 1f);
		m_text.color = set_aplha_color (m_text.color, 1f);
		// A reused pooled instance may still be fading, so the old coroutine is stopped before the
		// new one starts.
		StopAllCoroutines ();
		StartCoroutine (HideToken());
	}

	IEnumerator HideToken() {
		yield return new WaitForSeconds (6f);
		
		float a = 1f;
		float b = 0f;
		float ElapsedTime = 0f;
		float TotalTime = 1.3f;
		
		while (ElapsedTime < TotalTime) {
			// Scaled time, so the fade halts while time scale is zero; Lerp clamps the last step
			// to exactly 0.
			ElapsedTime += Time.deltaTime;
			float lerp = Mathf.Lerp (a, b, (ElapsedTime / TotalTime));
			
			m_image_roll.color = set_aplha_color (m_image_roll.color, lerp);
			m_text.color = set_aplha_color (m_text.color, lerp);
			yield return null;
		}
		destroy_object();
	}

	void destroy_object() {
		SimplePool.Despawn (this.gameObject);
	}

	Color set_aplha_color(Color c, float alpha) {
		c.a = alpha;
		return c;
	}
}
