/*
 * Runs a tutorial act through its Animator, with one Text for all dialogue. Several methods each
 * set one dialogue line or play one Animator state. The first fight ends on AllBulletDestroy with
 * a dialogue scene. samurai_go_to_right then places the samurai on the right, swaps spawners and
 * sets m_is_fight_2. After that, replay, death and bullet-clear handling choose the second-fight
 * states. Enemies start through the StartOneSpanw broadcast, and the player's input is switched
 * through the mobile stick object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class akt1_1 : MonoBehaviour {

	public GameObject m_samurai = null;
	public GameObject m_mobile_stick_control = null;
	public GameObject m_tutorial_activate = null;
	public GameObject m_spawner_1;
	public GameObject m_spawner_2;
	private Text m_text;
	private Animator m_animator;
	/// <summary>
	/// False during the first fight; only samurai_go_to_right sets it, and nothing here clears it,
	/// so later replays stay on the second fight.
	/// </summary>
	private bool m_is_fight_2;

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
		m_text = transform.Find("Dialogs/Canvas/Text").GetComponent<Text>();
	}

	private void OnEnable()
	{
		Messenger.AddListener("AllBulletDestroy", AllBulletDestroy);
		Messenger<bool>.AddListener("is_death_player", is_death_player);
		Messenger.AddListener("TutorActivate", TutorActive);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("AllBulletDestroy", AllBulletDestroy);
		Messenger<bool>.RemoveListener("is_death_player", is_death_player);
		Messenger.RemoveListener("TutorActivate", TutorActive);
	}

	public void ClickOnReplay()
	{
		// Picks Replay_2 once the second fight has begun, otherwise Replay_1.
		if (m_is_fight_2)
		{
			m_animator.Play("Replay_2");
		}
		else
		{
			m_animator.Play("Replay_1");
		}
	}

	void replay_1()
	{
		Messenger.Broadcast("StartNewGame");
		m_mobile_stick_control.SetActive(false);
		// Restores the opening line and the tutorial trigger before scene_1 plays, so the first
		// fight starts over from its dialogue.
		m_text.text = "Кто это там? Это самурай!\nОн пришел забрать наш рис!\nУбейте его!";
		m_tutorial_activate.SetActive(true);
		m_animator.Play("scene_1");
	}

	void replay_2()
	{
		Messenger.Broadcast("StartNewGame");
		// Uses the same 0.5 s delayed spawn start as the first entry into the second fight.
		StartCoroutine("start_spawn_2");
	}

	public void ClickOnExit()
	{
		m_animator.Play("Exit");
	}

	void go_to_menu()
	{
		SceneManager.LoadScene("menu");
	}

	void go_to_next_level()
	{
		SceneManager.LoadScene("akt2");
	}

	void TutorActive()
	{
		m_text.text = "Нажмите в любом месте экрана\n и самурай ударит катаной.";
		m_animator.Play("TutorText");
	}

	void AllBulletDestroy()
	{
		// Both branches hide the stick before a scene plays, so the player cannot act during it.
		if (m_is_fight_2)
		{
			m_mobile_stick_control.SetActive(false);
			m_animator.Play("scene_6");
		}
		else
		{
			m_mobile_stick_control.SetActive(false);
			m_text.text = "Этот самурай быстр и ловок, надо позвать Химура.";
			m_animator.Play("scene_3");
		}
	}

	void himura_dialog_1()
	{
		m_text.text = "Приветствую тебя Самурай.\nТы находишься на моих землях.\nЗачем ты сюда пришел?";

	} 

	void samurai_dialog_1()
	{
		m_text.text = "Я был самураем у Горо \"Пятый сын\".";
	}

	void samurai_dialog_2()
	{
		m_text.text = "Но в кровопролитной борьбе \nза наследство со своими братьями, он был убит.";
	}

	void samurai_dialog_3()
	{
		m_text.text = "Теперь я ищу нового сюзерена.";
	}

	void himura_dialog_2()
	{
		m_text.text = "Мне как раз нужен самурай, для моей защиты.";
	}

	void himura_dialog_3()
	{
		m_text.text = "Но вначале ты должен пройти тест,\nМои охранники тебя проверят.";
	}

	void himura_dialog_4()
	{
		m_text.text = "Отлично самурай, я нанимаю тебя на работу.";
	}

	void himura_dialog_5()
	{
		m_text.text = "\"кричит на крестьянина:\n\"А вы бездари, все приступайте к работе!";
	}

	void start_fight_2()
	{
		m_samurai.SetActive(false);
		m_animator.Play("scene_5");
	}

	void samurai_go_to_right()
	{
		// Places the samurai at x = 3.8, keeping its y and z, and resets its scale to (1, 1, 1).
		m_samurai.transform.position = new Vector3(3.8f, m_samurai.transform.position.y, m_samurai.transform.position.z);
		m_samurai.transform.localScale = new Vector3(1f, 1f, 1f);
		m_samurai.SetActive(true);
		m_spawner_1.SetActive(false);
		m_spawner_2.SetActive(true);
		m_is_fight_2 = true;
		// The stick is turned on right away below, and again by start_spawn_2 after 0.5 s.
		StartCoroutine("start_spawn_2");
		m_mobile_stick_control.SetActive(true);
	}

	IEnumerator start_spawn_2()
	{
		yield return new WaitForSeconds(0.5f);
		m_mobile_stick_control.SetActive(true);
		Messenger<bool>.Broadcast("StartOneSpanw", true);
	}

	void is_death_player(bool value)
	{
		// Only a death (true) is handled here; false messages are ignored.
		if (value)
		{
			if (m_is_fight_2)
			{
				m_animator.Play("ButtonShow_2");
			}
			else
			{
				m_animator.Play("ButtonShow");
			}
			m_mobile_stick_control.SetActive(false);
		}
	}

	void scene_2_activate()
	{
		m_samurai.SetActive(true);
		m_mobile_stick_control.SetActive(true);
	}

	void StartSpawnHoe()
	{
		// Same broadcast as start_spawn_2, but with no delay and no change to the stick.
		Messenger<bool>.Broadcast("StartOneSpanw", true);
	}

}
