/*
 * Displays the highest running score reached since the last "StartNewGame" message, not the saved
 * record. The running total never drops below zero, so scores of +3 then -5 leave 0 while the text
 * still shows 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaxScore : MonoBehaviour {
	private Text m_text_score;

    private long m_score;

    private long m_max_score;

    void Awake() {
        m_text_score = transform.GetComponent<Text> ();
    }

    void OnEnable() {
        Messenger<int>.AddListener("SCORE", addScore);
        Messenger.AddListener("StartNewGame", StartNewGame);
    }

    void OnDisable() {
        Messenger<int>.RemoveListener("SCORE", addScore);
        Messenger.RemoveListener("StartNewGame", StartNewGame);
    }

    void StartNewGame() {
        m_score = 0;
        m_max_score = 0;
        UpdateScore();
    }

    void addScore(int value) {
        m_score += value;
        if (m_score < 0) {
            m_score = 0;
        }

        if (m_max_score < m_score) {
            m_max_score = m_score;
        }
        UpdateScore();
    }

    void UpdateScore() {
        m_text_score.text = m_max_score.ToString();
    }
}
