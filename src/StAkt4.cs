/*
 * Runs the fourth act as a state machine keyed on m_curr_number_frame. States 0 and 1 hide the
 * proverb or the first frame and show story frames 1 and 2. State 2 opens the curtain, plays the
 * fight music and, after 2 s, enables the player with all kicks and starts the spawner. State 3 is
 * reached when AllBulletDestroy ends the fight. It closes the curtain, raises saved progress to 4
 * and loads StoryAkt5 after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StAkt4 : AbstractAct {

	protected FrameStory m_frame_story_1;
	protected FrameStory m_frame_story_2;
	protected GameScene1 m_game_scene_1;

	protected override void InitOnAwake(){
		m_frame_story_1 = transform.Find("Canvas/PanelFrames/ImageFrame1").GetComponent<FrameStory> ();
		m_frame_story_2 = transform.Find("Canvas/PanelFrames/ImageFrame2").GetComponent<FrameStory> ();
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
			m_game_scene_1.Show ();
			Singleton<SoundManager>.Instance.PlayMusic ("20130208da", true);
			m_curr_number_frame = 3;
			StartCoroutine (StartGameScene_1());
			return;
		}

		if (m_curr_number_frame == 3) {
			m_game_scene_1.Hide ();
			StartCoroutine (LoadNextScene ());
			m_curr_number_frame = 4;
			return;
		}
	}

	IEnumerator LoadNextScene(){
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.LEVEL_COMPLETE)) {
			int progress = SaveLoadManager.GetInt (SaveLoadManager.Type.LEVEL_COMPLETE);
			// A saved 3 or less becomes 4, and a higher value from finishing later acts is kept.
			if (progress <= 3) {
				SaveLoadManager.SetInt (SaveLoadManager.Type.LEVEL_COMPLETE, 4);
				SaveLoadManager.save_all ();
			}
		}
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene ("StoryAkt5");
	}

	/// <summary>
	/// m_is_disable_control stays set for the whole fight until AllBulletDestroy clears it, while
	/// player input turns on only after the 2 s pause.
	/// </summary>
	IEnumerator StartGameScene_1(){
		m_is_disable_control = true;
		yield return new WaitForSeconds (2.0f);
		m_player.DisableControl = false;
		Messenger.Broadcast ("StartSpawner");
	}

}
