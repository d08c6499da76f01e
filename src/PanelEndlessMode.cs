/*
 * Runs the five act buttons of the endless-mode panel, forwarding each click as the clicked
 * button's GameObject through a static event and fading all five in or out on request. Awake looks
 * up the buttons and hides their images. show_button and hide_button each cancel any running fade
 * and start a new one. Button 1's image colour drives every fade, and the other four copy it each
 * frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelEndlessMode : MonoBehaviour
{
    public delegate void LoadAkt(GameObject button_endless);
    /// <summary>
    /// Static, so listeners subscribe on the class rather than on an instance; with no subscriber a
    /// click does nothing.
    /// </summary>
    public static event LoadAkt OnPressButton;

    Button m_bt_akt1;
    Button m_bt_akt2;
    Button m_bt_akt3;
    Button m_bt_akt4;
    Button m_bt_akt5;
	private void Awake () 
	{
        m_bt_akt1 = transform.Find ("BtAkt1").GetComponent<Button>();
        m_bt_akt1.onClick.AddListener(() => { on_load_akt (m_bt_akt1.gameObject); });
        m_bt_akt2 = transform.Find ("BtAkt2").GetComponent<Button>();
        m_bt_akt2.onClick.AddListener(() => {on_load_akt (m_bt_akt2.gameObject);});
        m_bt_akt3 = transform.Find ("BtAkt3").GetComponent<Button>();
        m_bt_akt3.onClick.AddListener(() => {on_load_akt (m_bt_akt3.gameObject);});
        m_bt_akt4 = transform.Find ("BtAkt4").GetComponent<Button>();
        m_bt_akt4.onClick.AddListener(() => {on_load_akt (m_bt_akt4.gameObject);});
        m_bt_akt5 = transform.Find ("BtAkt5").GetComponent<Button>();
        m_bt_akt5.onClick.AddListener(() => {on_load_akt (m_bt_akt5.gameObject);});

        // Images start disabled, so the buttons are invisible until show_button runs.
        set_buttons_image_enabled (false);
    }
    private void on_load_akt(GameObject button_endless)
    {
        if (OnPressButton != null)
        {
            OnPressButton(button_endless);
        }
    }

    public void show_button()
    {
        // A fade still running is stopped so two coroutines never write the colours at once; the
        // new fade starts from its own endpoint alpha, not from where the old one stopped.
        StopAllCoroutines();
        StartCoroutine(ShowButtons());
    }
    public void hide_button()
    {
        StopAllCoroutines();
        StartCoroutine(HideButtons());
    }
    IEnumerator ShowButtons()
    {
        yield return new WaitForSeconds (0.1f);

        set_buttons_interactable (true);
        set_buttons_image_enabled (true);

        // Both endpoints keep button 1's current RGB and differ only in alpha.
        Color c_1 = m_bt_akt1.image.color;
        c_1.a = 0.0f;
        Color c_2 = m_bt_akt1.image.color;
        c_2.a = 1.0f;

        set_color_buttons (m_bt_akt1.image.color);

        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        // With TotalTime 1.0 and a 0.016 s frame, alpha is 0.016 after the first frame; the last
        // step can push the ratio past 1, which Color.Lerp clamps to the end colour.
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            m_bt_akt1.image.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            set_color_buttons (m_bt_akt1.image.color);
            yield return null;
        }
    }
    IEnumerator HideButtons()
    {
        // Clicks are cut off before the 0.1 s delay, while ShowButtons turns them back on only
        // after it.
        set_buttons_interactable (false);

        yield return new WaitForSeconds (0.1f);

        Color c_1 = m_bt_akt1.image.color;
        c_1.a = 1.0f;
        Color c_2 = m_bt_akt1.image.color;
        c_2.a = 0.0f;

        set_color_buttons (m_bt_akt1.image.color);

        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            
            m_bt_akt1.image.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            set_color_buttons (m_bt_akt1.image.color);
            yield return null;
        }

        // Images are disabled only once the fade has finished.
        set_buttons_image_enabled(false);
    }
    private void set_buttons_interactable(bool value)
    {
        m_bt_akt1.interactable = value;
        m_bt_akt2.interactable = value;
        m_bt_akt3.interactable = value;
        m_bt_akt4.interactable = value;
        m_bt_akt5.interactable = value;
    }
    private void set_buttons_image_enabled(bool value)
    {
        m_bt_akt1.image.enabled = value;
        m_bt_akt2.image.enabled = value;
        m_bt_akt3.image.enabled = value;
        m_bt_akt4.image.enabled = value;
        m_bt_akt5.image.enabled = value;
    }
    /// <summary>
    /// Button 1 is left out because the fades set its colour directly.
    /// </summary>
    private void set_color_buttons(Color color)
    {
        m_bt_akt2.image.color = color;
        m_bt_akt3.image.color = color;
        m_bt_akt4.image.color = color;
        m_bt_akt5.image.color = color;
    }
}
