/*
 * Controls the alpha and visibility of a child sprite named Curtain, which Awake makes fully
 * opaque. Show switches the renderer off at once. Hide switches it on at alpha 0 and fades it to
 * opaque over 0.5 s. StartShow waits 0.5 s, fades the alpha from 1 to 0.8 over 1 s, then from 0.8
 * to 0 over 1 s, and switches the renderer off. The IsHideCurtain message calls Hide for true and
 * Show for false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameScene1 : MonoBehaviour {

	private SpriteRenderer m_curtain;
	// Use this for initialization
	void Awake () {
		m_curtain = transform.Find ("Curtain").GetComponent<SpriteRenderer> ();
		Color tempColor = m_curtain.color;
		tempColor.a = 1.0f;
		m_curtain.color = tempColor;
	}

	void Start(){

	}

	void OnEnable(){
		Messenger<bool>.AddListener ("IsHideCurtain", IsHideCurtain);
	}

	void OnDisable(){
		Messenger<bool>.RemoveListener ("IsHideCurtain", IsHideCurtain);
	}

	public void IsHideCurtain(bool value){
		if (value == true) 
			Hide ();
		else
			Show ();
	}

	public void StartShow(){
		StartCoroutine (ShowImage ());
	}

	//hard code
	public void Show(){
		m_curtain.enabled = false;
	}
	//hard code
	public void Hide(){
		m_curtain.enabled = true;

		Color tempColor = m_curtain.color;
		tempColor.a = 0.0f;
		m_curtain.color = tempColor;

		StartCoroutine (HideImagev2());
	}

	IEnumerator HideImagev2(){
		Color tempColorFrom = m_curtain.color;
		tempColorFrom.a = 0f;
		Color tempColorTo = m_curtain.color;
		tempColorTo.a = 1f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_curtain.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	IEnumerator ShowImage(){
		
		yield return new WaitForSeconds (0.5f);

		Color tempColorFrom = m_curtain.color;
		tempColorFrom.a = 1.0f;
		Color tempColorTo = m_curtain.color;
		tempColorTo.a = 0.8f;
		float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_curtain.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}

		// The second fade starts at the 0.8 the first one reached, so the alpha runs 1, 0.8, 0
		// without a jump.
		tempColorFrom.a = tempColorTo.a;
		tempColorTo.a = 0.0f;
		ElapsedTime = 0.0f;
		TotalTime = 1.0f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_curtain.color = Color.Lerp (tempColorFrom, tempColorTo, (ElapsedTime / TotalTime));
			yield return null;
		}

		m_curtain.enabled = false;
	}
}
