/*
 * Story act buttons that fade in and out together, with act N+1 usable only once the saved
 * LEVEL_COMPLETE count reaches N. A click hides the buttons and raises the static OnLoadLevel
 * event with the act's scene name, which menu handles. Show and hide each cancel any running fade
 * before starting their own, so the latest call wins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelStoryMode : MonoBehaviour {
	private Button m_bt_akt1;
	private Button m_bt_akt2;
	private Button m_bt_akt3;
	private Button m_bt_akt4;
	private Button m_bt_akt5;
	/// <summary>
	/// Stays 0 when nothing is saved, leaving only act 1 usable.
	/// </summary>
	private int m_level_complete;

	public delegate void LoadAkt(string akt_name);
	public static event LoadAkt OnLoadLevel;

	private void Awake() {
		m_bt_akt1 = transform.Find("BtAkt1").GetComponent<Button>();
		m_bt_akt2 = transform.Find("BtAkt2").GetComponent<Button>();
		m_bt_akt3 = transform.Find("BtAkt3").GetComponent<Button>();
		m_bt_akt4 = transform.Find("BtAkt4").GetComponent<Button>();
		m_bt_akt5 = transform.Find("BtAkt5").GetComponent<Button>();

		if (SaveLoadManager.HasKey(SaveLoadManager.Type.LEVEL_COMPLETE)) {
			m_level_complete = SaveLoadManager.GetInt(SaveLoadManager.Type.LEVEL_COMPLETE);
		}

		m_bt_akt1.onClick.AddListener(load_akt1);
		m_bt_akt2.onClick.AddListener(load_akt2);
		m_bt_akt3.onClick.AddListener(load_akt3);
		m_bt_akt4.onClick.AddListener(load_akt4);
		m_bt_akt5.onClick.AddListener(load_akt5);

		// Images start hidden so nothing shows until show_button runs.
		set_buttons_image_enabled(false);
	}

	private void load_akt1() {
		on_load_akt("StoryAkt1");
	}

	private void load_akt2() {
		on_load_akt("StoryAkt2");
	}

	private void load_akt3() {
		on_load_akt("StoryAkt3");
	}

	private void load_akt4() {
		on_load_akt("StoryAkt4");
	}

	private void load_akt5() {
		on_load_akt("StoryAkt5");
	}

	private void on_load_akt(string name) {
		hide_button();
		// With no subscriber the click only hides the buttons.
		if(OnLoadLevel != null) {
			OnLoadLevel(name);
		}
	}

	public void show_button() {
		StopAllCoroutines();
		StartCoroutine(ShowButtons());
	}

	public void hide_button() {
		StopAllCoroutines();
		StartCoroutine(HideButtons());
	}

	IEnumerator ShowButtons() {
		// Delays the fade-in by a tenth of a second; interaction is enabled only after that delay.
		yield return new WaitForSeconds(0.1f);
		Color ClrFrom = new Color();
		Color ClrTo = new Color();

		set_buttons_interactable(true);
		set_buttons_image_enabled(true);
		ClrFrom = m_bt_akt1.image.color;
		ClrFrom.a = 0f;
		ClrTo = m_bt_akt1.image.color;
		ClrTo.a = 1f;
		// Act 1's colour drives the fade and is copied to the unlocked buttons each frame; locked
		// ones are shown with their own colour and skip the fade.
		set_color_buttons(m_bt_akt1.image.color);
		//Time when the transition started.
		float ElapsedTime = 0f;
		//How long it will take to complete the transition.
		float TotalTime = 1f;
		//Loop while ElapsedTime is less than Total Time.
		while (ElapsedTime < TotalTime) {
			//Update time at the same speed as the rest of the game.
			ElapsedTime += Time.deltaTime;
			//Slowly change the color.
			m_bt_akt1.image.color = Color.Lerp(ClrFrom, ClrTo, (ElapsedTime / TotalTime));
			// Color.Lerp clamps t, so the last frame, where ElapsedTime may pass 1, still ends at
			// full alpha; with 0.02 s frames alpha reaches 0.2 after ten frames.
			set_color_buttons(m_bt_akt1.image.color);
			yield return null;
		}
	}

	IEnumerator HideButtons() {
		Color ClrFrom = new Color();
		Color ClrTo = new Color();
		// Interaction is cut before the delay so no button can be clicked during the fade-out.
		set_buttons_interactable(false);

		yield return new WaitForSeconds(0.1f);

		ClrFrom = m_bt_akt1.image.color;
		ClrFrom.a = 1f;
		ClrTo = m_bt_akt1.image.color;
		ClrTo.a = 0f;
		set_color_buttons(m_bt_akt1.image.color);
		//Time when the transition started.
		float ElapsedTime = 0f;
		//How long it will take to complete the transition.
		float TotalTime = 1f;
		//Loop while ElapsedTime is less than Total Time.
		while (ElapsedTime < TotalTime) {
			//Update time at the same speed as the rest of the game.
			ElapsedTime += Time.deltaTime;
			//Slowly change the color.
			m_bt_akt1.image.color = Color.Lerp(ClrFrom, ClrTo, (ElapsedTime / TotalTime));
			set_color_buttons(m_bt_akt1.image.color);
			yield return null;
		}
		// Images are disabled only after alpha has reached 0.
		set_buttons_image_enabled(false);
	}

	/// <summary>
	/// Only act 1 and unlocked acts are touched; locked buttons keep whatever interactable state
	/// they already have. With LEVEL_COMPLETE at 2, acts 1 to 3 change.
	/// </summary>
	private void set_buttons_interactable(bool value) {
		m_bt_akt1.interactable = value;
		if (m_level_complete >= 1) {
			m_bt_akt2.interactable = value;
		}
		if (m_level_complete >= 2) {
			m_bt_akt3.interactable = value;
		}
		if (m_level_complete >= 3) {
			m_bt_akt4.interactable = value;
		}
		if (m_level_complete >= 4) {
			m_bt_akt5.interactable = value;
		}
	}

	/// <summary>
	/// Unlike the other helpers, this one covers all five buttons whether locked or not.
	/// </summary>
	private void set_buttons_image_enabled(bool value) {
		m_bt_akt1.image.enabled = value;
		m_bt_akt2.image.enabled = value;
		m_bt_akt3.image.enabled = value;
		m_bt_akt4.image.enabled = value;
		m_bt_akt5.image.enabled = value;
	}

	private void set_color_buttons(Color color) {
		if (m_level_complete >= 1) {
			m_bt_akt2.image.color = color;
		}
		if (m_level_complete >= 2) {
			m_bt_akt3.image.color = color;
		}
		if (m_level_complete >= 3) {
			m_bt_akt4.image.color = color;
		}
		if (m_level_complete >= 4) {
			m_bt_akt5.image.color = color;
		}
	}
}
