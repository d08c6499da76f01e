/*
 * Each public method writes one fixed line to the Han or Samurai text, or loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogAkt1 : MonoBehaviour {

	private Text m_text_hun;
	private Text m_text_samurai;

	private void Awake()
	{
		// Both lookups need these child paths; if one is missing, Awake throws.
		m_text_hun = transform.Find("dialogs/Canvas/TextHan").GetComponent<Text>();
		m_text_samurai = transform.Find("dialogs/Canvas/TextSamurai").GetComponent<Text>();
	}

	void Start()
	{

	}

	public void load_menu()
	{
		SceneManager.LoadScene("menu");
	}

	public void han_1()
	{
		m_text_hun.text = "Добро пожаловать в земли Хуна. Самурай.";
	}

	public void han_2()
	{
		m_text_hun.text = "Ты проделал долгий путь. Хочешь поесть?";
	}

	public void sam_1()
	{
		m_text_samurai.text = "Пошел ты на хуй!";
	}

}
