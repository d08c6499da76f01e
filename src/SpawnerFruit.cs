/*
 * Spawns fruit and bombs at random children of "Spawns", parents them under "BulletContainer" and
 * copies the spawn point's direction. "StartNewGame" or "life" resets the score and restarts two
 * endless coroutines, one for fruit and one for bombs. A difficulty value k comes from the running
 * score, rounded to a multiple of 5 and capped at 90. Higher k favours the later lists and
 * shortens gaps between spawns. A true death notice stops both loops and removes every spawned
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnerFruit : MonoBehaviour {
	public List<GameObject> m_fruit_list;
	public List<GameObject> m_fruit_list_2;
	public List<GameObject> m_fruit_list_3;


	public List<GameObject> m_bomb_list;
	List<Transform> m_spawns = new List<Transform>();
	Transform m_bullet_container;

	int m_score;

	void Awake () {
		// Seeds from the current time's millisecond part, a value from 0 to 999.
		Random.InitState (System.DateTime.Now.Millisecond);

		Transform spawns = transform.Find ("Spawns");
		int childCount = spawns.childCount;
		for (int i = 0; i < childCount; ++i) {
			m_spawns.Add (spawns.GetChild (i));
		}
		m_bullet_container = transform.Find ("BulletContainer");
	}

	void OnEnable() {
		Messenger<bool>.AddListener ("is_death_player", is_death_player);
		Messenger.AddListener ("StartNewGame", StartNewGame);
		Messenger<int>.AddListener ("SCORE", updateScore);
		Messenger.AddListener ("life", Life);
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener ("is_death_player", is_death_player);
		Messenger.RemoveListener ("StartNewGame", StartNewGame);
		Messenger<int>.RemoveListener ("SCORE", updateScore);
		Messenger.RemoveListener ("life", Life);
	}

	void Life() {
		StartNewGame ();
	}

	void updateScore(int score) {
		m_score += score;
		if (m_score < 0) {
			m_score = 0;
		}
	}

	void is_death_player(bool value) {
		if (value) {
			StopAllCoroutines ();
			clear_bullet_container();
		}
	}

	void StartNewGame() {
		m_score = 0;
		StopAllCoroutines ();
		StartCoroutine (SpawnBullet());
		StartCoroutine (SpawnBomb());
	}

	void clear_bullet_container() {
		List<GameObject> bullet_list = new List<GameObject> ();
		// Children are copied out first, because despawning them changes the container while it
		// would be enumerated.
		foreach (Transform child in m_bullet_container) {
			bullet_list.Add(child.gameObject);
		}

		foreach (GameObject go in bullet_list) {
			AbstractBulletScript script = go.transform.GetComponent<AbstractBulletScript> ();
			if (script) {
				script.destroy_bullet();
			} else {
				SimplePool.Despawn (go);
			}
		}
	}

	IEnumerator SpawnBomb() {
		yield return new WaitForSeconds (6.5f);

		int max_k = 90;
		int k = max_k;
		int count_series = 1;
		GameObject curr_bomb = null;
		while (true) {
			k = max_k;
			if (m_score < max_k) {
				// For example, a score of 37 gives 37/5 = 7.4, which rounds to 7, so k is 35; any
				// score of 90 or more keeps k at 90.
				k = System.Convert.ToInt32(m_score / 5f)*5;
			}

			if (m_score > 10) {
				if (m_score > 30) {
					count_series = 3;
				} else {
					count_series = 2;
				}
			}
			// The upper bound is exclusive: count_series 1 or 2 always yields 1, and 3 yields 1 or
			// 2.
			int series = Random.Range(1, count_series);

			int shance = 5;
			if (m_score > 500) {
				shance = 10;
			}
			if (m_score > 900) {
				shance = 20;
			}

			if (m_score > 50) {
				// Above a score of 50, a 5% chance (10% above 500, 20% above 900) replaces the
				// series with 4 to 7 bombs.
				if (Random.Range(0, 100) < shance) {
					series = Random.Range(4, 8);
				}
			}
			float time_series = 1f;
			
			while (series > 0) {
				time_series = Random.Range(0.5f, 1f);
				// The first roll picks from indexes 0–1 with chance (100−k)%, which is always at
				// k=0 and 10% at k=90. The second roll picks index 2 with the same chance.
				// Otherwise the pick is index 3 or higher, so that branch needs at least four
				// entries to index within the list.
				if (Random.Range(0, 100) < 100 - k) {
					curr_bomb = m_bomb_list[Random.Range(0, 2)];
				} else if (Random.Range(0, 100) < 100 - k) {
					curr_bomb = m_bomb_list[Random.Range(2, 3)];
				} else {
					curr_bomb = m_bomb_list[Random.Range(3, m_bomb_list.Count)];
				}
				spawn_concrete_bullet(curr_bomb);
				series--;
				yield return new WaitForSeconds(time_series);
			}
			// Gaps are 2.0–5.9 s in steps of 0.1 s; 5% of the time they are 8.0–11.9 s instead.
			float time_next_spawn = Random.Range(20, 60)/10f;
			if (Random.Range(0, 100) < 5) {
				time_next_spawn = Random.Range(80, 120)/10f;
			}
			yield return new WaitForSeconds(time_next_spawn);
		}
	}

	/// <summary>
	/// Maps x linearly from [x0,x1] to [y0,y1]; equal ends return the midpoint to avoid dividing by
	/// zero.
	/// </summary>
	public float linear(float x, float x0, float x1, float y0, float y1)
	{
		if (x1 - x0 == 0)
			return (y0 + y1)/2;
		else
			return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
	}

	IEnumerator SpawnBullet() {
		yield return new WaitForSeconds (3f);

		int max_k = 90;
		int k = max_k;
		
		int next_level = 5;

		GameObject curr_fruit = null;
		while (true) {
			k = max_k;
			if (m_score < max_k) {
				k = System.Convert.ToInt32(m_score / 5f)*5;
			}

			// A series holds from 1 to k/5+2 fruit: 1 or 2 at k=0, and up to 19 at k=90.
			int series = Random.Range(1, (k / next_level) + 3);
			float time_series = 1f;

			float min_time = 0.8f;
			float max_time = 1f;
			// k/next_level is integer division from 0 to 18. At k=45 it is 9, which gives a
			// minimum gap of 0.575 s and a maximum of 0.9 s.
			min_time = linear (k/next_level, 0f,  max_k / next_level, 0.8f, 0.35f);
			max_time = linear (k/next_level, 0f,  max_k / next_level, 1f, 0.8f);

			while (series > 0) {
				if (Random.Range(0, 100) < 100 - k) {
					curr_fruit = m_fruit_list[Random.Range(0, m_fruit_list.Count)];
				} else if (Random.Range(0, 100) < 100 - k){
					curr_fruit = m_fruit_list_2[Random.Range(0, m_fruit_list_2.Count)];
				} else {
					curr_fruit = m_fruit_list_3[Random.Range(0, m_fruit_list_3.Count)];
				}
				spawn_concrete_bullet(curr_fruit);
				time_series = Random.Range(min_time, max_time);
				series--;
				yield return new WaitForSeconds(time_series);
			}
			// Pause of 1.5–2.4 s between fruit series.
			yield return new WaitForSeconds(Random.Range(15, 25)/10f);
		}
	}

	void spawn_bomb() {
	}

	void spawn_concrete_bullet(GameObject perfub_bullet) {
		Transform trans = m_spawns [Random.Range(0, m_spawns.Count)];
		GameObject go = SimplePool.Spawn (perfub_bullet, trans.position, trans.rotation);
		// Parenting here is what lets clear_bullet_container find every spawned object.
		go.transform.parent = m_bullet_container;
		set_direction (go, trans.gameObject);
	}

	void set_direction(GameObject bullet, GameObject spawn) {
		AbstractBulletScript bullet_script = bullet.GetComponent<AbstractBulletScript> ();
		Spawn spawn_script = spawn.transform.GetComponent<Spawn> ();

		// Direction is copied only when both the spawned object and the spawn point carry their
		// scripts.
		if (bullet_script != null && spawn_script != null) {
			bullet_script.Direction = spawn_script.Direction;
		}
	}

	void OnDrawGizmos () {		
		// Expects children spawn_1 to spawn_6 and draws green lines pairing 1–4, 2–5 and 3–6.
		Transform spawn_1 = transform.Find ("Spawns/spawn_1");
		Transform spawn_2 = transform.Find ("Spawns/spawn_2");
		Transform spawn_3 = transform.Find ("Spawns/spawn_3");
		Transform spawn_4 = transform.Find ("Spawns/spawn_4");
		Transform spawn_5 = transform.Find ("Spawns/spawn_5");
		Transform spawn_6 = transform.Find ("Spawns/spawn_6");

		Gizmos.color = Color.green;
		Gizmos.DrawLine (spawn_1.position, spawn_4.position);

		Gizmos.DrawLine (spawn_2.position, spawn_5.position);

		Gizmos.DrawLine (spawn_3.position, spawn_6.position);
	}



}
