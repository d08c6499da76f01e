/*
 * Marks one kick zone with a direction and a box size. Any bullet entering its trigger is
 * destroyed, and a mask or fruit bullet adds one to the score.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour {

	/// <summary>
	/// Player casts these values straight into the Animator "kick" integer: 1 to 3 are left kicks
	/// and 4 to 6 are right kicks.
	/// </summary>
	public enum TYPE {
		NONE,
		LEFT_UP,
		LEFT,
		LEFT_DOWN,
		RIGHT_UP,
		RIGTH,
		RIGHT_DOWN
	}

	public TYPE m_type = TYPE.NONE;
	public Vector3 m_size =  new Vector3(0.18f, 0.18f);

	void OnTriggerEnter2D(Collider2D other) {
		AbstractBulletScript bullet = other.gameObject.GetComponent<AbstractBulletScript>();
		if(bullet) {
			bullet.destroy_bullet();
			if(bullet.TypeBullet == Constants.TypeBullet.MASK || bullet.TypeBullet == Constants.TypeBullet.FRUIT) {
				Messenger<int>.Broadcast("SCORE", 1);
			}
		}
	}

	void OnDrawGizmos() {
		Color c = Color.red;
		c.a = 0.65f;
		Gizmos.color = c;
		Gizmos.DrawCube(transform.position, new Vector3(m_size.x, m_size.y) );
 	}
}
