/*
 * Shows the left and right kick hints once per component, at the first new game, then fades them
 * out. Awake looks up both texts and switches them to Russian labels when the system language is
 * Russian. Start hides them by setting alpha to zero. The first "StartNewGame" message then runs
 * HideAll: full opacity for 10 seconds, then a 2-second fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelHelp : MonoBehaviour
{
	Text m_left_kick;
	Text m_rigth_kick;
	bool m_is_first_game = true;
	// Use this for initialization
	void Awake () {
		m_left_kick = transform.Find("TextLeftHelpt").GetComponent<Text>();
		m_rigth_kick = transform.Find ("TextRightHelp").GetComponent<Text> ();

		if(Application.systemLanguage == SystemLanguage.Russian)
		{
			m_left_kick.text = "Левый удар";
			m_rigth_kick.text = "Правый удар";
		}
	}

	void Start()
	{
		Color color = new Color ();
		// Both texts take the left text's RGB, so the right text ends up with the same colour as
		// the left.
		color = m_left_kick.color;
		color.a = 0;
		m_left_kick.color = color;
		m_rigth_kick.color = color;
	}

	private void OnEnable()
	{
		Messenger.AddListener ("StartNewGame", StartNewGame);
	}
	void OnDisable()
	{
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
	}

	void StartNewGame ()
	{
		// The flag keeps later new games from showing the hints again.
		if (m_is_first_game)
		{
			StartCoroutine ("HideAll");
			m_is_first_game = false;
		}
	}

	IEnumerator HideAll ()
	{
		Color color = new Color ();

		color = m_left_kick.color;
		color.a = 1f;
		m_left_kick.color = color;
		m_rigth_kick.color = color;

		yield return new WaitForSeconds (10);

		float time = 0;
		float time_hide = 2;
		float time_iter = 0.1f;
		color = new Color ();
		color = m_left_kick.color;
		color.a = 1f;
		m_left_kick.color = color;
		m_rigth_kick.color = color;
		while (true)
		{
			// Alpha drops by 0.05 per 0.1-second step: 1 at time 0, 0.5 at time 1, 0 at time 2,
			// after which the loop ends.
			color.a = 1 - time / time_hide;
			m_left_kick.color = color;
			m_rigth_kick.color = color;
			if (time >= time_hide)
				break;
			time += time_iter;
			yield return new WaitForSeconds (time_iter);
		}
	}
}
