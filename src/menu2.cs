/*
 * Drives the main menu scene: an intro panel, a map, three slide-in mode buttons, and panels for
 * story, endless, level loading, settings and consent. Awake finds every child by path and wires
 * clicks, and Start hides the mode buttons and decides whether to show consent. Pressing start
 * fades the intro out, then fades the map in while the mode buttons slide in. Story or endless
 * slides them out and opens a panel with a back button that reverses this. Panels report back
 * through static events hooked in OnEnable, and scene changes go through the full-screen fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class menu2 : MonoBehaviour
{
    FadeImage m_fade_image;
    FadeImage m_fade_imageLoadLevel;
    FadeImage m_fade_image_settings;
    GameObject m_panel_begin;
    Image m_image_samurai;
    Image m_image_velmetor;
    Button m_button_start;
    SpriteRenderer m_sprite_background_1;
    SpriteRenderer m_sprite_samurai_story_text;
    Button m_button_story;
    Button m_button_endless;
    Button m_button_fruit;
    SpriteRenderer m_sprite_map;
    PanelStoryMode m_panel_story_mode;
    PanelEndlessMode m_panel_endless_mode;
    PanelLoadLevel m_panel_load_level;
    ButtonActive m_button_back;
    ButtonActive m_button_settings;
    ButtonActive m_button_achivement;
    ButtonActive m_button_score;
    PanelSettingsV2 m_panel_settings;
    PanelGDPR m_panel_gdpr;
    Button m_button_go_to_velmetor_games;
    PanelGoVelmetorGames m_panel_go_velmetor;
    ChestManager m_chest_manager;


    /// <summary>
    /// True by default, which keeps the story and fruit buttons inactive and unclickable so only
    /// endless appears; Awake clears it when the saved HIDE_STORY_BUTTON value is above 0.
    /// </summary>
    bool m_is_hide_button_story = true;
    private void Awake()
    {
        m_fade_image = transform.Find ("Canvas/ImageFade").GetComponent<FadeImage>();
        // Black is applied in Awake, before the first frame; Start later calls SetFade(false) on
        // the same image.
        m_fade_image.Black();
        m_fade_imageLoadLevel = transform.Find ("Canvas/ImageFadeLoadLevel").GetComponent<FadeImage>();
        m_fade_image_settings = transform.Find ("Canvas/ImageFadeSettings").GetComponent<FadeImage>();
        // Only the two overlay fades are given 0.4; the main fade keeps whatever AlphaFade it
        // already has.
        m_fade_imageLoadLevel.AlphaFade = 0.4f;
        m_fade_image_settings.AlphaFade = 0.4f;


        m_panel_begin = transform.Find("Canvas/PanelBegin").gameObject;
        m_image_samurai = transform.Find ("Canvas/PanelBegin/ImageSamurai").GetComponent<Image>();
        m_image_velmetor = transform.Find ("Canvas/PanelBegin/ImageVelmetor").GetComponent<Image>();
 m_button_start = transform.Find ("Canvas/PanelBegin/ButtonStart").GetComponent<Button>();
        // Run as a coroutine so the intro fades out over a second before the map and buttons
        // appear.
        m_button_start.onClick.AddListener(() => {
            StartCoroutine(hide_panel_begin());
        });

        m_sprite_background_1 = transform.Find ("BackGround_1").GetComponent<SpriteRenderer>();
        m_sprite_samurai_story_text = transform.Find ("SamuraiStoryText").GetComponent<SpriteRenderer>();

        m_button_story = transform.Find ("Canvas/ButtonStory").GetComponent<Button>();
        m_button_endless = transform.Find ("Canvas/ButtonEndless").GetComponent<Button>();
        m_button_fruit = transform.Find ("Canvas/ButtonFruit").GetComponent<Button>();
        m_button_story.onClick.AddListener(() => {
            StartCoroutine(show_panel_story_mode());
        });
        m_button_endless.onClick.AddListener(() => {
            StartCoroutine(show_panel_endless_mode());
        });
        // Fruit skips the level panel and loads its scene straight away through the same path as
        // the endless levels.
        m_button_fruit.onClick.AddListener(() => {
            unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtFruit);
            load_endless_level("Fruit_level_1");
        });



        m_sprite_map = transform.Find ("Map").GetComponent<SpriteRenderer>();
        m_panel_story_mode = transform.Find ("Canvas/PanelStoryMode").GetComponent<PanelStoryMode>();
        m_panel_endless_mode = transform.Find ("Canvas/PanelEndlessMode").GetComponent<PanelEndlessMode>();
        m_panel_load_level = transform.Find ("Canvas/PanelLoadLevel").GetComponent<PanelLoadLevel>();
        m_button_back = transform.Find ("Canvas/ButtonBack").GetComponent<ButtonActive>();
        m_button_settings = transform.Find ("Canvas/ButtonSettings").GetComponent<ButtonActive>();
        m_button_achivement = transform.Find ("Canvas/ButtonAchivement").GetComponent<ButtonActive>();
        m_button_score = transform.Find ("Canvas/ButtonScore").GetComponent<ButtonActive>();

        m_panel_settings = transform.Find ("Canvas/PanelSettings").GetComponent<PanelSettingsV2>();
  m_panel_gdpr = transform.Find ("Canvas/PanelGDPR").GetComponent<PanelGDPR>();
        m_button_go_to_velmetor_games = transform.Find ("Canvas/ButtonGoToVelmetorGames").GetComponent<Button>();
        m_panel_go_velmetor = transform.Find ("Canvas/PanelGoKATbIKSTUDIOS").GetComponent<PanelGoVelmetorGames>();
        m_button_go_to_velmetor_games.onClick.AddListener(() => {
            m_panel_go_velmetor.ShowPanel();
        });

        m_chest_manager = transform.Find ("Canvas/ButtonChest").GetComponent<ChestManager>();

        // Needs the button references found above, so it has to run after them.
        init_localisation();

        // A missing key, or a stored value of 0 or less, leaves the story and fruit buttons
        // hidden.
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.HIDE_STORY_BUTTON)) {
            if (SaveLoadManager.GetInt (SaveLoadManager.Type.HIDE_STORY_BUTTON) > 0) {
                m_is_hide_button_story = false;
            }
        }
    }
    private void init_localisation()
    {
        // Only Russian swaps the labels; every other language keeps the text set in the scene.
        if (Application.systemLanguage == SystemLanguage.Russian) {
            m_button_start.transform.Find ("Text").GetComponent <Text>().text = "Начать";
            m_button_story.transform.Find ("Text").GetComponent <Text>().text = "История";
            m_button_endless.transform.Find ("Text").GetComponent <Text>().text = "Свободный";
            m_button_fruit.transform.Find ("Text").GetComponent <Text>().text = "Фрукты";
        }
    }
    private void Start ()
    {
        m_fade_image.SetFade (false);
        // All three mode buttons stay inactive until show_button_story_and_endless runs after the
        // intro.
        m_button_story.gameObject.SetActive (false);
        m_button_endless.gameObject.SetActive (false);
        m_button_fruit.gameObject.SetActive (false);

        m_button_settings.SetCallback (() => {
            unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtSettings);
            m_fade_image_settings.SetFade(true);
            m_panel_settings.ShowPanel();
        });
        // Authentication state is read once here, at Start.
        m_button_achivement.set_interactable (GPS_manager.Instance.IsSuccessAuthenticate);
        m_button_achivement.SetCallback (() => {
            unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtAchivement);
            GPS_manager.Instance.ShowAchievement();
        });
        m_button_score.set_interactable (GPS_manager.Instance.IsSuccessAuthenticate);
        m_button_score.SetCallback (() => {
            unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtScore);
            GPS_manager.Instance.ShowLeaderboard();
        });



        // For these system languages both consent preferences are written as 1 and the consent
        // panel is not shown; for every other language the panel opens while result_gdpr reads 0,
        // which includes the case where it was never saved.
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Japanese ||
            Application.systemLanguage == SystemLanguage.Korean ||
            Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.Indonesian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Vietnamese ||

            Application.systemLanguage == SystemLanguage.Afrikaans ||
            Application.systemLanguage == SystemLanguage.Arabic ||
            Application.systemLanguage == SystemLanguage.Belarusian ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            PlayerPrefs.SetInt("result_gdpr", 1);
            PlayerPrefs.SetInt("result_gdpr_sdk", 1);
        }
        else
        {
            int consentInt = PlayerPrefs.GetInt ("result_gdpr", 0);
            Debug.Log("consentInt = " + consentInt);

            if (consentInt == 0) {
                m_panel_gdpr.ShowPanel();
            }
        }
    }
    private void OnEnable()
    {
        // These events are static and outlive this object, so each handler added here is removed
        // again in OnDisable; otherwise a later scene load would leave the events calling into a
        // destroyed menu.
        PanelStoryMode.OnLoadLevel += load_story_akt;
        PanelEndlessMode.OnPressButton += open_panel_load_endless_level;
        PanelLoadLevel.OnPressButtonBack += hide_panel_load_endless_level;
        PanelLoadLevel.OnPressButtonStart += load_endless_level;
        PanelSettingsV2.OnPressButtonBack += hide_panel_settings;
        PanelSettingsV2.OnPressButtonOldMan += old_man_press;
        PanelSettingsV2.OnPressButtonCredits += credits_press;
        PanelSettingsV2.OnPressButtonGDPR += show_panel_gdpr;
    }
    private void OnDisable()
    {
        PanelStoryMode.OnLoadLevel -= load_story_akt;
        PanelEndlessMode.OnPressButton -= open_panel_load_endless_level;
        PanelLoadLevel.OnPressButtonBack -= hide_panel_load_endless_level;
        PanelLoadLevel.OnPressButtonStart -= load_endless_level;
        PanelSettingsV2.OnPressButtonBack -= hide_panel_settings;
        PanelSettingsV2.OnPressButtonOldMan -= old_man_press;
        PanelSettingsV2.OnPressButtonCredits -= credits_press;
        PanelSettingsV2.OnPressButtonGDPR -= show_panel_gdpr;
    }
    private void load_story_akt(string name)
    {
        // The scene loads from the callback handed to SetFade, while VolumeOff is broadcast at
        // once without waiting for the fade.
        m_fade_image.SetFade (true, () => {
            SceneManager.LoadScene(name);
        });
        Messenger<bool>.Broadcast ("VolumeOff", true);
    }
    private void open_panel_load_endless_level(GameObject button_endless)
    {
        ButtonEndless be = button_endless.GetComponent <ButtonEndless>();
        // Only a GameObject carrying ButtonEndless opens the level panel; anything else sent by
        // the event is ignored.
        if (be != null)
        {
            m_panel_load_level.ShowPanel (be);
            m_fade_imageLoadLevel.SetFade(true);
        }
    }
    private void hide_panel_load_endless_level()
    {
        // Only the dimming overlay is faded out here.
        m_fade_imageLoadLevel.SetFade(false);
    }
    /// <summary>
    /// Same fade-then-load path as load_story_akt, reached from the level panel's start event and
    /// from the fruit button.
    /// </summary>
    private void load_endless_level(string name)
    {
        m_fade_image.SetFade (true, () => {
            SceneManager.LoadScene(name);
        });
        Messenger<bool>.Broadcast ("VolumeOff", true);
    }
    private void hide_panel_settings()
    {
        m_fade_image_settings.SetFade(false);
    }
    private void old_man_press()
    {
        // Settings and credits are separate scenes, loaded the same way as the levels.
        m_fade_image.SetFade (true, () => {
            SceneManager.LoadScene("settings");
        });
        Messenger<bool>.Broadcast ("VolumeOff", true);
    }
    private void credits_press()
    {
        m_fade_image.SetFade (true, () => {
            SceneManager.LoadScene("credits");
        });
        Messenger<bool>.Broadcast ("VolumeOff", true);
    }
    private void show_panel_gdpr()
    {
        m_panel_gdpr.ShowPanel();
    }

    IEnumerator hide_panel_begin()
    {
        // The start button goes at once so it cannot be pressed again while the fade runs.
        m_button_start.gameObject.SetActive (false);

        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        // Each pair of endpoints keeps the graphic's current RGB and differs only in alpha, so the
        // fade always runs from 1 to 0 whatever alpha it held.
        Color c_1 = m_image_samurai.color;
        c_1.a = 1.0f;
        Color c_2 = m_image_samurai.color;
        c_2.a = 0.0f;

        Color c_5 = m_sprite_samurai_story_text.color;
        c_5.a = 1.0f;
        Color c_6 = m_sprite_samurai_story_text.color;
        c_6.a = 0.0f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;

            m_image_samurai.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            // The second logo copies the samurai image's whole colour, RGB included, instead of
            // fading from its own.
            m_image_velmetor.color = m_image_samurai.color;
            m_sprite_samurai_story_text.color = Color.Lerp(c_5, c_6, (ElapsedTime / TotalTime));
            yield return null;
        }

        m_panel_begin.SetActive(false);

        // show_map in turn starts the button slide-in, so the order is intro out, then map and
        // buttons together.
        StartCoroutine("show_map");

        // The corner buttons and the chest appear only after the intro fade has finished.
        m_button_settings.Show();
        m_button_achivement.Show();
        m_button_score.Show();
        m_button_go_to_velmetor_games.GetComponent<ButtonActive>().Show();

        m_chest_manager.Show ();
    }
    IEnumerator show_map()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        m_sprite_map.gameObject.SetActive (true);

        Color c_1 = m_sprite_map.color;
        c_1.a = 0.0f;

        Color c_2 = m_sprite_map.color;
        c_2.a = 1.0f;

        // The map is set transparent before the first yield so it is never drawn at its stored
        // alpha.
        m_sprite_map.color = c_1;
        
        // Started before the loop, so the buttons slide in during the same second the map fades
        // in.
        StartCoroutine("show_button_story_and_endless");
        
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            
            m_sprite_map.color = Color.Lerp (c_1, c_2, (ElapsedTime / TotalTime));

            yield return null;
        }
    }
    IEnumerator show_panel_story_mode()
    {
        unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtStory);

        // Both panel coroutines start the slide-out and then wait 0.5 s, half of its one-second
        // run, so the panel appears while the buttons are still leaving.
        StartCoroutine("hide_button_story_and_endless");

        yield return new WaitForSeconds (0.5f);

        m_panel_story_mode.show_button();
        m_button_back.Show();

        // A back press hides the back button and the story panel, then slides the mode buttons in
        // again, which also stops a slide-out still running.
        m_button_back.SetCallback (() => {
            m_button_back.Hide();
            m_panel_story_mode.hide_button();
            StartCoroutine("show_button_story_and_endless");
        });

    }
    IEnumerator show_panel_endless_mode()
    {
        unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtEndless);

        StartCoroutine("hide_button_story_and_endless");

        yield return new WaitForSeconds (0.5f);

        m_panel_endless_mode.show_button();
        m_button_back.Show();

        // Same back path as the story panel, but closing the endless panel.
        m_button_back.SetCallback (() => {
            m_button_back.Hide();
            m_panel_endless_mode.hide_button();
            StartCoroutine("show_button_story_and_endless");
        });
    }
    /// <summary>
    /// Each button slides from 2000 units off screen to a fixed target. Story goes from x -2000 to
    /// -250, endless from x 2000 to 250, and fruit from y -2000 to -170. Clicks stay off until the
    /// slide ends. A slide-out still running is stopped, so it cannot hide them afterwards.
    /// </summary>
    IEnumerator show_button_story_and_endless()
    {
        // StopCoroutine with a string only stops coroutines started with that same string, which
        // is how every call here starts hide_button_story_and_endless.
        StopCoroutine("hide_button_story_and_endless");
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        // With the flag set, story and fruit stay inactive, though their positions are still moved
        // below.
        if (m_is_hide_button_story == false) {
        	m_button_story.gameObject.SetActive (true);
           	m_button_fruit.gameObject.SetActive (true);
        }
        m_button_endless.gameObject.SetActive (true);

        m_button_story.interactable = false;
        m_button_endless.interactable = false;
        m_button_fruit.interactable = false;

        Vector3 pos_story = m_button_story.transform.localPosition;
        pos_story.x = -250.0f;
        // The two-argument Vector3 constructor keeps the button's y and sets z to 0 for the start
        // point.
        Vector3 start_pos_story = new Vector3 (-2000.0f, pos_story.y);
        m_button_story.transform.localPosition = start_pos_story;

        Vector3 pos_endless = m_button_endless.transform.localPosition;
        pos_endless.x = 250.0f;
        Vector3 start_pos_endless = new Vector3 (2000.0f, pos_endless.y);
        m_button_endless.transform.localPosition = start_pos_endless;

        Vector3 pos_fruit = m_button_fruit.transform.localPosition;
        pos_fruit.y = -170.0f;
        Vector3 start_pos_fruit = new Vector3 (pos_fruit.x, -2000.0f);
        m_button_fruit.transform.localPosition = start_pos_fruit;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            
            m_button_story.transform.localPosition = Vector3.Lerp (start_pos_story, pos_story, (ElapsedTime / TotalTime));
            m_button_endless.transform.localPosition = Vector3.Lerp (start_pos_endless, pos_endless, (ElapsedTime / TotalTime));
            m_button_fruit.transform.localPosition = Vector3.Lerp (start_pos_fruit, pos_fruit, (ElapsedTime / TotalTime));
            
            yield return null;
        }

        // Endless always becomes clickable; story and fruit only when the flag allows them.
        if (m_is_hide_button_story == false) {
        	m_button_story.interactable = true;
            m_button_fruit.interactable = true;
        }
        m_button_endless.interactable = true;
    }
    IEnumerator hide_button_story_and_endless()
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;

        if (m_is_hide_button_story == false) {
        	m_button_story.gameObject.SetActive (true);
            m_button_fruit.gameObject.SetActive (true);
        }
        m_button_endless.gameObject.SetActive (true);

        m_button_story.interactable = false;
        m_button_endless.interactable = false;
        m_button_fruit.interactable = false;

        Vector3 pos_story = m_button_story.transform.localPosition;
        // Slide-out targets come from where the buttons are now: story at -250 goes to -2500,
        // endless at 250 goes to 2500, and fruit drops from -170 to -2000.
        Vector3 start_pos_story = new Vector3 (pos_story.x * 10.0f, pos_story.y);
        m_button_story.transform.localPosition = start_pos_story;

        Vector3 pos_endless = m_button_endless.transform.localPosition;
        Vector3 start_pos_endless = new Vector3 (pos_endless.x * 10.0f, pos_endless.y);
        m_button_endless.transform.localPosition = start_pos_endless;

        Vector3 pos_fruit = m_button_fruit.transform.localPosition;
        Vector3 start_pos_fruit = new Vector3 (pos_fruit.x, -2000.0f);
        m_button_fruit.transform.localPosition = start_pos_fruit;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            
            // The Lerp runs from the current spot to the far point, the reverse of the slide-in.
            m_button_story.transform.localPosition = Vector3.Lerp (pos_story, start_pos_story, (ElapsedTime / TotalTime));
            m_button_endless.transform.localPosition = Vector3.Lerp (pos_endless, start_pos_endless, (ElapsedTime / TotalTime));
            m_button_fruit.transform.localPosition = Vector3.Lerp (pos_fruit, start_pos_fruit, (ElapsedTime / TotalTime));
            
            yield return null;
        }

        // All three are deactivated whatever the flag, so the next slide-in decides again which
        // ones to show.
        m_button_story.gameObject.SetActive (false);
        m_button_endless.gameObject.SetActive (false);
        m_button_fruit.gameObject.SetActive (false);
    }
}
