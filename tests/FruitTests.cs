/*
 * Plays the fruit level the way the endless tests play theirs. FruitTest loads it, passes the
 * prize panel into a run, reads the score and sorts bullets by TypeBullet, so play can be told to
 * kick fruits, bombs or neither. FruitTests follows whole runs through kicks, misses, death, the
 * staged game over panel, Replay and Exit. FruitRuleTests measures how fruits are spaced and what
 * a miss costs. Every test but the first enters through start_run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fruit mode as a player plays it, built by the host.
/// </summary>
public abstract class FruitTest : GameTest
{
	protected const string C = "Fruit/Canvas/";

	/// <summary>Loads the level with a fixed random sequence, waits for the prize panel and taps Play.</summary>
	protected static void start_run()
	{
		// 3 fixes the random sequence. The 3.1 s wait lets the prize panel slide in before Play is
		// tapped, and the 1.05 s wait lets the run start.
		Load("Fruit_level_1", 3);
		Wait(3.1f);
		Tap(C + "PanelPrize/ButtonPlay");
		Wait(1.05f);
	}

	protected static int score()
	{
		return int.Parse(TextOf(C + "TextScore"));
	}

	protected static bool fruit(AbstractBulletScript b)
	{
		return b.TypeBullet == Constants.TypeBullet.FRUIT;
	}

	protected static bool bomb(AbstractBulletScript b)
	{
		return b.TypeBullet == Constants.TypeBullet.BOMB;
	}

	protected static BulletFruit[] flying(Constants.TypeBullet type)
	{
		// Active fruits or bombs not yet used; IsUse is set once a fruit is missed, so a missed
		// fruit drops out of this list.
		return StandIn.s_components.OfType<BulletFruit>().Where(b => b.isActiveAndEnabled && !b.IsUse && b.TypeBullet == type).ToArray();
	}
}

public class FruitTests : FruitTest
{
	[Fact]
	public void The_prize_panel_slides_in_and_Play_slides_it_out_and_starts_the_run()
	{
		Load("Fruit_level_1");
		Wait(3.1f);
		// After 3.1 s the panel rests at y 50 over a half-transparent fade.
		Assert.Equal(new Vector3(0, 50, 0), Find(C + "PanelPrize/Panel").transform.localPosition);
		Assert.Equal(0.5f, Find(C + "PanelPrize/FadeImage").GetComponent<Image>().color.a, 2);
		Tap(C + "PanelPrize/ButtonPlay");
		Wait(1.05f);
		Assert.False(Active(C + "PanelPrize/Panel"));
		Wait(3.1f);
		Assert.True(Find("Fruit/SpawnerFruit/BulletContainer").transform.childCount > 0);
	}

	[Fact]
	public void Kicked_fruits_split_and_score_missed_ones_cost_a_point_and_a_kicked_bomb_kills()
	{
		start_run();
		// Fruits are kicked until 5 points; a kicked fruit leaves chunk clones and plays one of
		// two fruit sounds.
		Assert.True(play(() => score() >= 5, 120f, true, fruit, bomb));
		Assert.Contains(StandIn.s_objects, o => o.name == "BulletChunkFruit(Clone)");
		Assert.Contains(StandIn.Logged, l => l == "audio: fruit1" || l == "audio: fruit_2");

		int before = score();
		// With no kicks, a missed fruit costs exactly one point.
		Assert.True(play(() => score() < before, 60f, false));
		Assert.Equal(before - 1, score());

		// Kicking only non-fruits, that is bombs, ends with the death flag and the explosion
		// sound.
		Assert.True(play(() => Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"), 120f, true, b => !fruit(b)));
		Assert.Contains("audio: expl", StandIn.Logged);
	}

	[Fact]
	public void Game_over_shows_the_score_best_deaths_and_record_one_after_another_then_Replay_or_Exit()
	{
		start_run();
		Assert.True(play(() => score() >= 3, 120f, true, fruit, bomb));
		// best is read at 3 points, after which only bombs are kicked; run keeps the score up to
		// the death.
		int best = score(), run = 0;
		Assert.True(play(() => { run = score(); return Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"); }, 120f, true, b => !fruit(b)));
		const string O = C + "PanelGameOverFruit/PanelGameOverBg/";
		// 4.05 s after the death the panel is in place, and each figure shows - until its turn.
		// The run's score appears after 0.55 s with the new record mark, the best 0.5 s later and
		// the deaths another 0.5 s after that.
		Wait(4.05f);
		Assert.Equal(new Vector3(0, 0, 0), Find(O.TrimEnd('/')).transform.localPosition);
		Assert.Equal("-", TextOf(O + "TextScore"));
		Wait(0.55f);
		Assert.Equal(run.ToString(), TextOf(O + "TextScore"));
		Assert.True(Active(O + "TextNewRecord"));
		Assert.Equal("-", TextOf(O + "TextMaxScore"));
		Wait(0.5f);
		Assert.Equal(best.ToString(), TextOf(O + "TextMaxScore"));
		Wait(0.5f);
		int deaths = SaveLoadManager.GetInt("MAX_DEATHFruit_level_1");
		Assert.Equal(deaths.ToString(), TextOf(O + "TextDeath"));
		Assert.True(deaths >= 1);
		Assert.Equal(best, SaveLoadManager.GetInt("MAX_SCOREFruit_level_1"));
		Assert.Equal(best, Social.s_scores["LEADERBOARD_ID_FRUIT"]);

		// Replay hides the panel and resets the score, and weapons come back within 5 s.
		Tap(C + "PanelGameOverFruit/PanelButton/ButtonReplay");
		Wait(1.05f);
		Assert.False(Active(O.TrimEnd('/')));
		Assert.Equal("0", TextOf(C + "TextScore"));
		Assert.True(play(() => Find("Fruit/SpawnerFruit/BulletContainer").transform.childCount > 0, 5f, false));

		Assert.True(play(() => Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"), 120f, true, b => !fruit(b)));
		// Exit becomes tappable within 15 s of the second death, and leaving saves that death too.
		Assert.True(play(() => CanTap(C + "PanelGameOverFruit/PanelButton/ButtonExit"), 15f, false));
		Tap(C + "PanelGameOverFruit/PanelButton/ButtonExit");
		Wait(0.75f);
		Assert.Equal("menu_v2", Scene());
		Assert.True(SaveLoadManager.GetInt("MAX_DEATHFruit_level_1") > deaths);
	}

	[Fact]
	public void Scores_and_prizes_count_as_in_endless_mode()
	{
		start_run();
		Assert.True(play(() => score() >= 25, 300f, true, fruit, bomb), "score " + score() + " " + Time.time + " dead " + Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"));
		Assert.Equal(TextOf(C + "TextScore"), Find(C + "TextScoreNew").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.Equal(TextOf(C + "TextScore"), TextOf(C + "TextMaxScore"));
		// 25 points pay 3 coins and show them in the roll pop-up, as in endless mode.
		Assert.Equal("3", TextOf(C + "ImageMoney/Text"));
		Assert.Equal("3", StandIn.s_objects.First(o => o.name == "RollFruitView(Clone)" && o.activeSelf).transform.Find("Text").GetComponent<Text>().text);
	}
}

/// <summary>
/// The rules the fruit mode rests on.
/// </summary>
public class FruitRuleTests : FruitTest
{
	/// <summary>Plays with no kicks and returns the gaps between fruits, in seconds.</summary>
	static System.Collections.Generic.List<float> gaps(float seconds)
	{
		// Fruits already flying go into seen first, so only new arrivals are timed. Each first
		// sighting records Time.time, and the gaps are the differences between neighbours:
		// sightings at 1.0, 1.8 and 3.0 give 0.8 and 1.2.
		System.Collections.Generic.HashSet<BulletFruit> seen = new System.Collections.Generic.HashSet<BulletFruit>(flying(Constants.TypeBullet.FRUIT));
		System.Collections.Generic.List<float> times = new System.Collections.Generic.List<float>();
		play(() =>
		{
			foreach (BulletFruit f in flying(Constants.TypeBullet.FRUIT))
				if (seen.Add(f))
					times.Add(Time.time);
			return false;
		}, seconds, false);
		return times.Skip(1).Select((t, i) => t - times[i]).ToList();
	}

	[Fact]
	public void Series_grow_and_their_gaps_shrink_as_the_score_rises()
	{
		start_run();
		System.Collections.Generic.List<float> low = gaps(60f);
		// At the start no two fruits come less than 0.79 s apart. After 90 points some do, and the
		// same 60 s holds more than 1.5 times as many gaps.
		Assert.True(low.Min() >= 0.79f);
		for (int i = 0; i < 90; i++)
			Messenger<int>.Broadcast("SCORE", 1);
		System.Collections.Generic.List<float> high = gaps(60f);
		Assert.True(high.Min() < 0.79f);
		Assert.True(high.Count > low.Count * 1.5f);
	}

	[Fact]
	public void A_missed_fruit_costs_a_point_but_the_score_never_goes_below_0_and_a_missed_bomb_costs_nothing()
	{
		start_run();
		// At 0 points a missed fruit leaves the score at 0, both on screen and in StatsGame.
		Assert.True(play(() => flying(Constants.TypeBullet.FRUIT).Length > 0, 10f, false));
		BulletFruit missed = flying(Constants.TypeBullet.FRUIT)[0];
		Assert.True(play(() => missed.IsUse, 10f, false));
		Assert.Equal(0, score());
		Assert.Equal(0, Find("Fruit").GetComponent<StatsGame>().SCORE);

		// From 2 points a miss gives 1, while a bomb left to pass changes nothing and the samurai
		// lives.
		Messenger<int>.Broadcast("SCORE", 2);
		Assert.True(play(() => flying(Constants.TypeBullet.FRUIT).Length > 0, 10f, false));
		missed = flying(Constants.TypeBullet.FRUIT)[0];
		Assert.True(play(() => missed.IsUse, 10f, false));
		Assert.Equal(1, score());
		Assert.True(play(() => flying(Constants.TypeBullet.BOMB).Length > 0, 30f, false));
		BulletFruit bomb = flying(Constants.TypeBullet.BOMB)[0];
		int before = score();
		Assert.True(play(() => bomb.IsUse || !bomb.isActiveAndEnabled, 10f, false));
		Assert.Equal(before, score());
		Assert.False(Find("PlayerSamurai/Animator").GetComponent<Animator>().GetBool("is_death"));
	}
}
