/*
 * Plays the story chapters and the act-1 scene through their own input, reading what a player
 * would see. StoryTest gives the shared steps: press holds a kick button down for one frame,
 * through_frames taps past the proverb and each frame, to_fight loads a chapter and then does
 * that, and shown and curtain read whether an image or the curtain is visible. StoryTests follows
 * whole chapters, deaths with Replay and Exit, and act 1. StoryRuleTests checks single rules: the
 * tap window, saved progress, spawn timing, music and one-sided kicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// The story chapters and the act-1 scene as a player plays them, built by the host.
/// </summary>
public abstract class StoryTest : GameTest
{
	/// <summary>
	/// Path prefix of the story canvas's frame images; image names are added to it.
	/// </summary>
	protected const string F = "Story/Canvas/PanelFrames/";

	/// <summary>A tap on the screen: either kick button for one frame.</summary>
	protected static void press(string button = "RBt")
	{
		CrossPlatformInputManager.SetButtonDown(button);
		StandIn.Frame();
	}

	protected static bool shown(string path)
	{
		Image image = Find(path).GetComponent<Image>();
		// An image that is enabled but not yet at alpha 1 counts as not shown.
		return image.enabled && image.color.a == 1f;
	}

	protected static Player player()
	{
		return Find("PlayerSamurai").GetComponent<Player>();
	}

	/// <summary>Loads the chapter and taps through the proverb and the frames until the curtain opens.</summary>
	protected static void to_fight(string chapter, int frames)
	{
		Load(chapter, 5);
		through_frames(frames);
	}

	/// <summary>Taps through the loaded chapter's proverb and frames.</summary>
	protected static void through_frames(int frames)
	{
		// The 1.2 s wait lets the proverb appear before the first tap.
		Wait(1.2f);
		// frames + 1 taps: one for the proverb and one per frame. For frames 2 that is proverb to
		// frame 1, frame 1 to frame 2, and frame 2 into the fight. The 1.6 s between taps is
		// longer than the 1.5 s window inside which a tap is ignored.
		for (int i = 0; i <= frames; i++)
		{
			press();
			Wait(1.6f);
		}
	}

	protected static bool curtain()
	{
		// The curtain sprite being enabled marks the end of a fight and the start of a scene
		// change.
		return Find("Story/GameScene_1/Curtain").GetComponent<SpriteRenderer>().enabled;
	}
}

public class StoryTests : StoryTest
{
	[Fact]
	public void A_chapter_shows_its_proverb_and_frames_fights_and_saves_its_progress_before_the_next_one()
	{
		// Progress 1 stands for chapter 1 being done; winning chapter 2 must raise it to 2.
		SaveLoadManager.SetInt(SaveLoadManager.Type.LEVEL_COMPLETE, 1);
		Load("StoryAkt2");
		Wait(1.2f);
		Assert.True(shown(F + "ImageProverb"));
		Assert.Equal("Fall seven times, stand up eight.", TextOf(F + "ImageProverb/Text"));
		press();
		Wait(1.6f);
		Assert.True(shown(F + "ImageFrame1"));
		Assert.False(Find(F + "ImageProverb").GetComponent<Image>().enabled);
		press();
		Wait(1.6f);
		Assert.True(shown(F + "ImageFrame2"));
		press();
		Assert.False(curtain());
		Assert.True(Find("SoundManager/Music: 20130208da").GetComponent<AudioSource>().isPlaying);
		Wait(1.9f);
		// Control is blocked 1.9 s after the last tap and back by 2.1 s.
		Assert.True(player().DisableControl);
		Wait(0.2f);
		Assert.False(player().DisableControl);

		// play returns true once its condition holds within the given seconds.
		Assert.True(play(() => curtain(), 120f), "the fight did not end");
		Assert.Equal(2, SaveLoadManager.GetInt(SaveLoadManager.Type.LEVEL_COMPLETE));
		// The next chapter is loaded 1.1 s after the progress is saved.
		Wait(1.1f);
		Assert.Equal("StoryAkt3", Scene());
	}

	[Fact]
	public void Act_1_fights_with_right_kicks_only_then_with_left_kicks_only_from_x_minus_48()
	{
		to_fight("StoryAkt1", 3);
		Assert.Equal(Player.ControlKick.ONLY_RIGHT_KICK, player().ControlMode);
		Assert.True(play(() => shown(F + "ImageFrame4"), 120f), "the first fight did not end");
		press();
		Wait(1.6f);
		press();
		Wait(1.6f);
		press();
		// After three taps past frame 4, the player is moved to x -48 and may kick only left.
		Assert.Equal(-48f, player().transform.position.x);
		Assert.Equal(Player.ControlKick.ONLY_LEFT_KICK, player().ControlMode);
		Assert.True(play(() => shown(F + "ImageFrame6"), 120f), "the second fight did not end");
		Wait(0.6f);
		press();
		Wait(1.1f);
		// Act 1 saves progress 1 and leads to StoryAkt2.
		Assert.Equal(1, SaveLoadManager.GetInt(SaveLoadManager.Type.LEVEL_COMPLETE));
		Assert.Equal("StoryAkt2", Scene());
	}

	[Fact]
	public void A_death_hides_the_stick_then_after_an_ad_countdown_when_due_Replay_restarts_and_Exit_leaves()
	{
		to_fight("StoryAkt3", 3);
		// A hidden stick control marks the player's death; Replay becomes tappable 1.6 s later and
		// stops being tappable 0.6 s after it is used.
		Assert.True(play(() => !Active("Story/MobileSingleStickControl"), 60f, false));
		Wait(1.6f);
		Assert.True(CanTap("ButtonPanel/ButtonReplay"));
		Tap("ButtonPanel/ButtonReplay");
		Assert.True(Active("Story/MobileSingleStickControl"));
		Wait(0.6f);
		Assert.False(CanTap("ButtonPanel/ButtonReplay"));

		for (int death = 2; death <= 3; death++)
		{
			Assert.True(play(() => !Active("Story/MobileSingleStickControl"), 60f, false));
			Wait(1.02f);
			// Only the third death shows the advertising countdown; 3.5 s later the interstitial
			// is logged, while the second death goes straight to Replay.
			if (death == 3)
			{
				Assert.Equal("Advertising 3", TextOf("Story/Canvas/AdvertisingMessage"));
				Wait(3.5f);
				Assert.Contains("ad: interstitial", StandIn.Logged);
			}
			Wait(1.1f);
			Tap("ButtonPanel/ButtonReplay");
		}
		Assert.True(play(() => !Active("Story/MobileSingleStickControl"), 60f, false));
		// Six seconds is long enough for any countdown to finish before Exit is tapped; Exit
		// closes the curtain first and then loads menu_v2.
		Wait(6f);
		Tap("ButtonPanel/ButtonExit");
		Wait(0.6f);
		Assert.True(curtain());
		Wait(0.2f);
		Assert.Equal("menu_v2", Scene());
	}

	[Fact]
	public void Act_2_shows_its_kick_hints_when_the_fight_begins()
	{
		to_fight("StoryAkt2", 1);
		// StoryAkt2 has two frames, so this tap, past frame 2, starts the fight; the hints appear
		// 1.1 s later at full alpha and are gone about 5.6 s after that.
		press();
		Text left = Find("Story/Canvas/PanelHelp/TextLeftHelpt").GetComponent<Text>();
		Assert.False(left.enabled);
		Wait(1.1f);
		Assert.True(left.enabled);
		Assert.Equal(1f, left.color.a);
		Assert.Equal(1f, Find("Story/Canvas/PanelHelp/TextRightHelp").GetComponent<Text>().color.a);
		Wait(5.6f);
		Assert.False(left.enabled);
	}

	[Fact]
	public void Akt1_tutorial_dialogues_and_two_fights_lead_to_akt2()
	{
		Load("akt1");
		Assert.False(Active("PlayerSamurai"));
		Wait(1.1f);
		Assert.True(Active("PlayerSamurai"));
		Assert.True(Active("akt1/MobileSingleStickControl"));
		// The tutorial text state holds the thrown axe still, so its position is the same a second
		// later.
		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "TutorText", 20f, false));
		Assert.Equal("Нажмите в любом месте экрана\n и самурай ударит катаной.", TextOf("akt1/Dialogs/Canvas/Text"));
		BulletAxe axe = Object.FindObjectOfType<BulletAxe>();
		Vector3 caught = axe.transform.position;
		Wait(1f);
		Assert.Equal(caught, axe.transform.position);

		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "scene_3", 60f), "the first fight did not end");
		Assert.Equal("Этот самурай быстр и ловок, надо позвать Химура.", TextOf("akt1/Dialogs/Canvas/Text"));
		Wait(1.05f);
		Assert.Equal("Приветствую тебя Самурай.\nТы находишься на моих землях.\nЗачем ты сюда пришел?", TextOf("akt1/Dialogs/Canvas/Text"));
		Wait(7f);
		// After the dialogue, the player stands at x 3.8 and the second spawner is on.
		Assert.Equal(3.8f, Find("PlayerSamurai").transform.position.x);
		Assert.True(Active("akt1/Spawner_2"));
		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "scene_6", 60f), "the second fight did not end");
		Wait(1.05f);
		Assert.Equal("Отлично самурай, я нанимаю тебя на работу.", TextOf("akt1/Dialogs/Canvas/Text"));
		Wait(2.1f);
		Assert.Equal("akt2", Scene());
		Assert.NotNull(Find("akt2").GetComponent<Akt2>());
	}

	[Fact]
	public void Akt1_after_a_death_Replay_starts_the_fight_again_and_Exit_returns_to_the_menu()
	{
		Load("akt1");
		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "TutorText", 20f, false));
		Assert.True(play(() => Object.FindObjectOfType<BulletAxe>() == null, 5f));
		// The buttons appear in the ButtonShow state, when the stick control is hidden.
		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "ButtonShow", 60f, false));
		Assert.False(Active("akt1/MobileSingleStickControl"));
		Tap("akt1/Buttons/ButtonReplay");
		Wait(0.55f);
		// 0.55 s after Replay, the scene is back at scene_1, the tutorial is on again and the
		// player's death flag is cleared.
		Assert.Equal("scene_1", Find("akt1").GetComponent<Animator>().state);
		Assert.True(Active("akt1/Tutorial"));
		Assert.False(Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"));
		Assert.True(play(() => Find("akt1").GetComponent<Animator>().state == "TutorText", 20f, false));
		Tap("akt1/Buttons/ButtonExit");
		Wait(0.55f);
		// Exit from akt1 leads to menu, not to the menu_v2 that the story chapters use.
		Assert.Equal("menu", Scene());
	}
}

/// <summary>
/// The rules the story rests on.
/// </summary>
public class StoryRuleTests : StoryTest
{
	[Fact]
	public void A_tap_within_1_5_s_of_the_last_does_not_skip_a_frame()
	{
		Load("StoryAkt3");
		Wait(1.2f);
		// First tap at 1.2 s shows frame 1; the tap at 2.2 s is ignored; the tap at 3.2 s is only
		// 1 s after the ignored one but 2 s after the last accepted one, and shows frame 2. So
		// ignored taps do not restart the window.
		press();
		Wait(1f);
		press();
		Wait(1f);
		Assert.True(shown(F + "ImageFrame1"));
		Assert.False(Find(F + "ImageFrame2").GetComponent<Image>().enabled);
		press();
		Wait(1f);
		Assert.True(shown(F + "ImageFrame2"));
	}

	[Theory]
	[InlineData("StoryAkt3", 3, 4, 4)]
	[InlineData("StoryAkt2", 2, -1, -1)]
	[InlineData("StoryAkt1", 3, 3, 3)]
	public void Chapter_progress_only_rises_and_nothing_is_saved_without_the_key_after_chapter_1(string chapter, int frames, int saved, int expected)
	{
		// A saved value of -1 means the key is left unset.
		if (saved >= 0)
			SaveLoadManager.SetInt(SaveLoadManager.Type.LEVEL_COMPLETE, saved);
		to_fight(chapter, frames);
		if (chapter == "StoryAkt1")
		{
			Assert.True(play(() => shown(F + "ImageFrame4"), 120f));
			for (int i = 0; i < 3; i++)
			{
				Wait(0.6f);
				press();
				Wait(1f);
			}
			Assert.True(play(() => shown(F + "ImageFrame6"), 120f));
			Wait(0.6f);
			press();
		}
		else
			Assert.True(play(() => curtain(), 120f));
		Wait(0.5f);
		// -1 is the default, so it shows the key is still absent.
		Assert.Equal(expected, PlayerPrefs.GetInt("LEVEL_COMPLETE", -1));
	}

	[Fact]
	public void Each_weapon_of_a_story_wave_waits_its_own_spawn_time()
	{
		Load("StoryAkt2", 5);
		// The gaps between the wave's throws, 0.5 s and then 2.5 s, differ because each weapon
		// uses its own spawn time.
		Assert.Equal(new[] { 0.5f, 2.5f }, throw_gaps("Story", () => through_frames(2)));
	}

	[Fact]
	public void The_chapter_music_that_an_endless_level_stopped_plays_again_at_full_volume()
	{
		Load("StoryAkt2");
		// Loading an endless level stops the chapter music; loading the chapter again must restart
		// it, near full volume 2 s later.
		Load("level_1");
		Load("StoryAkt2");
		Wait(2f);
		AudioSource music = Find("SoundManager/Music: 20110723yuusuzumi").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.InRange(music.volume, 0.9f, 1f);
	}

	[Fact]
	public void In_the_one_side_fights_either_button_kicks_the_fights_side()
	{
		to_fight("StoryAkt1", 3);
		Wait(0.5f);
		// In the fight that allows only right kicks, the left button still sets the Animator's
		// kick integer between 4 and 6.
		press("LBt");
		Assert.InRange(Find("PlayerSamurai/Animator").GetComponent<Animator>().GetInteger("kick"), 4, 6);
	}
}
