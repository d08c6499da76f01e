/*
 * Runs endless mode around the player's death. The shop opens two seconds after start, and a death
 * message opens the game-over panel one second later. That panel offers a paid continue, a
 * rewarded-video continue and a rewarded-video money bonus. The video choice is kept in two flags
 * that are read one second after the video-finished message arrives, and update_button_appodeal
 * clears both flags. Money changes go out as messages, not direct calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainEndlessMode : MonoBehaviour
{
    private Animator m_animator;
    /// <summary>
    /// Price of a paid continue. It rises after every purchase and returns to the start value on a
    /// new game.
    /// </summary>
    private int m_money_for_life_player = 3;
    private ManagerMoney m_manager_money;
    private Button m_button_buy_life_for_money;
    private Button m_button_move;
    private Button m_button_free;
    /// <summary>
    /// Awake overwrites this initializer with the starting life price, and each purchase adds twice
    /// this amount.
    /// </summary>
    private int m_money_progress = 5;
    private Text m_text_money;
    private int m_start_money_life;
    private bool m_is_free_move;
    private bool m_is_move;
    /// <summary>
    /// Cooldown state for rewarded videos. The ban flag keeps both video buttons disabled, and the
    /// counter chooses the cooldown length.
    /// </summary>
    private bool m_is_ban_rewarded_video = false;
    private float m_count_show_rewarded_video = 0;
    /// <summary>
    /// Decides what CoroutineNewGame does. True resets the run. False, set by either kind of
    /// continue, keeps the run and broadcasts life instead.
    /// </summary>
    private bool m_is_new_game = true;

    private Text m_text_advertising_message;
    private FrameText m_frame_advertising;
    private string m_advertising;

    private string m_name_scene;

    private void Awake()
    {
        m_manager_money = transform.Find("Canvas/ImageMoney").GetComponent<ManagerMoney>();
        m_button_buy_life_for_money = transform.Find("Canvas/ButtonMoney").GetComponent<Button>();
        m_button_move = transform.Find("Canvas/ButtonMove").GetComponent<Button>();
        m_button_free = transform.Find("Canvas/PanelShop/ButtonFree").GetComponent<Button>();
        m_animator = GetComponent<Animator>();
        m_text_money = m_button_buy_life_for_money.GetComponentInChildren<Text>();
        m_money_progress = m_money_for_life_player;
        m_start_money_life = m_money_for_life_player;
        m_button_move.onClick.AddListener(ClickMove);
        m_button_free.onClick.AddListener(ClickFreeMoney);
        Appodeal_manager manager_appodeal = Singleton<Appodeal_manager>.Instance;

        m_text_advertising_message = transform.Find("Canvas/AdvertisingMessage").GetComponent<Text>();
        m_frame_advertising = m_text_advertising_message.transform.GetComponent<FrameText>();

        SaveLoadManager.SetInt(SaveLoadManager.Type.HIDE_STORY_BUTTON, 1);
        SaveLoadManager.save_all();

        m_name_scene = SceneManager.GetActiveScene().name;
    }
    
    private void Start()
    {
        // Caches the label before any countdown digit is appended, so each step rebuilds from the
        // base text instead of adding to the previous digit.
        m_advertising = m_text_advertising_message.text;
        update_button_appodeal();
        StartCoroutine("StartGame");
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(2.0f);
        m_animator.Play("ShowShop");
    }

    private void OnEnable()
    {
        Messenger<bool>.AddListener("is_death_player", IsDeathPlayer);
        Messenger<int, string>.AddListener("RVF",RewardedVideoFinished);
    }

    private void OnDisable()
    {
        Messenger<bool>.RemoveListener("is_death_player", IsDeathPlayer);
        Messenger<int, string>.RemoveListener("RVF", RewardedVideoFinished);

    }

    private void IsDeathPlayer(bool value)
    {
        if(value == true)
        {
            Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Death + m_name_scene);
            StartCoroutine("CoroutineDeathPlayer");
        }
    }

    /// <summary>
    /// Waits a second, re-checks video availability, opens the panel, sets the paid-continue button
    /// for the current money and price, then asks for the money to be saved.
    /// </summary>
    IEnumerator CoroutineDeathPlayer()
    {
        yield return new WaitForSeconds(1.0f);
        update_button_appodeal();
        m_animator.Play("ShowGameOverPanel");
        tune_game_over_panel();
        Messenger.Broadcast("moneySave");
    }

    private void update_button_appodeal()
    {
        // Both video buttons are usable only while a video is loaded and no cooldown is running.
        if(Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo() == true && m_is_ban_rewarded_video == false)
        {
            m_button_move.interactable = true;
            m_button_free.interactable = true;
        }
        else
        {
            m_button_move.interactable = false;
            m_button_free.interactable = false;
        }
            
        
        // Clearing both flags here drops any reward choice that CoroutineRewardedVideoFinished has
        // not yet handled.
        m_is_free_move = false;
        m_is_move = false;
    }

    private void RewardedVideoFinished(int amount, string name)
    {
        StartCoroutine("CoroutineRewardedVideoFinished");
    }

    IEnumerator CoroutineRewardedVideoFinished()
    {
        // The flags are read after this delay, so the reward follows the choice recorded by
        // ClickMove or ClickFreeMoney.
        yield return new WaitForSeconds(1.0f);
        if (m_is_free_move == true)
        {
            // The bonus adds 35 money and refreshes the charm buy buttons, whose state depends on
            // money.
            Messenger<int>.Broadcast("moneyS", 35);
            Messenger.Broadcast("UpdNetskueBt");
            m_is_free_move = false;
        }

        if(m_is_move == true)
        {
            // Clearing m_is_new_game makes CoroutineNewGame keep the run and broadcast life.
            m_is_new_game = false;
            m_animator.Play("HideGameOverPanel");
            m_is_move = false;
        }
    }

    IEnumerator BanReawardedVideo()
    {
        m_is_ban_rewarded_video = true;
        m_button_move.interactable = false;
        m_button_free.interactable = false;
        float time_cooldown = 60.0f;
        // Post-increment compares the old count. Calls with old values 0 to 5 get 60 seconds. The
        // seventh call (old value 6) gets 300 seconds and resets the count, so every seventh video
        // starts the long cooldown.
        if (m_count_show_rewarded_video++ > 5)
        {
            time_cooldown = 300.0f;
            m_count_show_rewarded_video = 0;
        }
        yield return new WaitForSeconds(time_cooldown);
        // The buttons stay disabled after the ban ends until update_button_appodeal runs again.
        m_is_ban_rewarded_video = false;
    }

    IEnumerator CoroutineNewGame()
    {
        yield return new WaitForSeconds(0.1f);
        
        if (m_is_new_game == true)
        {
            // Countdown timing: 3 shows for 1.5 s and 2 for 1 s, then 1 appears as the frame
            // hides, and the ad is tried one second later.
            if(Singleton<Appodeal_manager>.Instance.CheckInterstitialOrSkippableVideo() == true)
            {
                m_text_advertising_message.text = m_advertising + " 3";
                m_frame_advertising.Show();
                yield return new WaitForSeconds(1.5f);
                m_text_advertising_message.text = m_advertising + " 2";
                yield return new WaitForSeconds(1.0f);
                m_text_advertising_message.text = m_advertising + " 1";
                m_frame_advertising.Hide();
                yield return new WaitForSeconds(1.0f);
                Singleton<Appodeal_manager>.Instance.tryShowInterstitialOrSkippableVideo();
            }

            // UpdNetskue resets the charm counts before the shop opens again.
            Messenger.Broadcast("UpdNetskue");
            m_animator.Play("ShowShop");
            // Restores the starting life price, undoing the rises from paid continues.
            m_money_for_life_player = m_start_money_life;
            m_start_money_life = m_money_for_life_player;
        }
        else
        {
            Messenger.Broadcast("life");
        }
        update_button_appodeal();
    }

    public void ClickMove()
    {
        if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo())
        {
            m_is_move = true;
            StartCoroutine(BanReawardedVideo());
            Singleton<Appodeal_manager>.Instance.showRewardedVideo();
        }
        else
        {
            m_button_move.interactable = false;
        }
    }

    public void ClickFreeMoney()
    {
        if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo())
        {
            m_is_free_move = true;
            StartCoroutine(BanReawardedVideo());
            Singleton<Appodeal_manager>.Instance.showRewardedVideo();
        }
        else
        {
            m_button_free.interactable = false;
        }
    }

    public void ClickNewGame()
    {
        m_is_new_game = true;
        m_animator.Play("HideGameOverPanel");
    }

    public void ClickExit()
    {
        m_animator.Play("exit");
    }

    public void buy_life_for_money()
    {
        // Example with the starting price 3: the first continue costs 3 and raises the price to 9,
        // and the next costs 9 and raises it to 15.
        if(m_manager_money.Money >= m_money_for_life_player)
        {
            Messenger<int>.Broadcast("moneyS", -m_money_for_life_player);
            m_money_for_life_player += m_money_progress * 2;
            m_is_new_game = false;
            m_animator.Play("HideGameOverPanel");
        }
    }

    private void pause_on()
    {
        Time.timeScale = 0;
    }

    private void pause_off()
    {
        Time.timeScale = 1;
    }

    private void update_game_over_panel()
    {
        Messenger.Broadcast("UpdateGameOver");
    }

    private void new_game()
    {
        StartCoroutine(CoroutineNewGame());
    }

    private void start_new_game()
    {
        Messenger.Broadcast("StartNewGame");
    }

    private void go_to_menu()
    {
        // Time.timeScale is global and survives a scene load, so it is reset to 1 in case pause_on
        // left it at 0.
        Time.timeScale = 1;
        SceneManager.LoadScene("menu_v2");
    }

    private void tune_game_over_panel()
    {
        // The paid-continue button is enabled only when the money covers the current price, and
        // the label shows that price.
        if(m_manager_money.Money < m_money_for_life_player)
        {
            m_button_buy_life_for_money.interactable = false;
        }
        else
        {
            m_button_buy_life_for_money.interactable = true;
        }
        m_text_money.text = m_money_for_life_player.ToString();
    }
}
