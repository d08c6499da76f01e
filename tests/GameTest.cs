using System;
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

	protected static void Load(string scene)
	{
		StandIn.Load(scene);
		StandIn.Frame();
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
}
