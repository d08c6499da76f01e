/*
 * Fades an Image's alpha between 0 and AlphaFade over one second and can run a callback when the
 * fade ends. Awake hides the image, and Black shows it at once at full opacity. Each SetFade call
 * stops any running fade and replaces the callback, so an interrupted fade never calls its
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {
    private Image m_image;
    private CallBack m_callback;
    private float m_alpha_fade = 1f;

    public float AlphaFade {
        get { return m_alpha_fade; }
        // Clamps the value to the range 0 to 1, so 1.4 becomes 1 and -0.2 becomes 0.
        set { m_alpha_fade = (value > 1f) ? 1f : ((value < 0f) ? 0f : value); }
    }

    void Awake () {
 		m_image = GetComponent<Image>();
		m_image.enabled = false;
    }

    public void Black() {
        m_image.enabled = true;
        Color c = m_image.color;
        c.a = 1;
        m_image.color = c;
    }

	public void SetFade(bool value)
	{
        // Clearing the callback stops one left by the other overload from firing after this fade.
        m_callback = null;
		StopAllCoroutines();
		if (value)
		{
			StartCoroutine("ShowImage");
		}
		else
		{
			StartCoroutine("HideImage");
		}
	}

	public void SetFade(bool value, CallBack c)
	{
        m_callback = c;
		StopAllCoroutines();
		if (value)
		{
			StartCoroutine("ShowImage");
		}
		else
		{
			StartCoroutine("HideImage");
		}
	}

	private IEnumerator ShowImage()
	{
		m_image.enabled = true;
 
		// The fade always starts from alpha 0, not from the current alpha, so a partly visible
		// image first jumps to transparent.
		Color StartColor = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.0f);
		Color EndColor = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_alpha_fade);
 
		float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(StartColor, EndColor, (ElapsedTime / TotalTime));
			yield return null;
		}
        if (m_callback != null) m_callback();
	}
 
	private IEnumerator HideImage()
	{
		m_image.enabled = true;
 
		Color StartColor = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_alpha_fade);
		Color EndColor	 = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.0f);
 
		float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(StartColor, EndColor, (ElapsedTime / TotalTime));
			yield return null;
		}
        // Once the image is fully transparent it is disabled, so it stops drawing.
        m_image.enabled = false;
        if (m_callback != null) m_callback();
	}

    public delegate void CallBack();
}
