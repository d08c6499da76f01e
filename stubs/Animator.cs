// Stand-in for Unity's Animator: parameters and the current state's name. Clips with their events come with the
// scenes that play them.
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

	public class Animator : Behaviour
	{
		[System.NonSerialized] readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		[System.NonSerialized] string m_state = "";
		List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();

		public void Play(string stateName)
		{
			m_state = stateName;
		}

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public void SetTrigger(string name) { m_parameters[name] = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_name = m_state };
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			return m_behaviours.FindAll(b => b is T).ConvertAll(b => (T)b).ToArray();
		}

		internal static void step_all()
		{
		}
	}
}
