/*
 * Sends pooled crows after money rolls while bought crows remain. Every 2.5 to 6 seconds it checks
 * its sensor boxes in order, and the first one holding a Money-layer object spawns a crow at the
 * spawner with the same index, aimed at that roll. Spawned crows are parented under the Crows
 * container, whose child count limits how many fly at once, and crows detach themselves when they
 * despawn. Each spawn uses up one bought crow and broadcasts NetskueCrowLose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerCrow_2 : MonoBehaviour
{
    public Crow_2 m_crow;

    private Transform m_container_crow;
    /// <summary>
    /// Bought crows still to send; set by buy_crow_netskue and lowered by each spawn.
    /// </summary>
    private int m_netskue_crow;

    public Vector2 m_size_spawn = new Vector2(0.2f, 2);
    public Vector2 m_size_sensor = new Vector2(5, 1);

    private List<Transform> m_spawns = new List<Transform>();
    /// <summary>
    /// Paired by index with m_spawns: sensor i launches from spawner i, so the spawner list needs
    /// at least as many entries.
    /// </summary>
    private List<Transform> m_sensors = new List<Transform>();
    
    void Awake()
    {
        Transform spawners = transform.Find("spawners");
        for (int i = 0, n = spawners.childCount; i < n; i++)
        {
            m_spawns.Add(spawners.GetChild(i));
        }

        Transform sensors = transform.Find("sensors_rolls");
        for (int i = 0, n = sensors.childCount; i < n; i++)
        {
            m_sensors.Add(sensors.GetChild(i));
        }
        m_container_crow = transform.Find("Crows");
    }

    void Start () {
        StartCoroutine(SpawnCrowCoroutine());
    }

    void OnEnable()
    {
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger<int> .AddListener("buy_crow_netskue", BuyCrowNetskue);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger<int>.RemoveListener("buy_crow_netskue", BuyCrowNetskue);
    }

    private void StartNewGame()
    {
    }

    private void BuyCrowNetskue(int count)
    {
        // Replaces the count rather than adding to it.
        m_netskue_crow = count;
    }

    private IEnumerator SpawnCrowCoroutine()
    {
        float time_spawn = Random.Range(2.5f, 6);
        yield return new WaitForSeconds(time_spawn);

        // With 2 bought and none flying, the first spawn leaves 1 bought and 1 flying, so 1 < 1
        // blocks a second crow until the first detaches; the bought crows go out one after
        // another.
        if (( m_container_crow.childCount) < m_netskue_crow)
        {
            int layerMask = 0;
            layerMask |= 1 << LayerMask.NameToLayer("Money");

            for (int i = 0; i < m_sensors.Count; i++)
            {
                Transform sensor = m_sensors[i];

                Collider2D roll = Physics2D.OverlapBox(sensor.position,
                                        m_size_sensor,
                                        0,
                                        layerMask);
                if (roll != null)
                {
                    Transform spawner = m_spawns[i];
                    SpawnCrow(spawner, roll.gameObject.transform);
                    // At most one crow per tick, taken from the first sensor in list order.
                    break;
                }
            }
        }

        // Each run starts the next, which keeps the loop going.
        StartCoroutine(SpawnCrowCoroutine());
    }

    private void SpawnCrow(Transform spawner, Transform roll)
    {
        m_netskue_crow--;
        Messenger.Broadcast("NetskueCrowLose");

        Vector3 pos = spawner.position;
        // Random height up to half of m_size_spawn.y on either side of the spawner.
        pos.y += Random.Range(-m_size_spawn.y / 2, m_size_spawn.y / 2);
        

        GameObject b = SimplePool.Spawn(m_crow.gameObject, spawner.position, m_crow.transform.rotation);
        b.transform.position = pos;
        // This parenting is what the child-count check counts.
        b.transform.parent = m_container_crow;

        // The crow keeps the spawner to compute its fly-away points.
        b.GetComponent<Crow_2>().to_move_roll (spawner, roll);
    }

    void OnDrawGizmos()
    {
        // Спауны :
        Transform spawn_1 = transform.Find("spawners/spawn_1");
        Transform spawn_2 = transform.Find("spawners/spawn_2");

        Color col = Color.green;
        col.a = 0.65f;
        Gizmos.color = col;
        Gizmos.DrawCube(spawn_1.position, new Vector3(m_size_spawn.x, m_size_spawn.y));
        Gizmos.DrawCube(spawn_2.position, new Vector3(m_size_spawn.x, m_size_spawn.y));

        // Сенсоры :
        Transform sensor_1 = transform.Find("sensors_rolls/sensor_1");
        Transform sensor_2 = transform.Find("sensors_rolls/sensor_2");

        Gizmos.DrawCube(sensor_1.position, new Vector3(m_size_sensor.x, m_size_sensor.y));
        Gizmos.DrawCube(sensor_2.position, new Vector3(m_size_sensor.x, m_size_sensor.y));
    }
}
