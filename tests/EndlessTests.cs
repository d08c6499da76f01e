/*
 * Drives the endless levels through scene objects found by path. EndlessTest loads a level into
 * its shop with a chosen balance, taps Play, and reads three things: the Game animator's state,
 * the coin counter and StatsGame. EndlessTests plays whole scenarios (shop purchases, runs, game
 * over choices, pause and hints), mostly by polling a condition with play until a time limit.
 * EndlessRuleTests pins single rules by placing weapons, broadcasting Messenger events or calling
 * the ad manager directly. Every test begins with open_shop, so each one starts from the shop of a
 * freshly loaded level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// The endless levels as a player plays them, built by the host.
/// </summary>
public abstract class EndlessTest : GameTest
{
	/// <summary>
	/// Canvas path prefix with a trailing slash, so child names are appended directly; where the
	/// canvas object itself is needed, the slash is trimmed off, as in the search for roll pop-ups.
	/// </summary>
	protected const string C = "Game/Canvas/";

	/// <summary>Loads the level with a fixed random sequence and waits for the shop.</summary>
	protected static void open_shop(string level = "level_5", int money = 0)
	{
		// The balance is stored before Load, so the level opens with it; in the first test, 100
		// coins less 10 for three charms gives the 90 it asserts.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, money);
		// The second argument fixes the random sequence, so each run of a test sees the same
		// waves.
		Load(level, 7);
		// 2.1 s is long enough for the shop to appear; the first test checks that the animator is
		// then in ShowShop.
		Wait(2.1f);
	}

	/// <summary>Taps Play in the shop and waits until the run has started.</summary>
	protected static void start_run()
	{
		Tap(C + "PanelShop/ButtonPlay");
		// After 1.05 s the Game animator is expected to be in the Game state, as the first test
		// asserts.
		Wait(1.05f);
	}

	protected static string state()
	{
		// The current state name of the Game object's Animator, compared with names such as
		// ShowShop, Game and GameOver.
		return Find("Game").GetComponent<Animator>().state;
	}

	protected static int money()
	{
		// Parses the coin counter on the canvas, so it throws if that text is ever not a plain
		// integer.
		return int.Parse(TextOf(C + "ImageMoney/Text"));
	}

	protected static StatsGame stats()
	{
		return Find("Game").GetComponent<StatsGame>();
	}

}

public class EndlessTests : EndlessTest
{
	const string S = C + "PanelShop/";

	[Fact]
	public void The_shop_sells_charms_and_capacity_a_video_pays_35_coins_and_Play_starts_the_run()
	{
		// Starts with 100 coins. One cat, one crow and one frog charm cost 10 together, and
		// filling the cat's last free place (1/2 to 2/2) makes its Buy button untappable.
		open_shop("level_5", 100);
		Assert.Equal("ShowShop", state());
		Assert.Equal("1/2", TextOf(S + "PanelCat/NetsukeCat/TextCatSlot"));
		Tap(S + "PanelCat/ButtonBuy");
		Tap(S + "PanelCrow/ButtonBuy");
		Tap(S + "PanelFrog/ButtonBuy");
		Assert.Equal(90, money());
		Assert.Equal("2/2", TextOf(S + "PanelCat/NetsukeCat/TextCatSlot"));
		Assert.Equal("10/10", TextOf(S + "PanelCrow/NetsukeCrow/TextCrowSlot"));
		Assert.Equal("1/1", TextOf(S + "PanelFrog/NetsukeFrog/TextFrogSlot"));
		Assert.False(CanTap(S + "PanelCat/ButtonBuy"));

		// ButtonAdd opens the slot offer. With capacity 2 at 30 a slot it asks 60, so 90 less 60
		// leaves 30, SLOT_CAT becomes 3, and the cat has room to buy again (2/3).
		Tap(S + "PanelCat/ButtonAdd");
		Assert.Equal("Show", Find(S + "PanelParentBuySlot").GetComponent<Animator>().state);
		Assert.Equal("60", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Assert.Equal(30, money());
		Assert.Equal(3, SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_CAT));
		Assert.Equal("2/3", TextOf(S + "PanelCat/NetsukeCat/TextCatSlot"));
		Assert.True(CanTap(S + "PanelCat/ButtonBuy"));

		// The rewarded video is logged at once and pays 35 coins after it ends: 30 plus 35 is 65,
		// both shown and saved.
		Tap(S + "ButtonFree");
		Assert.Contains("ad: rewarded", StandIn.Logged);
		Wait(1.6f);
		Assert.Equal(65, money());
		Assert.Equal(65, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));

		start_run();
		Assert.Equal("Game", state());
		// Two seconds into the run, the first weapons should already be under BulletContainer.
		Wait(2.1f);
		Assert.True(Find("Game/BulletContainer").transform.childCount > 0);
	}

	[Fact]
	public void A_run_brings_waves_that_kicks_destroy_the_level_rises_and_kicked_rolls_pay()
	{
		// The count of caught rolls lives as long as the process, as in the game: this run starts it afresh.
		typeof(RollsScript).GetField("m_static_achvemen_cath_5_roll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
		// 5 coins buy one cat charm, which can take a hit for the samurai during this long run.
		open_shop("level_1", 5);
		Tap(S + "PanelCat/ButtonBuy");
		start_run();
		// paid keeps the text of any canvas TextNormal(Clone) in this exact green, taken here as
		// the coin pop-up of a kicked roll. caught counts TxG broadcasts, and the achievement
		// check at the end needs five of them.
		string paid = null;
		int caught = 0;
		Callback<Vector3, string> count = (pos, t) => caught++;
		Messenger<Vector3, string>.AddListener("TxG", count);
		// play polls the condition while the game runs and returns whether it held within the time
		// given, here 300 s. The run must reach level 2 with a paid roll and five caught rolls.
		bool done = play(() =>
		{
			foreach (Text t in Find(C.TrimEnd('/')).GetComponentsInChildren<Text>())
				if (t.name == "TextNormal(Clone)" && t.color == new Color(0.2666667f, 0.5803922f, 0.2901961f))
					paid = t.text;
			return paid != null && stats().LEVEL >= 2 && caught >= 5;
		}, 300f);
		Messenger<Vector3, string>.RemoveListener("TxG", count);
		Assert.True(done, "no roll was kicked by level 2: " + state() + " score " + TextOf(C + "TextScore") + " level " + stats().LEVEL + " money " + money());
		Assert.Equal("Game", state());
		// At least 10 points and 10 destroyed weapons show that the kicks landed, and a progress
		// of 100 marks the catch achievement as complete.
		Assert.True(int.Parse(TextOf(C + "TextScore")) >= 10);
		Assert.True(money() > 0);
		Assert.True(stats().MAX_DESTROY_WEAPONS >= 10);
		Assert.Equal(100, Social.s_progress[GPS_manager.Instance.ACH_CATH_5_ROLL]);
	}

	[Fact]
	public void A_cat_takes_a_hit_instead_of_the_samurai()
	{
		open_shop();
		start_run();
		// With no kicks (false), the cat counter under the shop's charm image drops to 0 within 20
		// s. A weapon hit the cat instead, the red blink shows it, and the state is still Game 2 s
		// later.
		Assert.True(play(() => TextOf(S + "ImageNetskue/TextCat") == "0", 20f, false));
		Assert.True(Find(C + "RedBlink").GetComponent<Image>().enabled);
		Assert.Equal("Game", state());
		Wait(2f);
		Assert.Equal("Game", state());
	}

	static bool carrying(Crow_2 crow)
	{
		// A crow counts as carrying while its RollСontainer child shows a sprite; the child name
		// must match exactly.
		return crow.transform.Find("RollСontainer").GetComponent<SpriteRenderer>().sprite != null;
	}

	[Fact]
	public void Crows_take_rolls_away_and_pay_when_kicked_while_carrying()
	{
		open_shop("level_1", 8);
		Tap(S + "PanelCrow/ButtonBuy");
		Tap(S + "PanelCat/ButtonBuy");
		start_run();
		bool took = false, paid = false;
		// Set when a TxG text pops up at a crow's exact position, taken as a crow paying.
		Callback<Vector3, string> text = (pos, t) => paid |= StandIn.s_components.OfType<Crow_2>().Any(c => c.transform.position == pos);
		Messenger<Vector3, string>.AddListener("TxG", text);
		// Rolls are never kicked, so crows can take them, and a crow is kicked only while it
		// carries one; the run ends once both have happened within 300 s.
		play(() =>
		{
			took |= StandIn.s_components.OfType<Crow_2>().Any(c => c.isActiveAndEnabled && carrying(c));
			return took && paid;
		}, 300f, true, b => !(b is RollsScript) && !(b is Crow_2 c && !carrying(c)), null, 3f);
		Messenger<Vector3, string>.RemoveListener("TxG", text);
		Assert.True(took, "no crow took a roll");
		Assert.True(paid, "no crow paid");
		Assert.Equal("Game", state());
	}

	[Fact]
	public void Frogs_hop_to_rolls_and_eat_them_paying_and_bats_fly_by()
	{
		open_shop("level_1", 2);
		Tap(S + "PanelFrog/ButtonBuy");
		start_run();
		bool paid = false, bat = false;
		// As with crows, a TxG text at a frog container's position counts as a frog paying.
		Callback<Vector3, string> text = (pos, t) => paid |= StandIn.s_components.OfType<FrogContainer>().Any(f => f.transform.position == pos);
		Messenger<Vector3, string>.AddListener("TxG", text);
		bool seeded = false;
		// Rolls are left alone so frogs can reach them; the run ends once a frog has paid and a
		// bat has come near the centre.
		play(() =>
		{
			// The frog seeds the random generator from the clock when it starts; seeding after it keeps the run the same.
			if (!seeded && StandIn.s_components.OfType<Frog>().Any(f => f.m_started))
			{
				UnityEngine.Random.InitState(11);
				seeded = true;
			}
			// A bat counts only while active and less than 5 units either side of x = 0.
			bat |= StandIn.s_components.OfType<BatFly>().Any(b => b.isActiveAndEnabled && Math.Abs(b.transform.position.x) < 5);
			return paid && bat;
		}, 300f, true, b => !(b is RollsScript));
		Messenger<Vector3, string>.RemoveListener("TxG", text);
		Assert.True(paid, "no frog ate a roll");
		Assert.True(bat, "no bat flew by");
	}

	[Fact]
	public void Game_over_offers_a_life_for_coins_a_video_a_new_game_and_the_way_out_and_saves_the_bests()
	{
		open_shop("level_5", 20);
		start_run();
		// Without kicks the samurai dies within 60 s. The first life costs 3, the death is saved
		// at once, and 20 less 3 leaves 17.
		Assert.True(play(() => state() == "GameOver", 60f, false), "the samurai did not die");
		Assert.Equal("3", TextOf(C + "ButtonMoney/Text"));
		Assert.Equal(1, SaveLoadManager.GetInt("MAX_DEATHlevel_5"));
		Tap(C + "ButtonMoney");
		Assert.Equal(17, money());
		Wait(1.2f);
		Assert.Equal("Game", state());

		// The second life costs 9; ButtonMove takes the rewarded video instead, and the run
		// resumes within 2.7 s.
		Assert.True(play(() => state() == "GameOver", 60f, false));
		Assert.Equal("9", TextOf(C + "ButtonMoney/Text"));
		Tap(C + "ButtonMove");
		Assert.Contains("ad: rewarded", StandIn.Logged);
		Wait(2.7f);
		Assert.Equal("Game", state());

		Assert.True(play(() => state() == "GameOver", 60f, false));
		// A new game goes back to the shop with the cat counter showing 1.
		Tap(C + "ButtonNewGame");
		Wait(1.2f);
		Assert.Equal("ShowShop", state());
		Assert.Equal("1", TextOf(C + "PanelShop/ImageNetskue/TextCat"));
		start_run();
		// Kicking until 2 points makes sure a positive best score is saved.
		Assert.True(play(() => TextOf(C + "TextScore") == "2", 60f));
		Assert.True(play(() => state() == "GameOver", 60f, false));
		// Exit returns to menu_v2. Four deaths have been saved, and the leaderboard holds the
		// saved best score.
		Tap(C + "ButtonExit");
		Wait(1.1f);
		Assert.Equal("menu_v2", Scene());
		Assert.Equal(4, SaveLoadManager.GetInt("MAX_DEATHlevel_5"));
		Assert.True(SaveLoadManager.GetInt("MAX_SCORElevel_5") > 0);
		Assert.True(SaveLoadManager.GetInt("MAX_DESTROY_WEAPONSlevel_5") > 0);
		Assert.Equal(SaveLoadManager.GetInt("MAX_SCORElevel_5"), Social.s_scores["LEADERBOARD_ID_EVIL_FOREST"]);
	}

	[Fact]
	public void Reaching_25_points_pays_3_coins_with_the_roll_pop_up()
	{
		open_shop("level_1");
		start_run();
		int before = 0;
		Assert.True(play(() =>
		{
			if (int.Parse(TextOf(C + "TextScore")) < 25)
				before = money();
			return int.Parse(TextOf(C + "TextScore")) >= 25;
		}, 200f, true, b => !(b is RollsScript)));
		Assert.Equal(before + 3, money());
		// The first active RollFruitView clone is the prize pop-up, showing the 3 coins paid.
		GameObject view = StandIn.s_objects.First(o => o.name == "RollFruitView(Clone)" && o.activeSelf);
		Assert.True(view.activeInHierarchy);
		Assert.Equal("3", view.transform.Find("Text").GetComponent<Text>().text);
		Assert.Contains("audio: gong", StandIn.Logged);
	}

	[Fact]
	public void Pause_stops_time_Play_resumes_and_Exit_goes_to_the_menu()
	{
		open_shop();
		start_run();
		// Waiting 2.5 s lets a bullet exist, which GetChild(0) below needs.
		Wait(2.5f);
		Tap(C + "PanelPause/ButtonPause");
		Wait(1.1f);
		// Pausing stops time fully and shows the pause panel at the centre, and a bullet does not
		// move through a second of waiting.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector3(0, 0, 0), Find(C + "PanelPause/PanelPauseBg").transform.localPosition);
		Transform bullet = Find("Game/BulletContainer").transform.GetChild(0);
		Vector3 at = bullet.position;
		Wait(1f);
		Assert.Equal(at, bullet.position);
		Tap(C + "PanelPause/PanelPauseBg/ButtonPlay");
		Wait(1.1f);
		// Play restores normal time and hides the panel, and the same bullet moves on.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active(C + "PanelPause/PanelPauseBg"));
		Assert.NotEqual(at, bullet.position);

		Tap(C + "PanelPause/ButtonPause");
		Wait(0.5f);
		Tap(C + "PanelPause/PanelPauseBg/ButtonExit");
		// Exit from pause reaches the menu within 0.02 s and puts the time scale back to 1.
		Wait(0.02f);
		Assert.Equal("menu_v2", Scene());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void The_scores_the_first_run_hints_the_red_blink_and_the_menu_details_afterwards()
	{
		open_shop();
		// The left hint is hidden in the shop and the right one is fully shown once the run
		// starts; after 15.5 s the left one is at 0 again, checked to two decimals.
		Assert.Equal(0f, Find(C + "PanelHelp/TextLeftHelpt").GetComponent<Text>().color.a);
		start_run();
		Assert.Equal(1f, Find(C + "PanelHelp/TextRightHelp").GetComponent<Text>().color.a);
		Assert.True(play(() => int.Parse(TextOf(C + "TextScore")) >= 10, 90f));
		string score = TextOf(C + "TextScore");
		// On this first run the live score, its TextMeshPro copy and the best score all agree,
		// since the run sets the record.
		Assert.Equal(score, Find(C + "TextScoreNew").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.Equal(score, TextOf(C + "TextMaxScore"));
		Assert.True(Time.time > 15.5f);
		Assert.Equal(0f, Find(C + "PanelHelp/TextLeftHelpt").GetComponent<Text>().color.a, 2);

		// The red blink turns on at a hit and is off again 0.2 s later.
		Assert.True(play(() => Find(C + "RedBlink").GetComponent<Image>().enabled, 60f, false));
		Wait(0.2f);
		Assert.False(Find(C + "RedBlink").GetComponent<Image>().enabled);
		Assert.True(play(() => state() == "GameOver", 60f, false));
		Tap(C + "ButtonNewGame");
		Wait(1.2f);
		start_run();
		// A new game resets both score texts to 0.
		Assert.Equal("0", TextOf(C + "TextScore"));
		Assert.Equal("0", Find(C + "TextScoreNew").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.True(play(() => state() == "GameOver", 60f, false));
		Tap(C + "ButtonExit");
		Wait(1.1f);
		PlayerPrefs.SetInt("result_gdpr", 1);
		Tap("Menu/Canvas/PanelBegin/ButtonStart");
		Wait(2.2f);
		Tap("Menu/Canvas/ButtonEndless");
		Wait(1.7f);
		Tap("Menu/Canvas/PanelEndlessMode/BtAkt1");
		// The menu's level panel shows the saved best score and 2 as the highest level reached.
		Assert.Equal(SaveLoadManager.GetInt("MAX_SCORElevel_5").ToString(), TextOf("Menu/Canvas/PanelLoadLevel/TextMaxScore"));
		Assert.Equal("2", TextOf("Menu/Canvas/PanelLoadLevel/TextMaxLevel"));
		Assert.True(SaveLoadManager.GetInt("MAX_SCORElevel_5") >= 10);
	}

}

/// <summary>
/// The rules the endless jobs rest on.
/// </summary>
public class EndlessRuleTests : EndlessTest
{
	const string S = C + "PanelShop/";

	/// <summary>Places the weapons, presses the button for one frame and returns the kick the samurai chose.</summary>
	static int kick(string button, params (GameObject prefab, float x, float y)[] things)
	{
		foreach (var thing in things)
		{
			GameObject go = SimplePool.Spawn(thing.prefab, new Vector3(thing.x, thing.y, 0), Quaternion.identity);
			go.GetComponent<AbstractBulletScript>().Direction = thing.x > 0 ? Constants.Direction.LEFT : Constants.Direction.RIGHT;
		}
		CrossPlatformInputManager.SetButtonDown(button);
		StandIn.Frame();
		int kick = Find("PlayerSamurai/Animator").GetComponent<Animator>().GetInteger("kick");
		foreach (AbstractBulletScript b in StandIn.s_components.OfType<AbstractBulletScript>().ToArray())
			if (b.gameObject.activeSelf)
				SimplePool.Despawn(b.gameObject);
		Wait(0.4f);
		return kick;
	}

	[Fact]
	public void The_kick_aims_at_the_nearest_weapon_masks_first_by_height_else_at_random_and_the_one_side_modes_keep_their_side()
	{
		open_shop();
		GameObject shuriken = Prefabs.BulletShuriken, roll = Resources.Load<GameObject>("Prefabs/Rolls/Rolls_1");
		// Right kicks are 4 to 6 and left ones 1 to 3. On the right, a weapon at y -0.6 gives 6,
		// at 0 gives 5 and at 0.6 gives 4; on the left, one at 0 gives 2. With a roll nearer and a
		// shuriken farther, the kick follows the shuriken's height. With nothing placed, only the
		// side is fixed.
		Assert.Equal(6, kick("RBt", (shuriken, 2f, -0.6f), (shuriken, 3.5f, 0.6f)));
		Assert.Equal(4, kick("RBt", (roll, 1.6f, -0.6f), (shuriken, 3.5f, 0.6f)));
		Assert.Equal(6, kick("RBt", (roll, 1.6f, -0.6f)));
		Assert.Equal(2, kick("LBt", (shuriken, -2.5f, 0f)));
		Assert.InRange(kick("LBt"), 1, 3);
		Assert.InRange(kick("RBt"), 4, 6);

		Player player = Find("PlayerSamurai").GetComponent<Player>();
		// In a one-side mode the pressed button's side is ignored. A left press still kicks right,
		// aimed at a weapon on the right, or at random when the weapon is on the other side.
		player.ControlMode = Player.ControlKick.ONLY_RIGHT_KICK;
		Assert.Equal(5, kick("LBt", (shuriken, 2.5f, 0f)));
		Assert.InRange(kick("LBt", (shuriken, -2.5f, 0f)), 4, 6);
		player.ControlMode = Player.ControlKick.ONLY_LEFT_KICK;
		Assert.Equal(2, kick("RBt", (shuriken, -2.5f, 0f)));
		Assert.InRange(kick("RBt"), 1, 3);
	}

	[Fact]
	public void Charm_capacity_grows_by_slots_whose_price_is_30_10_and_100_times_the_slots()
	{
		// At capacity 2 and 30 a slot the cat slot asks 60, then 90 at capacity 3; cancelling
		// keeps 940 coins and the cat at 1/3.
		open_shop("level_5", 1000);
		Tap(S + "PanelCat/ButtonAdd");
		Assert.Equal("60", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Tap(S + "PanelCat/ButtonAdd");
		Assert.Equal("90", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonCancel");
		Assert.Equal("1/3", TextOf(S + "PanelCat/NetsukeCat/TextCatSlot"));
		Assert.Equal(940, money());

		// Crow capacity grows by one slot of ten, from 10 to 20, for 10 coins; two purchases fill
		// it.
		Tap(S + "PanelCrow/ButtonAdd");
		Assert.Equal("10", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Assert.Equal("0/20", TextOf(S + "PanelCrow/NetsukeCrow/TextCrowSlot"));
		Tap(S + "PanelCrow/ButtonBuy");
		Tap(S + "PanelCrow/ButtonBuy");
		Assert.Equal("20/20", TextOf(S + "PanelCrow/NetsukeCrow/TextCrowSlot"));
		Assert.False(CanTap(S + "PanelCrow/ButtonBuy"));
		// A crow that flies off leaves less room than a purchase brings, and a crow roll may bring more than the
		// room: both fill the charms up.
		Messenger.Broadcast("NetskueCrowLose");
		Messenger.Broadcast("UpdButtNetskue");
		Tap(S + "PanelCrow/ButtonBuy");
		Assert.Equal("20/20", TextOf(S + "PanelCrow/NetsukeCrow/TextCrowSlot"));
		for (int i = 0; i < 3; i++)
			Messenger.Broadcast("NetskueCrowLose");
		Messenger<int>.Broadcast("CROW_ADD", 10);
		Assert.Equal("20/20", TextOf(S + "PanelCrow/NetsukeCrow/TextCrowSlot"));

		// The frog slot costs 100 and is offered only once: its Add button hides at two slots. 940
		// less 10 for the crow slot and 100 for the frog slot leaves 830, so the three crow
		// purchases together cost the 9 that reaches 821.
		Tap(S + "PanelFrog/ButtonAdd");
		Assert.Equal("100", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Assert.Equal(2, SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_FROG));
		Assert.False(Active(S + "PanelFrog/ButtonAdd"));
		Assert.Equal(821, money());
	}

	[Fact]
	public void Each_weapon_of_a_wave_waits_its_own_spawn_time()
	{
		open_shop("level_1");
		// After Play, the first weapons of level 1 start 0.5 s and 2.5 s apart, each on its own
		// spawn time.
		Assert.Equal(new[] { 0.5f, 2.5f }, throw_gaps("Game", () => start_run()));
	}

	[Fact]
	public void A_new_game_replaces_the_frog_spawning_of_the_game_before()
	{
		// 104 coins pay the 100 frog slot and, with the remaining 4, two frogs, filling both frog
		// places.
		open_shop("level_1", 104);
		Tap(S + "PanelFrog/ButtonAdd");
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Tap(S + "PanelFrog/ButtonBuy");
		Tap(S + "PanelFrog/ButtonBuy");
		// As twenty new games in a row: one spawning goes on, which waits at least 3 s before each frog.
		for (int i = 0; i < 20; i++)
			Messenger.Broadcast("StartNewGame");
		Transform frogs = Find("Game/SpawnerFrog/frogs").transform;
		var spawned = new System.Collections.Generic.List<float>();
		// Runs at most 32 s of frames and stops at the second frog. last holds the child count
		// from the frame before, so a rise marks a spawn, and its time is recorded.
		for (int frame = 0, last = 0; frame < 32f / StandIn.FRAME && spawned.Count < 2; frame++, last = frogs.childCount)
		{
			StandIn.Frame();
			if (frogs.childCount > last)
				spawned.Add(Time.time);
		}
		Assert.Equal(2, spawned.Count);
		Assert.True(spawned[1] - spawned[0] >= 3f);
	}

	[Fact]
	public void A_video_closed_before_its_end_pays_nothing()
	{
		open_shop();
		// With Appodeal.finish false the video ends unfinished, and after 2.6 s the balance is
		// still 0.
		AppodealAds.Unity.Api.Appodeal.finish = false;
		Tap(S + "ButtonFree");
		Wait(2.6f);
		Assert.Equal(0, money());
	}

	[Fact]
	public void A_charm_costs_more_than_the_coins_is_refused()
	{
		// With 4 coins a crow is affordable, but a cat and a cat slot are not.
		open_shop("level_5", 4);
		Assert.False(CanTap(S + "PanelCat/ButtonBuy"));
		Assert.True(CanTap(S + "PanelCrow/ButtonBuy"));
		Assert.False(CanTap(S + "PanelCat/ButtonAdd"));
	}

	[Fact]
	public void A_life_costs_3_then_9_then_15_and_is_refused_when_coins_are_short()
	{
		// 30 coins pay lives of 3, 9 and 15, leaving 3; the fourth life asks 21, so its button
		// cannot be tapped.
		open_shop("level_5", 30);
		start_run();
		foreach (int price in new[] { 3, 9, 15 })
		{
			Assert.True(play(() => state() == "GameOver", 90f, false));
			Assert.Equal(price.ToString(), TextOf(C + "ButtonMoney/Text"));
			Tap(C + "ButtonMoney");
			Wait(1.2f);
		}
		Assert.Equal(3, money());
		Assert.True(play(() => state() == "GameOver", 90f, false));
		Assert.Equal("21", TextOf(C + "ButtonMoney/Text"));
		Assert.False(CanTap(C + "ButtonMoney"));
	}

	[Fact]
	public void Each_prize_is_paid_once_a_run()
	{
		// Forty single points pay 3 and 5 once each. After StartNewGame, thirty points pay the 3
		// again, so prizes reset for each run and none repeats within one.
		open_shop();
		int paid = 0;
		Callback<int> count = m => paid += m;
		Messenger<int>.AddListener("money", count);
		for (int score = 1; score <= 40; score++)
			Messenger<int>.Broadcast("SCORE", 1);
		Assert.Equal(3 + 5, paid);
		Messenger.Broadcast("StartNewGame");
		for (int score = 1; score <= 30; score++)
			Messenger<int>.Broadcast("SCORE", 1);
		Messenger<int>.RemoveListener("money", count);
		Assert.Equal(3 + 5 + 3, paid);
	}

	[Fact]
	public void Coin_rolls_fly_from_level_2_and_bad_or_charm_rolls_from_level_4()
	{
		open_shop("level_1");
		// The samurai is switched off before the run. look always returns false, so each play runs
		// its full time and only collects the money types of active rolls.
		Find("PlayerSamurai").SetActive(false);
		start_run();
		System.Collections.Generic.HashSet<Constants.TypeMoney> seen = new System.Collections.Generic.HashSet<Constants.TypeMoney>();
		Func<bool> look = () =>
		{
			foreach (RollsScript r in StandIn.s_components.OfType<RollsScript>())
				if (r.isActiveAndEnabled)
					seen.Add(r.m_type_money);
			return false;
		};
		play(look, 60f, false);
		Assert.Empty(seen);
		// Level 3 brings only coin rolls; level 4 adds other types within 400 s.
		Messenger<int>.Broadcast("Level", 3);
		play(look, 120f, false);
		Assert.Equal(new[] { Constants.TypeMoney.MONEY }, seen);
		Messenger<int>.Broadcast("Level", 4);
		play(look, 400f, false);
		Assert.True(seen.Count > 1);
	}

	[Fact]
	public void An_interstitial_is_due_every_third_new_game_after_a_countdown_and_not_during_its_ban_nor_past_its_caps()
	{
		open_shop();
		Appodeal_manager ads = Appodeal_manager.Instance;
		// Two checks at the start give no ad. After two deaths, the new game counts Advertising 3,
		// 2, 1 and then shows an interstitial before the shop.
		Assert.False(ads.CheckInterstitialOrSkippableVideo());
		Assert.False(ads.CheckInterstitialOrSkippableVideo());
		start_run();
		Assert.True(play(() => state() == "GameOver", 60f, false));
		Assert.True(play(() => state() == "GameOver", 60f, false));
		Tap(C + "ButtonNewGame");
		Wait(1.2f);
		Assert.Equal("Advertising 3", TextOf(C + "AdvertisingMessage"));
		Wait(1.5f);
		Assert.Equal("Advertising 2", TextOf(C + "AdvertisingMessage"));
		Wait(1f);
		Assert.Equal("Advertising 1", TextOf(C + "AdvertisingMessage"));
		Wait(1.1f);
		Assert.Contains("ad: interstitial", StandIn.Logged);
		Assert.Equal("ShowShop", state());

		// Right after that, three checks refuse. From then on, a due ad is shown after each 25 s
		// wait, and over 100 checks the total stops at 20.
		for (int i = 0; i < 3; i++)
			Assert.False(ads.CheckInterstitialOrSkippableVideo());
		Wait(25f);
		int shown = 1;
		for (int game = 0; game < 100; game++)
		{
			if (ads.CheckInterstitialOrSkippableVideo())
			{
				Assert.True(ads.tryShowInterstitialOrSkippableVideo());
				shown++;
				Wait(25f);
			}
		}
		Assert.Equal(20, shown);
	}
}
