/*
 * Runs the first story act as a state machine keyed on m_curr_number_frame. Each onClickNextframe
 * call, or a fight ended through AllBulletDestroy, hides the current frame and shows the next one.
 * State 3 opens a fight in which the player may only kick right. State 777 opens a second fight
 * with the player turned left, moved to x = -48 and limited to left kicks. After frame 6, the act
 * records level 1 as complete if no progress was saved yet, and then loads StoryAkt2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StAkt1 : AbstractAct {

	protected FrameStory m_frame_story_1;
	protected FrameStory m_frame_story_2;
	protected FrameStory m_frame_story_3;
	protected FrameStory m_frame_story_4;
	protected FrameStory m_frame_story_5;
	protected FrameStory m_frame_story_6;
	protected GameScene1 m_game_scene_1;

	protected override void InitOnAwake(){
		m_frame_story_1 = transform.Find("Canvas/PanelFrames/ImageFrame1").GetComponent<FrameStory> ();
		m_frame_story_2 = transform.Find("Canvas/PanelFrames/ImageFrame2").GetComponent<FrameStory> ();
		m_frame_story_3 = transform.Find("Canvas/PanelFrames/ImageFrame3").GetComponent<FrameStory> ();
		m_frame_story_4 = transform.Find("Canvas/PanelFrames/ImageFrame4").GetComponent<FrameStory> ();
		m_frame_story_5 = transform.Find("Canvas/PanelFrames/ImageFrame5").GetComponent<FrameStory> ();
		m_frame_story_6 = transform.Find("Canvas/PanelFrames/ImageFrame6").GetComponent<FrameStory> ();
		m_game_scene_1 = transform.Find ("GameScene_1").GetComponent<GameScene1> ();
	}

	protected override void InitOnStart(){
		// The player starts facing right with right kicks only; StartGameScene_2 flips both
		// settings for the second fight.
		m_player.ControlMode = Player.ControlKick.ONLY_RIGHT_KICK;
		m_player.look_to_left (false);
	}

	protected override void InitOnEnable(){

	}

	protected override void InitOnDisable(){

	}

	protected override void StartNewGame(){
		
		// Restarts the spawner that matches the fight in progress: state 4 is the first fight and
		// state 6 the second, and any other state broadcasts nothing.
		if (m_curr_number_frame == 4) {			
			Messenger<bool>.Broadcast ("StartOneSpanw", true);
		}

		if (m_curr_number_frame == 6) {
			Messenger<bool>.Broadcast ("StartOneSpanw2", true);
		}
	}

	protected override void AllBulletDestroy(){
		// Ends a fight by clearing m_is_disable_control, blocking player input and advancing the
		// story, which from state 4 or 6 closes the curtain and shows the next frame.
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
			m_frame_story_4.Show ();
			Singleton<SoundManager>.Instance.PlayMusic ("20110723yuusuzumi", true);
			m_curr_number_frame = 5;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 5) {
			m_frame_story_4.Hide ();
			m_frame_story_5.Show ();
			// State 777 is the step after frame 5. Its branch then sets state 6, which
			// StartNewGame and the next call read during the second fight.
			m_curr_number_frame = 777;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 777) {
			m_frame_story_5.Hide ();
			m_game_scene_1.Show ();
			Singleton<SoundManager>.Instance.PlayMusic ("20130208da", true);
			StartCoroutine (StartGameScene_2 ());
			m_curr_number_frame = 6;
			return;
		}

		if (m_curr_number_frame == 6) {
			m_game_scene_1.Hide ();
			m_frame_story_6.Show ();
			Singleton<SoundManager>.Instance.PlayMusic ("20110723yuusuzumi", true);
			m_curr_number_frame = 7;
			StartCoroutine (DisableControl ());
			return;
		}

		if (m_curr_number_frame == 7) {
			m_frame_story_6.Hide ();
			m_curr_number_frame = 8;
			StartCoroutine (LoadNextScene ());
			return;
		}
	}

	IEnumerator LoadNextScene(){
		// Writes 1 only when no progress key exists, so a higher saved level is never lowered.
		if (!SaveLoadManager.HasKey (SaveLoadManager.Type.LEVEL_COMPLETE)) {
			SaveLoadManager.SetInt (SaveLoadManager.Type.LEVEL_COMPLETE, 1);
			SaveLoadManager.save_all ();
		}
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene ("StoryAkt2");
	}

	IEnumerator StartGameScene_1(){
		m_is_disable_control = true;
		yield return new WaitForSeconds (2.0f);
		m_player.DisableControl = false;
		Messenger<bool>.Broadcast ("StartOneSpanw", true);
	}

	IEnumerator StartGameScene_2(){
		m_is_disable_control = true;
		m_player.look_to_left (true);
		m_player.ControlMode = Player.ControlKick.ONLY_LEFT_KICK;
		m_player.transform.position = new Vector3 (-48.0f, m_player.transform.position.y, 0.0f);
		yield return new WaitForSeconds (2.0f);
		m_player.DisableControl = false;
		Messenger<bool>.Broadcast ("StartOneSpanw2", true);
	}

}
