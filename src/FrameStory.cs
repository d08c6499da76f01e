/*
 * Fades a story frame's Image and its child Texts in and out, and can slide the frame horizontally
 * to x = -2000. Awake sets everything to alpha 0 and disables it. Show fades the image and texts
 * to full after half a second. StartShow fades only the image, in two one-second stages. Hide
 * fades both out and then disables them. MoveToTarget eases toward the target every frame until
 * within 0.2 units.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrameStory : MonoBehaviour {

	private Image m_image;
	private Text[] m_texts;
	/// <summary>
	/// x and z are fixed at -2000 and 0; Awake replaces y with the frame's own y, so the slide is
	/// horizontal only.
	/// </summary>
	private Vector3 m_target_position = new Vector3(-2000f, 0f, 0f);

	private void Awake()
	{
		m_image = GetComponent<Image>();
		m_target_position.y = transform.position.y;
		Color color_image = m_image.color;
		color_image.a = 0f;
		m_image.color = color_image;
		m_image.enabled = false;

		// By default this finds only active Texts, including one on this object if present.
		m_texts = transform.GetComponentsInChildren<Text>();
		for (int i = 0; i < m_texts.Length; i++)
		{
			color_image = m_texts[i].color;
			color_image.a = 0f;
			m_texts[i].color = color_image;
			m_texts[i].enabled = false;
		}
	}

	private void Start()
	{
	}
		
	public void Show()
	{	
		StartCoroutine(ShowImagev2());
	}

	public void Hide()
	{
		StartCoroutine(HideImagev2());
	}

	public void StartMove()
	{	
		StartCoroutine(MoveToTarget());
	}

	public void StartShow()
	{	
		StartCoroutine(ShowImage());
	}

	IEnumerator MoveToTarget()
	{
		while(Vector3.Distance(transform.position, m_target_position) > 0.2f)
		{
			// t = 0.3 * deltaTime moves about 0.5% of the gap per 0.016 s frame, so the slide
			// slows as it nears and ends once within 0.2 units.
			transform.position = Vector3.Lerp(transform.position,  m_target_position, 0.3f * Time.deltaTime);
			yield return null;
		}
	}

	private IEnumerator ShowImage()
	{
		yield return new WaitForSeconds(0.5f);
		// Texts stay disabled on this path; only the image appears.
		m_image.enabled = true;
		Color color_start = m_image.color;
		color_start.a = 0f;
		Color color_end = m_image.color;
		// The first stage rises from alpha 0 to 0.4 over one second.
		color_end.a = 0.4f;
		float ElapsedTime = 0f;
		float TotalTime = 1f;  
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(color_start, color_end, ElapsedTime / TotalTime);
			yield return null;
		}

		// The second stage starts at 0.4, where the first ended, and rises to 1 over another
		// second.
		color_start.a = color_end.a;
		color_end.a = 1f;
		ElapsedTime = 0f;
		TotalTime = 1f;  
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(color_start, color_end, ElapsedTime / TotalTime);
			yield return null;
		}
	}

	private IEnumerator HideImagev2()
	{
		// color_image holds the alpha 1 start and color_start the alpha 0 end, so the image fades
		// from full to clear whatever its current alpha.
		Color color_image = m_image.color;
		color_image.a = 1f;
		Color color_start = m_image.color;
		color_start.a = 0f;
		Color color_text_start = new Color();
		Color color_text_end = new Color();
		// Text fade endpoints come from the first text; with no child texts, the loops below run
		// zero times and the defaults go unused.
		if (m_texts.Length > 0)
		{
			color_text_start =  m_texts[0].color;
			color_text_start.a = 1f;
			color_text_end = m_texts[0].color;
			color_text_end.a = 0f;
		}
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(color_image, color_start, ElapsedTime / TotalTime);

			for (int i = 0; i < m_texts.Length; i++)
			{
				// Only the alpha is taken from the lerped color; restoring temp_color keeps each
				// text's own RGB.
				Color temp_color = m_texts[i].color;
				m_texts[i].color = Color.Lerp(color_text_start, color_text_end, ElapsedTime / TotalTime);
				float alpha = m_texts[i].color.a;
				temp_color.a = alpha;
				m_texts[i].color = temp_color;
			}
			yield return null;
		}
		// Disabled only after the 0.5 s fade ends.
		m_image.enabled = false;

		for (int i = 0; i < m_texts.Length; i++)
		{
			m_texts[i].enabled = false;
		}
	}

	private IEnumerator ShowImagev2()
	{
		yield return new WaitForSeconds(0.5f);
		m_image.enabled = true;
		Color color_image = m_image.color;
		color_image.a = 0f;
		Color color_start = m_image.color;
		color_start.a = 1f;

		// Texts are enabled before the fade so they become visible as their alpha rises from 0.
		for (int i = 0; i < m_texts.Length; i++)
		{
			m_texts[i].enabled = true;
		}

		Color color_text_start = new Color();
		Color color_text_end = new Color();
		if (m_texts.Length > 0)
		{
			color_text_start =  m_texts[0].color;
			color_text_start.a = 0f;
			color_text_end = m_texts[0].color;
			color_text_end.a = 1f;
		}
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp(color_image, color_start, ElapsedTime / TotalTime);

			for (int i = 0; i < m_texts.Length; i++)
			{
				Color temp_color = m_texts[i].color;
				m_texts[i].color = Color.Lerp(color_text_start, color_text_end, ElapsedTime / TotalTime);
				float alpha = m_texts[i].color.a;
				temp_color.a = alpha;
				m_texts[i].color = temp_color;
			}
			yield return null;
		}
	}
}
