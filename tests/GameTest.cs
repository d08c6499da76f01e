using System;
using System.Linq;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine stand-in starts empty with the host's scenes, and the game must have logged no
/// error. The helpers act as a player does: load a scene, tap, wait, look.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		StandIn.Output = null;
		StandIn.Reset();
		Program.RegisterScenes();
	}

	public void Dispose()
	{
		Assert.Equal(0, StandIn.Errors);
		StandIn.Reset();
	}

	/// <summary>Loads a scene and runs its first frame. The scripts seed the random generator from the clock when
	/// they wake and start; seeding after each keeps a test's run the same every time.</summary>
	protected static void Load(string scene, int seed = 1)
	{
		StandIn.Load(scene);
		UnityEngine.Random.InitState(seed);
		StandIn.Frame();
		UnityEngine.Random.InitState(seed);
	}

	protected static GameObject Find(string path)
	{
		GameObject go = Build.Find(path);
		Assert.True(go != null, path + " is missing");
		return go;
	}

	protected static void Tap(string path)
	{
		Assert.True(StandIn.Tap(Find(path)), "could not tap " + path);
	}

	protected static bool CanTap(string path)
	{
		GameObject go = Find(path);
		Selectable control = go.GetComponent<Selectable>();
		return go.activeInHierarchy && control.enabled && control.IsInteractable();
	}

	protected static void Wait(float seconds)
	{
		StandIn.Run(seconds);
	}

	protected static string TextOf(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	protected static bool Active(string path)
	{
		return Find(path).activeInHierarchy;
	}

	protected static string Scene()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>Gives each wave of the first level two shurikens thrown 0.5 s then 2.5 s apart, starts the fight, and
	/// returns the first two gaps between the throws into ROOT/BulletContainer, kicking them away meanwhile.</summary>
	protected static float[] throw_gaps(string root, Action start)
	{
		foreach (ConcreteWave wave in Find(root + "/Waves/WaveLevel_1").GetComponentsInChildren<ConcreteWave>())
		{
			wave.m_weapons = new System.Collections.Generic.List<GameObject> { Prefabs.BulletShuriken, Prefabs.BulletShuriken };
			wave.m_spawn_times = new System.Collections.Generic.List<float> { 0.5f, 2.5f };
		}
		start();
		Transform container = Find(root + "/BulletContainer").transform;
		var flying = new System.Collections.Generic.List<Transform>();
		var times = new System.Collections.Generic.List<float>();
		play(() =>
		{
			foreach (Transform child in container)
				if (child.gameObject.activeSelf && !flying.Contains(child))
					times.Add(Time.time);
			flying = container.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
			return times.Count == 3;
		}, 10f);
		return new[] { (float)Math.Round(times[1] - times[0], 1), (float)Math.Round(times[2] - times[1], 1) };
	}

	/// <summary>The nearest thing to kick whose distance from the samurai lies between min and max.</summary>
	protected static AbstractBulletScript nearest(float min, float max, Func<AbstractBulletScript, bool> target = null)
	{
		GameObject player = Build.Find("PlayerSamurai");
		if (player == null || !player.activeInHierarchy)
			return null;
		float x = player.transform.position.x;
		return StandIn.s_components.OfType<AbstractBulletScript>()
			.Where(b => (target == null || target(b)) && b.isActiveAndEnabled && !b.IsUse && Math.Abs(b.transform.position.x - x) > min && Math.Abs(b.transform.position.x - x) < max && b.transform.position.y < 2)
			.OrderBy(b => Math.Abs(b.transform.position.x - x)).FirstOrDefault();
	}

	/// <summary>Plays frames, kicking toward whatever is about to reach the samurai, until done or the time is up.</summary>
	protected static bool play(Func<bool> done, float seconds, bool kick = true, Func<AbstractBulletScript, bool> target = null, Func<AbstractBulletScript, bool> avoid = null, float reach = 2.4f)
	{
		float last_kick = -1;
		for (int frame = 0; frame < seconds / StandIn.FRAME; frame++)
		{
			AbstractBulletScript near = nearest(1.2f, reach, target);
			// No kick while something to avoid is on that side: the kick could aim at it or the katana meet it.
			if (near != null && avoid != null)
			{
				float x = Build.Find("PlayerSamurai").transform.position.x, side = Math.Sign(near.transform.position.x - x);
				if (nearest(0f, 4.5f, b => avoid(b) && Math.Sign(b.transform.position.x - x) == side) != null)
					near = null;
			}
			if (kick && near != null && Time.time - last_kick > 0.3f)
			{
				CrossPlatformInputManager.SetButtonDown(near.transform.position.x < Build.Find("PlayerSamurai").transform.position.x ? "LBt" : "RBt");
				last_kick = Time.time;
			}
			StandIn.Frame();
			if (done())
				return true;
		}
		return false;
	}
}
