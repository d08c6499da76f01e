/*
 * On start, stops a named music track and the current music through the SoundManager singleton,
 * then hides this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_Script : MonoBehaviour
{
	float deltaTime;
	Text m_text_fps;
	int fps;
	// Use this for initialization
	void Start () {
		Singleton<SoundManager>.Instance.StopMusic("20110723yuusuzumi");
		Singleton<SoundManager>.Instance.StopCurrentMusic();

		m_text_fps = GetComponent<Text>();
		m_text_fps.enabled = false;
	}
}
