/*
 * Marks a spawn point and exposes its serialized direction, which the spawners copy onto each
 * bullet placed here.
 */
using UnityEngine;

public class Spawn : MonoBehaviour 
{
	[SerializeField]
    private     Constants.Direction 	m_curr_direction = Constants.Direction.RIGHT;

	public  Constants.Direction Direction {
		get {
			return m_curr_direction;
		}
	}

}
