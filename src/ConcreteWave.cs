using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each wave contains a list of gameobjects (bullets), and a list of spawn delays in seconds.
///
/// Note, weapons without a matching entry in m_spawn_times are followed by a default delay of 3 seconds.
/// </summary>
public class ConcreteWave : MonoBehaviour
{
    /// <summary>
    /// Weapons spawn in list order, one per step, each at a random spawn point.
    /// </summary>
    public List<GameObject>	m_weapons = new List<GameObject>();
    /// <summary>
    /// Spawners read entry i after weapon i; a wave of one weapon waits a fixed 3 s instead.
    /// </summary>
    public List<float>		m_spawn_times = new List<float>();
}
