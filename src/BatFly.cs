/*
 * Moves a pooled bat sideways at a constant speed and returns it to the pool once its lifetime
 * runs out. The lifetime restarts on each enable and counts down in Update, while FixedUpdate sets
 * the velocity and despawns the bat at zero.
 */
using UnityEngine;

public class BatFly : MonoBehaviour {
	public float m_speed = 1f;
	private Rigidbody2D m_rb2d;
	public float m_TimeLeft = 15f;
	private float m_left_cooldown;
	
	private Constants.Direction m_direction = Constants.Direction.LEFT;
	private Vector3 m_vec_direction = new Vector3(-1,0,0);
	private Vector3 m_local_scale;
	
	void Awake () {
		m_rb2d = GetComponent<Rigidbody2D>();

		m_local_scale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}
	
	void OnEnable(){
		m_left_cooldown = m_TimeLeft;
	}

	void Update () {
		m_left_cooldown -= Time.deltaTime;
	}
	void FixedUpdate() {
		m_rb2d.velocity = m_vec_direction * m_speed;
		if(m_left_cooldown <= 0){
			SimplePool.Despawn (this.gameObject);
		}

	}
	
	public void set_direction(Constants.Direction v){
		if (v == Constants.Direction.RIGHT) {
			m_vec_direction = new Vector3(1,0,0);
			// Mirrors against the scale saved in Awake, so repeated calls never compound the flip;
			// facing right negates x.
			transform.localScale = new Vector3(-m_local_scale.x,m_local_scale.y,m_local_scale.z);
		} else {
			m_vec_direction = new Vector3(-1,0,0);
			transform.localScale = new Vector3(m_local_scale.x,m_local_scale.y,m_local_scale.z);
		}
	}
}
