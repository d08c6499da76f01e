/*
 * Loops a fade on a UI Text. After 0.2 seconds the text becomes fully opaque and stays so for 1.5
 * seconds, then fades out over about 1 second. The coroutine then starts itself again, which
 * repeats the cycle roughly every 2.7 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextDemo : MonoBehaviour
{
	Text m_text_demo;
	// Use this for initialization
	void Awake () 
	{
		m_text_demo = GetComponent<Text> ();
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("flicker");
	}
	IEnumerator flicker()
	{
		yield return new WaitForSeconds (0.2f);
		float ElapsedTime = 0;
		float TotalTime = 1f;
		Color color = new Color();
		color = m_text_demo.color;
		color.a = 1;
		m_text_demo.color = color;
		yield return new WaitForSeconds (1.5f);
		Color c_1 = m_text_demo.color;
		c_1.a = 1f;
		Color c_2 = m_text_demo.color;
		c_2.a = 0;
		while(ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_text_demo.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
			yield return null;
		}
		// Each cycle starts a fresh coroutine by name rather than looping in place.
		StartCoroutine ("flicker");
	}
}
