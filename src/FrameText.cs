/*
 * Fades a UI Text in and out by animating only the alpha of its color. Awake makes the text
 * transparent. Show, or a TutorActivate message when m_is_tutor is set, waits 0.5 s, fades the
 * text in over 0.5 s, holds it for 5 s and then calls Hide. Hide fades it out over 0.5 s and
 * disables the Text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrameText : MonoBehaviour {
	private Text m_text;

	/// <summary>
	/// When false, TutorActivate is ignored and the text appears only through a direct Show call.
	/// </summary>
	public bool m_is_tutor = true;
	// Use this for initialization
	void Awake () {
		m_text = transform.GetComponent<Text>();
		HideText();
	}

	void OnEnable(){
		Messenger.AddListener ("TutorActivate", TutorActivate);
	}

	void OnDisable(){
		Messenger.RemoveListener ("TutorActivate", TutorActivate);
	}

	private void TutorActivate(){
		if (m_is_tutor) {
			Show ();		
		}
	}


	//hard code
	private void HideText(){
		Color tempColor = m_text.color;
		tempColor.a = 0.0f;
		m_text.color = tempColor;
	}


	public void Show(){
		StartCoroutine (ShowTextv2 ());
	}

	public void Hide(){
		StartCoroutine (HideTextv2 ());
	}
		
	IEnumerator HideTextv2(){
		Color tempColorFrom = m_text.color;
		tempColorFrom.a = 1f;
		Color tempColorTo = m_text.color;
		tempColorTo.a = 0f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		// ElapsedTime can pass TotalTime on the last frame; Color.Lerp clamps the ratio at 1, so
		// the alpha ends at exactly 0.
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_text.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}
		m_text.enabled = false;
	}

	IEnumerator ShowTextv2(){
		yield return new WaitForSeconds (0.5f);
		Color tempColorFrom = m_text.color;
		tempColorFrom.a = 0f;
		Color tempColorTo = m_text.color;
		tempColorTo.a = 1f;
		m_text.enabled = true;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_text.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}

		yield return new WaitForSeconds (5.0f);
		Hide ();
	}
	
}
