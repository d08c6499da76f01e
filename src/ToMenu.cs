/*
 * Returns to the "menu_v2" scene when the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ToMenu : MonoBehaviour
{
	private Button m_exit;
	void Awake()
	{
		m_exit = GetComponent<Button> ();
	}

	// Use this for initialization
	void Start ()
	{
		m_exit.onClick.AddListener (exit_to_menu);
	}

	void exit_to_menu()
	{
		SceneManager.LoadScene ("menu_v2");
	}	
}
