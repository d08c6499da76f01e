/*
 * A consent popup whose Yes and No buttons write the choice to PlayerPrefs, where Appodeal_manager
 * reads "result_gdpr_sdk" when it initializes the SDK. Awake finds the buttons, the fade image and
 * the panel by path, and hides the image and the panel. ShowPanel fades in a backdrop and slides
 * the panel from the left into the center. HidePanel fades the backdrop out and slides the panel
 * off to the right before deactivating it. Each animation runs for half a second of frame time.
 */
using AppodealAds.Unity.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGDPR : MonoBehaviour
{
    private Button m_button_appodeal_privacy;

    private Button m_button_unity_privacy;

    private Button m_button_no;

    private Button m_button_yes;

    private Image m_img_fade;

    private Transform m_panel;

    public delegate void Callback_v2();

    private Vector3 m_hide_position = new Vector3(2000, 0, 0);
    private Vector3 m_start_position = new Vector3(-2000, 0, 0);

    void Awake()
    {

        // These paths are fixed: a missing child makes Find return null, and Awake then throws.
        m_button_appodeal_privacy = transform.Find("Panel/ButtonAppodealPrivacy").GetComponent<Button>();
        m_button_unity_privacy = transform.Find("Panel/ButtonUnityPrivacy").GetComponent<Button>();
        m_button_no = transform.Find("Panel/ButtonNo").GetComponent<Button>();
        m_button_yes = transform.Find("Panel/ButtonYES").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);


        m_button_appodeal_privacy.onClick.AddListener(() => {
            Application.OpenURL("https://www.appodeal.com/privacy-policy");
        });

        m_button_no.onClick.AddListener(() => {
            // result_gdpr = 1 marks that a choice was made. result_gdpr_sdk == 1 is later passed
            // to Appodeal.initialize as true; No writes 0 and Yes writes 1.
            PlayerPrefs.SetInt("result_gdpr", 1);
            PlayerPrefs.SetInt("result_gdpr_sdk", 0);
            if (m_panel.gameObject.activeSelf) {                
                HidePanel();
            }
        });

        m_button_yes.onClick.AddListener(() => {
            PlayerPrefs.SetInt("result_gdpr", 1);
            PlayerPrefs.SetInt("result_gdpr_sdk", 1);
            if (m_panel.gameObject.activeSelf) {                
                HidePanel();
            }
        });
    }


    public void ShowPanel() {        
        StartCoroutine(ShowFade());
        m_panel.gameObject.SetActive (true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0,0,0), m_panel));      
    }

    public void HidePanel() {
        StartCoroutine(HideFade());
        // The panel is deactivated only after the slide ends, through the MovePanel callback.
        StartCoroutine(MovePanel(new Vector3(0,0,0), m_hide_position, m_panel, delegate () {
            m_panel.gameObject.SetActive(false);
        }));
    }

    IEnumerator ShowFade() {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;
        // Only the alpha is animated, here from 0 to 1. The image keeps its own RGB.
        Color color_start = m_img_fade.color;
        color_start.a = 0;
        Color color_finish = m_img_fade.color;
        color_finish.a = 1;
        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            // The last frame can push the ratio past 1, but Color.Lerp clamps it, so the final
            // alpha is exactly 1.
            m_img_fade.color = Color.Lerp(color_start, color_finish, (ElapsedTime / TotalTime));
            yield return null;
        }
        yield break;
    }

    IEnumerator HideFade() {
        m_img_fade.enabled = true;
        Color color_start = m_img_fade.color;
        color_start.a = 1;
        Color color_finish = m_img_fade.color;
        color_finish.a = 0;
        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(color_start, color_finish, (ElapsedTime / TotalTime));
            yield return null;
        }
        // The image is disabled and deactivated only after the fade, so the backdrop keeps
        // covering the screen until then.
        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
        yield break;
    }

    IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null) {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            // Vector3.Lerp also clamps the ratio, so the panel always ends exactly at pos_move:
            // the center for ShowPanel, or 2000 units to the right for HidePanel.
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }
        if (callback != null) {
            callback();
        }
    }
}
