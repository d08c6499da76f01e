// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with activation, messages and coroutines driven by StandIn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_next_id;
		[NonSerialized] internal readonly int m_id = ++s_next_id;
		[NonSerialized] internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool is_null(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = is_null(x), yn = is_null(y);
			if (xn || yn)
				return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !is_null(exists);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return is_null(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return StandIn.instantiate(original, position, rotation);
		}

		/// <summary>Destroys a GameObject at the end of the frame; what the game destroys is always one.</summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			// Passing a component or any object other than a GameObject throws here, while Unity
			// destroys it.
			if (go == null && !is_null(obj))
				throw new NotSupportedException("the stand-in destroys GameObjects only, not " + obj.GetType().Name);
			StandIn.destroy_later(go);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in StandIn.s_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed && c.gameObject.activeInHierarchy)
					return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_active_self = true;
		[NonSerialized] internal bool m_signaled;
		[NonSerialized] internal bool m_is_asset;
		[NonSerialized] internal bool m_keep;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_gameObject = this;
			m_components.Add(t);
			StandIn.s_objects.Add(this);
			m_signaled = StandIn.s_hold == 0;
		}

		public Transform transform { get { return (Transform)m_components[0]; } }

		public bool activeSelf { get { return m_active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_active_self)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_active_self == value)
				return;
			m_active_self = value;
			StandIn.refresh(this, false);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			StandIn.attach(this, c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			collect(this, list);
			return list.ToArray();
		}

		static void collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children)
				collect(child.m_gameObject, list);
		}

		/// <summary>The first active object of that name, roots in creation order, each searched depth first.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in StandIn.s_objects.ToArray())
				if (go.transform.m_parent == null && !go.m_destroyed)
				{
					GameObject found = find_active(go, name);
					if (found != null)
						return found;
				}
			return null;
		}

		static GameObject find_active(GameObject go, string name)
		{
			if (!go.m_active_self)
				return null;
			if (go.name == name)
				return go;
			foreach (Transform child in go.transform.m_children)
			{
				GameObject found = find_active(child.m_gameObject, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Calls the method on every MonoBehaviour of this object, as a clip event or the scripts do.</summary>
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					received |= StandIn.send(c, methodName);
			if (!received)
				StandIn.error("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_on;

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public GameObject gameObject { get { return m_gameObject; } }

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		internal virtual bool is_enabled { get { return true; } }

		/// <summary>The engine's own work when the component starts or stops being active and enabled.</summary>
		internal virtual void on_enable()
		{
		}

		internal virtual void on_disable()
		{
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				StandIn.refresh_component(this);
			}
		}

		internal override bool is_enabled { get { return m_enabled; } }

		internal bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StandIn.start_coroutine(this, routine, null);
		}

		/// <summary>Starts the method of that name as a coroutine; a method that returns nothing just runs, as in Unity.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			if (StandIn.find(GetType(), methodName, 0) == null)
			{
				StandIn.error("Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
				return null;
			}
			if (StandIn.call(this, methodName) is IEnumerator routine)
				return StandIn.start_coroutine(this, routine, methodName);
			return null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				if (co.m_name == methodName)
					co.stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				co.stop();
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		[NonSerialized] internal Vector3 m_local_position;
		[NonSerialized] internal Vector3 m_local_scale = new Vector3(1, 1, 1);
		[NonSerialized] internal Quaternion m_rotation = Quaternion.identity;

		public Vector3 localPosition { get { return m_local_position; } set { m_local_position = value; } }

		public Vector3 localScale { get { return m_local_scale; } set { m_local_scale = value; } }

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_local_scale : scale(m_parent.lossyScale, m_local_scale); }
		}

		public Vector3 position
		{
			// Only the parent's world position and lossy scale shape the child's position. The
			// parent's rotation does not turn the child's offset as it does in Unity: a parent
			// turned 90° about z still places local (1, 0, 0) at parent.position + (1, 0, 0).
			get { return m_parent == null ? m_local_position : m_parent.position + scale(m_parent.lossyScale, m_local_position); }
			set { m_local_position = m_parent == null ? value : unscale(value - m_parent.position, m_parent.lossyScale); }
		}

		/// <summary>The object's own rotation; a parent's rotation is not composed in.</summary>
		public Quaternion rotation { get { return m_rotation; } set { m_rotation = value; } }

		public Vector3 eulerAngles { get { return m_rotation.eulerAngles; } set { m_rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 right
		{
			get
			{
				// Only the z angle is used, so right and up stay in the XY plane, while Unity
				// applies the whole rotation; any x or y angle is ignored here.
				double a = m_rotation.eulerAngles.z * Math.PI / 180.0;
				return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
			}
		}

		public Vector3 up
		{
			get
			{
				double a = m_rotation.eulerAngles.z * Math.PI / 180.0;
				return new Vector3((float)-Math.Sin(a), (float)Math.Cos(a), 0);
			}
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_parent)
				return;
			Vector3 pos = position;
			Vector3 lossy = lossyScale;
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				m_local_scale = parent == null ? lossy : unscale(lossy, parent.lossyScale);
			}
			if (parent != null && parent.m_gameObject.m_is_asset)
				StandIn.mark_asset(m_gameObject);
			StandIn.refresh(m_gameObject, false);
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		/// <summary>Finds a descendant by path, one direct child per segment, inactive ones included.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		static Vector3 scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 unscale(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	/// <summary>A running coroutine: an iterator stack stepped once a frame by StandIn.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal bool m_done;
		internal int m_frame;
		internal double m_resume_at = -1;
		internal Coroutine m_wait_for;

		internal void stop()
		{
			m_done = true;
			m_owner.m_coroutines.Remove(this);
		}
	}
}
