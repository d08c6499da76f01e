// The host's builders of the main menu (menu_v2) and of the two scenes it opens, credits and settings: the
// objects their scene files hold, with the components and Inspector values the scripts need.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
	public static void Register()
	{
		StandIn.AddScene("menu_v2", build_menu_v2);
		StandIn.AddScene("credits", () => build_back_to_menu("Credits"));
		StandIn.AddScene("settings", () => build_back_to_menu("Settings"));
	}

	/// <summary>A page with one button that returns to the main menu.</summary>
	static void build_back_to_menu(string name)
	{
		GameObject root = Build.Root(name, typeof(Canvas));
		Build.Text(root, "Title", name);
		Build.Button(root, "ButtonMenu", "Menu", typeof(ToMenu));
	}

	static void build_menu_v2()
	{
		GameObject music = Build.Root("Music");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("GameSounds/Music/20110723yuusuzumi");
		source.loop = true;
		source.playOnAwake = true;
		music.AddComponent<MusicManager>();

		GameObject root = Build.Root("Menu");
		Build.Child(root, "BackGround_1", typeof(SpriteRenderer));
		Build.Child(root, "SamuraiStoryText", typeof(SpriteRenderer));
		Build.Child(root, "Map", typeof(SpriteRenderer)).SetActive(false);

		GameObject canvas = Build.Child(root, "Canvas", typeof(Canvas));
		GameObject begin = Build.Child(canvas, "PanelBegin");
		Build.Image(begin, "ImageSamurai");
		Build.Image(begin, "ImageVelmetor");
		Build.Button(begin, "ButtonStart", "Start");

		Build.Button(canvas, "ButtonStory", "Story").transform.localPosition = new Vector3(-250, 0, 0);
		Build.Button(canvas, "ButtonEndless", "Endless").transform.localPosition = new Vector3(250, 0, 0);
		Build.Button(canvas, "ButtonFruit", "Fruits").transform.localPosition = new Vector3(0, -170, 0);

		build_story_panel(canvas);
		build_endless_panel(canvas);
		build_load_level_panel(canvas);

		Build.Button(canvas, "ButtonBack", null, typeof(ButtonActive));
		Build.Button(canvas, "ButtonSettings", null, typeof(ButtonActive));
		Build.Button(canvas, "ButtonAchivement", null, typeof(ButtonActive), typeof(SocialButtonCheckLoggin));
		Build.Button(canvas, "ButtonScore", null, typeof(ButtonActive), typeof(SocialButtonCheckLoggin));
		build_settings_panel(canvas);
		build_gdpr_panel(canvas);
		Build.Button(canvas, "ButtonGoToVelmetorGames", null, typeof(ButtonActive));
		build_studio_panel(canvas);
		build_chest(canvas);
		build_rate_us(canvas);
		Build.Button(canvas, "ButtonTwitter", null, typeof(SocialButton)).GetComponent<SocialButton>().m_type = SocialButton.TYPE.TWITTER;
		Build.Button(canvas, "ButtonVK", null, typeof(SocialButton)).GetComponent<SocialButton>().m_type = SocialButton.TYPE.VK;

		build_decorations(canvas);

		// Drawn last, over everything.
		Build.Image(canvas, "ImageFadeLoadLevel", typeof(FadeImage));
		Build.Image(canvas, "ImageFadeSettings", typeof(FadeImage));
		Build.Image(canvas, "ImageFade", typeof(FadeImage));
		root.AddComponent<menu2>();
	}

	/// <summary>The menu's living picture: smoke drifting by, sparkles on the map, stars, a glare on the title and a demo text.</summary>
	static void build_decorations(GameObject canvas)
	{
		GameObject decorations = Build.Child(canvas, "Decorations");
		Image smoke = Build.Image(decorations, "Smoke");
		smoke.transform.localPosition = new Vector3(300, 200, 0);
		smoke.rectTransform.sizeDelta = new Vector2(400, 100);
		smoke.gameObject.AddComponent<Smoke>();
		GameObject sparkles = Build.Image(decorations, "ImageSparkles").gameObject;
		Build.Child(sparkles, "Sparkles", typeof(Animator), typeof(Sparkles));
		Build.Image(decorations, "Star", typeof(Animator), typeof(TwinklingStar));
		Build.Image(decorations, "Glare").transform.localPosition = new Vector3(-200, 300, 0);
		decorations.transform.Find("Glare").gameObject.AddComponent<GlareText>();
		Build.Text(decorations, "TextDemo", "Demo").gameObject.AddComponent<TextDemo>();
	}

	static void build_story_panel(GameObject canvas)
	{
		GameObject panel = Build.Child(canvas, "PanelStoryMode");
		for (int i = 1; i <= 5; i++)
			Build.Button(panel, "BtAkt" + i, "Chapter " + i).interactable = false;
		panel.AddComponent<PanelStoryMode>();
	}

	static void build_endless_panel(GameObject canvas)
	{
		GameObject panel = Build.Child(canvas, "PanelEndlessMode");
		for (int i = 1; i <= 5; i++)
			act_tile<ButtonEndless>(panel, "BtAkt" + i, "Act " + i, i).GetComponent<Button>().interactable = false;
		panel.AddComponent<PanelEndlessMode>();
	}

	/// <summary>The tile of act i (ButtonEndless here, ButtonLoadLevel in the older menu): act 1 open, the others locked at
	/// 100, 200, 300, 500 coins; difficulty easy, easy, medium, medium, hard.</summary>
	public static T act_tile<T>(GameObject parent, string name, string label, int i) where T : MonoBehaviour
	{
		Constants.Difficulty[] difficulty = { Constants.Difficulty.EASY, Constants.Difficulty.EASY, Constants.Difficulty.MEDIUM, Constants.Difficulty.MEDIUM, Constants.Difficulty.HARD };
		int[] price = { 0, 100, 200, 300, 500 };
		T tile = Build.Button(parent, name, label).gameObject.AddComponent<T>();
		Build.Set(tile, "m_type_level", SaveLoadManager.Type.ENDLESS_LEVEL_1 + (i - 1));
		Build.Set(tile, "m_difficulty", difficulty[i - 1]);
		Build.Set(tile, "m_is_lock", i > 1);
		Build.Set(tile, "m_buy_money", price[i - 1]);
		Build.Set(tile, "m_sprite_lock", StandIn.BlankSprite("lock"));
		return tile;
	}

	static void build_load_level_panel(GameObject canvas)
	{
		GameObject panel = Build.Child(canvas, "PanelLoadLevel", new Vector3(0, -2000, 0));
		Build.Button(panel, "ButtonLoadOrBuy", "Start");
		Build.Button(panel, "ButtonBack", "Back");
		Build.Image(panel, "ImageIcon");
		Build.Button(panel, "ButtonBuyLevel", "0");
		Build.Text(panel, "TextMaxScore", "0");
		Build.Text(panel, "TextMaxLevel", "0");
		Build.Text(Build.Text(panel, "TextDifficultyLevel").gameObject, "Text");
		Build.Text(panel, "TextMaxScoreName", "Макс. счёт:");
		Build.Text(panel, "TextMaxLevelName", "Макс. уровень:");
		GameObject money = Build.Image(panel, "ImageMoney").gameObject;
		Build.Text(money, "Text", "0");
		money.AddComponent<MoneyImage>();
		build_tokens(Build.Child(panel, "PanelBathToken"));
		panel.AddComponent<PanelLoadLevel>();
	}

	public static void build_tokens(GameObject panel)
	{
		Sprite on = StandIn.BlankSprite("token_on"), off = StandIn.BlankSprite("token_off");
		for (int i = 1; i <= 3; i++)
		{
			ConcreteToken token = Build.Image(panel, "Token" + i, typeof(ConcreteToken)).GetComponent<ConcreteToken>();
			token.m_sprite_on = on;
			token.m_sprite_off = off;
		}
		panel.AddComponent<BathTokenManager>();
	}

	static void build_settings_panel(GameObject canvas)
	{
		GameObject panel = Build.Child(canvas, "PanelSettings");
		Build.Button(panel, "ButtonBack", "Back");
		Build.Toggle(panel, "ButtonSound", true);
		Build.Toggle(panel, "ButtonMusic", true);
		Build.Button(panel, "ButtonGDPR", "Privacy");
		GameObject text = Build.Child(panel, "PanelText");
		Build.Button(text, "ButtonOldMan", "Old man");
		Build.Button(text, "ButtonCredits", "Credits");
		panel.AddComponent<PanelSettingsV2>();
	}

	/// <summary>A slide-in panel: a dimming "Fade" image and a "Panel" with the given buttons.</summary>
	static GameObject build_slide_panel(GameObject canvas, string name, params string[] buttons)
	{
		GameObject root = Build.Child(canvas, name);
		GameObject panel = Build.Image(root, "Panel").gameObject;
		foreach (string button in buttons)
			Build.Button(panel, button, button.Replace("Button", ""));
		Build.Image(root, "Fade").color = new Color(0, 0, 0, 0);
		return root;
	}

	static void build_gdpr_panel(GameObject canvas)
	{
		build_slide_panel(canvas, "PanelGDPR", "ButtonAppodealPrivacy", "ButtonUnityPrivacy", "ButtonNo", "ButtonYES").AddComponent<PanelGDPR>();
	}

	static void build_studio_panel(GameObject canvas)
	{
		build_slide_panel(canvas, "PanelGoKATbIKSTUDIOS", "ButtonGoToVELMETOR", "ButtonBack").AddComponent<PanelGoVelmetorGames>();
	}

	static void build_chest(GameObject canvas)
	{
		GameObject chest = Build.Button(canvas, "ButtonChest").gameObject;
		Build.Text(chest, "TextTime", "");
		GameObject roll = Build.Child(chest, "TextRoll", typeof(Animator));
		roll.AddComponent<TextMeshProUGUI>();
		chest.AddComponent<ChestManager>();
		chest.AddComponent<ChestBonusText>();
	}

	static void build_rate_us(GameObject canvas)
	{
		GameObject root = build_slide_panel(canvas, "RateUs", "ButtonRateUs", "ButtonAnotherTime");
		Transform panel = root.transform.Find("Panel");
		Build.Child(panel.gameObject, "TextMeshProRateUs").AddComponent<TextMeshProUGUI>().text = "Rate us";
		Build.Child(panel.gameObject, "TextMeshProText").AddComponent<TextMeshProUGUI>().text = "Do you like the game?";
		root.AddComponent<RateUs>();
	}
}
