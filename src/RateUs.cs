/*
 * Shows a rating prompt on certain launches until the player accepts it. Start counts launches in
 * PlayerPrefs and opens the panel on the third launch and on every fifth one, but only while
 * "RateUs" is still 0. The accept button sets that flag and opens the store page. Either button
 * hides the panel. Showing and hiding each run a half-second fade of "Fade" between alpha 0 and 1,
 * alongside a half-second slide of "Panel". The panel enters from x = -2000 and leaves toward x =
 * +2000.
 */
using System.Collections;
using UnityEngine.SocialPlatforms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour
{
    public delegate void Callback_v2();
    private Vector3 m_hide_position = new Vector3 (2000, 0, 0);
    private Vector3 m_start_position = new Vector3 (-2000, 0, 0);


    private TextMeshProUGUI m_text_title;
    private TextMeshProUGUI m_text;
    private Text m_text_lets_do;
    private Text m_text_another_time;
    private Button m_button_lets_do;
    private Button m_button_another_time;
    private Image m_img_fade;
    private Transform m_panel;

    private void Awake()
    {
        m_text_title = transform.Find ("Panel/TextMeshProRateUs").GetComponent<TextMeshProUGUI> ();
        m_text = transform.Find ("Panel/TextMeshProText").GetComponent<TextMeshProUGUI> ();
        m_text_lets_do = transform.Find ("Panel/ButtonRateUs/Text").GetComponent<Text> ();
        m_text_another_time = transform.Find ("Panel/ButtonAnotherTime/Text").GetComponent<Text> ();
        m_button_lets_do = transform.Find ("Panel/ButtonRateUs").GetComponent<Button> ();
        m_button_another_time = transform.Find ("Panel/ButtonAnotherTime").GetComponent<Button> ();

        m_img_fade = transform.Find ("Fade").GetComponent<Image> ();
        // Both the fade and the panel start inactive. ShowPanel activates them.
        m_img_fade.gameObject.SetActive (false);

        m_panel = transform.Find ("Panel");
        m_panel.gameObject.SetActive (false);

        m_button_another_time.onClick.AddListener (() => 
        {
            if (m_panel.gameObject.activeSelf)
                HidePanel();
        });

        m_button_lets_do.onClick.AddListener (() => 
        {
            // Once the flag is 1, Start never shows the panel again on later launches.
            PlayerPrefs.SetInt("RateUs", 1);
            Application.OpenURL( "https://play.google.com/store/apps/details?id=com.examplestudio.storiesofshadowssamurai" );


            if (m_panel.gameObject.activeSelf)
                HidePanel();
        });
    }

    private void Start()
    {
        // A missing flag reads as 0, which means not yet rated.
        int rate = PlayerPrefs.GetInt("RateUs", 0);
        // Counts this launch, then reads the launch counter, so the third launch reads 3.
        PlayerPrefs.SetInt("GameStart", PlayerPrefs.GetInt("GameStart") + 1);
        int starts = PlayerPrefs.GetInt("GameStart");

        if (rate == 0)
        {
            // The panel opens on launch 3 and on launches 5, 10, 15 and so on. Launch 4 does not
            // qualify, and launch 15 matches only the multiple-of-5 rule.
            if (starts == 3)
            {
                ShowPanel();
            }
            else if (starts % 5 == 0)
            {
                ShowPanel();
            }
        }
    }

    public void ShowPanel()
    {
        StartCoroutine (ShowFade ());
        m_panel.gameObject.SetActive (true);
        StartCoroutine (MovePanel (m_start_position, new Vector3 (0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StartCoroutine (HideFade ());
        // Deactivation waits for the slide-out to end through the callback.
        StartCoroutine (MovePanel (new Vector3 (0, 0, 0), m_hide_position, m_panel, () => 
        {
            m_panel.gameObject.SetActive(false);
        }));
    }

    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive (true);
        m_img_fade.enabled = true;
        Color c_start = m_img_fade.color;
        c_start.a = 0f;

        Color c_end = m_img_fade.color;
        // Unlike the other overlay, this fade rises to full alpha.
        c_end.a = 1f;

        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            m_img_fade.color = Color.Lerp(c_start, c_end, (ElapsedTime / TotalTime));       
            yield return null;                   
        }
    }

    private IEnumerator HideFade()
    {
        // The fade restarts from full alpha whatever its current value, then disables the image
        // and its object at zero.
        m_img_fade.enabled = true;
        Color c_start = m_img_fade.color;
        c_start.a = 1f;

        Color c_end = m_img_fade.color;
        c_end.a = 0f;

        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            m_img_fade.color = Color.Lerp(c_start, c_end, (ElapsedTime / TotalTime));       
            yield return null;                   
        }

        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive (false);
    }

    private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            panel.transform.localPosition = Vector3.Lerp (pos_start, pos_move, (ElapsedTime / TotalTime));       
            yield return null;                   
        }
        if (callback != null)
            callback ();
    }
}
