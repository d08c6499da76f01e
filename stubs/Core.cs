// Stand-in for Unity's engine services: Time, Debug, PlayerPrefs (in memory, saved to StandIn.PrefsFile),
// Resources (the Resources/ folder and registered assets), Application, Camera, LayerMask, Gizmos and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Time
	{
		public static float timeScale { get; set; } = 1f;

		/// <summary>
		/// deltaTime is the fixed StandIn.FRAME length scaled by timeScale, so every frame is
		/// equally long here, unlike Unity, where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return StandIn.FRAME * timeScale; } }

		public static float unscaledDeltaTime { get { return StandIn.FRAME; } }

		public static float time { get { return (float)StandIn.s_time; } }
	}

	public class Debug
	{
		public static void Log(object message)
		{
			StandIn.Log("log: " + message);
		}
	}

	public class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }

		public static int GetInt(string key, int defaultValue) { return s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key, string defaultValue) { return s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }

		public static void DeleteAll() { s_values.Clear(); }

		/// <summary>Writes every key to StandIn.PrefsFile, when one is set: a line per key, "type key value".</summary>
		public static void Save()
		{
			if (StandIn.PrefsFile == null)
				return;
			File.WriteAllLines(StandIn.PrefsFile, s_values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "i " : p.Value is float ? "f " : "s ") + Uri.EscapeDataString(p.Key) + " " +
				Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void read(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				string[] part = line.Split(' ');
				if (part.Length != 3)
					continue;
				string key = Uri.UnescapeDataString(part[1]), value = Uri.UnescapeDataString(part[2]);
				if (part[0] == "i")
					s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (part[0] == "f")
					s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					s_values[key] = value;
			}
		}

		internal static IEnumerable<KeyValuePair<string, object>> all { get { return s_values.OrderBy(p => p.Key, StringComparer.Ordinal); } }
	}

	public class TextAsset : Object
	{
		internal string m_text;

		public string text { get { return m_text; } }
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	/// <summary>A load that is done at once: the asset is there when it is asked for.</summary>
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
	}

	/// <summary>Assets by path: those the host registers, then the files of the Resources/ folder.</summary>
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_files = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (Object asset in candidates(path))
			{
				if (systemTypeInstance.IsInstanceOfType(asset))
					return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
					foreach (Component c in go.m_components)
						if (systemTypeInstance.IsInstanceOfType(c))
							return c;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { m_asset = Load<T>(path) };
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/');
			List<T> all = new List<T>();
			foreach (KeyValuePair<string, Object> pair in s_registered.OrderBy(p => p.Key, StringComparer.Ordinal))
				if (Path.GetDirectoryName(pair.Key).Replace('\\', '/') == folder && pair.Value is T t)
					all.Add(t);
			string dir = Path.Combine(StandIn.ResourcesFolder, folder);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
					if (from_file(file) is T t)
						all.Add(t);
			return all.ToArray();
		}

		static IEnumerable<Object> candidates(string path)
		{
			if (s_registered.TryGetValue(path, out Object registered))
				yield return registered;
			string dir = Path.Combine(StandIn.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir))
				yield break;
			foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
				{
					Object asset = from_file(file);
					if (asset != null)
						yield return asset;
				}
		}

		static Object from_file(string file)
		{
			if (s_files.TryGetValue(file, out Object asset))
				return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			// Only audio and text extensions become assets in this stub, and any other file caches
			// and gives null, unlike Unity, which imports many more asset types from the Resources
			// folder.
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".ogg":
				case ".wav":
				case ".mp3":
					asset = new AudioClip { name = name };
					break;
				case ".txt":
				case ".json":
					asset = new TextAsset { name = name, m_text = File.ReadAllText(file) };
					break;
			}
			s_files[file] = asset;
			return asset;
		}
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}

	public class Application
	{
		/// <summary>
		/// The language comes from StandIn.Language, a value the host sets, not from the operating
		/// system as in Unity.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return StandIn.Language; } }

		public static void OpenURL(string url)
		{
			// Opening a URL only logs it here, unlike Unity, which hands it to the system browser
			// or handler.
			StandIn.Log("url: " + url);
		}
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in StandIn.s_components)
					if (c is Camera cam && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera")
						return cam;
				return null;
			}
		}
	}

	public struct LayerMask
	{
		/// <summary>
		/// The layer names are a fixed table in this stub, where Unity reads the project's layer
		/// settings; a name not in the table gives -1 from Array.IndexOf, as Unity also returns -1.
		/// </summary>
		static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player", "Enemy", "Money", "Animals", "Fruit" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(s_layers, layerName);
		}
	}

	/// <summary>Editor drawing: nothing is drawn here.</summary>
	public class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}

	public class ScriptableObject : Object
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;

		public string name { get { return m_name; } }
	}

	public class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { m_name = StandIn.s_scene };
		}

		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string sceneName)
		{
			StandIn.request_load(sceneName);
		}
	}
}
