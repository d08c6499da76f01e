/*
 * Drives the settings panel. Its two slide coroutines move it between StartPosition (hidden) and
 * ShowPosition (shown). Awake restores the sound and music toggles from SaveLoadManager and
 * applies the sound volume. Each later toggle change is saved at once, and either sets the sound
 * volume or broadcasts "MusicOn" to other listeners. Showing and hiding also broadcast background
 * messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelSettings : MonoBehaviour
{
	private Button m_button_hide;
	private Toggle m_toggle_sound;
	private Toggle m_toggle_music;

	private GameObject m_background;

	public Vector3 StartPosition = new Vector3(0, -2000, 0);
	public Vector3 ShowPosition = new Vector3(0, 0, 0);
	public float m_time_move_panel = 1f;

	public void ShowPanelSettings ()
	{
		// Stopping the running coroutine first keeps a slide in the other direction from fighting
		// this one when the button is pressed mid-move.
		StopAllCoroutines ();
		StartCoroutine (ShowPanelCoroutine ());
	}

	public void HidePanelSettings ()
	{
		StopAllCoroutines ();
		StartCoroutine (HidePanelCoroutine ());
	}

	void Awake ()
	{
		m_background = transform.Find("ImageBg").gameObject;
		m_button_hide = transform.Find("ImageBg/ButtonHide").GetComponent<Button>();
		m_toggle_sound = transform.Find("ImageBg/ButtonSound").GetComponent<Toggle>();
		m_toggle_music = transform.Find("ImageBg/ButtonMusic").GetComponent<Toggle>();
		m_background.SetActive (false);
		transform.localPosition = StartPosition;

		// When no value is stored yet, 1 is written and saved, and the toggle keeps the state it
		// has in the scene.
		if(SaveLoadManager.HasKey(SaveLoadManager.Type.MUSIC_ON))
			m_toggle_music.isOn = SaveLoadManager.GetInt(SaveLoadManager.Type.MUSIC_ON) >= 1;
		else
		{
			SaveLoadManager.SetInt (SaveLoadManager.Type.MUSIC_ON, 1);
			SaveLoadManager.save_all ();
		}

		if(SaveLoadManager.HasKey(SaveLoadManager.Type.SOUND_ON))
			m_toggle_sound.isOn = SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON) >= 1;
		else
		{
			SaveLoadManager.SetInt (SaveLoadManager.Type.SOUND_ON, 1);
			SaveLoadManager.save_all ();
		}

		if (m_toggle_sound.isOn)
			SoundManager.Instance.SoundVolume (1f);
		else
			SoundManager.Instance.SoundVolume (0f);
		
		// Listeners are attached only after the restored values are set, so restoring the toggles
		// does not trigger ToggleSound or ToggleMusic and write the values back.
		m_button_hide.onClick.AddListener (HidePanelSettings);
		m_toggle_sound.onValueChanged.AddListener (ToggleSound);
		m_toggle_music.onValueChanged.AddListener (ToggleMusic);
	}
		
	void ToggleSound (bool value)
	{
		// True is stored as 1 and false as 0, which matches the ">= 1" test used on load.
		SaveLoadManager.SetInt (SaveLoadManager.Type.SOUND_ON, value ? 1 : 0);
		SaveLoadManager.save_all ();
		if (value)
			SoundManager.Instance.SoundVolume (1f);
		else
			SoundManager.Instance.SoundVolume (0f);
	}

	void ToggleMusic (bool value)
	{
		SaveLoadManager.SetInt (SaveLoadManager.Type.MUSIC_ON, value ? 1 : 0);
		SaveLoadManager.save_all ();
		Messenger<bool>.Broadcast("MusicOn", value);
	}

	IEnumerator ShowPanelCoroutine()
	{
		Messenger.Broadcast ("ShowImageBg2");
		m_background.SetActive (true);

		transform.localPosition = StartPosition;
		float ElapsedTime = 0;
		float TotalTime = m_time_move_panel;
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			// Vector3.Lerp clamps t to 0..1, so a last frame that pushes ElapsedTime past
			// TotalTime still lands exactly on ShowPosition. For example, with a 1-second move and
			// 0.6 elapsed, the panel sits 60% of the way there.
			transform.localPosition = Vector3.Lerp(StartPosition, ShowPosition, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	IEnumerator HidePanelCoroutine()
	{
		Messenger.Broadcast ("HideImageBg2");
		transform.localPosition = ShowPosition;
		float ElapsedTime = 0;
		float TotalTime = m_time_move_panel;
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			transform.localPosition = Vector3.Lerp(ShowPosition, StartPosition, (ElapsedTime / TotalTime));
			yield return null;
		}
		// The background is turned off and the position snapped only after the slide finishes.
		m_background.SetActive (false);
		transform.localPosition = StartPosition;
	}
}
