using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A fading button that invokes a callback set at runtime.
/// </summary>
public class ButtonActive : MonoBehaviour {
	public delegate void CallBack();

	private CallBack m_callback;
	private Button m_button;
	private Image m_image;
	private float m_alpha_fade = 1.0f;
	private bool m_button_interactable = true;

	public float AlphaFade {
		get { return m_alpha_fade; }

		// The fade target alpha is kept within 0..1.
		set {
			if (value > 1.0f) {
				value = 1.0f;
			}
			if (value < 0.0f) {
				value = 0.0f;
			}
			m_alpha_fade = value;
		}
	}

	private void Awake() {
		m_button = GetComponent<Button>();
		m_image = GetComponent<Image>();
		// It starts hidden and unclickable until Show is called.
		m_image.enabled = false;
		m_button.interactable = false;
		m_button.onClick.AddListener(() => {
			if (m_callback != null) {
				m_callback();
			}
		});
	}

	public void set_interactable(bool value) {
		m_button_interactable = value;
	}

	public void set_button_on(bool value) {
		m_button.interactable = value;
	}

	public void SetCallback(CallBack callback) {
		m_callback = callback;
	}

	public void Show() {
		StopAllCoroutines();
		StartCoroutine(ShowImage());
	}

	public void Hide() {
		StopAllCoroutines();
		StartCoroutine(HideImage());
	}

	IEnumerator ShowImage() {
		Color ClrFrom = new Color();
		Color ClrTo = new Color();


		m_image.enabled = true;
		// Clicks are enabled only if set_interactable has not turned them off.
		if (m_button_interactable) {
			m_button.interactable = true;
		}
		
		ClrFrom = m_image.color;
		ClrFrom.a = 0f;
		ClrTo = m_image.color;
		// The fade targets m_alpha_fade rather than full opacity, so 0.5 ends half transparent.
		ClrTo.a = m_alpha_fade;
		//Time when the transition started.
		float ElapsedTime = 0f;
		//How long it will take to complete the transition.
		float TotalTime = 1f;
		//Loop while ElapsedTime is less than Total Time.
		while (ElapsedTime < TotalTime) {
			//Update time at the same speed as the rest of the game.
			ElapsedTime += Time.deltaTime;
			//Slowly change the color.
			m_image.color = Color.Lerp(ClrFrom, ClrTo, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	IEnumerator HideImage() {
		Color ClrFrom = new Color();
		Color ClrTo = new Color();


		m_image.enabled = true;
		// Clicks are disabled at the start of the fade, not at its end.
		m_button.interactable = false;

		ClrFrom = m_image.color;
		ClrFrom.a = m_alpha_fade;
		ClrTo = m_image.color;
		ClrTo.a = 0f;
		//Time when the transition started.
		float ElapsedTime = 0f;
		//How long it will take to complete the transition.
		float TotalTime = 1f;
		//Loop while ElapsedTime is less than Total Time.
		while (ElapsedTime < TotalTime) {
			//Update time at the same speed as the rest of the game.
			ElapsedTime += Time.deltaTime;
			//Slowly change the color.
			m_image.color = Color.Lerp(ClrFrom, ClrTo, (ElapsedTime / TotalTime));
			yield return null;
		}

		// The image is disabled once it is transparent.
		m_image.enabled = false;
	}
}
