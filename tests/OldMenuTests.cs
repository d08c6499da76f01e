/*
 * Exercises the older menu scene, telling its screens apart by the menu Animator's state. It also
 * checks scripts no player taps reach: the level screen's next button, menu_v2's animated
 * decorations, a TextMeshPro example spawner, and story scripts driven by SendMessage. When a test
 * needs an object the scenes lack, it builds the object inactive, adds components and fields, then
 * activates it, so the scripts wake with everything already in place. OldMenuTests follows the
 * player's paths, and OldMenuRuleTests checks buying, the coin floor, toggle defaults and the
 * glare's reseeding.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The older menu (scene "menu"), the next-level button, the menu's decorations, and the scripts that only clips'
/// events or the text package's example drive.
/// </summary>
public class OldMenuTests : GameTest
{
	const string C = "Menu/Canvas/";

	static string state()
	{
		// The menu's current Animator state name, which the tests use instead of positions to tell
		// its screens apart.
		return Find("Menu").GetComponent<Animator>().state;
	}

	[Fact]
	public void Story_selection_shows_the_chapters_Back_returns_and_a_chapter_loads()
	{
		Load("menu");
		Tap(C + "ButtonLoadStoryMode");
		Wait(0.2f);
		// Within 0.2 s the animator is in the selection state and the mode buttons refuse taps.
		Assert.Equal("select_story_mode", state());
		Assert.True(CanTap(C + "PanelStoryMode/BtAkt1"));
		Assert.False(CanTap(C + "ButtonLoadEndLessMode"));
		Tap(C + "ButtonBack");
		Wait(0.2f);
		Assert.Equal("to_menu", state());
		Assert.False(CanTap(C + "PanelStoryMode/BtAkt1"));
		Assert.True(CanTap(C + "ButtonLoadEndLessMode"));

		Tap(C + "ButtonLoadStoryMode");
		Wait(1.2f);
		Tap(C + "PanelStoryMode/BtAkt1");
		// Tapping a chapter plays hide first, and the scene loads once about 1.05 s have passed.
		Assert.Equal("hide", state());
		Wait(1.05f);
		Assert.Equal("StoryAkt1", Scene());
	}

	[Fact]
	public void The_level_grid_shows_a_tile_buys_a_locked_one_then_starts_it_and_level_5_loads()
	{
		// The level_3 stats are what the Level2 tile shows, and 150 coins cover its price of 100,
		// leaving 50.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 150);
		SaveLoadManager.SetInt("MAX_SCORElevel_3", 17);
		SaveLoadManager.SetInt("MAX_LEVELlevel_3", 2);
		Load("menu");
		Tap(C + "ButtonLoadEndLessMode");
		Assert.Equal("select_endless_mode", state());
		Tap(C + "Levels/Level2");
		Assert.Equal("ShowPanel", Find(C + "PanelSelectLevel").GetComponent<Animator>().state);
		Assert.Equal("Buy 100", TextOf(C + "PanelSelectLevel/ButtonSelect/Text"));
		Assert.Equal("17", TextOf(C + "PanelSelectLevel/TextMaxScore"));
		Assert.Equal("2", TextOf(C + "PanelSelectLevel/TextMaxLevel"));
		Assert.Equal("EASY", TextOf(C + "PanelSelectLevel/TextDifficultyLevel"));
		Tap(C + "PanelSelectLevel/ButtonSelect");
		Assert.Equal("50", TextOf(C + "MoneyImage/Text"));
		Assert.Equal(50, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));
		Assert.Equal("Start", TextOf(C + "PanelSelectLevel/ButtonSelect/Text"));
		Assert.Equal("Level2", Find(C + "PanelSelectLevel/ImageIcon").GetComponent<Image>().sprite.name);
		// Buying does not start the level, since the menu is still active 0.1 s later. The second
		// tap hides the panel and loads level_3 within 0.05 s.
		Wait(0.1f);
		Assert.Equal("menu", Scene());
		Tap(C + "PanelSelectLevel/ButtonSelect");
		Assert.Equal("HidePanel", Find(C + "PanelSelectLevel").GetComponent<Animator>().state);
		Wait(0.05f);
		Assert.Equal("level_3", Scene());

		Load("menu");
		// ButtonLevel5 loads level_5 directly after about a second.
		Tap(C + "ButtonLevel5");
		Wait(1.05f);
		Assert.Equal("level_5", Scene());
	}

	[Fact]
	public void Settings_toggle_sound_and_music_and_Exit_goes_to_the_credits()
	{
		Load("menu");
		Tap(C + "ButtonSettings");
		Wait(1.05f);
		Assert.True(Active(C + "PanelSettings/ImageBg"));
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelSettings").transform.localPosition);
		// Music off stops the menu's own music source and saves 0; sound off saves 0 and zeroes
		// the gong's volume.
		Tap(C + "PanelSettings/ImageBg/ButtonMusic");
		Assert.False(Find("Menu/music").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, SaveLoadManager.GetInt(SaveLoadManager.Type.MUSIC_ON));
		Tap(C + "PanelSettings/ImageBg/ButtonSound");
		Assert.Equal(0, SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON));
		Assert.Equal(0f, Find("SoundManager/Sound: gong").GetComponent<AudioSource>().volume);
		Tap(C + "PanelSettings/ImageBg/ButtonHide");
		Wait(1.05f);
		Assert.False(Active(C + "PanelSettings/ImageBg"));
		Tap(C + "ButtonExit");
		Wait(0.02f);
		Assert.Equal("credits", Scene());
	}

	[Fact]
	public void The_next_button_goes_through_the_five_levels_and_back_to_the_first()
	{
		Load("level_1");
		foreach (string next in new[] { "level_2", "level_3", "level_4", "level_5", "level_1" })
		{
			// Each tap finds the button anew in the freshly loaded scene; the fifth tap shows
			// level_5 wrapping back to level_1.
			Tap("Game/Canvas/ButtonNext");
			Wait(0.02f);
			Assert.Equal(next, Scene());
		}
	}

	[Fact]
	public void The_menu_decorations_live_smoke_scrolls_and_wraps_sparkles_hop_stars_twinkle_the_glare_sweeps_the_text_flickers()
	{
		Load("menu_v2");
		const string D = "Menu/Canvas/Decorations/";
		Transform smoke = Find(D + "Smoke").transform, sparkles = Find(D + "ImageSparkles/Sparkles").transform, glare = Find(D + "Glare").transform;
		Vector3 smoke_start = smoke.position;
		bool wrapped = false, glare_moved = false, flickered = false;
		float last_x = smoke_start.x;
		// Records whether each effect ever happens over 60 * 50 frames. Smoke counts as wrapped
		// when its x ever grows, since scrolling lowers it; the glare counts as moved once it
		// passes x = -200, and the text as flickered once its alpha drops under 0.5.
		for (int frame = 0; frame < 60 * 50; frame++)
		{
			StandIn.Frame();
			wrapped |= smoke.position.x > last_x;
			last_x = smoke.position.x;
			glare_moved |= glare.localPosition.x > -200;
			flickered |= Find(D + "TextDemo").GetComponent<Text>().color.a < 0.5f;
		}
		Assert.True(wrapped);
		Assert.True(glare_moved);
		Assert.True(flickered);
		Assert.NotEqual(new Vector3(0, 0, 0), sparkles.localPosition);
		Assert.True(sparkles.GetComponent<Animator>().GetBool("Hop"));
		Assert.True(Find(D + "Star").GetComponent<Animator>().GetBool("twink"));

		// Switched off and on again, the sparkles go on hopping.
		sparkles.gameObject.SetActive(false);
		// Resetting the position after reactivation shows the hop moves it again, rather than
		// leaving it where the loop put it.
		sparkles.gameObject.SetActive(true);
		sparkles.localPosition = new Vector3(0, 0, 0);
		Wait(50f);
		Assert.NotEqual(new Vector3(0, 0, 0), sparkles.localPosition);
	}

	[Fact]
	public void Benchmark03_spawns_its_labels_as_text_meshes_or_text_mesh_pro()
	{
		GameObject bench = new GameObject("Benchmark");
		// Built inactive so NumberOfNPC is set before the script runs; after activation one frame
		// spawns that many TextMeshPro labels showing @, centred.
		bench.SetActive(false);
		TMPro.Examples.Benchmark03 script = bench.AddComponent<TMPro.Examples.Benchmark03>();
		script.NumberOfNPC = 3;
		bench.SetActive(true);
		StandIn.Frame();
		TextMeshPro[] labels = StandIn.s_components.OfType<TextMeshPro>().ToArray();
		Assert.Equal(3, labels.Length);
		Assert.All(labels, l => Assert.Equal("@", l.text));
		Assert.Equal(TextAlignmentOptions.Center, labels[0].alignment);

		GameObject meshes = new GameObject("Benchmark2");
		meshes.SetActive(false);
		script = meshes.AddComponent<TMPro.Examples.Benchmark03>();
		// SpawnType 1 switches to plain TextMesh objects, whose renderers share the material of
		// TheFont.
		script.SpawnType = 1;
		script.NumberOfNPC = 2;
		script.TheFont = new Font { material = new Material() };
		meshes.SetActive(true);
		StandIn.Frame();
		TextMesh[] texts = StandIn.s_components.OfType<TextMesh>().ToArray();
		Assert.Equal(2, texts.Length);
		Assert.Equal(TextAnchor.MiddleCenter, texts[0].anchor);
		Assert.Same(script.TheFont.material, texts[0].GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void DialogAkt1_sets_its_lines_on_its_events_and_returns_to_menu()
	{
		GameObject dialog = new GameObject("DialogAkt1");
		dialog.SetActive(false);
		// Builds the dialogs/Canvas hierarchy with the two Text objects the dialog script looks
		// up, inactive, so both scripts wake with it present.
		GameObject canvas = Build.Child(Build.Child(dialog, "dialogs"), "Canvas", typeof(Canvas));
		Build.Text(canvas, "TextHan");
		Build.Text(canvas, "TextSamurai");
		dialog.AddComponent<DialogAkt1>();
		dialog.AddComponent<MenAkt1Manager>();
		dialog.SetActive(true);
		// SendMessage calls the named method the way a clip's event would; each han event replaces
		// the text.
		dialog.SendMessage("han_1");
		Assert.Equal("Добро пожаловать в земли Хуна. Самурай.", canvas.transform.Find("TextHan").GetComponent<Text>().text);
		dialog.SendMessage("han_2");
		Assert.Equal("Ты проделал долгий путь. Хочешь поесть?", canvas.transform.Find("TextHan").GetComponent<Text>().text);
		dialog.SendMessage("sam_1");
		Assert.NotEqual("", canvas.transform.Find("TextSamurai").GetComponent<Text>().text);
		// The men's show and hide events must run without logging an error, which Dispose checks.
		foreach (string e in new[] { "ShowMen_1", "HideMen_1", "ShowMen_2", "HideMen_2" })
			dialog.SendMessage(e);
		// load_menu takes effect on the next frame and loads the older menu scene.
		dialog.SendMessage("load_menu");
		StandIn.Frame();
		Assert.Equal("menu", Scene());
	}

	[Fact]
	public void Himura_raises_the_flute_attacks_mutes_the_music_and_starts_the_spawner_and_goes_back_to_begin()
	{
		Load("StoryAkt1");
		GameObject himura = new GameObject("Himura");
		himura.SetActive(false);
		Animator animator = himura.AddComponent<Animator>();
		himura.AddComponent<Himura>();
		himura.SetActive(true);
		// playFlute starts the named music. HimuraActivate raises the flute within about 2 s,
		// turns on the attack only after roughly 25 s more, mutes the music 0.2 s later, and puts
		// one bullet under Story/OneSpawnBullet 2.1 s after that.
		himura.SendMessage("playFlute");
		Assert.True(Find("SoundManager/Music: 20160403fuunshort").GetComponent<AudioSource>().isPlaying);
		himura.SendMessage("HimuraActivate");
		Wait(2.02f);
		Assert.True(animator.GetBool("get_flute"));
		Assert.False(animator.GetBool("is_attack"));
		Wait(25f);
		Assert.True(animator.GetBool("is_attack"));
		Assert.Equal(0, Find("Story/OneSpawnBullet").transform.childCount);
		Wait(0.2f);
		Assert.True(Find("SoundManager/Music: 20160403fuunshort").GetComponent<AudioSource>().mute);
		Wait(2.1f);
		Assert.Equal(1, Find("Story/OneSpawnBullet").transform.childCount);
		// HimuraToBegin returns the animator to begin and clears both flags.
		himura.SendMessage("HimuraToBegin");
		Assert.Equal("begin", animator.state);
		Assert.False(animator.GetBool("get_flute"));
		Assert.False(animator.GetBool("is_attack"));
	}
}

/// <summary>
/// The rules the older menu rests on.
/// </summary>
public class OldMenuRuleTests : GameTest
{
	const string C = "Menu/Canvas/";

	[Fact]
	public void A_locked_tile_buys_before_it_starts_and_is_refused_when_coins_are_short()
	{
		// With 250 coins, Level5's select button still refuses taps. Level3 is bought on the first
		// tap without loading, and its unlock is saved, so after a reload the tile offers Start.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 250);
		Load("menu");
		Tap(C + "Levels/Level5");
		Assert.False(CanTap(C + "PanelSelectLevel/ButtonSelect"));
		Tap(C + "Levels/Level3");
		Tap(C + "PanelSelectLevel/ButtonSelect");
		Wait(0.1f);
		Assert.Equal("menu", Scene());
		Assert.Equal(1, SaveLoadManager.GetInt(SaveLoadManager.Type.ENDLESS_LEVEL_3));
		Load("menu");
		Tap(C + "Levels/Level3");
		Assert.Equal("Start", TextOf(C + "PanelSelectLevel/ButtonSelect/Text"));
	}

	[Fact]
	public void Each_glare_that_starts_seeds_the_random_numbers_anew_from_the_clock()
	{
		// Two glares started one after the other each reseed from the clock, so the first value
		// drawn after each differs; reseeding with a fixed number would repeat it.
		float[] first = new float[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject glare = new GameObject("Glare");
			glare.AddComponent<Image>();
			glare.AddComponent<GlareText>();
			StandIn.Frame();
			first[i] = UnityEngine.Random.value;
		}
		Assert.NotEqual(first[0], first[1]);
	}

	[Fact]
	public void Coins_never_go_below_0()
	{
		// A BuyLevel of 100 against 30 coins clamps the total at 0, in both the label and the
		// save.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, 30);
		Load("menu");
		Messenger<int>.Broadcast("BuyLevel", 100);
		Assert.Equal("0", TextOf(C + "MoneyImage/Text"));
		Assert.Equal(0, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));
	}

	[Fact]
	public void The_toggles_show_the_saved_values_and_missing_ones_are_saved_as_on()
	{
		// Only MUSIC_ON is saved: the music toggle starts off and the music silent, while the
		// missing sound value reads as on and is written back as 1.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MUSIC_ON, 0);
		Load("menu");
		Assert.False(Find(C + "PanelSettings/ImageBg/ButtonMusic").GetComponent<Toggle>().isOn);
		Assert.False(Find("Menu/music").GetComponent<AudioSource>().isPlaying);
		Assert.True(Find(C + "PanelSettings/ImageBg/ButtonSound").GetComponent<Toggle>().isOn);
		Assert.Equal(1, SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON));
	}
}
