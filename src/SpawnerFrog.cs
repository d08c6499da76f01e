/*
 * Keeps frogs coming during a game. StartNewGame restarts a loop that, every 3 to 15 seconds,
 * places a pooled frog at a random spawner under the frogs container while that container holds
 * fewer frogs than the bought count. Unlike the crow spawner, spawning does not lower the count,
 * so it caps live frogs rather than total frogs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerFrog : MonoBehaviour
{
    public Frog m_frog;
    private Transform m_container_frogs;
    /// <summary>
    /// Cap on frogs alive at once, replaced by each buy_frog_netskue message.
    /// </summary>
    private int m_netskue_frog;

    private List<Transform> m_spawns = new List<Transform>();

    void Awake()
    {
        {
            Transform spawners = transform.Find("spawners");
            for (int i = 0, n = spawners.childCount; i < n; i++)
            {
                m_spawns.Add(spawners.GetChild(i));
            }
        }
        m_container_frogs = transform.Find("frogs");
    }

    /// <summary>
    /// No loop runs before the first StartNewGame message.
    /// </summary>
    void Start () {
    }

    void OnEnable()
    {
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger<int>.AddListener("buy_frog_netskue", BuyFrogNetskue);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger<int>.RemoveListener("buy_frog_netskue", BuyFrogNetskue);
    }

    private void StartNewGame()
    {
        // Each new game replaces the spawn loop of the game before.
        StopAllCoroutines();
        StartCoroutine(SpawnFrogCoroutine());
    }

    private void BuyFrogNetskue(int count)
    {
        m_netskue_frog = count;
    }

    private IEnumerator SpawnFrogCoroutine()
    {
        float time_spawn = Random.Range(3f, 15f);
        yield return new WaitForSeconds(time_spawn);

        // Frogs detach and despawn themselves on StartNewGame, so the container empties for each
        // new game.
        if ((m_container_frogs.childCount) < m_netskue_frog)
        {
            // Выбираем спавн
            int n_spawn = Random.Range(0, m_spawns.Count);

            Transform spawner = m_spawns[n_spawn];

            GameObject f = SimplePool.Spawn(m_frog.gameObject, spawner.position, m_frog.transform.rotation);
            f.transform.parent = m_container_frogs;
        }

        StartCoroutine(SpawnFrogCoroutine());
    }
}
