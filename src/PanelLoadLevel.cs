/*
 * Drives the level-details panel for one ButtonEndless. ShowPanel stores the button, slides the
 * panel from its scene position to the origin over one second, and fills the fields. Locked levels
 * show a buy button with a price, and unlocked ones show a start button. Saved records are read
 * from SaveLoadManager under keys made of an enum name followed by the scene name. The panel talks
 * outward through two static events, raised on back and on start, and through a "BuyLevel"
 * Messenger broadcast when a level is bought.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelLoadLevel : MonoBehaviour
{
    public delegate void PressButtonBack();
    /// <summary>
    /// These events are static, so subscribers hear them from every instance of the panel and must
    /// unsubscribe themselves.
    /// </summary>
    public static event PressButtonBack OnPressButtonBack;
    public delegate void PressButtonStart(string name_level);
    public static event PressButtonStart OnPressButtonStart;

    private ButtonEndless m_button_endless;
    private Button m_butt_start;
    private Button m_butt_back;
    private Image m_image_icon;
    private Button m_butt_buy_level;
    private Text m_butt_buy_text;
    private Text m_butt_start_text;

    private Text m_text_max_score;
    private Text m_text_max_level;
    private Text m_text_difficulty_level;
    private Text m_text_difficulty_level_2;
    private Text m_text_max_score_name;
    private Text m_text_max_level_name;
    private Vector3 m_start_position = new Vector3();

    private MoneyImage m_money_image;
    private BathTokenManager m_bath_token_manager;

    private void Awake()
    {
        m_butt_start = transform.Find ("ButtonLoadOrBuy").GetComponent<Button> ();
        m_butt_back = transform.Find ("ButtonBack").GetComponent<Button> ();
        m_image_icon = transform.Find ("ImageIcon").GetComponent<Image> ();
        m_butt_buy_level = transform.Find ("ButtonBuyLevel").GetComponent<Button> ();
        m_butt_buy_text = transform.Find ("ButtonBuyLevel/Text").GetComponent<Text> ();
        m_butt_start_text = transform.Find ("ButtonLoadOrBuy/Text").GetComponent<Text> ();
        m_text_max_score = transform.Find ("TextMaxScore").GetComponent<Text> ();
        m_text_max_level = transform.Find ("TextMaxLevel").GetComponent<Text> ();
        m_text_difficulty_level = transform.Find ("TextDifficultyLevel").GetComponent<Text> ();
        m_text_difficulty_level_2 = transform.Find ("TextDifficultyLevel/Text").GetComponent<Text> ();
        m_text_max_score_name = transform.Find ("TextMaxScoreName").GetComponent<Text> ();
        m_text_max_level_name = transform.Find ("TextMaxLevelName").GetComponent<Text> ();
        // The panel's position as placed in the scene becomes its hidden position. It slides
        // between that spot and the origin.
        m_start_position = transform.localPosition;
        m_money_image = transform.Find ("ImageMoney").GetComponent<MoneyImage>();
		m_bath_token_manager = transform.Find ("PanelBathToken").GetComponent<BathTokenManager> ();
        
        m_butt_start.onClick.AddListener (() => 
        {
            start_game();
        });
        m_butt_back.onClick.AddListener (() => 
        {
            HidePanel();
        });
        m_butt_buy_level.onClick.AddListener (() => 
        {
            buy_level();
        });

        init_localisation();

    }

    private void init_localisation()
    {
        // For Russian only the back button is relabelled. Otherwise the two record labels get
        // English text, and any other text keeps its scene value.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            m_butt_back.transform.GetComponentInChildren<Text> ().text = "Назад";
        }
        else
        {
            m_text_max_score_name.text = "Max score:";
            m_text_max_level_name.text = "Max level:";
        }
    }

    /// <summary>
    /// update_button reads the stored button without a null check, so b must not be null here.
    /// </summary>
    public void ShowPanel(ButtonEndless b)
    {
        m_button_endless = b;
        StartCoroutine (MovePanel (m_start_position, new Vector3 (0, 0, 0)));
        update_button();
        update_panel();
    }

    public void HidePanel()
    {
        // Listeners are told about the back press before the slide-out starts.
        if (OnPressButtonBack != null)
            OnPressButtonBack();

        StartCoroutine (MovePanel (new Vector3 (0, 0, 0), m_start_position));
    }

    private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 1f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;                  
            transform.localPosition = Vector3.Lerp (pos_start, pos_move, (ElapsedTime / TotalTime));       
            yield return null;                   
        }
    }

    private void update_panel()
    {
        if (m_button_endless == null)
        {
            return;
        }

        string scene_name = m_button_endless.get_name_scene();
        // Both records show "0" unless a saved value exists.
        m_text_max_score.text = "0";
        m_text_max_level.text = "0";
        // The key is the enum member name joined to the scene name, so MAX_SCORE for scene
        // "Forest" reads the key "MAX_SCOREForest".
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.MAX_SCORE.ToString () + scene_name))
            m_text_max_score.text = SaveLoadManager.GetInt (SaveLoadManager.Type.MAX_SCORE.ToString () + scene_name).ToString ();
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.MAX_LEVEL.ToString () + scene_name))
            m_text_max_level.text = SaveLoadManager.GetInt (SaveLoadManager.Type.MAX_LEVEL.ToString () + scene_name).ToString ();

        // Three separate checks, one per difficulty. Any other value leaves the previous text and
        // color in place. The second text mirrors the first, but only the first is recolored.
        if (m_button_endless.m_difficulty == Constants.Difficulty.EASY)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                m_text_difficulty_level.text = "Легкий";
                m_text_difficulty_level_2.text = "Легкий";
            }
            else
            {
                m_text_difficulty_level.text = "Easy";
                m_text_difficulty_level_2.text = "Easy";
            }
            
            m_text_difficulty_level.color = new Color (0.3137255f, 0.9411765f, 0.2901961f);
        }

        if (m_button_endless.m_difficulty == Constants.Difficulty.MEDIUM)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                m_text_difficulty_level.text = "Средний";
                m_text_difficulty_level_2.text = "Средний";
            }
            else
            {
                m_text_difficulty_level.text = "Medium";
                m_text_difficulty_level_2.text = "Medium";
            }
            
            m_text_difficulty_level.color = new Color (0.9411765f, 0.9215686f, 0.2901961f);
        }

        if (m_button_endless.m_difficulty == Constants.Difficulty.HARD)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                m_text_difficulty_level.text = "Сложный";
                m_text_difficulty_level_2.text = "Сложный";
            }
            else
            {
                m_text_difficulty_level.text = "Hard";
                m_text_difficulty_level_2.text = "Hard";
            }

            m_text_difficulty_level.color = new Color (0.9411765f, 0.2901961f, 0.2901961f);
        }

		// The token count defaults to 0 when nothing has been saved for this scene.
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.BATH_TOKEN.ToString () + scene_name)) {
			int i = SaveLoadManager.GetInt (SaveLoadManager.Type.BATH_TOKEN.ToString () + scene_name);
			m_bath_token_manager.set_token (i);
		} else {
			m_bath_token_manager.set_token (0);
		}

    }

    private void update_button()
    {
        // A locked level swaps the start button for a buy button that shows the price.
        if (m_button_endless.m_is_lock)
        {
            m_butt_buy_level.gameObject.SetActive (true);
            m_butt_start.gameObject.SetActive (false);
            m_image_icon.sprite = m_button_endless.m_sprite_lock;
            m_butt_buy_text.text = m_button_endless.m_buy_money.ToString();

            // The buy button is enabled only when the money is at least the price. With a price of
            // 100, a balance of 99 disables it and a balance of 100 enables it.
            if (m_money_image.Money < m_button_endless.m_buy_money)
                m_butt_buy_level.interactable = false;
            else
                m_butt_buy_level.interactable = true;
        }
        else
        {
            m_butt_buy_level.gameObject.SetActive (false);
            m_butt_start.gameObject.SetActive (true);

            m_butt_start.interactable = true;
            m_image_icon.sprite = m_button_endless.SelfSprite;
            // English is written first and then replaced for Russian, so every other language
            // shows "Start".
            m_butt_start_text.text = "Start";
            if (Application.systemLanguage == SystemLanguage.Russian)
                m_butt_start_text.text = "Начать";
        }
    }

    /// <summary>
    /// Nothing happens when no button is stored or the level is locked. Otherwise listeners receive
    /// the scene name to load.
    /// </summary>
    private void start_game()
    {
        if (m_button_endless == null)
        {
            return;
        }

        if (m_button_endless.m_is_lock)
        {
            return;
        }
            
        if (OnPressButtonStart != null)
        {
            OnPressButtonStart(m_button_endless.get_name_scene());
        }
    }

    private void buy_level()
    {
        if (m_button_endless == null)
        {
            return;
        }

        if (m_button_endless.m_is_lock)
        {
            // The price is only broadcast here. Any handling of money is left to the "BuyLevel"
            // listeners.
            Messenger<int>.Broadcast("BuyLevel", m_button_endless.m_buy_money);
            m_button_endless.button_unlock();
            // The fields are refreshed after unlocking, so update_button now takes the unlocked
            // branch and shows the start button.
            update_panel ();
            update_button ();
        }
    }
}
