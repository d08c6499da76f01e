/*
 * Fades the exit and replay buttons in and out together. A ShowButtonPanel message fades them in
 * after half a second, and a false is_death_player fades them out. Exit fades the buttons out,
 * broadcasts IsHideCurtain true and loads menu_v2 after 0.7 s. Replay broadcasts StartNewGame.
 * Each click disables its own button, and ShowImagev2 makes both interactive again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ButtonPanel : MonoBehaviour {

	private Button m_exit;
	private Button m_replay;

	private void Awake()
	{
		m_exit = transform.Find("ButtonExit").GetComponent<Button>();
		m_replay = transform.Find("ButtonReplay").GetComponent<Button>();
		// Both buttons start invisible and not interactive at alpha 0, which is also where
		// ShowImagev2 starts its fade.
		HideImage();
	}

	// Use this for initialization
	void Start () {
		m_exit.onClick.AddListener(exit_to_menu);
		m_replay.onClick.AddListener(replay);
	}

	private void OnEnable()
	{
		Messenger<bool>.AddListener("is_death_player", is_death_player);
		Messenger.AddListener("ShowButtonPanel", ShowButtonPanel);
	}

	private void OnDisable()
	{
		Messenger<bool>.RemoveListener("is_death_player", is_death_player);
		Messenger.RemoveListener("ShowButtonPanel", ShowButtonPanel);
	}

	private void is_death_player(bool value)
	{
		// A true value is ignored here; the panel waits for ShowButtonPanel, which AbstractAct
		// sends after any advert.
		if (value)
		{
		}
		else
		{
			Hide();
		}
	}

	private void ShowButtonPanel()
	{
		Show();
	}

	private void exit_to_menu()
	{
		// Stops any running fade first, so a pending fade-in cannot turn the buttons back on while
		// the menu loads.
		StopAllCoroutines();
		StartCoroutine(LoadMenu());
		m_exit.interactable = false;
	}

	private IEnumerator LoadMenu()
	{
		Hide(); 
		Messenger<bool>.Broadcast("IsHideCurtain", true);
		yield return new WaitForSeconds(0.7f);
		SceneManager.LoadScene("menu_v2");
	}

	private void replay()
	{
		Messenger.Broadcast("StartNewGame");
		m_replay.interactable = false;
	}

	private void HideImage()
	{
		Color color_exit = m_exit.image.color;
		color_exit.a = 0f;
		m_exit.image.color = color_exit;
		m_exit.image.enabled = false;
		m_exit.interactable = false;

		// Reuses the exit button's color with alpha 0, so the replay button also takes on the exit
		// button's RGB.
		m_replay.image.color = color_exit;
		m_replay.image.enabled = false;
		m_replay.interactable = false;
	}

	public void Show()
	{	
		StartCoroutine(ShowImagev2());
	}

	public void Hide()
	{
		StartCoroutine(HideImagev2());
	}

	private IEnumerator HideImagev2()
	{
		// Always fades from alpha 1 to 0 over 0.5 s, whatever the current alpha. On the last frame
		// ElapsedTime / TotalTime can pass 1, and Color.Lerp clamps it.
		Color c_start =  m_exit.image.color;
		c_start.a = 1f;
		Color c_end = m_exit.image.color;
		c_end.a = 0f;
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_exit.image.color = Color.Lerp(c_start, c_end, ElapsedTime / TotalTime);
			m_replay.image.color = m_exit.image.color;
			yield return null;
		}

		// Interactivity is turned off only after the fade ends, so the buttons can still be
		// clicked during it.
		m_exit.image.enabled = false;
		m_exit.interactable = false;

		m_replay.image.enabled = false;
		m_replay.interactable = false;

	}

	private IEnumerator ShowImagev2()
	{
		yield return new WaitForSeconds(0.5f);
		Color c_start =  m_exit.image.color;
		c_start.a = 0f;
		Color c_end = m_exit.image.color;
		c_end.a = 1f;
		// Buttons are enabled and interactive before the fade starts, so they respond while still
		// nearly transparent.
		m_exit.image.enabled = true;
		m_exit.interactable = true;
		m_replay.image.enabled = true;
		m_replay.interactable = true;

		float ElapsedTime = 0f;
		float TotalTime = 0.5f;  
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			m_exit.image.color = Color.Lerp(c_start, c_end, ElapsedTime / TotalTime);
			m_replay.image.color = m_exit.image.color;
			yield return null;
		}
	}
}
