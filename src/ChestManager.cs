/*
 * Runs a reward chest on a cooldown. The button stays locked until msToWait milliseconds have
 * passed since the last open, which is stored as DateTime ticks in PlayerPrefs under
 * "LastChestOpen". Start loads that time and locks the button if the chest is not ready yet. While
 * the button is locked, Update checks every frame and either unlocks it or shows the time left as
 * H:MM:SS. A click adds a random amount to the saved MONEY total and starts the cooldown again.
 * Show fades in the image and timer text that Awake hid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestManager : MonoBehaviour {
    private Button m_button_chest;
    private Text m_text_time;
    
    /// <summary>
    /// Holds the time of the last open in DateTime ticks, not milliseconds. Elapsed time is
    /// converted with TicksPerMillisecond before it is compared with msToWait.
    /// </summary>
    private ulong lastChestOpen;

    public float msToWait = 30000;

    private Image m_image;

    void Awake () {
        m_button_chest = GetComponent<Button>();
        m_text_time = transform.Find("TextTime").GetComponent<Text>();
        m_button_chest.onClick.AddListener(ChestClick);
        m_image = GetComponent<Image>();
        m_image.enabled = false;
        m_text_time.enabled = false;
        Random.InitState(System.DateTime.Now.Millisecond);
	}
	
	void Start () {
        // The default "0" makes the elapsed time very large, so on a first run the chest is ready.
        lastChestOpen = ulong.Parse(PlayerPrefs.GetString("LastChestOpen", "0"));
        if(!IsChestReady())
        {
            m_button_chest.interactable = false;
            Color32 color = m_text_time.color;
            color.r = 188;
            color.g = 0;
            color.b = 0;
            m_text_time.color = color;
        }
            
	}
	
	void Update () {
        if (!m_button_chest.IsInteractable())
        {
            if (IsChestReady())
            {
                m_button_chest.interactable = true;
                Color32 color = m_text_time.color;
                color.r = 0xb9;
                color.g = 0x4a;
                color.b = 0x4a;
                m_text_time.color = color;
            }
            else
            {
                // This repeats the arithmetic in IsChestReady. Here the result is formatted
                // instead of tested.
                ulong elapsedTicks = (ulong)System.DateTime.Now.Ticks - lastChestOpen;
                ulong elapsed = (elapsedTicks / System.TimeSpan.TicksPerMillisecond);
                // Despite its name, ms holds seconds. For example, with msToWait 30000 and 12500
                // ms elapsed, ms is 17.5 and the text becomes "0:00:17".
                float ms = (msToWait - elapsed) / 1000;
                string text = string.Empty;

                text += ((int)ms / 3600).ToString() + ":";
                ms -= ((int)ms / 3600) * 3600;
                text += ((int)ms / 60).ToString("00") + ":";
                text += ((int)ms % 60).ToString("00");
                m_text_time.text = text;
            }
        }
	}

    private bool IsChestReady()
    {
        ulong elapsedTicks = (ulong)System.DateTime.Now.Ticks - lastChestOpen;
        ulong elapsed = (elapsedTicks / System.TimeSpan.TicksPerMillisecond);
        float ms = (msToWait - elapsed) / 1000 ;
        // The chest is ready only when the remaining time is strictly below zero.
        if (ms < 0)
        {
            return true;
        }
        return false;
    }

    public void ChestClick()
    {
        int value = 0;

        // The two rolls are independent. 80% of clicks give 15–29, 19% give 30–59 (0.2 × 0.95),
        // and 1% give 60–149. The upper bound of int Random.Range is exclusive.
        if (Random.Range(0, 100) < 80)
        {
            value = Random.Range(15, 30);
        }
        else if (Random.Range(0, 100) < 95)
        {
            value = Random.Range(30, 60);
        }
        else
        {
            value = Random.Range(60, 150);
        }

        Messenger<int>.Broadcast("ShowMoney", value);
        Singleton<SoundManager>.Instance.PlaySound("gong", 1f);
        int money = 0;
        // A missing MONEY key counts as zero.
        if(SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
        {
            money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
        }
        money += value;
        SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, money);
        SaveLoadManager.save_all();
        

        // Saving the timestamp before locking the button means the cooldown also survives a
        // restart.
        lastChestOpen = (ulong)System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("LastChestOpen", lastChestOpen.ToString());
        m_button_chest.interactable = false;
        Color32 color = m_text_time.color;
        color.r = 188;
        color.g = 0;
        color.b = 0;
        m_text_time.color = color;
    }

    public void Show()
    {
        // Stopping any running fade lets a repeated Show start over from transparent.
        StopAllCoroutines();
        StartCoroutine(ShowImage());
    }

    private IEnumerator ShowImage()
    {
        m_image.enabled = true;
        // Only the alpha is animated. RGB is taken from the current colors, so the text keeps
        // whatever tint Start, Update or ChestClick set.
        Color StartColor1 = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.0f);
        Color EndColor1 = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 1.0f);

        m_text_time.enabled = true;
        Color StartColor2 = new Color(m_text_time.color.r, m_text_time.color.g, m_text_time.color.b, 0.0f);
        Color EndColor2 = new Color(m_text_time.color.r, m_text_time.color.g, m_text_time.color.b, 1.0f);

        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_image.color = Color.Lerp(StartColor1, EndColor1, (ElapsedTime / TotalTime));
            m_text_time.color = Color.Lerp(StartColor2, EndColor2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }
}
