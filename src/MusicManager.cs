/*
 * Plays or stops the AudioSource on this object in response to the saved music setting and to two
 * Messenger messages. "MusicOn" starts or stops playback outright. "VolumeOff" fades the volume to
 * zero, or back to full, over one second. The listeners exist only between OnEnable and OnDisable.
 */
using System.Collections;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private AudioSource m_music;
    /// <summary>
    /// Keeps the anonymous handler so OnDisable can remove the same delegate instance it added.
    /// </summary>
    private Callback<bool> m_volume_off;

    private void Awake()
    {
        m_music = GetComponent<AudioSource> ();
    }

    private void Start()
    {
        // With no saved key the music is left as the AudioSource set it up. It stops only when the
        // stored value is zero or less.
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.MUSIC_ON)) 
        {
            if (SaveLoadManager.GetInt (SaveLoadManager.Type.MUSIC_ON) <= 0)
                m_music.Stop ();
        }
    }

    void OnEnable()
    {
        Messenger<bool>.AddListener ("MusicOn", MusicOn);
        Messenger<bool>.AddListener ("VolumeOff", m_volume_off = delegate(bool v) {
            // Unity's overloaded equality reports a destroyed component as null, so the handler
            // quits instead of starting a coroutine on it.
            if(this == null)
            {
                return;
            }

            if (v)
                StartCoroutine("MusikHide");
            else
                StartCoroutine("MusikShow");
        });
    }
    void OnDisable()
    {
        Messenger<bool>.RemoveListener ("MusicOn", MusicOn);
        Messenger<bool>.RemoveListener ("VolumeOff", m_volume_off);
    }

    void MusicOn(bool value)
    {
        if (value)
            m_music.Play ();
        else
            m_music.Stop ();
    }

    // -------------- MUSIC TRANSITION -----------------
    IEnumerator MusikHide()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            // Mathf.Lerp clamps t to 0..1, so an overshooting last frame still ends at exactly 0.
            m_music.volume = Mathf.Lerp(1f, 0f, (ElapsedTime / TotalTime));       
            yield return null;                   
        }
    }

    IEnumerator MusikShow()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            m_music.volume = Mathf.Lerp(0f, 1f, (ElapsedTime / TotalTime));       
            yield return null;                   
        }

    }
}
