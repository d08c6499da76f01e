/*
 * Runs the second act as a state machine keyed on m_curr_number_frame. State 0 hides the proverb
 * and shows frame 1, and state 1 moves on to frame 2. State 2 opens the curtain, plays the fight
 * music and, after 2 s, enables the player with all kicks and starts the spawner. State 3 is
 * reached when AllBulletDestroy ends the fight. It closes the curtain and loads StoryAkt3 after
 * raising saved progress to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StAkt2 : AbstractAct {

	protected FrameStory m_frame_story_1;
	protected FrameStory m_frame_story_2;
	protected GameScene1 m_game_scene_1;
	private PanelHelpStory m_panel_help;

	protected override void InitOnAwake(){
		m_frame_story_1 = transform.Find("Canvas/PanelFrames/ImageFrame1").GetComponent<FrameStory> ();
		m_frame_story_2 = transform.Find("Canvas/PanelFrames/ImageFrame2").GetComponent<FrameStory> ();
		m_game_scene_1 = transform.Find ("GameScene_1").GetComponent<GameScene1> ();
		m_panel_help = transform.Find ("Canvas/PanelHelp").GetComponent<PanelHelpStory> ();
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
			// Progress is raised to 2 only from 1 or less, so a higher value stays. When the key
			// is absent, nothing is saved at all.
			if (progress <= 1) {
				SaveLoadManager.SetInt (SaveLoadManager.Type.LEVEL_COMPLETE, 2);
				SaveLoadManager.save_all ();
			}
		}
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene ("StoryAkt3");
	}

	IEnumerator StartGameScene_1(){
		m_is_disable_control = true;
		// The kick hints begin fading in 0.5 s into the 2 s wait, and they start fading out by
		// themselves about 6 s after this call.
		m_panel_help.Show ();
		yield return new WaitForSeconds (2.0f);
		m_player.DisableControl = false;
		Messenger.Broadcast ("StartSpawner");
	}

}
