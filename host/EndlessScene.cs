// The host's builder of the endless levels level_1 .. level_5: the main object with its shop, game-over and pause
// panels, the score texts, the samurai, the weapon spawner with its waves, the crows, frogs and bats, the ground,
// the camera and a butterfly. The spawner's difficulty follows the act whose button leads to the level.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class EndlessScene
{
	public static void Register()
	{
		Constants.Difficulty[] difficulty = { Constants.Difficulty.HARD, Constants.Difficulty.EASY, Constants.Difficulty.MEDIUM, Constants.Difficulty.MEDIUM, Constants.Difficulty.EASY };
		for (int i = 1; i <= 5; i++)
		{
			Constants.Difficulty d = difficulty[i - 1];
			StandIn.AddScene("level_" + i, () => build(d));
		}
	}

	static void build(Constants.Difficulty difficulty)
	{
		Prefabs.Register();
		GameObject root = Build.Root("Game", typeof(Animator), typeof(StatsGame));
		root.GetComponent<Animator>()
			.clip("ShowShop", 1f)
			.clip("HideShop", 1f, "Game", false, 1f, "start_new_game")
			.clip("ShowGameOverPanel", 1f, "GameOver", false, 1f, "update_game_over_panel")
			.clip("HideGameOverPanel", 1f, "Game", false, 1f, "new_game")
			.clip("exit", 1f, "Exit", false, 1f, "go_to_menu");
		GameObject canvas = build_canvas(root);
		MainEndlessMode main = root.AddComponent<MainEndlessMode>();
		Build.Button(canvas, "ButtonNewGame", "New game").onClick.AddListener(main.ClickNewGame);
		Build.Button(canvas, "ButtonExit", "Exit").onClick.AddListener(main.ClickExit);
		canvas.transform.Find("ButtonMoney").GetComponent<Button>().onClick.AddListener(main.buy_life_for_money);
		Button next = Build.Button(canvas, "ButtonNext", "Next", typeof(ButtonNext));
		next.onClick.AddListener(next.GetComponent<ButtonNext>().next_level);

		Prefabs.Ground(40f);
		Prefabs.Player(0, Player.ControlKick.ALL_KICK);
		build_spawner(root, difficulty);
		build_animals(root);

		GameObject camera = Build.Root("Main Camera", typeof(CameraMove));
		camera.tag = "MainCamera";
		Build.Child(camera, "Camera", typeof(Camera)).tag = "MainCamera";
		GameObject butterfly = Build.Root("Butterfly", typeof(Rigidbody2D));
		butterfly.transform.position = new Vector3(-3, 2, 0);
		butterfly.GetComponent<Rigidbody2D>().gravityScale = 0;
		Build.Sprite(butterfly);
		butterfly.AddComponent<Butterfly>();
	}

	static GameObject build_canvas(GameObject root)
	{
		GameObject canvas = Build.Child(root, "Canvas", typeof(Canvas));
		GameObject money = Build.Image(canvas, "ImageMoney").gameObject;
		Build.Text(money, "Text", "0");
		money.AddComponent<ManagerMoney>();
		Build.Button(canvas, "ButtonMoney", "3");
		Build.Button(canvas, "ButtonMove", "Go on");
		Build.Text(canvas, "AdvertisingMessage", "Advertising").gameObject.AddComponent<FrameText>().m_is_tutor = false;
		build_shop(canvas);

		Build.Text(canvas, "TextScore", "0").gameObject.AddComponent<ScoreScript>();
		GameObject score_new = Build.Child(canvas, "TextScoreNew", typeof(Animator));
		score_new.AddComponent<TextMeshProUGUI>().text = "0";
		score_new.AddComponent<ScoreNewScript>();
		Build.Text(canvas, "TextMaxScore", "0").gameObject.AddComponent<MaxScore>();
		Build.Child(canvas, "PrizeManager", typeof(PrizeManager));
		Build.Child(canvas, "ManagerTextRender", typeof(ManagerTextRender)).GetComponent<ManagerTextRender>().m_canvas = canvas.GetComponent<Canvas>();

		GameObject pause = Build.Child(canvas, "PanelPause");
		Build.Button(pause, "ButtonPause", "Pause");
		GameObject bg = Build.Image(pause, "PanelPauseBg").gameObject;
		bg.transform.localPosition = new Vector3(0, 1000, 0);
		Build.Button(bg, "ButtonPlay", "Play");
		Build.Button(bg, "ButtonExit", "Exit");
		bg.SetActive(false);
		Build.Image(pause, "FadeImage").gameObject.SetActive(false);
		pause.AddComponent<PanelPause>();

		GameObject help = Build.Child(canvas, "PanelHelp");
		Build.Text(help, "TextLeftHelpt", "Left kick");
		Build.Text(help, "TextRightHelp", "Right kick");
		help.AddComponent<PanelHelp>();
		Build.Image(canvas, "RedBlink", typeof(RedBlink)).enabled = false;
		Build.Text(canvas, "TextFPS").gameObject.AddComponent<FPS_Script>();
		return canvas;
	}

	static void build_shop(GameObject canvas)
	{
		GameObject shop = Build.Child(canvas, "PanelShop");
		GameObject slot = Build.Child(shop, "PanelParentBuySlot", typeof(Animator));
		slot.GetComponent<Animator>().clip("Show", 0.5f).clip("Hide", 0.5f);
		GameObject panel = Build.Image(slot, "PanelBuySlot").gameObject;
		Build.Button(panel, "ButtonCancel", "Cancel");
		Text cost = Build.Text(Build.Button(panel, "ButtonBuy").gameObject, "TextMoney", "0");
		slot.AddComponent<BuySlotNetskueScript>();
		Build.Button(shop, "ButtonPlay", "Play");
		Build.Button(shop, "ButtonFree", "+35");
		GameObject charms = Build.Image(shop, "ImageNetskue").gameObject;
		Build.Image(charms, "ImageFlash").enabled = false;
		Build.Image(charms, "ImageFlash_2").enabled = false;
		foreach (string name in new[] { "Cat", "Crow", "Frog" })
		{
			Build.Text(charms, "Text" + name, "0");
			GameObject p = Build.Child(shop, "Panel" + name);
			GameObject n = Build.Image(p, "Netsuke" + name).gameObject;
			Build.Text(n, "Text" + name + "Slot", "0/0");
			Build.Text(n, "TextCost", "0");
			Build.Button(p, "ButtonBuy", "Buy");
			Build.Button(p, "ButtonAdd", "+");
		}
		shop.AddComponent<NetsukeManager>();
	}

	static void build_spawner(GameObject root, Constants.Difficulty difficulty)
	{
		SpawnerBullet script = build_spawner(root).AddComponent<SpawnerBullet>();
		script.m_difficulty = difficulty;
		script.m_wave_levels = build_waves(root);
		script.m_bullet_list = new System.Collections.Generic.List<GameObject> { Prefabs.BulletAxe, Prefabs.BulletShuriken, Prefabs.BulletSpear };
	}

	/// <summary>A spawner with six spawn points, three on the right throwing left and three on the left throwing right, and its BulletContainer.</summary>
	public static GameObject build_spawner(GameObject root)
	{
		Build.Child(root, "BulletContainer");
		GameObject spawner = Build.Child(root, "SpawnerBullet");
		for (int i = 0; i < 6; i++)
		{
			GameObject spawn = Build.Child(spawner, "spawn_" + (i + 1), new Vector3(i < 3 ? 8 : -8, 0.6f - 0.6f * (i % 3), 0), typeof(Spawn));
			Build.Set(spawn.GetComponent<Spawn>(), "m_curr_direction", i < 3 ? Constants.Direction.LEFT : Constants.Direction.RIGHT);
		}
		return spawner;
	}

	/// <summary>Three wave levels of concrete waves, from single weapons to enemies.</summary>
	public static System.Collections.Generic.List<WaveLevel> build_waves(GameObject root)
	{
		GameObject waves = Build.Child(root, "Waves");
		return new System.Collections.Generic.List<WaveLevel>
		{
			wave_level(waves, "WaveLevel_1", new[] { Prefabs.BulletShuriken }, new[] { Prefabs.BulletAxe }),
			wave_level(waves, "WaveLevel_2", new[] { Prefabs.BulletShuriken, Prefabs.BulletAxe }, new[] { Prefabs.BulletSpear, Prefabs.Enemy_1 }),
			wave_level(waves, "WaveLevel_3", new[] { Prefabs.BulletSpear, Prefabs.Enemy_2, Prefabs.BulletShuriken }, new[] { Prefabs.Enemy_3, Prefabs.BulletAxe, Prefabs.BulletSpear }),
		};
	}

	static WaveLevel wave_level(GameObject parent, string name, params GameObject[][] waves)
	{
		GameObject go = Build.Child(parent, name);
		WaveLevel level = go.AddComponent<WaveLevel>();
		for (int i = 0; i < waves.Length; i++)
		{
			ConcreteWave wave = Build.Child(go, "ConcreteWave_" + (i + 1), typeof(ConcreteWave)).GetComponent<ConcreteWave>();
			wave.m_weapons.AddRange(waves[i]);
			for (int w = 0; w < waves[i].Length; w++)
				wave.m_spawn_times.Add(2f);
			level.m_list_concrete_wave.Add(wave);
		}
		return level;
	}

	static void build_animals(GameObject root)
	{
		GameObject crows = Build.Child(root, "SpawnerCrow");
		GameObject spawners = Build.Child(crows, "spawners");
		Build.Child(spawners, "spawn_1", new Vector3(-9, 4, 0));
		Build.Child(spawners, "spawn_2", new Vector3(9, 4, 0));
		GameObject sensors = Build.Child(crows, "sensors_rolls");
		Build.Child(sensors, "sensor_1", new Vector3(-4, -0.5f, 0));
		Build.Child(sensors, "sensor_2", new Vector3(4, -0.5f, 0));
		Build.Child(crows, "Crows");
		crows.AddComponent<SpawnerCrow_2>().m_crow = Prefabs.Crow.GetComponent<Crow_2>();

		GameObject frogs = Build.Child(root, "SpawnerFrog");
		GameObject frog_spawners = Build.Child(frogs, "spawners");
		Build.Child(frog_spawners, "spawn_1", new Vector3(-6, -0.8f, 0));
		Build.Child(frog_spawners, "spawn_2", new Vector3(6, -0.8f, 0));
		Build.Child(frogs, "frogs");
		frogs.AddComponent<SpawnerFrog>().m_frog = Prefabs.Frog.GetComponent<Frog>();

		GameObject bats = Build.Child(root, "SpawnerBat");
		Build.Child(bats, "spawn_1", new Vector3(10, 3, 0));
		Build.Child(bats, "spawn_2", new Vector3(-10, 3, 0)).transform.localScale = new Vector3(-1, 1, 1);
		bats.AddComponent<SpawnerBat>().m_bat = Prefabs.Bat.GetComponent<BatFly>();
	}
}
