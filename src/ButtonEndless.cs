/*
 * Level button for endless mode that keeps its lock state in saved data under its level type and
 * shows a lock sprite while locked. button_unlock saves 1 under that type and restores the sprite
 * that Awake read from the Image before swapping it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonEndless : MonoBehaviour {
	public Sprite m_sprite_lock;
	/// <summary>
	/// Captured in Awake before the lock sprite replaces it, so button_unlock can put it back.
	/// </summary>
	private Sprite m_sprite;
	public bool m_is_lock = true;
	public SaveLoadManager.Type m_type_level = SaveLoadManager.Type.NONE;
	public int m_buy_money;
	public Constants.Difficulty m_difficulty;
	private Image m_image;

	public Sprite SelfSprite {
		get { return m_sprite; }
	}
	private void Awake() {
		m_image = GetComponent<Image>();
		m_sprite = m_image.sprite;
		// Unlocks only if the inspector left it locked and a saved value above zero exists; a
		// missing key or a saved 0 keeps the lock.
		if (SaveLoadManager.HasKey(m_type_level) && m_is_lock && SaveLoadManager.GetInt(m_type_level) > 0) {
			m_is_lock = false;
		}

		if (m_is_lock) {
			m_image.sprite = m_sprite_lock;
		}
	}

	/// <summary>
	/// The names returned here drive the per-scene score keys and are the scenes that load_level
	/// opens.
	/// </summary>
	public string get_name_scene() {
		switch (m_type_level) {
			case SaveLoadManager.Type.ENDLESS_LEVEL_1: {
					return "level_5";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_2: {
					return "level_2";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_3: {
					return "level_3";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_4: {
					return "level_4";
				}
			case SaveLoadManager.Type.ENDLESS_LEVEL_5: {
					return "level_1";
				}
		}
		// Reached for NONE or any other type without a case.
		return string.Empty;
	}

	public void button_unlock() {
		SaveLoadManager.SetInt(m_type_level, 1);
		m_is_lock = false;
		m_image.sprite = m_sprite;
	}

	public void load_level() {
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_1) {
			SceneManager.LoadScene("level_5");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_2) {
			SceneManager.LoadScene("level_2");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_4) {
			SceneManager.LoadScene("level_4");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_5) {
			SceneManager.LoadScene("level_1");
		}
		if (m_type_level == SaveLoadManager.Type.ENDLESS_LEVEL_3) {
			SceneManager.LoadScene("level_3");
		}
	}
}
