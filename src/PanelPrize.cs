/*
 * Shows a prize panel two seconds after the scene starts. The panel and a play button slide to
 * fixed local targets (0,50,0) and (0,-180,0) while a dimming image fades to half alpha. Pressing
 * play slides both back to their recorded positions and fades out, all over one unscaled second.
 * It then deactivates the three objects and broadcasts "StartNewGame", which the game-over panel,
 * PrizeManager and SpawnerFruit listen for.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelPrize : MonoBehaviour {
	Transform m_panel;
	Image m_fade_image;
	Button m_button_play;
	Vector3 m_first_position_panel;
	Vector3 m_first_position_button;

	void Awake () {
		m_panel = transform.Find ("Panel");
		// Recorded before any animation, so panel_off can return the panel and button to exactly
		// these spots.
		m_first_position_panel = m_panel.transform.localPosition;
		m_fade_image = transform.Find ("FadeImage").GetComponent<Image> ();
		m_button_play = transform.Find ("ButtonPlay").GetComponent<Button> ();
		m_first_position_button = m_button_play.transform.localPosition;
		m_button_play.onClick.AddListener (() => { StartCoroutine("panel_off");});
	}

	void Start () {
		StartCoroutine ("panel_on");
	}

	IEnumerator panel_on() {
		// This delay uses scaled time, while the slide loops below use unscaled time.
		yield return new WaitForSeconds (2f);
		float ElapsedTime = 0f;
		float TotalTime = 1f;
		
		Vector3 move_pos = new Vector3 (0f, 50f, 0f);
		Vector3 move_pos_bt = new Vector3 (0f, -180f, 0f);
		
		m_panel.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);
		m_button_play.gameObject.SetActive (true);
		
		Color c = m_fade_image.color;
		c.a = 0f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			m_panel.transform.localPosition = Vector3.Lerp (m_first_position_panel, move_pos, (ElapsedTime / TotalTime));
			m_button_play.transform.localPosition = Vector3.Lerp (m_first_position_button, move_pos_bt, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0f, 0.5f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
	}

	IEnumerator panel_off() {
		float ElapsedTime = 0f;
		float TotalTime = 1f;
		
		// panel_off starts from the fixed targets panel_on reached, not from the objects' current
		// positions.
		Vector3 begin_pos = new Vector3 (0f, 50f, 0f);
		Vector3 begin_pos_bt = new Vector3 (0f, -180f, 0f);

		m_panel.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);
		
		Color c = m_fade_image.color;
		c.a = 0.5f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			m_panel.transform.localPosition = Vector3.Lerp (begin_pos, m_first_position_panel, (ElapsedTime / TotalTime));
			m_button_play.transform.localPosition = Vector3.Lerp (begin_pos_bt, m_first_position_button, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0.5f, 0f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
		m_panel.gameObject.SetActive (false);
		m_fade_image.gameObject.SetActive (false);
		m_button_play.gameObject.SetActive (false);

		// Sent only after everything is hidden; on it, SpawnerFruit resets its score and starts
		// spawning, and PrizeManager resets its prize ladder.
		Messenger.Broadcast ("StartNewGame");
	}
}
