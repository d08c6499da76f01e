// The host's builders of the story: the chapters StoryAkt1 .. StoryAkt4 (one builder for their shared parts: the
// proverb, the frames, the curtain, the on-screen stick, the samurai, the Replay/Exit panel) and the act-1 scene
// akt1 with its dialogues, tutorial and two fights.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Register entry maps a scene name to a builder that creates that scene's objects when it
/// loads.
/// </summary>
public static class StoryScene
{
	public static void Register()
	{
		// The second argument sets how many story frames the chapter gets: StoryAkt1 builds
		// ImageFrame1 to ImageFrame6, and StoryAkt2 builds ImageFrame1 and ImageFrame2.
		StandIn.AddScene("StoryAkt1", () => build_chapter(typeof(StAkt1), 6));
		StandIn.AddScene("StoryAkt2", () => build_chapter(typeof(StAkt2), 2));
		StandIn.AddScene("StoryAkt3", () => build_chapter(typeof(StAkt3), 3));
		StandIn.AddScene("StoryAkt4", () => build_chapter(typeof(StAkt4), 2));
		StandIn.AddScene("akt1", build_akt1);
		StandIn.AddScene("akt2", () => Build.Root("akt2", typeof(Akt2)));
	}

	static void build_chapter(System.Type act, int frames)
	{
		// Prefabs.Register comes first because the bullet prefabs and the player are read from
		// Prefabs further down.
		Prefabs.Register();
		GameObject root = Build.Root("Story");
		GameObject canvas = Build.Child(root, "Canvas", typeof(Canvas));
		GameObject panel = Build.Child(canvas, "PanelFrames");
		GameObject proverb = Build.Image(panel, "ImageProverb").gameObject;
		Build.Text(proverb, "Text", "Семь раз упади, восемь раз поднимись.");
		Build.Text(proverb, "Text2", "Японская пословица.");
		// The Proverb component gets an English text in m_eng_text alongside the two child texts.
		proverb.AddComponent<Proverb>().m_eng_text = "Fall seven times, stand up eight.";
		for (int i = 1; i <= frames; i++)
			Build.Text(Build.Image(panel, "ImageFrame" + i, typeof(FrameStory)).gameObject, "Text", "Frame " + i);
		Build.Text(canvas, "AdvertisingMessage", "Advertising").gameObject.AddComponent<FrameText>().m_is_tutor = false;
		// Only the StAkt2 chapter gets the help panel; its child names are used exactly as they
		// are written.
		if (act == typeof(StAkt2))
		{
			GameObject help = Build.Child(canvas, "PanelHelp");
			Build.Text(help, "TextLeftHelpt", "Left kick");
			Build.Text(help, "TextRightHelp", "Right kick");
			help.AddComponent<PanelHelpStory>();
		}
		// The red blink image starts disabled.
		Build.Image(canvas, "RedBlink", typeof(RedBlink)).enabled = false;
		Build.Sprite(Build.Child(Build.Child(root, "GameScene_1"), "Curtain"));
		// GameScene1 is added only after its Curtain child has been built.
		root.transform.Find("GameScene_1").gameObject.AddComponent<GameScene1>();
		stick(root);

		// StoryAkt1 gets two spawners facing each other: the one at x=8 flies LEFT, and the one at
		// x=-56 flies RIGHT and listens for the event named "StartOneSpanw2". The other chapters
		// share EndlessScene's spawner, driven by a SpawnerBulletStory with a count of 5.
		if (act == typeof(StAkt1))
		{
			OneSpawnBullet right = Build.Child(root, "OneSpawnBullet", new Vector3(8, 0, 0), typeof(OneSpawnBullet)).GetComponent<OneSpawnBullet>();
			right.m_bullet_list = new List<GameObject> { Prefabs.BulletAxe, Prefabs.BulletShuriken, Prefabs.BulletSpear };
			right.m_direction = Constants.Direction.LEFT;
			OneSpawnBullet_2 left = Build.Child(root, "OneSpawnBullet_2", new Vector3(-56, 0, 0), typeof(OneSpawnBullet_2)).GetComponent<OneSpawnBullet_2>();
			left.m_bullet_list = new List<GameObject> { Prefabs.BulletAxe, Prefabs.BulletShuriken, Prefabs.BulletSpear };
			left.m_direction = Constants.Direction.RIGHT;
			left.m_event_type_spawner = "StartOneSpanw2";
		}
		else
		{
			GameObject spawner = EndlessScene.build_spawner(root);
			SpawnerBulletStory story = spawner.AddComponent<SpawnerBulletStory>();
			story.m_count = 5;
			story.m_wave_levels = EndlessScene.build_waves(root);
		}
		// The chapter script given by act is added to the root after every object above exists.
		root.AddComponent(act);

		// The player, the Replay/Exit panel, the ground and the camera are built as separate root
		// objects.
		Prefabs.Player(0, Player.ControlKick.ALL_KICK);
		button_panel();
		ground_and_camera();
	}

	static GameObject stick(GameObject root)
	{
		// The stick canvas is returned so that build_akt1 can hide it and pass it to its script.
		GameObject control = Build.Child(root, "MobileSingleStickControl", typeof(Canvas));
		Build.Button(control, "LBt");
		Build.Button(control, "RBt");
		return control;
	}

	static void button_panel()
	{
		GameObject panel = Build.Root("ButtonPanel", typeof(Canvas));
		Build.Button(panel, "ButtonExit", "Exit");
		Build.Button(panel, "ButtonReplay", "Replay");
		panel.AddComponent<ButtonPanel>();
	}

	static void ground_and_camera()
	{
		Prefabs.Ground(200f);
		// The camera is tagged MainCamera, the tag Unity's Camera.main looks for.
		Build.Root("Main Camera", typeof(Camera)).tag = "MainCamera";
	}

	static void build_akt1()
	{
		Prefabs.Register();
		// The player is built and deactivated before the scene root exists, and it is handed to
		// akt1_1 as m_samurai.
		GameObject player = Prefabs.Player(0, Player.ControlKick.ALL_KICK);
		player.SetActive(false);
		GameObject root = Build.Root("akt1", typeof(Animator));
		// scene_1 is the only default clip: it runs for 2 s with no next state, sending
		// scene_2_activate at 1 s and StartSpawnHoe at 2 s. scene_3 sends the six dialog messages
		// at 1 to 6 s, then start_fight_2 at 7 s. Every event goes by SendMessage to the root,
		// which carries akt1_1.
		root.GetComponent<Animator>()
			.clip("scene_1", 2f, null, true, 1f, "scene_2_activate", 2f, "StartSpawnHoe")
			.clip("scene_3", 7f, null, false, 1f, "himura_dialog_1", 2f, "samurai_dialog_1", 3f, "samurai_dialog_2", 4f, "samurai_dialog_3", 5f, "himura_dialog_2", 6f, "himura_dialog_3", 7f, "start_fight_2")
			.clip("scene_5", 1f, null, false, 1f, "samurai_go_to_right")
			.clip("scene_6", 3f, null, false, 1f, "himura_dialog_4", 2f, "himura_dialog_5", 3f, "go_to_next_level")
			.clip("Replay_1", 0.5f, null, false, 0.5f, "replay_1")
			.clip("Replay_2", 0.5f, null, false, 0.5f, "replay_2")
			.clip("Exit", 0.5f, null, false, 0.5f, "go_to_menu")
			.clip("TutorText", 1f).clip("ButtonShow", 0.5f).clip("ButtonShow_2", 0.5f);
		GameObject dialogs = Build.Child(Build.Child(root, "Dialogs"), "Canvas", typeof(Canvas));
		Build.Text(dialogs, "Text", "Кто это там? Это самурай!\nОн пришел забрать наш рис!\nУбейте его!");
		Build.Text(dialogs, "TutorText", "").gameObject.AddComponent<FrameText>();
		GameObject control = stick(root);
		// The stick starts hidden.
		control.SetActive(false);

		// Spawner_1 sits at x=-8 and fires axes and shurikens to the RIGHT; Spawner_2 sits at
		// x=12, adds spears, fires to the LEFT and starts inactive. Each one has a count of 3.
		OneSpawnBullet spawner_1 = Build.Child(root, "Spawner_1", new Vector3(-8, 0, 0), typeof(OneSpawnBullet)).GetComponent<OneSpawnBullet>();
		spawner_1.m_bullet_list = new List<GameObject> { Prefabs.BulletAxe, Prefabs.BulletShuriken };
		spawner_1.m_direction = Constants.Direction.RIGHT;
		spawner_1.m_count = 3;
		OneSpawnBullet spawner_2 = Build.Child(root, "Spawner_2", new Vector3(12, 0, 0), typeof(OneSpawnBullet)).GetComponent<OneSpawnBullet>();
		spawner_2.m_bullet_list = new List<GameObject> { Prefabs.BulletAxe, Prefabs.BulletShuriken, Prefabs.BulletSpear };
		spawner_2.m_direction = Constants.Direction.LEFT;
		spawner_2.m_count = 3;
		spawner_2.gameObject.SetActive(false);
		GameObject tutorial = Build.Child(root, "Tutorial", new Vector3(-1.2f, 0, 0), typeof(TutorialScript));
		Build.Box(tutorial, 0.4f, 4f, true);

		GameObject himura = Build.Child(root, "Himura", new Vector3(-5, 0, 0), typeof(Animator), typeof(Himura));
		Build.Sprite(himura);
		akt1_1 script = root.AddComponent<akt1_1>();
		script.m_samurai = player;
		script.m_mobile_stick_control = control;
		script.m_tutorial_activate = tutorial;
		script.m_spawner_1 = spawner_1.gameObject;
		script.m_spawner_2 = spawner_2.gameObject;
		GameObject buttons = Build.Child(root, "Buttons", typeof(Canvas));
		// The Replay and Exit buttons call straight into akt1_1 rather than going through a
		// ButtonPanel.
		Build.Button(buttons, "ButtonReplay", "Replay").onClick.AddListener(script.ClickOnReplay);
		Build.Button(buttons, "ButtonExit", "Exit").onClick.AddListener(script.ClickOnExit);
		ground_and_camera();
	}
}
