/*
 * Drives the new main menu (menu_v2) the way a player would. Each test seeds saved values through
 * SaveLoadManager or PlayerPrefs, loads the scene, taps controls by hierarchy path and waits fixed
 * seconds for slides and fades. It then checks positions, texts, sprites, saved values and lines
 * in StandIn.Logged. Most tests call open_menu first so the mode buttons are on screen; the intro,
 * consent, rate-us and language tests load the scene themselves so they can watch the first
 * seconds. MenuTests covers what each screen shows and does, and MenuRuleTests the refusals:
 * locked acts, short coins, the chest's wait, and which languages skip consent.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu (menu_v2) as a player uses it, built by the host.
/// </summary>
public abstract class MenuTest : GameTest
{
	/// <summary>
	/// Prefix for every menu control path, so C + "ButtonStory" names Menu/Canvas/ButtonStory.
	/// </summary>
	protected const string C = "Menu/Canvas/";

	/// <summary>Starts the menu with consent already given, taps Start and waits until the intro is over.</summary>
	protected static void open_menu()
	{
		// A result_gdpr of 1 marks consent as answered, so the consent panel does not cover the
		// menu; the first-start test shows the panel sliding in when this key is absent.
		PlayerPrefs.SetInt("result_gdpr", 1);
		Load("menu_v2");
		Tap(C + "PanelBegin/ButtonStart");
		// 2.2 s lets the start transition finish: the first test shows the begin panel gone and
		// the map fully opaque by then, and the achievement test shows the side buttons still
		// refusing taps at 1.5 s.
		Wait(2.2f);
	}

	protected static Image image(string path)
	{
		return Find(path).GetComponent<Image>();
	}
}

public class MenuTests : MenuTest
{

	[Fact]
	public void Opening_the_game_fades_the_intro_in_and_shows_the_map_and_the_buttons()
	{
		PlayerPrefs.SetInt("result_gdpr", 1);
		// Uses StandIn.Load rather than Load so no frame runs before the check, and the fade image
		// can be seen at full opacity before it starts fading.
		StandIn.Load("menu_v2");
		Assert.Equal(1f, image(C + "ImageFade").color.a);
		// After 1.1 s the fade has finished and its image is switched off, yet the map and the
		// mode buttons still wait for Start.
		Wait(1.1f);
		Assert.False(image(C + "ImageFade").enabled);
		Assert.True(Active(C + "PanelBegin"));
		Assert.False(Active("Menu/Map"));
		Assert.False(Active(C + "ButtonEndless"));

		Tap(C + "PanelBegin/ButtonStart");
		Wait(2.2f);
		Assert.False(Active(C + "PanelBegin"));
		Assert.Equal(1f, Find("Menu/Map").GetComponent<SpriteRenderer>().color.a);
		Assert.True(CanTap(C + "ButtonEndless"));
		// The endless button ends its slide at local x = 250; the story test shows the story
		// button coming home to -250.
		Assert.Equal(new Vector3(250, 0, 0), Find(C + "ButtonEndless").transform.localPosition);
		// Each side button must be enabled and fully opaque; the button name is passed as the
		// message, so a failure names the button.
		foreach (string button in new[] { "ButtonSettings", "ButtonAchivement", "ButtonScore", "ButtonGoToVelmetorGames", "ButtonChest" })
			Assert.True(image(C + button).enabled && image(C + button).color.a == 1f, button);
		// No HIDE_STORY_BUTTON is saved here, and the story and fruit buttons stay hidden; the
		// tests that save it as 1 can tap them.
		Assert.False(Active(C + "ButtonStory"));
		Assert.False(Active(C + "ButtonFruit"));
		Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void A_story_chapter_opens_once_the_one_before_is_complete_and_Back_slides_the_buttons_home()
	{
		// HIDE_STORY_BUTTON = 1 brings the story button out, and LEVEL_COMPLETE = 1 opens chapter
		// 2 but not chapter 3.
		SaveLoadManager.SetInt(SaveLoadManager.Type.HIDE_STORY_BUTTON, 1);
		SaveLoadManager.SetInt(SaveLoadManager.Type.LEVEL_COMPLETE, 1);
		open_menu();
		Assert.True(CanTap(C + "ButtonStory"));
		Tap(C + "ButtonStory");
		// 1.7 s covers the buttons sliding out and the chapter panel coming in.
		Wait(1.7f);
		Assert.True(image(C + "PanelStoryMode/BtAkt1").enabled);
		Assert.True(CanTap(C + "PanelStoryMode/BtAkt2"));
		Assert.False(CanTap(C + "PanelStoryMode/BtAkt3"));
		Assert.False(Active(C + "ButtonStory"));

		Tap(C + "ButtonBack");
		Wait(1.2f);
		Assert.False(CanTap(C + "PanelStoryMode/BtAkt1"));
		Assert.True(CanTap(C + "ButtonStory"));
		Assert.Equal(new Vector3(-250, 0, 0), Find(C + "ButtonStory").transform.localPosition);

		// Back while the buttons are still sliding out brings them home all the same.
		Tap(C + "ButtonStory");
		// 0.7 s is part way into the 1.7 s given above for a full slide-out.
		Wait(0.7f);
		Tap(C + "ButtonBack");
		Wait(1.2f);
		Assert.True(CanTap(C + "ButtonStory"));

		Tap(C + "ButtonStory");
		Wait(1.7f);
		Tap(C + "PanelStoryMode/BtAkt2");
		// The chapter scene does not load at once: after 0.5 s the fade is on and menu_v2 is still
		// active, and only 0.6 s later is StoryAkt2 loaded.
		Wait(0.5f);
		Assert.True(image(C + "ImageFade").enabled);
		Assert.Equal("menu_v2", Scene());
		Wait(0.6f);
		Assert.Equal("StoryAkt2", Scene());
	}

	[Fact]
	public void An_endless_act_shows_its_details_a_locked_one_is_bought_with_coins_and_Start_loads_its_scene()
	{
		// Saved stats are keyed by stat name followed by a scene name, and the level_5 keys are
		// what act 1's panel shows: 42 and 5 as the best score and level. A BATH_TOKEN of 2 lights
		// token 2 but leaves token 3 off.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 150);
		SaveLoadManager.SetInt("MAX_SCORElevel_5", 42);
		SaveLoadManager.SetInt("MAX_LEVELlevel_5", 5);
		SaveLoadManager.SetInt("BATH_TOKENlevel_5", 2);
		open_menu();
		Tap(C + "ButtonEndless");
		Wait(1.7f);
		Tap(C + "PanelEndlessMode/BtAkt1");
		Wait(1.1f);
		const string P = C + "PanelLoadLevel/";
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelLoadLevel").transform.localPosition);
		Assert.Equal("42", TextOf(P + "TextMaxScore"));
		Assert.Equal("5", TextOf(P + "TextMaxLevel"));
		Assert.Equal("Easy", TextOf(P + "TextDifficultyLevel"));
		Assert.Equal(new Color(0.3137255f, 0.9411765f, 0.2901961f), Find(P + "TextDifficultyLevel").GetComponent<Text>().color);
		Assert.Equal("token_on", image(P + "PanelBathToken/Token2").sprite.name);
		Assert.Equal("token_off", image(P + "PanelBathToken/Token3").sprite.name);
		Assert.Equal("Start", TextOf(P + "ButtonLoadOrBuy/Text"));
		// An unlocked act offers Start and hides the buy button; the locked act 2 below does the
		// opposite.
		Assert.False(Active(P + "ButtonBuyLevel"));

		Tap(P + "ButtonBack");
		Wait(1.1f);
		// Back parks the panel at y = -2000, off screen.
		Assert.Equal(new Vector3(0, -2000, 0), Find(C + "PanelLoadLevel").transform.localPosition);

		Tap(C + "PanelEndlessMode/BtAkt2");
		Wait(1.1f);
		// Act 2 costs 100, so 150 - 100 leaves 50. The coin label updates at once, and
		// ENDLESS_LEVEL_2 is saved as 1, which brings the Start button back.
		Assert.Equal("100", TextOf(P + "ButtonBuyLevel/Text"));
		Assert.Equal("lock", image(P + "ImageIcon").sprite.name);
		Assert.False(Active(P + "ButtonLoadOrBuy"));
		Tap(P + "ButtonBuyLevel");
		Assert.Equal(50, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));
		Assert.Equal("50", TextOf(P + "ImageMoney/Text"));
		Assert.Equal(1, SaveLoadManager.GetInt(SaveLoadManager.Type.ENDLESS_LEVEL_2));
		Tap(P + "ButtonLoadOrBuy");
		Wait(1.1f);
		// Act 2 loads scene level_2, while act 1's panel read its stats from the level_5 keys.
		Assert.Equal("level_2", Scene());
	}

	[Fact]
	public void The_fruit_button_loads_the_fruit_level()
	{
		SaveLoadManager.SetInt(SaveLoadManager.Type.HIDE_STORY_BUTTON, 1);
		open_menu();
		Tap(C + "ButtonFruit");
		Wait(1.1f);
		Assert.Equal("Fruit_level_1", Scene());
		// The tap is also reported to the analytics log under the name BtFruit.
		Assert.Contains("analytics: BtFruit", StandIn.Logged);
	}

	[Fact]
	public void Settings_save_and_apply_sound_and_music_and_open_the_other_pages()
	{
		open_menu();
		Tap(C + "ButtonSettings");
		Wait(1.1f);
		const string S = C + "PanelSettings/";
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelSettings").transform.localPosition);

		// Each toggle saves 0 and applies it at once: sound zeroes the gong's volume and music
		// stops the Music source. A second tap restores both.
		Tap(S + "ButtonSound");
		Assert.Equal(0, SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON));
		Assert.Equal(0f, Find("SoundManager/Sound: gong").GetComponent<AudioSource>().volume);
		Tap(S + "ButtonMusic");
		Assert.Equal(0, SaveLoadManager.GetInt(SaveLoadManager.Type.MUSIC_ON));
		Assert.False(Find("Music").GetComponent<AudioSource>().isPlaying);
		Tap(S + "ButtonMusic");
		Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
		Tap(S + "ButtonSound");
		Assert.Equal(1f, Find("SoundManager/Sound: gong").GetComponent<AudioSource>().volume);

		Tap(S + "ButtonGDPR");
		Wait(0.6f);
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelGDPR/Panel").transform.localPosition);
		// No stores result_gdpr_sdk = 0. The read defaults to -1, so a missing key fails the check
		// instead of passing as 0.
		Tap(C + "PanelGDPR/Panel/ButtonNo");
		Assert.Equal(0, PlayerPrefs.GetInt("result_gdpr_sdk", -1));
		Tap(S + "ButtonBack");
		Wait(1.1f);
		// Back sends settings to y = -1000 and also closes the consent panel that was opened from
		// it.
		Assert.Equal(new Vector3(0, -1000, 0), Find(C + "PanelSettings").transform.localPosition);
		Assert.False(Active(C + "PanelGDPR/Panel"));

		Tap(C + "ButtonSettings");
		Wait(1.1f);
		// Music that is switched off no longer fades when a scene loads.
		Find("Music").SetActive(false);
		// ButtonOldMan loads the settings scene after about 1.1 s. Its ButtonMenu returns to
		// menu_v2, which starts over at the begin panel, so Start must be tapped again before the
		// credits button can be reached.
		Tap(S + "PanelText/ButtonOldMan");
		Wait(1.1f);
		Assert.Equal("settings", Scene());
		Wait(0.1f);
		Tap("Settings/ButtonMenu");
		Wait(0.1f);
		Assert.Equal("menu_v2", Scene());
		Tap(C + "PanelBegin/ButtonStart");
		Wait(2.2f);
		Tap(C + "ButtonSettings");
		Wait(1.1f);
		Tap(S + "PanelText/ButtonCredits");
		Wait(1.1f);
		Assert.Equal("credits", Scene());
		Wait(0.1f);
		Tap("Credits/ButtonMenu");
		Wait(0.1f);
		Assert.Equal("menu_v2", Scene());
	}

	[Fact]
	public void On_a_first_start_the_consent_panel_slides_in_and_its_answers_are_stored()
	{
		// Nothing is saved and the language is the default, so after 0.6 s the consent panel has
		// slid to the centre.
		Load("menu_v2");
		Wait(0.6f);
		const string G = C + "PanelGDPR/";
		Assert.True(Active(G + "Panel"));
		Assert.Equal(new Vector3(0, 0, 0), Find(G + "Panel").transform.localPosition);
		// The privacy button only opens a page, and the page shows up as a url line in the log.
		Tap(G + "Panel/ButtonAppodealPrivacy");
		Assert.Contains("url: https://www.appodeal.com/privacy-policy", StandIn.Logged);
		// YES stores 1 in both result_gdpr and result_gdpr_sdk, and the panel and its fade close
		// within 0.6 s.
		Tap(G + "Panel/ButtonYES");
		Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr_sdk", -1));
		Wait(0.6f);
		Assert.False(Active(G + "Panel"));
		Assert.False(Active(G + "Fade"));

		// Reloading shows the answer persists, because the panel stays shut.
		Load("menu_v2");
		Wait(0.6f);
		Assert.False(Active(G + "Panel"));
	}

	[Fact]
	public void The_chest_pays_coins_once_then_stays_shut_with_a_countdown_and_its_coins_can_be_spent()
	{
		// The chest adds a random 15 to 149 coins (both ends allowed by InRange) to the saved 250,
		// shows the gain as +N and plays the gong. A tenth of a second later it refuses taps, and
		// its countdown reads 0:00:29 or 0:00:30.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 250);
		open_menu();
		Tap(C + "ButtonChest");
		int money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
		Assert.InRange(money - 250, 15, 149);
		Assert.Equal("+" + (money - 250), Find(C + "ButtonChest/TextRoll").GetComponent<TextMeshProUGUI>().text);
		Assert.Contains("audio: gong", StandIn.Logged);
		Wait(0.1f);
		Assert.False(CanTap(C + "ButtonChest"));
		Assert.Matches("^0:00:(29|30)$", TextOf(C + "ButtonChest/TextTime"));

		// The new total carries over to the level panel's coin label, and buying act 3 takes 200
		// from it.
		Tap(C + "ButtonEndless");
		Wait(1.7f);
		Tap(C + "PanelEndlessMode/BtAkt3");
		Wait(1.1f);
		Assert.Equal(money.ToString(), TextOf(C + "PanelLoadLevel/ImageMoney/Text"));
		Tap(C + "PanelLoadLevel/ButtonBuyLevel");
		Assert.Equal(money - 200, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));
	}

	[Fact]
	public void Once_signed_in_achievements_and_leaderboard_show_what_was_reported()
	{
		// Loads by hand to check the timing: 1.5 s after Start the achievement button does not
		// take taps yet, and by 2.2 s both it and the score button do.
		PlayerPrefs.SetInt("result_gdpr", 1);
		Load("menu_v2");
		Tap(C + "PanelBegin/ButtonStart");
		Wait(1.5f);
		Assert.False(CanTap(C + "ButtonAchivement"));
		Wait(0.7f);
		Assert.True(CanTap(C + "ButtonAchivement"));
		Assert.True(CanTap(C + "ButtonScore"));
		// What is reported here is what the log shows when the buttons are tapped: the achievement
		// at 100 and the score of 77 on the easy leaderboard.
		GPS_manager.Instance.getTheAchiv(GPS_manager.Instance.ACH_CATH_5_ROLL);
		GPS_manager.Instance.SetScore(77, GPS_manager.LB_SCORE_EASY_LEVEL);
		Tap(C + "ButtonAchivement");
		Tap(C + "ButtonScore");
		Assert.Contains("social: achievements [ACHIEVEMENT_ID_CATH_5_ROLL, 100]", StandIn.Logged);
		Assert.Contains("social: leaderboard [LEADERBOARD_ID_SCORE_EASY_LEVEL, 77]", StandIn.Logged);
	}

	[Fact]
	public void The_studio_panel_and_the_social_buttons_open_their_pages()
	{
		open_menu();
		Tap(C + "ButtonGoToVelmetorGames");
		Wait(0.6f);
		const string V = C + "PanelGoKATbIKSTUDIOS/Panel/";
		// The panel reaches the centre within 0.6 s. ButtonBack fades it out: the fade is at half
		// opacity or less after 0.02 s, and the panel is inactive 0.6 s later.
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelGoKATbIKSTUDIOS/Panel").transform.localPosition);
		Tap(V + "ButtonGoToVELMETOR");
		Tap(V + "ButtonBack");
		Wait(0.02f);
		Assert.True(image(C + "PanelGoKATbIKSTUDIOS/Fade").color.a <= 0.5f);
		Wait(0.6f);
		Assert.False(Active(C + "PanelGoKATbIKSTUDIOS/Panel"));
		// The studio link and the two social buttons each only log the page they open.
		Tap(C + "ButtonTwitter");
		Tap(C + "ButtonVK");
		Assert.Contains("url: https://play.google.com/store/apps/dev?id=0000000000000000000", StandIn.Logged);
		Assert.Contains("url: https://twitter.com/example_studio", StandIn.Logged);
		Assert.Contains("url: https://vk.com/example_studio", StandIn.Logged);
	}

	[Fact]
	public void Rate_us_shows_on_the_third_and_every_fifth_start_until_Rate_is_chosen()
	{
		PlayerPrefs.SetInt("result_gdpr", 1);
		for (int start = 1; start <= 10; start++)
		{
			Load("menu_v2");
			Wait(0.6f);
			bool shown = Active(C + "RateUs/Panel");
			// The check runs both ways, so the panel appearing on any start other than 3, 5 or 10
			// fails too, with the start number as the message.
			Assert.True(shown == (start == 3 || start == 5 || start == 10), "start " + start);
		}
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "RateUs/Panel").transform.localPosition);
		Tap(C + "RateUs/Panel/ButtonRateUs");
		Assert.Contains("url: https://play.google.com/store/apps/details?id=com.examplestudio.storiesofshadowssamurai", StandIn.Logged);
		Wait(0.6f);
		Assert.False(Active(C + "RateUs/Panel"));
		// Once Rate has been chosen, a reload with the saved GameStart counter set to 14 still
		// leaves the panel hidden.
		PlayerPrefs.SetInt("GameStart", 14);
		Load("menu_v2");
		Wait(0.6f);
		Assert.False(Active(C + "RateUs/Panel"));
	}

	[Fact]
	public void In_Russian_the_menu_labels_are_Russian_and_no_consent_is_asked()
	{
		// Russian is a language where consent is not asked: result_gdpr is never set, yet the
		// panel stays hidden. The labels are read straight after Load, including those on panels
		// not yet on screen.
		StandIn.Language = SystemLanguage.Russian;
		Load("menu_v2");
		Assert.Equal("Начать", TextOf(C + "PanelBegin/ButtonStart/Text"));
		Assert.Equal("История", TextOf(C + "ButtonStory/Text"));
		Assert.Equal("Свободный", TextOf(C + "ButtonEndless/Text"));
		Assert.Equal("Фрукты", TextOf(C + "ButtonFruit/Text"));
		Assert.Equal("Назад", TextOf(C + "PanelLoadLevel/ButtonBack/Text"));
		Assert.Equal("Макс. счёт:", TextOf(C + "PanelLoadLevel/TextMaxScoreName"));
		Tap(C + "PanelBegin/ButtonStart");
		Wait(2.2f);
		Tap(C + "ButtonEndless");
		Wait(1.7f);
		Tap(C + "PanelEndlessMode/BtAkt3");
		// Act 3's difficulty is read right after the tap, without waiting for the panel to slide
		// in.
		Assert.Equal("Средний", TextOf(C + "PanelLoadLevel/TextDifficultyLevel"));
		Assert.False(Active(C + "PanelGDPR/Panel"));
	}
}

/// <summary>
/// The rules the menu's jobs rest on.
/// </summary>
public class MenuRuleTests : MenuTest
{
	[Fact]
	public void A_locked_chapter_or_act_cannot_be_started()
	{
		// Without LEVEL_COMPLETE only chapter 1 is open.
		SaveLoadManager.SetInt(SaveLoadManager.Type.HIDE_STORY_BUTTON, 1);
		open_menu();
		Tap(C + "ButtonStory");
		Wait(1.7f);
		// StandIn.Tap returns false for a control that refuses the tap, so Assert.False checks the
		// refusal itself, where Tap would fail the test.
		Assert.False(StandIn.Tap(Find(C + "PanelStoryMode/BtAkt2")));
		Tap(C + "ButtonBack");
		Wait(1.2f);
		Tap(C + "ButtonEndless");
		Wait(1.7f);
		// Act 5's panel has no Start button, and waiting afterwards shows no scene has loaded.
		Tap(C + "PanelEndlessMode/BtAkt5");
		Assert.False(Active(C + "PanelLoadLevel/ButtonLoadOrBuy"));
		Wait(1.1f);
		Assert.Equal("menu_v2", Scene());
	}

	[Fact]
	public void A_purchase_with_too_few_coins_is_refused()
	{
		// 99 is one coin short of act 2's price of 100, so the buy button refuses the tap and
		// neither the coins nor the unlock key change.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 99);
		open_menu();
		Tap(C + "ButtonEndless");
		Wait(1.7f);
		Tap(C + "PanelEndlessMode/BtAkt2");
		Assert.False(StandIn.Tap(Find(C + "PanelLoadLevel/ButtonBuyLevel")));
		Assert.Equal(99, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));
		Assert.False(SaveLoadManager.HasKey(SaveLoadManager.Type.ENDLESS_LEVEL_2));
	}

	[Fact]
	public void The_chest_stays_shut_until_its_wait_has_passed()
	{
		// Backdates the last opening by 29.7 s in real clock ticks, short of the 30 s countdown
		// seen after an opening. The chest therefore refuses and reads 0:00:00. Sleeping 400 ms of
		// real time passes the mark, because the chest reads the clock and not frame time, and one
		// short frame lets it notice.
		long opened = DateTime.Now.Ticks - TimeSpan.FromSeconds(29.7).Ticks;
		PlayerPrefs.SetString("LastChestOpen", opened.ToString());
		open_menu();
		Assert.False(StandIn.Tap(Find(C + "ButtonChest")));
		Assert.Equal("0:00:00", TextOf(C + "ButtonChest/TextTime"));
		System.Threading.Thread.Sleep(400);
		Wait(0.02f);
		Assert.True(StandIn.Tap(Find(C + "ButtonChest")));
	}

	[Fact]
	public void Consent_is_skipped_for_the_listed_languages_only()
	{
		// Japanese skips consent and stores result_gdpr_sdk = 1 by itself; German shows the panel
		// and leaves result_gdpr unsaved.
		StandIn.Language = SystemLanguage.Japanese;
		Load("menu_v2");
		Wait(0.6f);
		Assert.False(Active(C + "PanelGDPR/Panel"));
		Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr_sdk", 0));

		// Resetting and registering the scenes again starts the German half from nothing, as the
		// constructor does for a new test.
		StandIn.Reset();
		Program.RegisterScenes();
		StandIn.Language = SystemLanguage.German;
		Load("menu_v2");
		Wait(0.6f);
		Assert.True(Active(C + "PanelGDPR/Panel"));
		Assert.False(PlayerPrefs.HasKey("result_gdpr"));
	}
}
