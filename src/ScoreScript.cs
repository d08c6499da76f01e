/*
 * Keeps a running score in a UI Text. It adds each "SCORE" message value and resets to zero on
 * "StartNewGame".
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {
	
	private Text m_text_score;

	private long m_score;

	void Awake()
	{
		m_text_score = transform.GetComponent<Text> ();
	}

	void OnEnable()
	{
		Messenger<int>.AddListener ("SCORE", addScore);
		Messenger.AddListener ("StartNewGame", StartNewGame);
	}

	void OnDisable()
	{
		Messenger<int>.RemoveListener ("SCORE", addScore);
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
	}

	void StartNewGame()
	{
		m_score = 0;
		UpdateScore ();
	}

	void addScore(int value)
	{
		m_score += value; 

		// Negative totals are clamped, so a score of 2 followed by -4 shows 0.
		if(m_score < 0)
			m_score = 0;

		UpdateScore ();
	}

	void UpdateScore ()
	{
		m_text_score.text = m_score.ToString (); 
	}
}
