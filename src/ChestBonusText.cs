/*
 * Shows each "ShowMoney" amount as "+N" (25 becomes "+25") on the TextRoll child and plays its
 * Show animation, listening only while enabled.
 */
using UnityEngine;
using TMPro;

public class ChestBonusText : MonoBehaviour {
	private Animator m_animator;
	private TextMeshProUGUI m_text;

	// Use this for initialization
	void Awake() {
		m_animator = transform.Find("TextRoll").GetComponent<Animator>();
		m_text = transform.Find("TextRoll").GetComponent<TextMeshProUGUI>();
	}

	void OnEnable() {
		Messenger<int>.AddListener("ShowMoney", ShowMoney);
	}

	void OnDisable() {
		Messenger<int>.RemoveListener("ShowMoney", ShowMoney);
	}

	private void ShowMoney(int money) {
		m_text.text = "+" + money.ToString();
		m_animator.Play("Show");
	}
}
