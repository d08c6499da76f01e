/*
 * Runs the third act as a state machine keyed on m_curr_number_frame. States 0 to 2 hide the
 * proverb or the previous frame and show story frames 1 to 3 in turn. State 3 opens the curtain,
 * plays the fight music and, after 2 s, enables the player and starts the spawner. State 4 is
 * reached when AllBulletDestroy ends the fight. It closes the curtain, raises saved progress to 3
 * and loads StoryAkt4 after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StAkt3 : AbstractAct {

	protected FrameStory m_frame_story_1;
	protected FrameStory m_frame_story_2;
	protected FrameStory m_frame_story_3;
	protected GameScene1 m_game_scene_1;

	protected override void InitOnAwake(){
		m_frame_story_1 = transform.Find("Canvas/PanelFrames/ImageFrame1").GetComponent<FrameStory> ();
		m_frame_story_2 = transform.Find("Canvas/PanelFrames/ImageFrame2").GetComponent<FrameStory> ();
		m_frame_story_3 = transform.Find("Canvas/PanelFrames/ImageFrame3").GetComponent<FrameStory> ();
		m_game_scene_1 = transform.Find ("GameScene_1").GetComponent<GameScene1> ();
	}

	protected override void InitOnStart(){
		m_player.ControlMode = Player.ControlKick.ALL_KICK;
		m_player.look_to_left (false);
	}

	protected override void InitOnEnable(){

	}

	protected override void InitOnDisable(){

	}

	/// <summary>
	/// Ignores the current state and always broadcasts StartSpawner, since this act has only one
	/// fight.
	/// </summary>
	protected override void StartNewGame(){
		Messenger.Broadcast ("StartSpawner");
	}

	protected override void AllBulletDestroy(){
		m_is_disable_control = false;
		m_player.DisableControl = true;
		onClickNextframe ();
	}

	//hardcode
	public override void onClickNextframe(){
		if (m_curr_number_frame == 0) {
			m_proverb.Hide ();

			m_frame_story_1.Show ();
			m_curr_number_frame = 1;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 1) {
			m_frame_story_1.Hide ();
			m_frame_story_2.Show ();
			m_curr_number_frame = 2;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 2) {
			m_frame_story_2.Hide ();
			m_frame_story_3.Show ();
			m_curr_number_frame = 3;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 3) {
			m_frame_story_3.Hide ();
			m_game_scene_1.Show ();
			Singleton<SoundManager>.Instance.PlayMusic ("20130208da", true);
			m_curr_number_frame = 4;
			StartCoroutine (StartGameScene_1());
			return;
		}

		if (m_curr_number_frame == 4) {
			m_game_scene_1.Hide ();
			StartCoroutine (LoadNextScene ());
			m_curr_number_frame = 5;
			// Any later call matches no branch and does nothing, so extra clicks during the 1 s
			// before the scene loads are ignored.
			return;
		}
	}

	IEnumerator LoadNextScene(){
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.LEVEL_COMPLETE)) {
			int progress = SaveLoadManager.GetInt (SaveLoadManager.Type.LEVEL_COMPLETE);
			// For example, a saved 2 becomes 3, while a saved 4 stays 4.
			if (progress <= 2) {
				SaveLoadManager.SetInt (SaveLoadManager.Type.LEVEL_COMPLETE, 3);
				SaveLoadManager.save_all ();
			}
		}
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene ("StoryAkt4");
	}

	IEnumerator StartGameScene_1(){
		m_is_disable_control = true;
		yield return new WaitForSeconds (2.0f);
		m_player.DisableControl = false;
		Messenger.Broadcast ("StartSpawner");
	}

}
