// The host's builder of the fruit mode, Fruit_level_1: the prize panel, the game-over panel with its Replay and Exit,
// the score texts and prizes, the samurai, and the fruit spawner with its six spawn points, fruit lists and bombs.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class FruitScene
{
	public static void Register()
	{
		StandIn.AddScene("Fruit_level_1", build);
	}

	static void build()
	{
		Prefabs.Register();
		GameObject root = Build.Root("Fruit", typeof(StatsGame), typeof(FruitLevel));
		GameObject canvas = Build.Child(root, "Canvas", typeof(Canvas));
		Build.Text(canvas, "AdvertisingMessage", "Advertising").gameObject.AddComponent<FrameText>().m_is_tutor = false;
		Build.Text(canvas, "TextScore", "0").gameObject.AddComponent<ScoreScript>();
		GameObject score_new = Build.Child(canvas, "TextScoreNew", typeof(Animator));
		score_new.AddComponent<TextMeshProUGUI>().text = "0";
		score_new.AddComponent<ScoreNewScript>();
		Build.Text(canvas, "TextMaxScore", "0").gameObject.AddComponent<MaxScore>();
		GameObject money = Build.Image(canvas, "ImageMoney").gameObject;
		Build.Text(money, "Text", "0");
		money.AddComponent<ManagerMoney>();
		Build.Child(canvas, "PrizeManager", typeof(PrizeManager));
		Build.Child(canvas, "ManagerTextRender", typeof(ManagerTextRender)).GetComponent<ManagerTextRender>().m_canvas = canvas.GetComponent<Canvas>();

		GameObject prize = Build.Child(canvas, "PanelPrize");
		Build.Image(prize, "Panel").transform.localPosition = new Vector3(0, 1000, 0);
		Build.Image(prize, "FadeImage");
		Build.Button(prize, "ButtonPlay", "Play").transform.localPosition = new Vector3(0, -1000, 0);
		foreach (Transform child in prize.transform)
			child.gameObject.SetActive(false);
		prize.AddComponent<PanelPrize>();

		GameObject over = Build.Child(canvas, "PanelGameOverFruit");
		GameObject bg = Build.Image(over, "PanelGameOverBg").gameObject;
		bg.transform.localPosition = new Vector3(0, 1000, 0);
		Build.Text(bg, "TextScore", "-");
		Build.Text(bg, "TextMaxScore", "-");
		Build.Text(bg, "TextDeath", "-");
		Build.Text(bg, "TextNewRecord", "New record!").gameObject.SetActive(false);
		bg.SetActive(false);
		Build.Image(over, "FadeImage").gameObject.SetActive(false);
		GameObject buttons = Build.Child(over, "PanelButton");
		Build.Button(buttons, "ButtonExit", "Exit");
		Build.Button(buttons, "ButtonReplay", "Replay");
		buttons.AddComponent<ButtonPanel>();
		over.AddComponent<PanelGameOverFruit>();

		GameObject spawner = Build.Child(root, "SpawnerFruit");
		GameObject spawns = Build.Child(spawner, "Spawns");
		for (int i = 0; i < 6; i++)
		{
			GameObject spawn = Build.Child(spawns, "spawn_" + (i + 1), new Vector3(i < 3 ? 5 : -5, -1f - 0.3f * (i % 3), 0), typeof(Spawn));
			Build.Set(spawn.GetComponent<Spawn>(), "m_curr_direction", i < 3 ? Constants.Direction.LEFT : Constants.Direction.RIGHT);
		}
		Build.Child(spawner, "BulletContainer");
		SpawnerFruit script = spawner.AddComponent<SpawnerFruit>();
		script.m_fruit_list = Prefabs.Fruits_1;
		script.m_fruit_list_2 = Prefabs.Fruits_2;
		script.m_fruit_list_3 = Prefabs.Fruits_3;
		script.m_bomb_list = Prefabs.Bombs;

		Prefabs.Player(0, Player.ControlKick.ALL_KICK);
		Build.Root("Main Camera", typeof(Camera)).tag = "MainCamera";
	}
}
