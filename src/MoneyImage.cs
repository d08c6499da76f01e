/*
 * Keeps the player's money count and its label in step: Awake reads the saved total, "BuyLevel"
 * subtracts and saves, and "ShowMoney" adds to the display only.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MoneyImage : MonoBehaviour {
	private Image m_image;
	private Text m_text_money;
	private int m_money;

	public int Money {
		get { return m_money; }
	}

	private void Awake() {
		m_image = transform.GetComponent<Image>();
		m_text_money = transform.Find("Text").GetComponent<Text>();

		// Starts at 0 when no total has ever been saved.
		m_money = 0;
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY)) {
			m_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
		}
		m_text_money.text = m_money.ToString();
	}

	private void OnEnable() {
		Messenger<int>.AddListener("BuyLevel", MoneyChanged);
		Messenger<int>.AddListener("ShowMoney", MoneyAdded);
	}

	private void OnDisable() {
		Messenger<int>.RemoveListener("BuyLevel", MoneyChanged);
		Messenger<int>.RemoveListener("ShowMoney", MoneyAdded);
	}

	/// <summary>
	/// Clamps at zero rather than going negative: 50 minus a price of 80 leaves 0, which is then
	/// written and saved.
	/// </summary>
	public void MoneyChanged(int m) {
		m_money -= m;
		if (m_money < 0) {
			m_money = 0;
		}
		UpdateMoney();
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, m_money);
		SaveLoadManager.save_all();
	}

	// The chest's coins, which ChestManager saves itself.
	private void MoneyAdded(int m) {
		m_money += m;
		UpdateMoney();
	}

	private void UpdateMoney() {
		m_text_money.text = m_money.ToString();
	}
}
