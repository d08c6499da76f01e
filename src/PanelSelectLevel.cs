/*
 * Detail panel for a level button: show_panel records the pressed ButtonLoadLevel, fills the icon,
 * best score, best level and difficulty from it and from saved data, then plays the show
 * animation. The same select button either buys the level or starts it, depending on whether the
 * current button is still locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectLevel : MonoBehaviour {
	private Animator m_animator;
	private ButtonLoadLevel m_curr_button;
	private Button m_butt_start;
	private Text m_butt_start_text;
	private Image m_image_icon;
	private Text m_text_max_score;
	private Text m_text_max_level;
	private Text m_text_difficulty_level;
	/// <summary>
	/// Its Money, read in show_panel, decides whether a locked level can be bought.
	/// </summary>
	public MoneyImage m_money_image;
	// Use this for initialization

	private void Awake() {
		m_animator = GetComponent<Animator>();
		m_butt_start_text = transform.Find("ButtonSelect/Text").GetComponent<Text>();
		m_image_icon = transform.Find("ImageIcon").GetComponent<Image>();
		m_butt_start = transform.Find("ButtonSelect").GetComponent<Button>();
		m_text_max_score = transform.Find("TextMaxScore").GetComponent<Text>();
		m_text_max_level = transform.Find("TextMaxLevel").GetComponent<Text>();
		m_text_difficulty_level = transform.Find("TextDifficultyLevel").GetComponent<Text>();
	}

	public void show_panel(ButtonLoadLevel b) {
		Messenger.Broadcast("ShowImageBg1");
		m_curr_button = b;
		if (m_curr_button.m_is_lock) {
			m_image_icon.sprite = m_curr_button.m_sprite_lock;
			m_butt_start_text.text = "Buy " + m_curr_button.m_buy_money.ToString();
			// Buying needs money at least equal to the price: 99 against 100 disables the button,
			// 100 enables it.
			if (m_money_image.Money < m_curr_button.m_buy_money) {
				m_butt_start.interactable = false;
			}else {
				m_butt_start.interactable = true;
			}

		} else {
			m_butt_start.interactable = true;
			m_image_icon.sprite = m_curr_button.m_sprite;
			m_butt_start_text.text = "Start";
		}
		update_panel();
		m_animator.Play("ShowPanel");
	}

	private void update_panel() {
		string scene_name = m_curr_button.get_name_scene();
		m_text_max_score.text = "0";
		m_text_max_level.text = "0";

		// Keys join the enum name with the scene name, so each scene keeps its own best score and
		// level; without a key the label stays "0".
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name)) {
			m_text_max_score.text = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name).ToString();
		}

		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_LEVEL.ToString() + scene_name)) {
			m_text_max_level.text = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_LEVEL.ToString() + scene_name).ToString();
		}

		// A difficulty outside these three leaves the label from the previous panel.
		if (m_curr_button.m_difficulty == Constants.Difficulty.EASY) {
			m_text_difficulty_level.text = "EASY";
			m_text_difficulty_level.color = new Color(80.0f/255, 240.0f/255, 74.0f/255);
		}
		if (m_curr_button.m_difficulty == Constants.Difficulty.MEDIUM) {
			m_text_difficulty_level.text = "MEDIUM";
			m_text_difficulty_level.color = new Color(240.0f / 255, 235.0f / 255, 74.0f / 255);
		}
		if (m_curr_button.m_difficulty == Constants.Difficulty.HARD) {
			m_text_difficulty_level.text = "HARD";
			m_text_difficulty_level.color = new Color(240.0f / 255, 74.0f / 255, 74.0f / 255);
		}
	}

	public void hide_panel() {
		m_animator.Play("HidePanel");
		Messenger.Broadcast("HideImageBg1");
	}

	public void start_game() {
		if (m_curr_button == null) {
			return;
		}
		// MoneyImage subtracts the price on "BuyLevel"; the panel stays open, so a second press
		// starts the level. The price is not rechecked here, only through the interactable state
		// set in show_panel.
		if (m_curr_button.m_is_lock) {
			Messenger<int>.Broadcast("BuyLevel", m_curr_button.m_buy_money);
			m_image_icon.sprite = m_curr_button.m_sprite;
			m_butt_start_text.text = "Start";

			m_curr_button.button_unlock();
		}else {
			hide_panel();
			m_curr_button.load_level();
		}
	}
}
