/*
 * Tests the game's shared classes by driving them in a scene: typed Messenger broadcasts by event
 * name, SimplePool spawning and reuse, Singleton lookup and creation, and the bullet base's
 * direction and expiry. Each test builds its prefabs from bare GameObjects, spawns them through
 * SimplePool, and advances time with StandIn.Run or StandIn.Frame before asserting on the result.
 * Messenger is called statically, so its listeners outlive a test, and each listener a test adds
 * itself is removed again before the test ends. The Func alias types the query that collects
 * canvas texts.
 */
using Func = System.Func<UnityEngine.UI.Text[]>;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's own classes that the scripts share: Messenger, SimplePool, Singleton and the bullet base.
/// </summary>
public class MessengerTests : GameTest
{
	[Fact]
	public void Handlers_run_in_the_order_added_with_their_argument()
	{
		// Each handler records its label and argument, so one Equal checks both the call order and
		// the value passed.
		List<string> calls = new List<string>();
		Callback<int> first = v => calls.Add("first " + v);
		Callback<int> second = v => calls.Add("second " + v);
		Messenger<int>.AddListener("test_order", first);
		Messenger<int>.AddListener("test_order", second);
		Messenger<int>.Broadcast("test_order", 7);
		Messenger<int>.RemoveListener("test_order", first);
		Messenger<int>.RemoveListener("test_order", second);
		// Both handlers are gone by now, so if either removal failed, calls would gain "first 8"
		// or "second 8" and the Equal below would fail.
		Messenger<int>.Broadcast("test_order", 8);
		Assert.Equal(new[] { "first 7", "second 7" }, calls);
	}

	[Fact]
	public void A_broadcast_with_no_handler_and_removing_one_that_is_not_there_do_nothing()
	{
		// The test passes by not throwing; the three calls cover the zero, two and one argument
		// forms.
		Messenger.Broadcast("test_nobody");
		Messenger<Vector3, string>.Broadcast("test_nobody", new Vector3(1, 2), "x");
		// This lambda is a new delegate that was never added, so the removal targets a listener
		// that is not there.
		Messenger<bool>.RemoveListener("test_nobody", v => { });
		Messenger<bool>.Broadcast("test_nobody", true);
	}

	[Fact]
	public void A_frog_despawned_during_StartNewGame_removes_itself_and_the_broadcast_goes_on()
	{
		GameObject prefab = StandIn.Prefab(new GameObject("Frog"));
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<Animator>();
		prefab.AddComponent<Frog>();
		GameObject tongue = new GameObject("tongue");
		tongue.transform.parent = prefab.transform;
		tongue.AddComponent<SpriteRenderer>();
		tongue.AddComponent<FrogContainer>();

		// The frog is spawned through SimplePool so that its reaction to StartNewGame leaves it
		// inactive rather than destroyed.
		GameObject frog = SimplePool.Spawn(prefab, new Vector3(2, 0, 0), Quaternion.identity);
		int after = 0;
		Callback count = () => after++;
		// count is added after the frog, so it only runs if the broadcast goes on after the frog
		// takes itself out during it; the second broadcast reaching 2 shows the listener list
		// stays usable afterwards.
		Messenger.AddListener("StartNewGame", count);
		Messenger.Broadcast("StartNewGame");
		Assert.False(frog.activeSelf);
		Assert.Equal(1, after);
		Messenger.Broadcast("StartNewGame");
		Assert.Equal(2, after);
		// Without this, count would keep running on every later StartNewGame broadcast.
		Messenger.RemoveListener("StartNewGame", count);
	}
}

public class SimplePoolTests : GameTest
{
	static GameObject text_prefab()
	{
		GameObject prefab = StandIn.Prefab(new GameObject("TextNormal"));
		prefab.AddComponent<Text>();
		prefab.AddComponent<TextHide>();
		return prefab;
	}

	[Fact]
	public void A_despawned_text_is_reused_and_its_OnEnable_sees_the_new_place()
	{
		GameObject prefab = text_prefab();
		GameObject text = SimplePool.Spawn(prefab, new Vector3(5, 0, 0), Quaternion.identity);
		StandIn.Run(3f);
		// TextHide drifts one unit up from where it was spawned, then despawns itself.
		Assert.False(text.activeSelf);
		Assert.True(text.transform.position.y > 0.9f);

		GameObject again = SimplePool.Spawn(prefab, new Vector3(-3, 2, 0), Quaternion.identity);
		// Same instance: the pool hands back the despawned object instead of making a new one.
		Assert.Same(text, again);
		StandIn.Run(0.5f);
		Assert.Equal(-3f, again.transform.position.x, 3);
		// The rise must start from the new spawn at y 2, so 0.5 s later y lies between 2.1 and 3;
		// had it kept the old base near y 1, y would be below 2.
		Assert.InRange(again.transform.position.y, 2.1f, 3f);
	}

	[Fact]
	public void Despawning_an_object_no_pool_spawned_destroys_it()
	{
		GameObject loose = new GameObject("loose");
		SimplePool.Despawn(loose);
		// Destroy takes effect at the end of a frame, and Unity's overloaded == then reports the
		// object as null.
		StandIn.Frame();
		Assert.True(loose == null);
	}

	[Fact]
	public void The_text_render_preloads_under_its_canvas_and_later_texts_go_there_too()
	{
		StandIn.AddResource("Prefabs/Common/TextNormal", text_prefab());
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject root = new GameObject("ManagerTextRender");
		// Inactive while the component is added, so m_canvas is already set when Unity runs its
		// Awake and OnEnable on SetActive(true).
		root.SetActive(false);
		root.AddComponent<ManagerTextRender>().m_canvas = canvas.GetComponent<Canvas>();
		root.SetActive(true);
		// Cast<Transform> walks only the canvas's direct children, and the TextHide filter leaves
		// out anything else placed there.
		Func texts = () => canvas.transform.Cast<Transform>().Where(t => t.GetComponent<TextHide>() != null).Select(t => t.GetComponent<Text>()).ToArray();
		Assert.Equal(15, texts().Length);
		Assert.All(texts(), t => Assert.False(t.gameObject.activeSelf));

		// Fifteen preloaded texts serve the first fifteen broadcasts; the sixteenth needs a new
		// instance, which must also land under the canvas, so the count becomes 16 and the last
		// child shows "+15".
		for (int i = 0; i < 16; i++)
			Messenger<Vector3, string>.Broadcast("TxG", new Vector3(0, 0, 0), "+" + i);
		Assert.Equal(16, texts().Length);
		Text last = texts()[15];
		Assert.True(last.gameObject.activeSelf);
		Assert.Equal("+15", last.text);
		Assert.Equal(new Color(0.2666667f, 0.5803922f, 0.2901961f), last.color);
	}
}

public class SingletonTests : GameTest
{
	[Fact]
	public void An_existing_instance_is_found()
	{
		GameObject scene_object = new GameObject("Analytics");
		unity_analytics analytics = scene_object.AddComponent<unity_analytics>();
		// The component already exists in the scene, so Instance must find it instead of creating
		// another.
		Assert.Same(analytics, unity_analytics.Instance);
		unity_analytics.Instance.CustomEvent(unity_analytics.EventName.BtStory);
		Assert.Contains("analytics: BtStory", StandIn.Logged);
	}

	[Fact]
	public void A_missing_instance_is_created_once_and_kept_across_a_scene_load()
	{
		unity_analytics created = unity_analytics.Instance;
		Assert.Equal("unity_analytics", created.name);
		// The base generic Instance must give the same object as the derived one.
		Assert.Same(created, Singleton<unity_analytics>.Instance);
		StandIn.AddScene("test_empty", () => new GameObject("Scenery"));
		StandIn.Load("test_empty");
		// Unity's null check shows the created object survived the scene load, and Single shows
		// the load added no second component.
		Assert.True(created != null);
		Assert.Same(created, unity_analytics.Instance);
		Assert.Single(Object.FindObjectOfType<unity_analytics>().GetComponents<unity_analytics>());
	}

	[Fact]
	public void A_destroyed_instance_is_replaced()
	{
		unity_analytics old = unity_analytics.Instance;
		Object.Destroy(old.gameObject);
		// Destroy only completes at the end of a frame, so Instance is read after one.
		StandIn.Frame();
		unity_analytics replaced = unity_analytics.Instance;
		Assert.True(old == null);
		Assert.True(replaced != null);
		Assert.NotSame(old, replaced);
	}
}

public class BulletTests : GameTest
{
	[Fact]
	public void Direction_turns_the_shuriken_and_its_destroy_sends_the_chunks_the_same_way()
	{
		GameObject chunk = StandIn.Prefab(new GameObject("BulletChunkShuriken"));
		chunk.AddComponent<BulletChunkShuriken>();
		GameObject piece = new GameObject("piece");
		piece.transform.parent = chunk.transform;
		piece.AddComponent<Rigidbody2D>();
		piece.AddComponent<SpriteRenderer>();
		GameObject prefab = StandIn.Prefab(new GameObject("BulletShuriken"));
		// A scale of 2 lets the test tell a sign flip apart from a change of size.
		prefab.transform.localScale = new Vector3(2, 2, 1);
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Rigidbody2D>();
		BulletShuriken script = prefab.AddComponent<BulletShuriken>();
		script.m_chunk = chunk;

		GameObject bullet = SimplePool.Spawn(prefab, new Vector3(3, 1, 0), Quaternion.identity);
		AbstractBulletScript abs = bullet.GetComponent<AbstractBulletScript>();
		abs.Direction = Constants.Direction.RIGHT;
		Assert.Equal(-2f, bullet.transform.localScale.x);
		// Setting RIGHT a second time leaves -2 rather than flipping back, so the direction sets
		// the sign instead of negating it.
		abs.Direction = Constants.Direction.RIGHT;
		Assert.Equal(-2f, bullet.transform.localScale.x);

		// The chunk spawns at the bullet's place facing the same way: its own scale is 1, so RIGHT
		// gives -1.
		abs.destroy_bullet();
		Assert.False(bullet.activeSelf);
		BulletChunkShuriken pieces = Object.FindObjectOfType<BulletChunkShuriken>();
		Assert.Equal(-1f, pieces.transform.localScale.x);
		Assert.Equal(new Vector3(3, 1, 0), pieces.transform.position);

		GameObject left = SimplePool.Spawn(prefab, new Vector3(-3, 1, 0), Quaternion.identity);
		left.GetComponent<AbstractBulletScript>().Direction = Constants.Direction.LEFT;
		// Whatever object the pool returns, LEFT gives a positive scale x of 2.
		Assert.Equal(2f, left.transform.localScale.x);
	}

	[Fact]
	public void A_shuriken_whose_time_runs_out_fades_away_once()
	{
		GameObject prefab = StandIn.Prefab(new GameObject("BulletShuriken"));
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<BulletShuriken>().m_TimeLeft = 0.1f;
		GameObject bullet = SimplePool.Spawn(prefab, new Vector3(0, 0, 0), Quaternion.identity);
		SpriteRenderer sprite = bullet.GetComponent<SpriteRenderer>();
		float highest = 0;
		// Alpha is only sampled after 0.4 s and while the bullet is still active; a peak between
		// 0.1 and 0.8 shows it was part way through a fade, and it has gone by 1.5 s.
		for (float t = 0; t < 1.5f; t += StandIn.FRAME)
		{
			StandIn.Frame();
			if (t > 0.4f && bullet.activeSelf)
				highest = System.Math.Max(highest, sprite.color.a);
		}
		Assert.InRange(highest, 0.1f, 0.8f);
		Assert.False(bullet.activeSelf);
	}
}
