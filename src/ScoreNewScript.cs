/*
 * Keeps a running score from "SCORE" messages and resets it to zero on "StartNewGame". It shows
 * the score in a TextMeshPro text and fires the "Anim" trigger on each update when an Animator is
 * present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreNewScript : MonoBehaviour
{
	private Animator m_animator;
	private TextMeshProUGUI m_text;

	private long m_score;

	void Awake ()
	{
		m_text = GetComponent<TextMeshProUGUI> ();
		m_animator = GetComponent<Animator> ();
	}

	void OnEnable ()
	{
		Messenger<int>.AddListener ("SCORE", addScore);
		Messenger.AddListener ("StartNewGame", StartNewGame);
	}

	void OnDisable ()
	{
		Messenger<int>.RemoveListener ("SCORE", addScore);
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
	}

	void StartNewGame ()
	{
		m_score = 0;
		UpdateScore ();
	}

	void addScore (int value)
	{
		m_score += value;
		// The score never goes below zero: with 3 points, a value of -5 gives -2, which is set to
		// 0.
		if (m_score < 0)
			m_score = 0;
		
		UpdateScore ();
	}

	void UpdateScore ()
	{
		m_text.text = m_score.ToString ();
		if (m_animator != null)
		{
			m_animator.SetTrigger ("Anim");
		}
	}
}
