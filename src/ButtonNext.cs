/*
 * Advances through a fixed five-level cycle by loading the scene after the active one, wrapping
 * from level_5 back to level_1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonNext : MonoBehaviour
{
	public void next_level()
	{
		// The scene is read once, so only one branch can match per call; a scene with any other
		// name loads nothing.
		Scene scene = SceneManager.GetActiveScene();
		if(scene.name == "level_1")
		{
			SceneManager.LoadScene("level_2");
		}
		if(scene.name == "level_2")
		{
			SceneManager.LoadScene("level_3");
		}
		if(scene.name == "level_3")
		{
			SceneManager.LoadScene("level_4");
		}
		if(scene.name == "level_4")
		{
			SceneManager.LoadScene("level_5");
		}
		if(scene.name == "level_5")
		{
			SceneManager.LoadScene("level_1");
		}
	}
}
