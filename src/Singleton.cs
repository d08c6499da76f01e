using UnityEngine;

/// <summary>
/// The live instance of T: the first T found among the loaded objects, or else a new object named
/// after T that is kept across scene loads. A destroyed instance counts as none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T m_instance;

	public static T Instance {
		get {
			if (m_instance == null) {
				m_instance = FindObjectOfType<T>();
				if (m_instance == null) {
					GameObject t_obj = new GameObject(typeof(T).Name);
					m_instance = t_obj.AddComponent<T>();
					DontDestroyOnLoad(t_obj);
				}
			}
			return m_instance;
		}
	}
}
