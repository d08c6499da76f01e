/*
 * Level button for the select panel: a press hands this button to PanelSelectLevel, which reads
 * its lock state, price, difficulty and scene name. The lock state lives in saved data under the
 * level type, and button_unlock writes 1 there so Awake finds it unlocked next time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonLoadLevel : MonoBehaviour {
	public Sprite m_sprite_lock;
	/// <summary>
	/// Public, but overwritten in Awake with the Image's current sprite, which the panel shows once
	/// the level is unlocked.
	/// </summary>
	public Sprite m_sprite;
	public PanelSelectLevel m_panel_select_level;
	public bool m_is_lock = true;
	public SaveLoadManager.Type m_type_level = SaveLoadManager.Type.NONE;
	public int m_buy_money;
	public Constants.Difficulty m_difficulty;
	private Image m_image;

	private void Awake() {
		m_image = GetComponent<Image>();
		m_sprite = m_image.sprite;
		if (SaveLoadManager.HasKey(m_type_level) && m_is_lock && SaveLoadManager.GetInt(m_type_level) > 0) {
			m_is_lock = false;
		}

		if (m_is_lock) {
			m_image.sprite = m_sprite_lock;
		}
	}

	public void button_press() {
		m_panel_select_level.show_panel(this);
	}

	/// <summary>
	/// ENDLESS_LEVEL_2 opens level_3 and ENDLESS_LEVEL_3 opens level_2, the same pairs
	/// get_name_scene returns.
	/// </summary>
	public void load_level() {
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_1) {
			SceneManager.LoadScene("level_1");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_2) {
			SceneManager.LoadScene("level_3");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_4) {
			SceneManager.LoadScene("level_4");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_5) {
			SceneManager.LoadScene("level_5");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_3) {
			SceneManager.LoadScene("level_2");
		}
	}

	public string get_name_scene() {
		switch (m_type_level) {
			case SaveLoadManager.Type.ENDLESS_LEVEL_1: {
				return "level_1";
			}
			case SaveLoadManager.Type.ENDLESS_LEVEL_2: {
					return "level_3";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_3: {
					return "level_2";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_4: {
					return "level_4";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_5: {
					return "level_5";
				}
		}
		return string.Empty;
	}

	public void button_unlock() {
		SaveLoadManager.SetInt(m_type_level, 1);
		m_is_lock = false;
		m_image.sprite = m_sprite;
	}
}
