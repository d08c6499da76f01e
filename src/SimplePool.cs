using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of instances, one per prefab. Spawn reuses an inactive instance or makes a new one, places
/// it and then activates it, so OnEnable already sees the new place. Despawn deactivates a pooled
/// instance for reuse; an object that no pool spawned is destroyed instead.
/// </summary>
public static class SimplePool {
	class Pool {
		public GameObject m_prefab;
		/// <summary>
		/// Set by Preload; every instance made later goes under it too.
		/// </summary>
		public GameObject m_parent;
		public Stack<GameObject> m_inactive = new Stack<GameObject>();

		public Pool(GameObject prefab) {
			m_prefab = prefab;
		}

		public GameObject Spawn(Vector3 pos, Quaternion rot) {
			GameObject t_obj = null;
			// Instances destroyed with their scene are dropped here.
			while (t_obj == null && m_inactive.Count > 0) {
				t_obj = m_inactive.Pop();
			}
			if (t_obj == null) {
				t_obj = Object.Instantiate(m_prefab, pos, rot);
				m_members[t_obj] = this;
				if (m_parent != null) {
					t_obj.transform.parent = m_parent.transform;
				}
			}
			t_obj.transform.position = pos;
			t_obj.transform.rotation = rot;
			t_obj.SetActive(true);
			return t_obj;
		}

		public void Despawn(GameObject obj) {
			obj.SetActive(false);
			if (!m_inactive.Contains(obj)) {
				m_inactive.Push(obj);
			}
		}
	}

	private static Dictionary<GameObject, Pool> m_pools = new Dictionary<GameObject, Pool>();
	private static Dictionary<GameObject, Pool> m_members = new Dictionary<GameObject, Pool>();

	private static Pool get_pool(GameObject prefab) {
		if (!m_pools.TryGetValue(prefab, out Pool t_pool)) {
			t_pool = new Pool(prefab);
			m_pools[prefab] = t_pool;
		}
		return t_pool;
	}

	/// <summary>
	/// Makes qty inactive instances of prefab under parent.
	/// </summary>
	public static void Preload(GameObject parent, GameObject prefab, int qty) {
		Pool t_pool = get_pool(prefab);
		t_pool.m_parent = parent;
		GameObject[] t_objs = new GameObject[qty];
		for (int i = 0; i < qty; i++) {
			t_objs[i] = t_pool.Spawn(prefab.transform.position, prefab.transform.rotation);
		}
		for (int i = 0; i < qty; i++) {
			t_pool.Despawn(t_objs[i]);
		}
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot) {
		return get_pool(prefab).Spawn(pos, rot);
	}

	public static void Despawn(GameObject obj) {
		if (m_members.TryGetValue(obj, out Pool t_pool)) {
			t_pool.Despawn(obj);
		} else {
			Object.Destroy(obj);
		}
	}
}
