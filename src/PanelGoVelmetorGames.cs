/*
 * Shows and hides an overlay panel whose one action button opens an external store page. ShowPanel
 * and HidePanel each start two coroutines that run side by side: a half-second fade of the "Fade"
 * image and a half-second slide of "Panel". The fade rises to half alpha on show and drops from
 * half alpha on hide. The panel enters from x = -2000 and leaves toward x = +2000. Awake must run
 * first, because it caches the children by path and deactivates both of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGoVelmetorGames : MonoBehaviour
{
    private Button m_button_go_to_velmetor_games;
    private Button m_button_back;

    private Image m_img_fade;

    /// <summary>
    /// The hide position is on the opposite side from the start position, so the panel always
    /// slides across in one direction.
    /// </summary>
    private Vector3 m_hide_position = new Vector3 (2000, 0, 0);
    private Vector3 m_start_position = new Vector3 (-2000, 0, 0);
    private Transform m_panel;

    private void Awake()
    {
        m_button_go_to_velmetor_games = transform.Find ("Panel/ButtonGoToVELMETOR").GetComponent<Button> ();
        m_button_back = transform.Find ("Panel/ButtonBack").GetComponent<Button> ();

        m_img_fade = transform.Find ("Fade").GetComponent<Image> ();
        m_img_fade.gameObject.SetActive (false);

        m_panel = transform.Find ("Panel");
        m_panel.gameObject.SetActive (false);

        m_button_go_to_velmetor_games.onClick.AddListener (() => 
        {
            Application.OpenURL( "https://play.google.com/store/apps/dev?id=0000000000000000000" );
        });

        m_button_back.onClick.AddListener (() => 
        {
            // The back button acts only while the panel is active, so pressing it again after
            // hiding does nothing.
            if (m_panel.gameObject.activeSelf)
                HidePanel();
        });
    }

    public void ShowPanel()
    {
        StartCoroutine (ShowFade ());
        // Activation comes before the slide begins, so the coroutine moves a visible object from
        // its first frame.
        m_panel.gameObject.SetActive (true);
        StartCoroutine (MovePanel (m_start_position, new Vector3 (0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StartCoroutine (HideFade ());
        // The panel is deactivated only from the callback after the slide finishes, so the
        // slide-out stays visible.
        StartCoroutine (MovePanel (new Vector3 (0, 0, 0), m_hide_position, m_panel, () => 
        {
            m_panel.gameObject.SetActive(false);
        }));
    }

    public delegate void Callback_v2();
    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive (true);
        m_img_fade.enabled = true;
        Color c_start = m_img_fade.color;
        c_start.a = 0f;

        Color c_end = m_img_fade.color;
        // The show fade stops at half alpha, where HideFade starts.
        c_end.a = 0.5f;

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
        // HideFade ignores the current alpha and always starts from 0.5, then turns the image and
        // its object off once it reaches zero.
        m_img_fade.enabled = true;
        Color c_start = m_img_fade.color;
        c_start.a = 0.5f;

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

    /// <summary>
    /// Vector3.Lerp clamps t, so the panel lands exactly on pos_move even when the final frame's
    /// ElapsedTime passes 0.5. The optional callback runs once, after the last frame.
    /// </summary>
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
