/*
 * Runs the endless game mode. On "StartNewGame", "life" or a new "Level" it restarts two
 * coroutines. SpawnBullet repeatedly picks a random ConcreteWave from the WaveLevel for the
 * current level, clamped to the last one. It places each weapon at a random child spawn point
 * under the sibling "BulletContainer", with the direction set on that point. SpawnMoney rolls once
 * a second from level 2 on and drops rolls whose chance grows with level and depends on
 * m_difficulty. A true "is_death_player" stops both coroutines and clears the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerBullet : MonoBehaviour 
{
    public List<WaveLevel>		m_wave_levels;	/// list of hoe_bullet, pickaxe_bullet, concrete_wave;
    public List<GameObject>		m_bullet_list;	/// list of hoe_bullet, pickaxe_bullet, concrete_wave;
    private Transform			m_bullet_container;
    private List<GameObject>	m_money_list = new List<GameObject>();
    private List<GameObject>	m_bad_roll_list = new List<GameObject>();
    private List<GameObject>	m_netsuke_roll_list = new List<GameObject>();
    /// <summary>
    /// Filled in Awake with every direct child, so every child of this object is a possible spawn
    /// point.
    /// </summary>
    private List<Transform>		m_spawns = new List<Transform>();
    public Constants.Difficulty m_difficulty;

    /// <summary>
    /// 1-based; index 0 of m_wave_levels belongs to level 1.
    /// </summary>
    private int					m_curr_level = 1;

    private void Awake()
    {
		// Initialize the random generator seed
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        for(int i=0, icount=(transform.childCount); i < icount; ++i)
        {
            m_spawns.Add(transform.GetChild(i));
        }

        // The container is looked up among this object's siblings, so a parent with a child named
        // "BulletContainer" is required before any spawn or clear.
        m_bullet_container = transform.parent.Find("BulletContainer");
        load_money_prefabs();
    }
    void OnEnable()
    {
        Messenger<bool>.AddListener("is_death_player", is_death_player);
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger<int>.AddListener("Level", updateLevel);
        // Losing a life restarts spawning exactly like a new game.
        Messenger.AddListener("life", Life);  // player is dead
    }
    void OnDisable()
    {
        Messenger<bool>.RemoveListener("is_death_player", is_death_player);
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger<int>.RemoveListener("Level", updateLevel);
        Messenger.RemoveListener("life", Life);
    }
    private void load_money_prefabs()
    {
        // Three pools of roll prefabs loaded from Resources: the regular ones, the ones kept in
        // bad_rolls and the netsuke ones. spawn_money picks between them by level and chance.
        string[]	nonbad_rolls = {"Rolls_1", "Rolls_2",
									"Rolls_4", "Rolls_5", "Rolls_6", "Rolls_7", "Rolls_8", "Rolls_11"};
        for(int i=0, icount=(nonbad_rolls.Length); i < icount; ++i)
		{
            m_money_list.Add(Resources.Load<GameObject>("Prefabs/Rolls/" + nonbad_rolls[i]));
		}
		string[]	bad_rolls = {"Rolls_3", "Rolls_9", "Rolls_10"};
        for(int i=0, icount=(bad_rolls.Length); i < icount; ++i)
		{
            m_bad_roll_list.Add(Resources.Load<GameObject>("Prefabs/Rolls/" + bad_rolls[i]));
		}
		string[]	netsuke_rolls = {"Rolls_cat", "Rolls_crow", "Rolls_frog"};
        for(int i=0, icount=(netsuke_rolls.Length); i < icount; ++i)
		{
            m_netsuke_roll_list.Add(Resources.Load<GameObject>("Prefabs/Rolls/" + netsuke_rolls[i]));
		}
    }
    private void Life()  // player is dead
    {
        StartNewGame();
    }
    /// <summary>
    /// A level change restarts both coroutines, so their start delays (2 s and 3 s) run again.
    /// </summary>
    private void updateLevel(int level)
    {
        m_curr_level = level;
        StopAllCoroutines();
        StartCoroutine(SpawnBullet());
        StartCoroutine(SpawnMoney());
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
        StopAllCoroutines();
        StartCoroutine(SpawnBullet());
        StartCoroutine(SpawnMoney());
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
    private IEnumerator SpawnMoney()
    {
        yield return new WaitForSeconds(3);

        while(true)
        {
            // Level 1 never drops money; from level 2 on each second is one draw.
            if(m_curr_level <= 1)
            {
                // Do nothing
            }
            else if(false == calculate_probability(m_curr_level))
            {
                // Do nothing
            }
            else
            {
                spawn_money();
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Chance is factor + level/100, capped at high. Any difficulty other than EASY or MEDIUM uses
    /// 0.10 and 0.40. Level 5 gives 0.15 there, 0.07 on EASY and 0.10 on MEDIUM. From level 30 on,
    /// that other setting stays at 0.40.
    /// </summary>
    private bool calculate_probability(float level)
    {
        float	probability = 0;
        float	factor = 0.10f;
        float	high = 0.40f;
        if(m_difficulty == Constants.Difficulty.EASY)
		{
            factor = 0.02f;
			high = 0.20f;
		}
        if(m_difficulty == Constants.Difficulty.MEDIUM)
		{
            factor = 0.05f;
			high = 0.30f;
		}

        probability = factor + (level/100f);
        if(probability > high)
        {
            probability = high;
        }

        // The int literals select the int overload, so random_num is 0..99; a chance of 0.15
        // succeeds for 0..14, 15 times in 100.
        float	random_num = UnityEngine.Random.Range(0, 100);

        if((random_num/100f) < probability)
        {
            return true;
        }

        return false;
    }

    private IEnumerator SpawnBullet()
    {
		yield return new WaitForSeconds(2);

        // The count is read once; changes to m_wave_levels during a run are not seen.
        int		count_wave = m_wave_levels.Count;
        if(count_wave <= 0)
		{
			yield break;  // no levels
		}

		int				curr_index_wave_level = 0;
        WaveLevel       wl=null;
        ConcreteWave	curr_cw=null;
		int				curr_level = 0;
		while(true)
		{
			// A level below 1 ends the coroutine with a log instead of indexing below zero.
			if((m_curr_level - 1) < 0)
			{
				Debug.Log("ERROR: if ( m_curr_level - 1 < 0)");
				yield break;
			}
			// Levels past the configured list reuse the last WaveLevel; e.g. level 7 with 5
			// entries uses index 4.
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
			// A single-weapon wave always waits a fixed 3 s, whatever m_spawn_times holds.
			if(1 == curr_cw.m_weapons.Count)
			{
				// Only one bullet in the wave
				spawn_concrete_bullet(curr_cw.m_weapons[0]);
				yield return new WaitForSeconds(3);
			}
			else
			{
				// Set the start time of the next wave fixed, because e.g. the first wave may have
				// a seconds wave limited in time, and this will close prematurely first wave.
				spawn_concrete_bullet(curr_cw.m_weapons[0]);
				// get the spawn time.
				yield return new WaitForSeconds(get_time_spawn(0, curr_cw));
				// Weapon i is followed by its own delay from get_time_spawn(i), so the next wave
				// starts only after the last weapon's delay.
				for( int i=1, icount=curr_cw.m_weapons.Count; i < icount; i++ )
				{
					spawn_concrete_bullet(curr_cw.m_weapons[i]);
					// get the spawn time.
					yield return new WaitForSeconds( get_time_spawn(i, curr_cw) );
				}
			}
		}
    }
    /// <summary>
    /// Returns m_spawn_times[index] when that entry exists, else 3 s; e.g. with times {1, 2} and 4
    /// weapons the delays are 1, 2, 3, 3.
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
		// Each weapon gets its own random spawn point, so weapons of one wave can come from
		// different sides.
		int			spawn_index = UnityEngine.Random.Range(0, m_spawns.Count);
		Transform	spawn_trans = m_spawns[spawn_index];
		GameObject bullet = SimplePool.Spawn(perfub_bullet, spawn_trans.position, spawn_trans.rotation);
		// Parenting under the container is what lets clear_bullet_container find and remove these
		// bullets.
		bullet.transform.parent = m_bullet_container;
		set_direction(bullet, spawn_trans.gameObject);
    }
    private void spawn_money()
    {
        if(m_money_list.Count < 0)
            return;

        Transform   spawn_trans = m_spawns[UnityEngine.Random.Range(0, m_spawns.Count)];
        GameObject	roll_money_prefub = null;

        // Below level 4 only regular rolls drop.
        if(m_curr_level < 4)
        {
            roll_money_prefub = m_money_list[UnityEngine.Random.Range(0, m_money_list.Count)];
        }
        else
        {
            // Values 9..99 pass, so 91 in 100 drops are regular rolls. Of the other 9, the second
            // draw picks a roll from bad_rolls 89 times in 100 and a netsuke roll otherwise, about
            // 8% and 1% overall.
            if(UnityEngine.Random.Range(0,100) > 8)
            {
                roll_money_prefub = m_money_list[UnityEngine.Random.Range(0, m_money_list.Count)];
            }
            else
            {
                if(UnityEngine.Random.Range(0,100) > 10)
                {
                    roll_money_prefub = m_bad_roll_list[UnityEngine.Random.Range(0, m_bad_roll_list.Count)];
                }
                else
                {
                    roll_money_prefub = m_netsuke_roll_list[UnityEngine.Random.Range(0, m_netsuke_roll_list.Count)];
                }
            }
        }


		// Money rolls are not parented to m_bullet_container, so clear_bullet_container leaves
		// them in place.
		GameObject item = SimplePool.Spawn(roll_money_prefub, spawn_trans.position, spawn_trans.rotation);
		set_direction(item, spawn_trans.gameObject);
    }
	/// <summary>
	/// The direction comes from the Spawn component on the chosen point; if either component is
	/// missing, the object keeps its prefab direction.
	/// </summary>
	private void set_direction(GameObject bullet, GameObject spawn)
	{
		AbstractBulletScript bullet_script = bullet.GetComponent<AbstractBulletScript>();
		Spawn spawn_script = spawn.transform.GetComponent<Spawn>();
		if ( bullet_script != null && spawn_script != null)
		{
			bullet_script.Direction = spawn_script.Direction;
		}
	}
    /// <summary>
    /// Assumes children named spawn_1 to spawn_6 and draws lines pairing spawn_1 with 4, 2 with 5
    /// and 3 with 6.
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
