/*
 * Shows a proverb panel made of an Image and two Text children, fading all three by alpha. Awake
 * finds the parts and makes each one transparent and disabled. Start puts English strings into
 * both texts on any system language except Russian. Show starts two coroutines that each wait 0.5
 * s and fade their part in over 0.5 s. Hide starts two that fade out over 0.5 s and then disable
 * the components.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Proverb : MonoBehaviour {

	private Image m_image;
	private Text m_text;
	private Text m_text2;

	/// <summary>
	/// Set in the Inspector; shown as the main text whenever the system language is not Russian.
	/// </summary>
	public string m_eng_text;
	private string m_eng_text2 = "Japanese proverb.";
	// Use this for initialization
	void Awake () {
		m_image = GetComponent<Image>();
		m_text = transform.Find("Text").GetComponent<Text>();
		m_text2 = transform.Find("Text2").GetComponent<Text>();

		HideImage();
		HideText();
	}

	void Start(){
		// For Russian, both texts keep whatever they already held on Awake.
		if (Application.systemLanguage != SystemLanguage.Russian) {
			m_text.text = m_eng_text;
			m_text2.text = m_eng_text2;
		}

	}


	//hard code 
	private void HideImage(){
		Color tempColor = m_image.color;
		tempColor.a = 0.0f;
		m_image.color = tempColor;
		m_image.enabled = false;
	}

	//hard code
	private void HideText(){
		Color tempColor = m_text.color;
		tempColor.a = 0.0f;
		m_text.color = tempColor;
		m_text2.color = tempColor;
		m_text.enabled = false;
		m_text2.enabled = false;
	}

	public void Show(){
		StartCoroutine (ShowImagev2 ());
		StartCoroutine (ShowTextv2 ());
	}

	public void Hide(){
		StartCoroutine (HideImagev2());
		StartCoroutine (HideTextv2 ());
	}
		
	IEnumerator HideImagev2(){
		Color tempColorFrom = m_image.color;
		// The fade always starts from alpha 1, whatever the current alpha is, so a Hide during a
		// fade-in snaps the image to full opacity first.
		tempColorFrom.a = 1f;
		Color tempColorTo = m_image.color;
		tempColorTo.a = 0f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}

		m_image.enabled = false;
	}

	IEnumerator ShowImagev2(){
		yield return new WaitForSeconds (0.5f);

		// The image is switched on while its alpha is still 0 from HideImage or a finished
		// fade-out, so it appears gradually instead of popping in.
		m_image.enabled = true;
		Color tempColorFrom = m_image.color;
		tempColorFrom.a = 0f;
		Color tempColorTo = m_image.color;
		tempColorTo.a = 1f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	IEnumerator HideTextv2(){
		Color tempColorFrom = m_text.color;
		tempColorFrom.a = 1f;
		Color tempColorTo = m_text.color;
		tempColorTo.a = 0f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_text.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			// The second text mirrors the first text's color, so both fade as one.
			m_text2.color = m_text.color;
			yield return null;
		}

		m_text.enabled = false;
		m_text2.enabled = false;
	}

	IEnumerator ShowTextv2(){
		yield return new WaitForSeconds (0.5f);

		m_text.enabled = true;
		m_text2.enabled = true;
		Color tempColorFrom = m_text.color;
		tempColorFrom.a = 0f;
		Color tempColorTo = m_text.color;
		tempColorTo.a = 1f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_text.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			m_text2.color = m_text.color;
			yield return null;
		}
	}
	
	

}
