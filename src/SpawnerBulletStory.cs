/*
 * Runs a limited story-mode wave sequence. "StartSpawner" or a new "Level" restarts SpawnBullet.
 * After 3 s, SpawnBullet picks random ConcreteWaves from the WaveLevel for the current level,
 * clamped to the last one. It spawns their weapons at random child spawn points under the sibling
 * "BulletContainer" until m_count weapons have been placed. It then waits for the container to
 * empty and broadcasts "AllBulletDestroy". A true "is_death_player" stops the run and clears the
 * container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerBulletStory : MonoBehaviour 
{
    public List<WaveLevel>		m_wave_levels;	/// list of hoe_bullet, pickaxe_bullet, concrete_wave;
	/// <summary>
	/// Counts single weapons, not waves: each spawned weapon uses one.
	/// </summary>
	public int m_count = 20;
    private Transform			m_bullet_container;
    private List<Transform>		m_spawns = new List<Transform>();
    private int					m_curr_level = 1;

    private void Awake()
    {
		// Initialize the random generator seed
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        for(int i=0, icount=(transform.childCount); i < icount; ++i)
        {
            m_spawns.Add(transform.GetChild(i));
        }

        // The container is found among this object's siblings, and the end-of-run check polls its
        // child count.
        m_bullet_container = transform.parent.Find("BulletContainer");
    }
    void OnEnable()
    {
        Messenger<bool>.AddListener("is_death_player", is_death_player);
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger<int>.AddListener("Level", updateLevel);
        // Unlike the endless spawner, nothing starts on "StartNewGame"; spawning waits for
        // "StartSpawner" or "Level".
        Messenger.AddListener("StartSpawner", StartSpawner);
    }
    void OnDisable()
    {
        Messenger<bool>.RemoveListener("is_death_player", is_death_player);
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger<int>.RemoveListener("Level", updateLevel);
        Messenger.RemoveListener("StartSpawner", StartSpawner);
    }
    void StartSpawner()
    {
        StopAllCoroutines();
        StartCoroutine(SpawnBullet());
    }
    /// <summary>
    /// A new level restarts the run with a fresh count of m_count.
    /// </summary>
    private void updateLevel(int level)
    {
        m_curr_level = level;
        StopAllCoroutines();
        StartCoroutine(SpawnBullet());
    }
    private void is_death_player(bool value)
    {
        if(value)
        {
            StopAllCoroutines();
            clear_bullet_container();
        }
    }
    private void StartNewGame()
    {
    }
    private void clear_bullet_container()
    {
        List<GameObject>	list = new List<GameObject>();
        foreach(Transform child in m_bullet_container)
        {
            list.Add(child.gameObject);
        }
        foreach(GameObject go in list)
        {
            var  bullet =  go.transform.GetComponent<AbstractBulletScript>();
            if(bullet)
            {
                bullet.destroy_bullet();
            }
            else
            {
                SimplePool.Despawn(go);
            }
        }
    }
    private bool calculate_probability(float level)
    {
        float	probability = 0.1f + (level/100f);
        if(probability > 0.35f)
        {
            probability = 0.35f;
        }

        float	random_num = UnityEngine.Random.Range(0, 100);

        if((random_num/100f) < probability)
        {
            return true;
        }

        return false;
    }

    private IEnumerator SpawnBullet()
    {
		yield return new WaitForSeconds(3);

        int		count_wave = m_wave_levels.Count;
        if(count_wave <= 0)
		{
			yield break;  // no levels
		}

		int				curr_index_wave_level = 0;
        WaveLevel       wl=null;
        ConcreteWave	curr_cw=null;
        int				curr_level = 0;
		// Copied per run, so a restart always begins with the full m_count.
		int				count = m_count;
		while(true)
		{
			// Checked only before choosing a wave, so a wave that has started is spawned to its
			// end. With count 2 and a three-weapon wave, count ends at -1.
			if(count <= 0)
			{
                // Waits in 1 s steps until every object in the container is gone, including
                // objects this coroutine did not spawn.
                if(m_bullet_container.childCount > 0)
                {
                    yield return new WaitForSeconds(1);
                    continue;
                }
                else
                {
                    Messenger.Broadcast("AllBulletDestroy");
                    yield break;
                }
			}

			if((m_curr_level - 1) < 0)
			{
				Debug.Log("ERROR: if ( m_curr_level - 1 < 0)");
				yield break;
			}
			// Levels past the list reuse the last WaveLevel; e.g. level 4 with 3 entries uses
			// index 2.
			if((m_curr_level - 1) >= count_wave)
			{
				curr_level = (count_wave-1);
			}
			else
			{
				curr_level = (m_curr_level - 1);
			}
			wl = m_wave_levels[curr_level];
			if(wl.m_list_concrete_wave.Count <= 0)
			{
				Debug.Log("ERROR: if (wl.m_list_concrete_wave.Count <= 0)");
				yield break;
			}
        	// Select randomly the right list of hoes and pikaxes and concrete waves.
			curr_index_wave_level = UnityEngine.Random.Range(0, wl.m_list_concrete_wave.Count);
			curr_cw = wl.m_list_concrete_wave[curr_index_wave_level];
			if(curr_cw.m_weapons.Count <= 0)
			{
				Debug.Log("ERROR: if ( m_curr_cw.m_weapons.Count <= 0)");
				yield break;
			}
			// A one-weapon wave waits a fixed 3 s and ignores m_spawn_times.
			if(1 == curr_cw.m_weapons.Count)
			{
				count--;
				// Only one bullet in the wave
				spawn_concrete_bullet(curr_cw.m_weapons[0]);
				yield return new WaitForSeconds(3);
			}
			else
			{
				count--;
				// Set the start time of the next wave fixed, because e.g. the first wave may have
				// a seconds wave limited in time, and this will close prematurely first wave.
				spawn_concrete_bullet(curr_cw.m_weapons[0]);
				// get the spawn time.
				yield return new WaitForSeconds(get_time_spawn(0, curr_cw));
				// Weapon i is followed by get_time_spawn(i), so the delay after the last weapon
				// also delays the next wave.
				for( int i=1, icount=curr_cw.m_weapons.Count; i < icount; i++ )
				{
						count--;
					spawn_concrete_bullet(curr_cw.m_weapons[i]);
					// get the spawn time.
					yield return new WaitForSeconds( get_time_spawn(i, curr_cw) );
				}
			}
		}
    }
    /// <summary>
    /// Uses m_spawn_times[index] when present, else 3 s; with times {0.5} and 3 weapons the delays
    /// are 0.5, 3 and 3.
    /// </summary>
    private float get_time_spawn(int index, ConcreteWave curr_cw)
    {
        float	time = 0.0f;
		if( index < curr_cw.m_spawn_times.Count )
		{
			// Update the time to spawn the first wave of the next waves list
			time = curr_cw.m_spawn_times[index];
		}
		else
        {
			time = 3;
        }

        return time;
    }
    private void spawn_concrete_bullet(GameObject perfub_bullet)
    {
		// The int overload picks any child spawn point with equal chance, separately for each
		// weapon.
		int			spawn_index = UnityEngine.Random.Range(0, m_spawns.Count);
		Transform	spawn_trans = m_spawns[spawn_index];
		GameObject bullet = SimplePool.Spawn(perfub_bullet, spawn_trans.position, spawn_trans.rotation);
		bullet.transform.parent = m_bullet_container;
		set_direction(bullet, spawn_trans.gameObject);
    }
    /// <summary>
    /// Copies the spawn point's direction onto the bullet; if either component is missing, the
    /// bullet keeps its prefab direction.
    /// </summary>
    private void set_direction(GameObject bullet, GameObject spawn)
	{
		AbstractBulletScript 	bullet_script = bullet.GetComponent<AbstractBulletScript>();
		Spawn 					spawn_script = spawn.transform.GetComponent<Spawn>();
		if ( bullet_script != null && spawn_script != null )
		{
			bullet_script.Direction = spawn_script.Direction;
		}
	}
    /// <summary>
    /// Needs children named spawn_1 to spawn_6 and pairs 1–4, 2–5 and 3–6 with editor lines.
    /// </summary>
    void OnDrawGizmos()
    {
            Transform spawn_1 = this.transform.Find("spawn_1");
            Transform spawn_2 = this.transform.Find("spawn_2");
            Transform spawn_3 = this.transform.Find("spawn_3");
            Transform spawn_4 = this.transform.Find("spawn_4");
            Transform spawn_5 = this.transform.Find("spawn_5");
            Transform spawn_6 = this.transform.Find("spawn_6");

            Gizmos.color = Color.green;
            Gizmos.DrawLine(spawn_1.position, spawn_4.position);
            Gizmos.DrawLine(spawn_2.position, spawn_5.position);
            Gizmos.DrawLine(spawn_3.position, spawn_6.position);

    }

}
