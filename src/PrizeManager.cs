/*
 * Sums "SCORE" messages into a running score that never drops below zero, and walks a ladder of
 * eight thresholds. Crossing the current threshold plays a gong if sound is on, broadcasts a
 * "money" amount, and broadcasts a "RollFruitShow" with that amount at a fixed position.
 * "StartNewGame" resets both score and ladder.
 */
using UnityEngine;

public class PrizeManager : MonoBehaviour {
	int m_curr_score;
	Vector3 pos_roll_show = new Vector3 (0f, -2.5f, 0f);
	/// <summary>
	/// Step of the next unclaimed prize, starting at 1; after the eighth it becomes 9, which
	/// matches no case, so no further prizes are given.
	/// </summary>
	int m_curr_prize = 1;
	bool m_is_sound = true;

	void Awake() {
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.SOUND_ON)) {
			// Sound stays on unless a saved SOUND_ON value exists and is zero or less.
			if (SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON) <= 0) {
				m_is_sound = false;
			}
		}
	}

	void OnEnable() {
		Messenger<int>.AddListener ("SCORE", addScore);
		Messenger.AddListener ("StartNewGame", StartNewGame);
	}
	
	void OnDisable() {
		Messenger<int>.RemoveListener ("SCORE", addScore);
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
	}

	void StartNewGame() {
		m_curr_score = 0;
		m_curr_prize = 1;
	}

	void addScore(int value) {
		m_curr_score += value;
		if (m_curr_score < 0) {
			m_curr_score = 0;
		}

		// At most one step per call. Suppose a single 40 arrives at score 0: the score passes 25
		// and pays 3, but the 35 step waits for the next SCORE message.
		switch (m_curr_prize) {
		case 1:
			if (m_curr_score >= 25) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (3);
			}
			break;
		case 2:
			if (m_curr_score >= 35) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (5);
			}
			break;
		case 3:
			if (m_curr_score >= 50) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (10);
			}
			break;
		case 4:
			if (m_curr_score >= 75) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (15);
			}
			break;
		case 5:
			if (m_curr_score >= 100) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (50);
			}
			break;
		case 6:
			if (m_curr_score >= 150) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (250);
			}
			break;
		case 7:
			if (m_curr_score >= 300) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (1000);
			}
			break;
		case 8:
			if (m_curr_score >= 1000) {
				m_curr_prize = m_curr_prize + 1;
				broadcast_money (99999);
			}
			break;
		}
	}

	void broadcast_money(int money) {
		if (m_is_sound) {
			Singleton<SoundManager>.Instance.PlaySound ("gong", 1f);
		}
		Messenger<int>.Broadcast("money", money);
		Messenger<Vector3, string>.Broadcast("RollFruitShow", pos_roll_show, money.ToString());
	}
}
