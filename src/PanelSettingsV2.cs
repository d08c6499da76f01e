/*
 * Runs the settings panel. It slides between StartPosition and ShowPosition over m_time_move_panel
 * seconds, keeps the sound and music toggles in step with SaveLoadManager, and raises static
 * events for the back, credits, privacy and "OldMan" buttons. On first run it writes 1 for any
 * missing sound or music key. Music changes are broadcast as "MusicOn", which MusicManager uses to
 * play or stop the track.
 */
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettingsV2 : MonoBehaviour
{
    public Vector3 StartPosition = new Vector3(0f, -1000f, 0f);
    public Vector3 ShowPosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// The slide duration in seconds, shared by showing and hiding.
    /// </summary>
    public float m_time_move_panel = 1f;
	public delegate void PressButtonBack();
    public delegate void PressButtonCredits();
    public delegate void PressButtonGDPR();
    public delegate void PressButtonOldMan();
    public static event PressButtonBack OnPressButtonBack;
    public static event PressButtonOldMan OnPressButtonOldMan;
    public static event PressButtonCredits OnPressButtonCredits;
    public static event PressButtonGDPR OnPressButtonGDPR;
	private Button m_button_back;
	private Toggle m_toggle_sound;
    private Toggle m_toggle_music;
    private Button m_button_old_man;
    private Button m_button_credits;
    private Button m_button_gdpr_privacy;


    private void Awake()
    {
		m_button_back = transform.Find("ButtonBack").GetComponent<Button> ();
	    m_toggle_sound = transform.Find("ButtonSound").GetComponent<Toggle> ();
	    m_toggle_music = transform.Find("ButtonMusic").GetComponent<Toggle> ();
        m_button_gdpr_privacy = transform.Find("ButtonGDPR").GetComponent<Button> ();
        m_button_old_man = transform.Find("PanelText/ButtonOldMan").GetComponent<Button> ();
        m_button_credits = transform.Find("PanelText/ButtonCredits").GetComponent<Button> ();

        // The panel begins at its hidden position until ShowPanel is called.
        transform.localPosition = StartPosition;

        // A missing key is saved as on (1), and the toggle keeps its scene value. A stored value
        // of 1 or more switches the toggle on.
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.MUSIC_ON))
            m_toggle_music.isOn = SaveLoadManager.GetInt (SaveLoadManager.Type.MUSIC_ON) >= 1;
        else
        {
            SaveLoadManager.SetInt(SaveLoadManager.Type.MUSIC_ON, 1);
            SaveLoadManager.save_all();
        }

		if (SaveLoadManager.HasKey (SaveLoadManager.Type.SOUND_ON))
			m_toggle_sound.isOn = SaveLoadManager.GetInt (SaveLoadManager.Type.SOUND_ON) >= 1;
		else 
        {
            SaveLoadManager.SetInt(SaveLoadManager.Type.SOUND_ON, 1);
            SaveLoadManager.save_all();
        }

        // The sound volume follows the toggle, so it is either full or silent from the start.
        if (m_toggle_sound.isOn) Singleton<SoundManager>.Instance.SoundVolume (1.0f);
        else Singleton<SoundManager>.Instance.SoundVolume (0.0f);

		// The listeners are added only after the toggles are set from storage, so loading those
		// values does not re-save them or broadcast anything.
		m_button_back.onClick.AddListener (HidePanel);
        m_toggle_sound.onValueChanged.AddListener (ToggleSound);
        m_toggle_music.onValueChanged.AddListener (ToggleMusic);

        m_button_old_man.onClick.AddListener(() => 
        {
            if (OnPressButtonOldMan != null)
                OnPressButtonOldMan();
        });

        m_button_credits.onClick.AddListener(() => 
        {
            if (OnPressButtonCredits != null)
                OnPressButtonCredits();
        });

        m_button_gdpr_privacy.onClick.AddListener(() => 
        {
            if (OnPressButtonGDPR != null)
                OnPressButtonGDPR();
        });
    }

    public void ShowPanel()
    {
        StartCoroutine(MovePanel(StartPosition, ShowPosition));
    }

    public void HidePanel()
    {
        // Listeners hear the back press before the slide-out begins.
        if (OnPressButtonBack != null)
            OnPressButtonBack();

        StartCoroutine(MovePanel(ShowPosition, StartPosition));
    }

    private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = m_time_move_panel;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            transform.localPosition = Vector3.Lerp (pos_start, pos_move, (ElapsedTime / TotalTime));       
            yield return null;                   
        }
    }

    /// <summary>
    /// Each change is saved at once, as 1 or 0, and the volume is applied right away.
    /// </summary>
    private void ToggleSound(bool value)
    {
        SaveLoadManager.SetInt (SaveLoadManager.Type.SOUND_ON, value ? 1 : 0);
		SaveLoadManager.save_all ();
		if (value) Singleton<SoundManager>.Instance.SoundVolume (1.0f);
		else Singleton<SoundManager>.Instance.SoundVolume (0.0f);
    }

    private void ToggleMusic(bool value)
    {
	    SaveLoadManager.SetInt (SaveLoadManager.Type.MUSIC_ON, value ? 1 : 0);
		SaveLoadManager.save_all ();
        Messenger<bool>.Broadcast("MusicOn", value);
    }
}
