/*
 * Main menu controller that switches between story and endless mode through Animator states and
 * loads the chosen scene. load_level_5 and the PanelStoryMode OnLoadLevel event store a scene name
 * and play "hide"; load_level then loads that stored name. Music follows the saved MUSIC_ON flag
 * and the "MusicOn" message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour {
	private string m_scene;
	private Animator m_animator;
	private Button m_button_story_mode;
	private Button m_button_endless_mode;
	private PanelStoryMode m_panel_story_mode;
	private AudioSource m_music;

	private void Awake() {
		m_button_endless_mode = transform.Find("Canvas/ButtonLoadEndLessMode").GetComponent<Button>();
		m_button_story_mode = transform.Find("Canvas/ButtonLoadStoryMode").GetComponent<Button>();
		m_panel_story_mode = transform.Find("Canvas/PanelStoryMode").GetComponent<PanelStoryMode>();
		m_music = transform.Find("music").GetComponent<AudioSource>();
		// Music is stopped only when a flag was saved and is 0 or less; with no saved flag it is
		// left as is.
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MUSIC_ON) && SaveLoadManager.GetInt(SaveLoadManager.Type.MUSIC_ON) <= 0) {
			m_music.Stop();
		}
	}

	private void OnEnable() {
		PanelStoryMode.OnLoadLevel += load_story_akt;
		Messenger<bool>.AddListener("MusicOn", MusicOn);
	}

	private void OnDisable() {
		PanelStoryMode.OnLoadLevel -= load_story_akt;
		Messenger<bool>.RemoveListener("MusicOn", MusicOn);
	}

	private void MusicOn(bool value) {
		if (value) {
			m_music.Play();
		} else {
			m_music.Stop();
		}
	}

	private void Start() {
		m_animator = GetComponent<Animator>();
		// Gives each hide_button_story behaviour on this Animator a reference back here, so
		// entering its state can hide the story buttons.
		hide_button_story[] t = m_animator.GetBehaviours<hide_button_story>();
		for (int i = 0; i < t.Length; ++i) {
			t[i].Script = this;
		}
	}

	public void load_level_5() {
		m_scene = "level_5";
		m_animator.Play("hide");
	}

	public void load_story() {
		m_animator.Play("select_story_mode");
		// Both mode buttons stay disabled until back_to_select_mode re-enables them.
		m_button_endless_mode.interactable = false;
		m_button_story_mode.interactable = false;
		m_panel_story_mode.show_button();
	}

	private void load_story_akt(string name) {
		m_scene = name;
		m_animator.Play("hide");
	}

	public void hide_button_story() {
		m_panel_story_mode.hide_button();
	}

	/// <summary>
	/// Loads whatever m_scene the last load_level_5 or load_story_akt call stored.
	/// </summary>
	public void load_level() {
		SceneManager.LoadScene(m_scene);
	}

	public void back_to_select_mode() {
		m_button_endless_mode.interactable = true;
		m_button_story_mode.interactable = true;
		m_animator.SetTrigger("to_menu");
	}

	public void ShowEndleesMode() {
		m_animator.Play("select_endless_mode");
		m_button_endless_mode.interactable = false;
		m_button_story_mode.interactable = false;
	}

	public void exit_game() {
		SceneManager.LoadScene("credits");
	}

	public void load_settings() {
		SceneManager.LoadScene("settings");
	}
}
