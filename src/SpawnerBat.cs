/*
 * Spawns pooled bats from its child spawn points for as long as it runs. Every 8 to 20 seconds it
 * places one bat, or sometimes a second one a second later, at a random height around a random
 * spawn point, with the facing taken from that point's scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerBat : MonoBehaviour
{
    public BatFly m_bat;

    public Vector2 m_size_spawn = new Vector2(0.2f, 2);
    
    /// <summary>
    /// Every child is a spawn point, gathered in Awake.
    /// </summary>
    private List<Transform> m_spawns = new List<Transform>();

    void Awake()
    {

        for (int i = 0, n = transform.childCount; i < n; i++)
        {
            m_spawns.Add(transform.GetChild(i));
        }
    }

    void Start () {
        StartCoroutine(SpawnBat());
    }

    private IEnumerator SpawnBat()
    {
        float time_spawn = Random.Range(8f, 20f);
        yield return new WaitForSeconds(time_spawn);

        // The int range 1..99: values below 90 (89 of 99) give one bat, and the other 10 give two.
        int count_bat = Random.Range(1, 100); 

        if (count_bat < 90)
        {
            count_bat = 1;
        }
        else
        {
            count_bat = 2;
        }

        if (count_bat == 1)
        {
            spawn_one_bat();
        }
        else
        {
            spawn_one_bat();
            StartCoroutine(SpawnOneSecondBat());
        }
        StartCoroutine(SpawnBat());
    }

    private IEnumerator SpawnOneSecondBat()
    {
        yield return new WaitForSeconds(1f);
        spawn_one_bat();
    }

    private void spawn_one_bat()
    {
        // Spawn points are picked uniformly; the int upper bound excludes Count.
        Transform spawn = m_spawns[Random.Range(0, m_spawns.Count)];

        Vector3 pos = spawn.position;
        // Up to half of m_size_spawn.y above or below the spawn point; x is unchanged.
        pos.y += Random.Range(-m_size_spawn.y / 2, m_size_spawn.y / 2);

        GameObject b = SimplePool.Spawn(m_bat.gameObject, spawn.position, m_bat.transform.rotation);
        b.transform.position = pos;

        Constants.Direction dir = Constants.Direction.LEFT;
        // A spawn point with a mirrored x scale sends the bat right; any other sends it left.
        if (spawn.transform.localScale.x < 0)
        {
            dir = Constants.Direction.RIGHT;
        }
        b.GetComponent<BatFly>().set_direction(dir);
    }

    void OnDrawGizmos()
    {
        // The gizmos need children named spawn_1 and spawn_2.
        Transform spawn_1 = transform.Find("spawn_1");
        Transform spawn_2 = transform.Find("spawn_2");

        // Область :
        Color col = Color.red;
        col.a = 0.65f;
        Gizmos.color = col;
        Gizmos.DrawCube(spawn_1.position, new Vector3(m_size_spawn.x, m_size_spawn.y));
        Gizmos.DrawCube(spawn_2.position, new Vector3(m_size_spawn.x, m_size_spawn.y));
    }
}
