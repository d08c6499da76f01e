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
	protected const string C = "Game/Canvas/";

	/// <summary>Loads the level with a fixed random sequence and waits for the shop.</summary>
	protected static void open_shop(string level = "level_5", int money = 0)
	{
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, money);
		// The scripts seed the random generator from the clock when they wake and start; the seeds after them
		// make the run the same every time.
		StandIn.Load(level);
		UnityEngine.Random.InitState(7);
		StandIn.Frame();
		UnityEngine.Random.InitState(7);
		Wait(2.1f);
	}

	/// <summary>Taps Play in the shop and waits until the run has started.</summary>
	protected static void start_run()
	{
		Tap(C + "PanelShop/ButtonPlay");
		Wait(1.05f);
	}

	protected static string state()
	{
		return Find("Game").GetComponent<Animator>().state;
	}

	protected static int money()
	{
		return int.Parse(TextOf(C + "ImageMoney/Text"));
	}

	protected static StatsGame stats()
	{
		return Find("Game").GetComponent<StatsGame>();
	}

	/// <summary>The nearest thing to kick whose distance from the samurai lies between min and max.</summary>
	protected static AbstractBulletScript nearest(float min, float max, Func<AbstractBulletScript, bool> target = null)
	{
		return StandIn.s_components.OfType<AbstractBulletScript>()
			.Where(b => (target == null || target(b)) && b.isActiveAndEnabled && !b.IsUse && Math.Abs(b.transform.position.x) > min && Math.Abs(b.transform.position.x) < max && b.transform.position.y < 2)
			.OrderBy(b => Math.Abs(b.transform.position.x)).FirstOrDefault();
	}

	/// <summary>Plays frames, kicking toward whatever is about to reach the samurai, until done or the time is up.</summary>
	protected static bool play(Func<bool> done, float seconds, bool kick = true, Func<AbstractBulletScript, bool> target = null)
	{
		float last_kick = -1;
		for (int frame = 0; frame < seconds / StandIn.FRAME; frame++)
		{
			AbstractBulletScript near = nearest(1.2f, 2.8f, target);
			if (kick && near != null && Time.time - last_kick > 0.3f)
			{
				CrossPlatformInputManager.SetButtonDown(near.transform.position.x < 0 ? "LBt" : "RBt");
				last_kick = Time.time;
			}
			StandIn.Frame();
			if (done())
				return true;
		}
		return false;
	}
}

public class EndlessTests : EndlessTest
{
	const string S = C + "PanelShop/";

	[Fact]
	public void The_shop_sells_charms_and_capacity_a_video_pays_35_coins_and_Play_starts_the_run()
	{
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

		Tap(S + "PanelCat/ButtonAdd");
		Assert.Equal("Show", Find(S + "PanelParentBuySlot").GetComponent<Animator>().state);
		Assert.Equal("60", TextOf(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy/TextMoney"));
		Tap(S + "PanelParentBuySlot/PanelBuySlot/ButtonBuy");
		Assert.Equal(30, money());
		Assert.Equal(3, SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_CAT));
		Assert.Equal("2/3", TextOf(S + "PanelCat/NetsukeCat/TextCatSlot"));
		Assert.True(CanTap(S + "PanelCat/ButtonBuy"));

		Tap(S + "ButtonFree");
		Assert.Contains("ad: rewarded", StandIn.Logged);
		Wait(1.6f);
		Assert.Equal(65, money());
		Assert.Equal(65, SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY));

		start_run();
		Assert.Equal("Game", state());
		Wait(2.1f);
		Assert.True(Find("Game/BulletContainer").transform.childCount > 0);
	}

	[Fact]
	public void A_run_brings_waves_that_kicks_destroy_the_level_rises_and_kicked_rolls_pay()
	{
		open_shop("level_1");
		start_run();
		string paid = null;
		Assert.True(play(() =>
		{
			foreach (Text t in Find(C.TrimEnd('/')).GetComponentsInChildren<Text>())
				if (t.name == "TextNormal(Clone)" && t.color == new Color(0.2666667f, 0.5803922f, 0.2901961f))
					paid = t.text;
			return paid != null && stats().LEVEL >= 2;
		}, 180f), "no roll was kicked by level 2: " + state() + " score " + TextOf(C + "TextScore") + " level " + stats().LEVEL + " money " + money());
		Assert.Equal("Game", state());
		Assert.True(int.Parse(TextOf(C + "TextScore")) >= 10);
		Assert.Equal(int.Parse(paid), money() - 0);
		Assert.True(stats().MAX_DESTROY_WEAPONS >= 10);
	}

	[Fact]
	public void A_cat_takes_a_hit_instead_of_the_samurai()
	{
		open_shop();
		start_run();
		Assert.True(play(() => TextOf(S + "ImageNetskue/TextCat") == "0", 20f, false));
		Assert.True(Find(C + "RedBlink").GetComponent<Image>().enabled);
		Assert.Equal("Game", state());
		Wait(2f);
		Assert.Equal("Game", state());
	}

	[Fact]
	public void Crows_take_rolls_away_and_pay_when_kicked_while_carrying()
	{
		open_shop("level_1", 5);
		Tap(S + "PanelCrow/ButtonBuy");
		start_run();
		bool took = false, paid = false;
		Callback<Vector3, string> text = (pos, t) => paid |= StandIn.s_components.OfType<Crow_2>().Any(c => c.transform.position == pos);
		Messenger<Vector3, string>.AddListener("TxG", text);
		play(() =>
		{
			took |= StandIn.s_components.OfType<Crow_2>().Any(c => c.isActiveAndEnabled && c.transform.Find("RollСontainer").GetComponent<SpriteRenderer>().sprite != null);
			return took && paid;
		}, 300f, true, b => !(b is RollsScript));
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
		Callback<Vector3, string> text = (pos, t) => paid |= StandIn.s_components.OfType<FrogContainer>().Any(f => f.transform.position == pos);
		Messenger<Vector3, string>.AddListener("TxG", text);
		play(() =>
		{
			bat |= StandIn.s_components.OfType<BatFly>().Any(b => b.isActiveAndEnabled && Math.Abs(b.transform.position.x) < 5);
			return paid && bat;
		}, 300f, true, b => !(b is RollsScript));
		Messenger<Vector3, string>.RemoveListener("TxG", text);
		Assert.True(paid, "no frog ate a roll");
		Assert.True(bat, "no bat flew by");
	}
}
