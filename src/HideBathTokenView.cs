using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled pop-up behind "TokenShow": lights number_token bath tokens and shows a text, stays for 6 s,
/// then fades out over 1.3 s and returns itself to the pool, as RollFruitHide does.
/// </summary>
public class HideBathTokenView : MonoBehaviour {
	BathTokenManager m_token_manager;
	Text m_text;
	int m_number_token;

	void Awake () {
		m_token_manager = GetComponentInChildren<BathTokenManager> ();
		m_text = transform.Find ("Text").GetComponent<Text> ();
	}

	public void init(int number_token, string text) {
		m_number_token = number_token;
		m_text.text = text;
		set_alpha (1f);
		StopAllCoroutines ();
		StartCoroutine (HideToken());
	}

	IEnumerator HideToken() {
		// One frame first, so that the tokens' own Start, which clears them, has run.
		yield return null;
		m_token_manager.set_token (m_number_token);
		yield return new WaitForSeconds (6f);

		float ElapsedTime = 0f;
		float TotalTime = 1.3f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			set_alpha (Mathf.Lerp (1f, 0f, (ElapsedTime / TotalTime)));
			yield return null;
		}
		SimplePool.Despawn (this.gameObject);
	}

	void set_alpha(float alpha) {
		foreach (Graphic t_graphic in GetComponentsInChildren<Graphic> ()) {
			Color c = t_graphic.color;
			c.a = alpha;
			t_graphic.color = c;
		}
	}
}
