/*
 * Keeps the player's money, shows it in a child Text and stores it under the MONEY key. While
 * enabled, "money" adds an amount, "moneyS" adds and saves, and "moneySave" only saves. The stored
 * value is loaded in Awake and saved again on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerMoney : MonoBehaviour {

	private Text m_text_money;
	private int m_money;
	public int Money {
		get {
			return m_money;
		}
	} 

	void Awake() {
		m_text_money = GetComponentInChildren<Text>();
		// Runs after the Text lookup because load calls UpdateMoney. With no saved key, money
		// stays 0 and the text is left unchanged.
		load();
	}

	void OnEnable() {
		Messenger<int>.AddListener("money", MoneyChanged);
		Messenger<int>.AddListener("moneyS", MoneyChangedSave);
		Messenger.AddListener("moneySave",save);
	}

	void OnDisable() {
		Messenger<int>.RemoveListener("money", MoneyChanged);
		Messenger<int>.RemoveListener("moneyS", MoneyChangedSave);
		Messenger.RemoveListener("moneySave", save);
	}

	void OnDestroy() {
		save();
	}

	void UpdateMoney() {
		m_text_money.text = m_money.ToString();
	}

	public void MoneyChanged(int m) {
		m_money += m;
		UpdateMoney();
	}

	public void MoneyChangedSave(int m) {
		m_money += m;
		UpdateMoney();
		save();
		
	}

	void load() {
		if(SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY)) {
			m_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
			UpdateMoney();
		}
	}

	public void save() {
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, m_money);
		SaveLoadManager.save_all();
	}
}
