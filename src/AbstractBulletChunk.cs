using UnityEngine;

/// <summary>
/// Base of the pieces a destroyed weapon or fruit breaks into; they fly off the way it came.
/// </summary>
public abstract class AbstractBulletChunk : MonoBehaviour {
	public abstract void set_direction(Constants.Direction d);
}
