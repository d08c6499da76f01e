/*
 * Drives the game-over panel from the "is_death_player" message. A true value may first run an
 * advertising countdown and show an ad. After a further wait it slides the background panel to the
 * local origin and fades a dimming image to half alpha over one unscaled second. It then reveals
 * score, best score and death count from the root's StatsGame, and shows the button panel. A false
 * value reverses the slide and fade and resets the text, except the first false, which is ignored.
 * Every notice stops any running coroutine first, so Show and Hide never run together.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelGameOverFruit : MonoBehaviour {
	/// <summary>
	/// Cleared by the first false death notice, which is then ignored; every later false notice
	/// starts Hide.
	/// </summary>
	bool is_new_game = true;
	StatsGame m_stats_game;

	Transform m_panel_gameover_bg;
	/// <summary>
	/// Resting position captured in Awake; Show lerps from it to the origin, and Hide lerps back to
	/// it.
	/// </summary>
	Vector3 m_first_position_panel_gameover_bg;

	Text m_text_score;
	Text m_text_max_score;
	Text m_text_death;

	Image m_fade_image;

	GameObject m_text_new_record;
	ButtonPanel m_button_panel;
	string m_scene_name;

	Text m_text_advertising_message;
	FrameText m_frame_advertising;
	string m_advertising;

	void Awake () {
		m_stats_game = transform.root.GetComponent<StatsGame> ();

		m_panel_gameover_bg = transform.Find ("PanelGameOverBg");
		m_first_position_panel_gameover_bg = m_panel_gameover_bg.localPosition;

		m_text_score = transform.Find ("PanelGameOverBg/TextScore").GetComponent<Text>();
		m_text_max_score = transform.Find ("PanelGameOverBg/TextMaxScore").GetComponent<Text>();
		m_text_death = transform.Find ("PanelGameOverBg/TextDeath").GetComponent<Text>();
		m_fade_image = transform.Find ("FadeImage").GetComponent<Image> ();
		m_text_new_record = transform.Find ("PanelGameOverBg/TextNewRecord").gameObject;
		m_button_panel = transform.Find ("PanelButton").GetComponent<ButtonPanel>();
		m_scene_name = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
		m_text_advertising_message = transform.root.Find ("Canvas/AdvertisingMessage").GetComponent<Text>();
		m_frame_advertising = m_text_advertising_message.transform.GetComponent<FrameText>();
	}
	
	void Start () {
		// Captured in Start, after Awake has found the text, so each countdown appends " 3", " 2",
		// " 1" to the original message rather than to a previous countdown's text.
		m_advertising = m_text_advertising_message.text;
	}

	void OnEnable() {
		Messenger<bool>.AddListener("is_death_player", PlayerIsDeath);
		Messenger.AddListener ("StartNewGame", StartNewGame);
		// Text goes back to "-" each time the panel is enabled, so stale numbers never show before
		// UpdateTotal fills them.
		clear_text ();
	}

	void OnDisable() {
		Messenger<bool>.RemoveListener("is_death_player", PlayerIsDeath);
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
	}

	void StartNewGame() {
	}

	void PlayerIsDeath(bool value) {
		// This also stops UpdateTotal, so a new notice never leaves half-revealed totals being
		// written during Hide.
		StopAllCoroutines ();

		if (value) {
			StartCoroutine ("Show");
		} else {
			if (is_new_game) {
				is_new_game = false;
				return;
			}
			StartCoroutine ("Hide");
		}
	}

	void clear_text() {
		m_text_score.text = "-";
		m_text_max_score.text = "-";
		m_text_death.text = "-";
	}

	/// <summary>
	/// Values appear 0.5 s apart; these waits use scaled time, unlike the slide loops.
	/// </summary>
	IEnumerator UpdateTotal() {
		yield return new WaitForSeconds (0.5f);
		if (m_stats_game.IS_NEW_RECORD) {
			m_text_new_record.SetActive (true);
		}
		m_text_score.text = m_stats_game.SCORE.ToString();
		yield return new WaitForSeconds (0.5f);
		m_text_max_score.text = m_stats_game.MAX_SCORE.ToString();
		yield return new WaitForSeconds (0.5f);
		m_text_death.text = m_stats_game.MAX_DEATH.ToString();
	}

	IEnumerator Show() {
		// With an ad pending, the countdown shows "3" for 1.5 s, "2" for 1 s and "1" for 1 s with
		// the frame hidden, then shows the ad. That is 3.5 s before the 3 s wait below.
		if (Singleton<Appodeal_manager>.Instance.CheckInterstitialOrSkippableVideo ()) {
			m_text_advertising_message.text = m_advertising + " 3";
			m_frame_advertising.Show ();
			yield return new WaitForSeconds (1.5f);
			m_text_advertising_message.text = m_advertising + " 2";
			yield return new WaitForSeconds (1f);
			m_text_advertising_message.text = m_advertising + " 1";
			m_frame_advertising.Hide ();
			yield return new WaitForSeconds (1f);
			Singleton<Appodeal_manager>.Instance.tryShowInterstitialOrSkippableVideo ();
		}
		yield return new WaitForSeconds (3f);

		float ElapsedTime = 0f;
		float TotalTime = 1f;

		Vector3 move_pos = new Vector3 (0f, 0f, 0f);

		m_panel_gameover_bg.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);

		Color c = m_fade_image.color;
		c.a = 0f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			// A ratio above 1 on the last frame is clamped by Lerp, so the panel ends exactly at
			// the origin and the alpha at 0.5.
			m_panel_gameover_bg.transform.localPosition = Vector3.Lerp (m_first_position_panel_gameover_bg, move_pos, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0f, 0.5f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
		// Started by name so that StopAllCoroutines in PlayerIsDeath can also stop it.
		StartCoroutine ("UpdateTotal");
		m_button_panel.Show ();
	}

	IEnumerator Hide() {
		float ElapsedTime = 0f;
		float TotalTime = 1f;

		Vector3 begin_pos = new Vector3 (0f, 0f, 0f);

		m_panel_gameover_bg.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);

		// Hide always starts from the origin at alpha 0.5, wherever an interrupted Show left
		// things.
		Color c = m_fade_image.color;
		c.a = 0.5f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			m_panel_gameover_bg.transform.localPosition = Vector3.Lerp (begin_pos, m_first_position_panel_gameover_bg, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0.5f, 0f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
		// Resetting text, deactivating both objects and hiding the record label leaves the next
		// Show a clean start.
		clear_text ();
		m_panel_gameover_bg.gameObject.SetActive (false);
		m_fade_image.gameObject.SetActive (false);
		m_text_new_record.SetActive (false);
	}

}
