/*
 * Spawns a scripted run of bullets as children of this object when the bool event named in
 * m_event_type_spawner arrives. A true value restarts SpawnBullet. SpawnBullet waits 2 s, creates
 * one bullet from the first prefab and waits until this object has no children. It then spawns
 * m_count pooled bullets, each from a random prefab, m_time_spawn seconds apart, and broadcasts
 * "AllBulletDestroy" once they are all gone. A false value, or a true "is_death_player", stops the
 * coroutine and removes every child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneSpawnBullet : MonoBehaviour 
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
		// The listener is added under whatever m_event_type_spawner holds at enable time, and
		// OnDisable removes it by reading the same field again, so both calls must see the same
		// value.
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
			// Stopping first means a repeated start begins the sequence again instead of running
			// two sequences side by side.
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
        // Children are copied to a list first, so the loop over the transform is not disturbed if
        // destroying or despawning a child changes this transform's children.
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
        yield return new WaitForSeconds(2);
		
		// hoe first
		GameObject	hoe_bullet = Instantiate ( m_bullet_list[0], transform.position, transform.rotation );
		// Parenting the bullet here is what lets the wait loop below use childCount to tell when
		// it is gone.
		hoe_bullet.transform.parent = transform;
		set_direction(hoe_bullet);
		// Wait for it to destroy itself 
		while(true)
		{
			// Polls once a second; the loop only ends when no child at all is left under this
			// transform, not just the first bullet.
			if(transform.childCount <= 0)
			{
				break;
			}
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(1);

		// m_count is copied so each start of the coroutine spawns the full number again.
		int count = m_count;
		while(true)
		{
			if(count <= 0)
			{
                // After the last spawn, waits in 1 s steps for all children to leave. With m_count
                // 7 and m_time_spawn 3, spawns happen at 0, 3, … 18 s, the first check comes at 21
                // s, and the broadcast follows once the last bullet is gone.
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
            
            // The int overload excludes the upper bound, so every index from 0 to Count-1 can be
            // drawn, including index 0 again.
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
		if ( bullet_script != null )
		{
			bullet_script.Direction = m_direction;
		}
	}
	void OnDrawGizmos() 
	{
		Gizmos.color = Color.green;
		// Draws a 20-unit editor line from this object along the direction that set_direction
		// gives the bullets.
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
