/*
 * When the attached Button is clicked, opens the social page chosen by m_type. Start sets the URL
 * and adds the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SocialButton : MonoBehaviour
{

	public enum TYPE
	{
		TWITTER,
		VK,
	}

	public TYPE m_type;

	private Button m_button;
	string m_url;

	void Start()
	{

		if (m_type == TYPE.TWITTER)
		{
			m_url = "https://twitter.com/example_studio";
		}

		if (m_type == TYPE.VK)
		{
			m_url = "https://vk.com/example_studio";
		}

		m_button = transform.GetComponent<Button>();
		// The lambda reads m_url at click time. A type matching neither branch leaves it null.
		m_button.onClick.AddListener(() =>
		{
			OpenURL(m_url);
		}
		);
	}

	void OpenURL(string url)
	{
		Application.OpenURL(url);

	}
}
