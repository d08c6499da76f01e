// Stand-in for the Unity player itself: the frame loop, messages, coroutines, scenes, prefabs, Instantiate and
// Destroy, logging and the finger on the screen. What the host and the tests need beyond Unity's own API is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using AppodealAds.Unity.Api;

namespace UnityEngine
{
	public static class StandIn
	{
		/// <summary>The length of one frame in seconds, unscaled.</summary>
		public const float FRAME = 0.02f;

		internal static int s_hold;
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<GameObject> s_destroy = new List<GameObject>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string s_pending_load;
		static string s_prefs_file;
		internal static string s_scene = "";
		internal static int s_frame;
		internal static double s_time;
		internal static double s_unscaled_time;

		/// <summary>Errors the game logged, exceptions in its messages included.</summary>
		public static int Errors { get; private set; }

		/// <summary>Every line logged since the last Reset.</summary>
		public static readonly List<string> Logged = new List<string>();

		/// <summary>Where logged lines go as they happen; standard output unless set.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static SystemLanguage Language = SystemLanguage.English;

		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The file PlayerPrefs.Save writes; setting it reads the prefs saved there.</summary>
		public static string PrefsFile
		{
			get { return s_prefs_file; }
			set
			{
				s_prefs_file = value;
				if (value != null && File.Exists(value))
					PlayerPrefs.read(value);
			}
		}

		public static void Log(string line)
		{
			Logged.Add(line);
			Output?.Invoke(line);
		}

		internal static void error(string message)
		{
			Errors++;
			Log("error: " + message);
		}

		internal static void exception(Exception e, object where)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			error(e.GetType().Name + ": " + e.Message + " " + at + (where == null ? "" : " (" + where + ")"));
		}

		// ---- scenes ----

		public static void AddScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		/// <summary>Loads a scene now, as a load requested by the game does at the end of a frame.</summary>
		public static void Load(string name)
		{
			flush_destroy();
			load_now(name);
		}

		internal static void request_load(string name)
		{
			s_pending_load = name;
		}

		static void load_now(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.m_parent == null && !go.m_keep)
					destroy_now(go);
			s_scene = name;
			s_hold++;
			try
			{
				if (s_scenes.TryGetValue(name, out Action build))
				{
					Log("scene: " + name);
					build();
				}
				else
					Log("scene: " + name + " (no builder: loaded empty)");
			}
			catch (Exception e)
			{
				exception(e, "building " + name);
			}
			finally
			{
				s_hold--;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.m_parent == null)
					refresh(go, true);
		}

		// ---- frames ----

		/// <summary>One frame of 0.02 s, in Unity's order.</summary>
		public static void Frame()
		{
			s_frame++;
			s_time += Time.deltaTime;
			s_unscaled_time += FRAME;
			CrossPlatformInputManager.begin_frame();
			foreach (Component c in s_components.ToArray())
				if (c is MonoBehaviour mb && mb.m_on && !mb.m_started && !mb.m_destroyed)
				{
					mb.m_started = true;
					send(mb, "Start");
				}
			// FixedUpdate and the physics step run exactly once a frame here, and not at all while
			// timeScale is 0, whereas Unity runs them zero or more times a frame on its own fixed
			// timestep.
			if (Time.timeScale > 0)
			{
				send_all("FixedUpdate");
				Physics2D.step();
			}
			send_all("Update");
			run_coroutines();
			Animator.step_all();
			send_all("LateUpdate");
			CrossPlatformInputManager.end_frame();
			flush_destroy();
			if (s_pending_load != null)
			{
				string name = s_pending_load;
				s_pending_load = null;
				load_now(name);
			}
		}

		/// <summary>Runs frames for that many seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FRAME);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		static void send_all(string message)
		{
			foreach (Component c in s_components.ToArray())
				if (c is MonoBehaviour mb && mb.m_on && mb.m_started && !mb.m_destroyed)
					send(mb, message);
		}

		/// <summary>Destroys everything, kept objects too, and clears prefs, input and records.</summary>
		public static void Reset()
		{
			s_pending_load = null;
			s_destroy.Clear();
			for (int pass = 0; pass < 10 && s_objects.Count > 0; pass++)
			{
				foreach (GameObject go in s_objects.ToArray())
					if (go.transform.m_parent == null && !go.m_keep)
						destroy_now(go);
				foreach (GameObject go in s_objects.ToArray())
					if (go.transform.m_parent == null)
						destroy_now(go);
			}
			s_objects.Clear();
			s_components.Clear();
			s_coroutines.Clear();
			s_prefs_file = null;
			PlayerPrefs.DeleteAll();
			CrossPlatformInputManager.clear();
			Physics2D.clear();
			Appodeal.clear();
			Social.clear();
			UnityEngine.Analytics.Analytics.clear();
			Time.timeScale = 1;
			s_time = s_unscaled_time = 0;
			s_frame = 0;
			s_scene = "";
			Language = SystemLanguage.English;
			Errors = 0;
			Logged.Clear();
		}

		// ---- assets ----

		/// <summary>Marks an object and its children as a prefab asset: no messages, kept across loads.</summary>
		public static GameObject Prefab(GameObject go)
		{
			mark_asset(go);
			return go;
		}

		internal static void mark_asset(GameObject go)
		{
			go.m_is_asset = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components)
				s_components.Remove(c);
			foreach (Transform child in go.transform.m_children)
				mark_asset(child.m_gameObject);
		}

		/// <summary>Registers an asset that Resources.Load finds under that path.</summary>
		public static void AddResource(string path, Object asset)
		{
			Resources.s_registered[path] = asset;
		}

		/// <summary>A blank placeholder sprite.</summary>
		public static Sprite BlankSprite(string name)
		{
			return new Sprite { name = name };
		}

		// ---- input ----

		/// <summary>A finger on the screen: flips a Toggle or clicks a Button that is active, enabled and interactable.</summary>
		public static bool Tap(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null && toggle.enabled && toggle.IsInteractable())
			{
				toggle.isOn = !toggle.isOn;
				return true;
			}
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled && button.IsInteractable())
			{
				button.onClick.Invoke();
				return true;
			}
			return false;
		}

		// ---- messages ----

		internal static MethodInfo find(Type type, string name, int argc)
		{
			if (s_methods.TryGetValue((type, name, argc), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc)
					{
						found = m;
						break;
					}
			s_methods[(type, name, argc)] = found;
			return found;
		}

		/// <summary>Calls a method by name on any access level and returns its result.</summary>
		internal static object call(Component c, string name, params object[] args)
		{
			MethodInfo m = find(c.GetType(), name, args.Length);
			return m == null ? null : invoke(m, c, args);
		}

		static object invoke(MethodInfo m, Component c, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				exception(e.InnerException, c.GetType().Name + "." + m.Name);
				return null;
			}
		}

		/// <summary>Sends a message; one that returns an IEnumerator runs as a coroutine, as in Unity.</summary>
		internal static bool send(Component c, string name, params object[] args)
		{
			// The method is looked up by name and argument count, so a handler such as
			// OnCollisionEnter2D written without its parameter is not called here, unlike Unity,
			// which accepts the message with or without that parameter.
			MethodInfo m = find(c.GetType(), name, args.Length);
			if (m == null)
				return false;
			if (invoke(m, c, args) is IEnumerator routine && c is MonoBehaviour mb)
				start_coroutine(mb, routine, null);
			return true;
		}

		// ---- activation ----

		internal static void attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			if ((c is UIBehaviour || c is Canvas) && !(go.transform is RectTransform))
				make_rect(go);
			go.m_components.Add(c);
			if (!go.m_is_asset)
				s_components.Add(c);
			refresh_component(c);
			// A text mesh is drawn by the renderer that Unity adds with it.
			if (c is TextMesh && go.GetComponent<Renderer>() == null)
				attach(go, new Renderer());
		}

		static void make_rect(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.m_gameObject = go;
			rt.m_parent = old.m_parent;
			rt.m_children = old.m_children;
			rt.m_local_position = old.m_local_position;
			rt.m_local_scale = old.m_local_scale;
			rt.m_rotation = old.m_rotation;
			foreach (Transform child in rt.m_children)
				child.m_parent = rt;
			if (rt.m_parent != null)
				rt.m_parent.m_children[rt.m_parent.m_children.IndexOf(old)] = rt;
			go.m_components[0] = rt;
		}

		/// <summary>Brings an object's subtree to its state: Awake and OnEnable when it became active, OnDisable when not.</summary>
		internal static void refresh(GameObject go, bool post_order)
		{
			if (s_hold > 0 || go.m_is_asset || go.m_destroyed)
				return;
			if (!post_order)
				set_signal(go, go.activeInHierarchy);
			foreach (Transform child in go.transform.m_children.ToArray())
				refresh(child.m_gameObject, post_order);
			if (post_order)
				set_signal(go, go.activeInHierarchy);
		}

		/// <summary>Sends the object's components Awake and OnEnable when it becomes active, OnDisable when it stops
		/// being active; the coroutines of an object that stops being active end.</summary>
		static void set_signal(GameObject go, bool active)
		{
			if (go.m_destroyed)
				return;
			bool was = go.m_signaled;
			go.m_signaled = active;
			foreach (Component c in go.m_components.ToArray())
			{
				if (active && !go.m_signaled)
					break;
				refresh_component(c);
				if (was && !active && c is MonoBehaviour mb)
					mb.StopAllCoroutines();
			}
		}

		internal static void refresh_component(Component c)
		{
			GameObject go = c.m_gameObject;
			if (s_hold > 0 || go.m_is_asset || c.m_destroyed)
				return;
			if (go.m_signaled && !c.m_awoken)
			{
				c.m_awoken = true;
				if (c is MonoBehaviour)
					send(c, "Awake");
			}
			bool on = go.m_signaled && c.is_enabled && !c.m_destroyed;
			if (on == c.m_on)
				return;
			c.m_on = on;
			if (on)
			{
				c.on_enable();
				if (c is MonoBehaviour)
					send(c, "OnEnable");
			}
			else
			{
				c.on_disable();
				if (c is MonoBehaviour)
					send(c, "OnDisable");
			}
		}

		// ---- Instantiate and Destroy ----

		internal static T instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Only a GameObject or a Component can be copied in this stub; Unity also instantiates
			// other objects, such as materials or ScriptableObjects.
			if (src == null)
				throw new ArgumentException("Instantiate takes a GameObject or a Component");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			s_hold++;
			try
			{
				copy = copy_tree(src, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform))
						copy_fields(c, (Component)pair.Value, map);
			}
			finally
			{
				s_hold--;
			}
			copy.name = src.name + "(Clone)";
			copy.transform.m_local_position = position ?? src.transform.position;
			copy.transform.m_rotation = rotation ?? src.transform.m_rotation;
			refresh(copy, false);
			return (T)map[original];
		}

		static GameObject copy_tree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_active_self = src.m_active_self;
			map[src] = go;
			foreach (Component c in src.m_components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					attach(go, copy);
					map[c] = copy;
				}
			Transform t = src.transform;
			if (t is RectTransform rt && !(go.transform is RectTransform))
				make_rect(go);
			if (t is RectTransform size)
				((RectTransform)go.transform).sizeDelta = size.sizeDelta;
			go.transform.m_local_position = t.m_local_position;
			go.transform.m_local_scale = t.m_local_scale;
			go.transform.m_rotation = t.m_rotation;
			map[t] = go.transform;
			foreach (Transform child in t.m_children)
			{
				GameObject copy = copy_tree(child.m_gameObject, map);
				copy.transform.m_parent = go.transform;
				go.transform.m_children.Add(copy.transform);
			}
			return go;
		}

		/// <summary>Copies what Unity's serializer would: public and [SerializeField] fields, references inside the copy mapped to the copies.</summary>
		static void copy_fields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					f.SetValue(dst, map_value(f.GetValue(src), map));
				}
		}

		static object map_value(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _:
					return v;
				case Array a:
					Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						b.SetValue(map_value(a.GetValue(i), map), i);
					return b;
				case UnityEventBase e:
					return e.clone();
				case IList list when v.GetType().IsGenericType:
					IList copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in list)
						copy.Add(map_value(x, map));
					return copy;
				// Any other value is assigned as it is, so an instance of a plain serializable
				// class is shared between the original and the copy, unlike Unity, which copies
				// such values; fields that Unity does not serialize, such as a dictionary, are
				// carried over here too.
				default:
					return v;
			}
		}

		internal static void destroy_later(GameObject obj)
		{
			if (!Object.is_null(obj) && !s_destroy.Contains(obj))
				s_destroy.Add(obj);
		}

		static void flush_destroy()
		{
			while (s_destroy.Count > 0)
			{
				GameObject[] list = s_destroy.ToArray();
				s_destroy.Clear();
				foreach (GameObject go in list)
					destroy_now(go);
			}
		}

		internal static void destroy_now(GameObject go)
		{
			if (go.m_destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			subtree(go, tree);
			foreach (GameObject x in tree)
				set_signal(x, false);
			foreach (GameObject x in tree)
				foreach (Component c in x.m_components.ToArray())
					if (c is MonoBehaviour && c.m_awoken && !c.m_destroyed)
						send(c, "OnDestroy");
			foreach (GameObject x in tree)
			{
				x.m_destroyed = true;
				s_objects.Remove(x);
				foreach (Component c in x.m_components)
				{
					c.m_destroyed = true;
					s_components.Remove(c);
				}
			}
			go.transform.m_parent?.m_children.Remove(go.transform);
			go.transform.m_parent = null;
		}

		static void subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_children)
				subtree(child.m_gameObject, list);
		}

		// ---- coroutines ----

		internal static Coroutine start_coroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy)
			{
				error("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = mb, m_routine = routine, m_name = name };
			mb.m_coroutines.Add(co);
			s_coroutines.Add(co);
			step(co);
			return co;
		}

		static void step(Coroutine co)
		{
			object current;
			try
			{
				if (!co.m_routine.MoveNext())
				{
					co.stop();
					return;
				}
				current = co.m_routine.Current;
			}
			catch (Exception e)
			{
				exception(e, co.m_owner.GetType().Name + " coroutine");
				co.stop();
				return;
			}
			co.m_frame = s_frame;
			co.m_resume_at = -1;
			co.m_wait_for = null;
			// Only WaitForSeconds, a Coroutine and an IEnumerator are treated specially; any other
			// yielded value resumes in the next frame after Update, even where Unity would resume
			// after FixedUpdate or at the end of the frame.
			if (current is WaitForSeconds wait)
				co.m_resume_at = s_time + wait.m_seconds;
			else if (current is Coroutine nested)
				co.m_wait_for = nested;
			else if (current is IEnumerator inner)
				co.m_wait_for = start_coroutine(co.m_owner, inner, null);
		}

		static void run_coroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_frame >= s_frame)
					continue;
				if (co.m_resume_at >= 0 && s_time < co.m_resume_at - 1e-5)
					continue;
				if (co.m_wait_for != null && !co.m_wait_for.m_done)
					continue;
				step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}
	}
}
