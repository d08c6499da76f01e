// The host's builder of the older menu, scene "menu": mode selection, the story chapters, the level grid with its
// details panel and coins, settings, and the buttons wired to the menu's methods as their names say.
using UnityEngine;
using UnityEngine.UI;

public static class OldMenuScene
{
	public static void Register()
	{
		StandIn.AddScene("menu", build);
	}

	static void build()
	{
		GameObject root = Build.Root("Menu", typeof(Animator));
		GameObject music = Build.Child(root, "music");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("GameSounds/Music/20110723yuusuzumi");
		source.loop = true;
		GameObject canvas = Build.Child(root, "Canvas", typeof(Canvas));
		Button story = Build.Button(canvas, "ButtonLoadStoryMode", "Story");
		Button endless = Build.Button(canvas, "ButtonLoadEndLessMode", "Endless");
		Button back = Build.Button(canvas, "ButtonBack", "Back");
		Button settings = Build.Button(canvas, "ButtonSettings", "Settings");
		Button exit = Build.Button(canvas, "ButtonExit", "Exit");
		Button level_5 = Build.Button(canvas, "ButtonLevel5", "Level 5");

		GameObject chapters = Build.Child(canvas, "PanelStoryMode");
		for (int i = 1; i <= 5; i++)
			Build.Button(chapters, "BtAkt" + i, "Chapter " + i).interactable = false;
		chapters.AddComponent<PanelStoryMode>();

		GameObject money = Build.Image(canvas, "MoneyImage").gameObject;
		Build.Text(money, "Text", "0");
		MoneyImage money_image = money.AddComponent<MoneyImage>();

		GameObject panel = Build.Child(canvas, "PanelSelectLevel", typeof(Animator));
		panel.GetComponent<Animator>().clip("ShowPanel", 0.5f).clip("HidePanel", 0.5f);
		Button select = Build.Button(panel, "ButtonSelect", "Start");
		Button close = Build.Button(panel, "ButtonClose", "Close");
		Build.Image(panel, "ImageIcon");
		Build.Text(panel, "TextMaxScore", "0");
		Build.Text(panel, "TextMaxLevel", "0");
		Build.Text(panel, "TextDifficultyLevel");
		PanelSelectLevel select_level = panel.AddComponent<PanelSelectLevel>();
		select_level.m_money_image = money_image;
		select.onClick.AddListener(select_level.start_game);
		close.onClick.AddListener(select_level.hide_panel);

		GameObject levels = Build.Child(canvas, "Levels");
		for (int i = 1; i <= 5; i++)
		{
			ButtonLoadLevel level = MenuScene.act_tile<ButtonLoadLevel>(levels, "Level" + i, "Level " + i, i);
			level.m_panel_select_level = select_level;
			level.GetComponent<Button>().onClick.AddListener(level.button_press);
		}

		GameObject panel_settings = Build.Child(canvas, "PanelSettings");
		GameObject bg = Build.Image(panel_settings, "ImageBg").gameObject;
		Build.Button(bg, "ButtonHide", "Back");
		Build.Toggle(bg, "ButtonSound", true);
		Build.Toggle(bg, "ButtonMusic", true);
		PanelSettings settings_panel = panel_settings.AddComponent<PanelSettings>();

		menu script = root.AddComponent<menu>();
		root.GetComponent<Animator>()
			.clip("hide", 1f, null, false, 1f, "load_level")
			.clip("select_story_mode", 1f)
			.clip("select_endless_mode", 1f)
			.clip("to_menu", 1f)
			.behaviour("to_menu", new hide_button_story());
		story.onClick.AddListener(script.load_story);
		endless.onClick.AddListener(script.ShowEndleesMode);
		back.onClick.AddListener(script.back_to_select_mode);
		settings.onClick.AddListener(settings_panel.ShowPanelSettings);
		exit.onClick.AddListener(script.exit_game);
		level_5.onClick.AddListener(script.load_level_5);
	}
}
