// The host: plays Unity's part for the game. It registers every scene, loads the first one, then takes commands
// from standard input, one a line, and prints everything the game logs as it happens.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Main reads the arguments, registers every scene builder, loads the starting scene and then hands
/// each input line to Run until input ends or a quit comes; the helpers below find objects by path
/// and print them.
/// </summary>
public static class Program
{
	/// <summary>Every scene the game loads; one that no script of the game belongs to loads empty and says so.</summary>
	static readonly string[] s_scenes =
	{
		"menu_v2", "menu", "credits", "settings", "level_1", "level_2", "level_3", "level_4", "level_5",
		"StoryAkt1", "StoryAkt2", "StoryAkt3", "StoryAkt4", "StoryAkt5", "akt1", "akt2", "Fruit_level_1",
	};

	public static void RegisterScenes()
	{
		// Each listed name first gets a builder that only logs; the Register calls after the loop
		// add the builders of the scenes that hold scripts of the game.
		foreach (string name in s_scenes)
		{
			string scene = name;
			StandIn.AddScene(scene, () => StandIn.Log("scene " + scene + " holds no script of the game: loaded empty"));
		}
		MenuScene.Register();
		EndlessScene.Register();
		StoryScene.Register();
		FruitScene.Register();
		OldMenuScene.Register();
	}

	public static int Main(string[] args)
	{
		// Defaults: the game starts in menu_v2 and keeps its prefs in prefs.txt, resolved against
		// the working directory.
		string scene = "menu_v2", prefs = "prefs.txt";
		// Any argument that is not a flag with a value following it becomes the scene, and the
		// last one wins: "--language russian level_1" sets Russian and starts level_1, while a
		// lone trailing "--prefs" is taken as a scene name.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--language" && i + 1 < args.Length)
				StandIn.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true);
			else if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else
				scene = args[i];
		}
		RegisterScenes();
		StandIn.PrefsFile = Path.GetFullPath(prefs);
		load(scene);
		string line;
		// Lines are trimmed before Run sees them, and the loop stops either at end of input, when
		// ReadLine gives null, or when Run returns false.
		while ((line = Console.ReadLine()) != null && Run(line.Trim()))
		{
		}
		// Unity saves the prefs when the application quits.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string line)
	{
		// Blank lines and lines starting with # are skipped, so a command script may carry
		// comments.
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		// The line splits at its first space, and the argument keeps any inner spaces: "wait 0.5"
		// gives command "wait" and argument "0.5".
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "quit":
				return false;
			case "tap":
				Console.WriteLine(tap(arg));
				break;
			case "press":
				// One frame runs with the button down, so game scripts polling input see the press
				// during that frame.
				CrossPlatformInputManager.SetButtonDown(arg);
				StandIn.Frame();
				Console.WriteLine("pressed " + arg);
				break;
			case "wait":
				// The seconds are parsed with the invariant culture, so they must use a dot as the
				// decimal point whatever the machine's locale.
				StandIn.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				Console.WriteLine("waited " + arg + " s");
				break;
			case "show":
				GameObject go = Build.Find(arg);
				Console.WriteLine(go == null ? arg + ": missing" : Show(go));
				break;
			case "tree":
				tree(arg);
				break;
			case "scene":
				Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				break;
			case "prefs":
				// Values are converted with the invariant culture, so float prefs also print with
				// a dot.
				foreach (var pair in PlayerPrefs.all)
					Console.WriteLine(pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				break;
			case "load":
				load(arg);
				break;
			default:
				Console.WriteLine("commands: tap PATH, press NAME, wait SECONDS, show PATH, tree [PATH], scene, prefs, load NAME, quit");
				break;
		}
		return true;
	}

	/// <summary>Loads a scene and runs its first frame, so that what the player sees first is there.</summary>
	static void load(string scene)
	{
		StandIn.Load(scene);
		StandIn.Frame();
	}

	/// <summary>
	/// The checks run in order (missing, inactive in hierarchy, then StandIn.Tap's own answer), and
	/// the first one that fails is reported.
	/// </summary>
	static string tap(string path)
	{
		GameObject go = Build.Find(path);
		if (go == null)
			return "not tapped: " + path + " is missing";
		if (!go.activeInHierarchy)
			return "not tapped: " + path + " is inactive";
		if (!StandIn.Tap(go))
			return "not tapped: " + path + " is not interactable";
		return "tapped " + path;
	}

	/// <summary>What a player would see of the object: active, text, image and its alpha, interactable, isOn, position.</summary>
	public static string Show(GameObject go)
	{
		// Each component present adds its own part in a fixed order; every alpha prints with two
		// decimals, so 0.5 shows as a=0.50.
		string s = Build.PathOf(go.transform) + ": " + (go.activeInHierarchy ? "active" : "inactive");
		Text text = go.GetComponent<Text>();
		if (text != null)
			s += " text=\"" + text.text + "\"" + (text.enabled ? "" : " (hidden)") + " a=" + text.color.a.ToString("F2");
		TMP_Text tmp = go.GetComponent<TMP_Text>();
		if (tmp != null)
			s += " text=\"" + tmp.text + "\"";
		Image image = go.GetComponent<Image>();
		if (image != null)
			s += " image=" + (image.enabled ? "on" : "off") + " a=" + image.color.a.ToString("F2") + " sprite=" + (image.sprite == null ? "none" : image.sprite.name);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
			s += " sprite=" + (sprite.enabled ? "on" : "off") + " a=" + sprite.color.a.ToString("F2");
		Selectable control = go.GetComponent<Selectable>();
		if (control != null)
			s += " interactable=" + control.IsInteractable().ToString().ToLowerInvariant();
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null)
			s += " isOn=" + toggle.isOn.ToString().ToLowerInvariant();
		Animator animator = go.GetComponent<Animator>();
		if (animator != null)
			s += " state=" + animator.state;
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null)
			s += " audio=" + (audio.clip == null ? "none" : audio.clip.name) + (audio.isPlaying ? " playing" : " stopped") + " volume=" + audio.volume.ToString("F2");
		// The position is localPosition, so it is relative to the parent.
		return s + " pos=" + go.transform.localPosition;
	}

	static void tree(string path)
	{
		// With a path, only that subtree is printed; an empty argument prints every root object,
		// meaning those with no parent.
		if (path.Length > 0)
		{
			GameObject go = Build.Find(path);
			if (go == null)
				Console.WriteLine(path + ": missing");
			else
				tree(go.transform);
			return;
		}
		foreach (GameObject go in StandIn.s_objects.Where(o => o.transform.parent == null).ToArray())
			tree(go.transform);
	}

	static void tree(Transform t)
	{
		// The mark uses activeSelf, so only an object switched off itself is marked; its children
		// are printed without the mark.
		Console.WriteLine(Build.PathOf(t) + (t.gameObject.activeSelf ? "" : " (inactive)"));
		foreach (Transform child in t)
			tree(child);
	}
}
