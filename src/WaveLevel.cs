/*
 * Holds the alternative waves for one level; the spawners pick one of them at random for each
 * wave.
 */
using System.Collections.Generic;
using UnityEngine;


public class WaveLevel : MonoBehaviour 
{
    public List<ConcreteWave>   m_list_concrete_wave = new List<ConcreteWave>();
}
