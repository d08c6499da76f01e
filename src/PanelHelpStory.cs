/*
 * Shows a pair of help labels for the left and right kick and fades both together. Awake finds the
 * two child Text components and swaps in Russian strings when the system language is Russian.
 * Start makes both labels transparent and disabled. Show waits 0.5 s, enables the labels and fades
 * them in over 0.5 s, holds them for 5 s and calls Hide, which fades them out over 0.5 s and
 * disables them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelHelpStory : MonoBehaviour {

	private Text m_left_kick;
	private Text m_rigth_kick;

	private bool m_is_first_game = true;

	void Awake(){
		m_left_kick = transform.Find ("TextLeftHelpt").GetComponent<Text>();
		m_rigth_kick = transform.Find ("TextRightHelp").GetComponent<Text>();

		if (Application.systemLanguage == SystemLanguage.Russian) {
			m_left_kick.text = "Левый удар";
			m_rigth_kick.text = "Правый удар";
		}
	}


	// Use this for initialization
	void Start () {
		Color tempColor = new Color ();
		tempColor = m_left_kick.color;
		tempColor.a = 0.0f;
		m_left_kick.color = tempColor;
		// The right label gets the left label's color with alpha 0, so both share one color from
		// here on.
		m_rigth_kick.color = tempColor;

		m_left_kick.enabled = false;
		m_rigth_kick.enabled = false;
	}

	public void Show(){
		StartCoroutine (ShowText ());
	}

	public void Hide(){
		StartCoroutine (HideText ());
	}
		
	IEnumerator ShowText(){
		yield return new WaitForSeconds (0.5f);
		Color tempColorFrom = m_left_kick.color;
		tempColorFrom.a = 0f;
		Color tempColorTo = m_left_kick.color;
		tempColorTo.a = 1f;
		m_left_kick.enabled = true;
		m_rigth_kick.enabled = true;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_left_kick.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			// Only the left label's color is lerped, and copying it to the right label keeps the
			// two in step each frame.
			m_rigth_kick.color = m_left_kick.color;
			yield return null;
		}
		yield return new WaitForSeconds (5.0f);
		Hide ();
	}

	IEnumerator HideText(){
		Color tempColorFrom = m_left_kick.color;
		tempColorFrom.a = 1f;
		Color tempColorTo = m_left_kick.color;
		tempColorTo.a = 0f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_left_kick.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			m_rigth_kick.color = m_left_kick.color;
			yield return null;
		}
		m_left_kick.enabled = false;
		m_rigth_kick.enabled = false;
	}
}
