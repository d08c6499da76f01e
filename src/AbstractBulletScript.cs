using UnityEngine;

/// <summary>
/// Base of everything the samurai can kick: weapons, rolls, enemies and the crow.
/// </summary>
public abstract class AbstractBulletScript : MonoBehaviour {
	/// <summary>
	/// Set on the prefabs; rolls set MONEY themselves.
	/// </summary>
	public Constants.TypeBullet m_type_bullet;
	protected bool m_is_use;
	protected Constants.Direction m_curr_direction;

	public Constants.TypeBullet TypeBullet {
		get { return m_type_bullet; }
	}

	public bool IsUse {
		get { return m_is_use; }
	}

	/// <summary>
	/// The spawners set the flight direction here; the subclass turns itself in set_direction.
	/// </summary>
	public Constants.Direction Direction {
		get { return m_curr_direction; }
		set {
			m_curr_direction = value;
			set_direction(value);
		}
	}

	public Vector3 get_position() {
		return transform.position;
	}

	/// <summary>
	/// Destroyed by a kick.
	/// </summary>
	public abstract void destroy_bullet();

	/// <summary>
	/// Taken out of play without a kick: it hit the samurai or its time ran out.
	/// </summary>
	public abstract void destroy_bullet_2();

	protected abstract void set_direction(Constants.Direction v);
}
