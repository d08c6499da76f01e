/*
 * Flashes a red overlay each time a "RedBlink" message arrives: the image is enabled, its alpha
 * rises from 0 to 1 over 0.15 seconds, and then it is disabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedBlink : MonoBehaviour {
	
	private Image m_image_red_blink;

	void Awake()
	{
		m_image_red_blink = GetComponent<Image> ();
	}

	void OnEnable ()
	{
		Messenger.AddListener ("RedBlink", OnRedBlink);
	}

	void OnDisable ()
	{
		Messenger.RemoveListener ("RedBlink", OnRedBlink);
	}

	void OnRedBlink () 
	{
		// Each message starts its own coroutine, so blinks that overlap run side by side on the
		// same image.
		StartCoroutine (Blink ());
	}

	IEnumerator Blink()
	{
		m_image_red_blink.enabled = true;
		Color c_1 = m_image_red_blink.color;
		c_1.a = 0;
		Color c_2 = m_image_red_blink.color;
		c_2.a = 1;
		float ElapsedTime = 0;
		float TotalTime = 0.15f;
		while(ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image_red_blink.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
			yield return null;
		}
		m_image_red_blink.enabled = false;
	}
}
