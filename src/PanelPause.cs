/*
 * Pauses the game from a pause button. Pausing sets time scale to zero, then slides the pause
 * panel to the local origin and fades a dimming image to half alpha. Play reverses the slide and
 * only then restores time scale. Exit restores time scale and loads the menu scene. The slide
 * loops advance with unscaled time because the game clock is stopped while they run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelPause : MonoBehaviour {
	Button m_button_pause;
	
	Transform m_panel_pause_bg;
	Vector3 m_first_position_panel_pause_bg;
	
	Image m_fade_image;

	Button m_button_play;
	Button m_button_exit;

	void Awake () {
		m_button_pause = transform.Find ("ButtonPause").GetComponent<Button> ();
		m_button_pause.onClick.AddListener (() => { StartCoroutine("pause_on"); });


		m_panel_pause_bg = transform.Find ("PanelPauseBg");
		m_first_position_panel_pause_bg = m_panel_pause_bg.localPosition;
		
		m_fade_image = transform.Find ("FadeImage").GetComponent<Image> ();

		m_button_play = transform.Find ("PanelPauseBg/ButtonPlay").GetComponent<Button> ();
		m_button_play.onClick.AddListener (() => { StartCoroutine("pause_off"); });
		
		m_button_exit = transform.Find ("PanelPauseBg/ButtonExit").GetComponent<Button> ();
		m_button_exit.onClick.AddListener (() => { StartCoroutine("go_to_menu"); });
	}
	
	IEnumerator pause_on() {
		// Time stops before the animation; the loop below still advances because it reads
		// unscaledDeltaTime.
		Time.timeScale = 0f;
		float ElapsedTime = 0f;
		float TotalTime = 1f;
		
		Vector3 move_pos = new Vector3 (0f, 0f, 0f);
		
		m_panel_pause_bg.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);
		
		Color c = m_fade_image.color;
		c.a = 0f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			// Lerp clamps the final ratio above 1, so the panel lands exactly on the origin and
			// the alpha on 0.5.
			m_panel_pause_bg.transform.localPosition = Vector3.Lerp (m_first_position_panel_pause_bg, move_pos, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0f, 0.5f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
	}
	
	IEnumerator pause_off() {
		float ElapsedTime = 0f;
		float TotalTime = 1f;
		
		Vector3 begin_pos = new Vector3 (0f, 0f, 0f);
		
		m_panel_pause_bg.gameObject.SetActive (true);
		m_fade_image.gameObject.SetActive (true);
		
		// pause_off always starts from the origin at alpha 0.5, the end state of pause_on.
		Color c = m_fade_image.color;
		c.a = 0.5f;
		m_fade_image.color = c;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.unscaledDeltaTime;
			m_panel_pause_bg.transform.localPosition = Vector3.Lerp (begin_pos, m_first_position_panel_pause_bg, (ElapsedTime / TotalTime));
			c.a = Mathf.Lerp (0.5f, 0f, (ElapsedTime / TotalTime));
			m_fade_image.color = c;
			yield return null;
		}
		
		m_panel_pause_bg.gameObject.SetActive (false);
		m_fade_image.gameObject.SetActive (false);
		
		// Restored only after the panel is hidden, so gameplay stays frozen during the one-second
		// slide-out.
		Time.timeScale = 1f;
	}

	void go_to_menu() {
		// Time scale is global and survives scene loads, so it is reset first, or the menu would
		// open frozen.
		Time.timeScale = 1f;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("menu_v2");
	}
}
