// Stand-in for Unity's Animator. The animation assets are not here: the host gives an animator its clips (a state
// name, a length, the state it goes to when it ends, and events sent with SendMessage at their times), one of them
// the default. Parameters are kept; a trigger enters the clip of the same name; a state without a clip is only
// recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_name;

		public bool IsName(string name)
		{
			return m_name == name;
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>What the host knows of one animation clip.</summary>
	internal sealed class Clip
	{
		internal string m_state;
		internal float m_length;
		internal string m_next;
		internal readonly List<KeyValuePair<float, string>> m_events = new List<KeyValuePair<float, string>>();
		internal readonly List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		[System.NonSerialized] string m_state = "";
		[System.NonSerialized] Clip m_clip;
		[System.NonSerialized] float m_time;
		[System.NonSerialized] int m_next_event;
		List<Clip> m_clips = new List<Clip>();
		string m_default;

		/// <summary>Gives the animator a clip: events are (time, method) pairs. The first clip added as default is entered on enable.</summary>
		internal Animator clip(string state, float length, string next = null, bool is_default = false, params object[] events)
		{
			Clip c = new Clip { m_state = state, m_length = length, m_next = next };
			for (int i = 0; i + 1 < events.Length; i += 2)
				c.m_events.Add(new KeyValuePair<float, string>(System.Convert.ToSingle(events[i]), (string)events[i + 1]));
			c.m_events.Sort((a, b) => a.Key.CompareTo(b.Key));
			m_clips.Add(c);
			if (is_default)
				m_default = state;
			return this;
		}

		internal Animator behaviour(string state, StateMachineBehaviour b)
		{
			m_clips.Find(c => c.m_state == state).m_behaviours.Add(b);
			return this;
		}

		internal string state { get { return m_state; } }

		public void Play(string stateName)
		{
			enter(stateName);
		}

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public bool GetBool(string name) { return m_parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public int GetInteger(string name) { return m_parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public float GetFloat(string name) { return m_parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

		public void SetTrigger(string name)
		{
			m_parameters[name] = true;
			if (m_clips.Exists(c => c.m_state == name))
				enter(name);
		}

		public void ResetTrigger(string name)
		{
			m_parameters.Remove(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_name = m_state };
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> found = new List<T>();
			foreach (Clip c in m_clips)
				foreach (StateMachineBehaviour b in c.m_behaviours)
					if (b is T t)
						found.Add(t);
			return found.ToArray();
		}

		void enter(string state)
		{
			m_state = state;
			m_clip = m_clips.Find(c => c.m_state == state);
			m_time = 0;
			m_next_event = 0;
			if (m_clip != null)
				foreach (StateMachineBehaviour b in m_clip.m_behaviours)
				{
					try
					{
						b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
					}
					catch (System.Exception e)
					{
						StandIn.exception(e, b.GetType().Name + ".OnStateEnter");
					}
				}
		}

		internal override void on_enable()
		{
			if (m_default != null)
				enter(m_default);
		}

		/// <summary>Advances the clip: its events fire when their time has come; at its end it goes on to the next state.</summary>
		void step()
		{
			Clip clip = m_clip;
			if (clip == null)
				return;
			m_time += Time.deltaTime;
			while (m_clip == clip && m_next_event < clip.m_events.Count && clip.m_events[m_next_event].Key <= m_time + 1e-4f)
			{
				string method = clip.m_events[m_next_event++].Value;
				if (m_on)
					gameObject.SendMessage(method);
			}
			if (m_clip == clip && clip.m_next != null && m_time >= clip.m_length - 1e-4f)
				enter(clip.m_next);
		}

		internal static void step_all()
		{
			foreach (Component c in StandIn.s_components.ToArray())
				if (c is Animator a && a.m_on)
					a.step();
		}
	}
}
