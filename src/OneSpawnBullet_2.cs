/*
 * Spawns m_count pooled bullets as children of this object when the bool event named in
 * m_event_type_spawner arrives with true. Each bullet is a random prefab from m_bullet_list and
 * receives m_direction. Unlike OneSpawnBullet there is no start delay and no lone first bullet:
 * spawns begin at once, m_time_spawn seconds apart. When the count is used up, the coroutine polls
 * every second until this object has no children, then broadcasts "AllBulletDestroy". A false
 * value, or a true "is_death_player", stops spawning and clears every child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneSpawnBullet_2 : MonoBehaviour 
{
    public List<GameObject>	m_bullet_list;
	public Constants.Direction m_direction = Constants.Direction.LEFT;
	public int m_count = 7;
	public float m_time_spawn = 3; // seconds.
	/// <summary>
	/// event to listen to start spawning bullets (ie "SecondSpanw").
	/// </summary>
	public string m_event_type_spawner = "StartOneSpanw";
	
    private void Awake()
    {
    }
    void OnEnable()
    {
		Messenger<bool>.AddListener("is_death_player", is_death_player);
        Messenger.AddListener("StartNewGame", StartNewGame);
		Messenger<bool>.AddListener( m_event_type_spawner, StartOneSpawn );
    }
    void OnDisable()
    {
		Messenger<bool>.RemoveListener("is_death_player", is_death_player);
        Messenger.RemoveListener("StartNewGame", StartNewGame);
		Messenger<bool>.RemoveListener( m_event_type_spawner, StartOneSpawn );
    }	
    private void is_death_player(bool value)
    {
        if(value)
        {
            StopAllCoroutines();
			clear_bullet();
        }
    }
    private void StartNewGame()
    {
    }
	void StartOneSpawn( bool is_start ) 
	{
		if ( is_start ) 
		{
			// Stopping first means a second true value restarts the count from m_count instead of
			// starting a parallel run.
			StopAllCoroutines();
			StartCoroutine("SpawnBullet");
		}
		else 
		{
			StopAllCoroutines();
			clear_bullet();
		}
	}
    private void clear_bullet()
    {
        // Children are gathered before removal, so the transform is not enumerated while
        // destroy_bullet or Despawn changes its children.
        List<GameObject>	list = new List<GameObject>();
        foreach(Transform child in this.transform)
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
    
    private IEnumerator SpawnBullet()
    {
		// Local copy, so m_count itself is never changed and every restart spawns the full amount.
		int count = m_count;
		while(true)
		{
			if(count <= 0)
			{
                // The end is reached only when this transform has no children, including any
                // children that this coroutine did not spawn.
                if(transform.childCount > 0)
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
            
            // The int overload of Random.Range excludes the upper bound, so with 3 prefabs the
            // index is 0, 1 or 2.
            int     curr_bullet = UnityEngine.Random.Range(0, m_bullet_list.Count);
			GameObject	bullet = SimplePool.Spawn(m_bullet_list[curr_bullet], transform.position, transform.rotation);
			bullet.transform.parent = transform;
			set_direction(bullet);
			count--;
			yield return new WaitForSeconds(m_time_spawn);
		}
    }

	private void set_direction(GameObject bullet)
	{
		AbstractBulletScript bullet_script = bullet.GetComponent<AbstractBulletScript>();
		// Bullets without AbstractBulletScript keep whatever direction their prefab had.
		if ( bullet_script != null )
		{
			bullet_script.Direction = m_direction;
		}
	}
	void OnDrawGizmos() 
	{
		Gizmos.color = Color.green;
		// Any direction other than LEFT draws the line toward +x.
		if ( m_direction == Constants.Direction.LEFT ) 
		{
			Gizmos.DrawLine(transform.position, new Vector3(-20 + transform.position.x,transform.position.y));
		}
		else 
		{
			Gizmos.DrawLine(transform.position, new Vector3(20 + transform.position.x,transform.position.y));
		}

	}
}
