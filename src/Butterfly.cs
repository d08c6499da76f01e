/*
 * Steers a physics body toward random points within m_radius_fly of where it stood at Awake,
 * pausing now and then. FixedUpdate pushes it toward the current target with a force and flips the
 * sprite to face the motion. On arrival it picks a new target, and a coroutine ends each pause
 * after one to seven seconds.
 */
using UnityEngine;
using System.Collections;

public class Butterfly : MonoBehaviour {
	private enum State { MOVE, HANG };
	private State m_state_butterfly = State.MOVE;
	
	private Vector3 m_start_position;
	private Vector3 m_move_position;
	private Vector3 m_direction;
	protected Rigidbody2D m_rb2d;

	public float m_speed = 0.5f;
	public float m_distance_stop = 0.25f;
	public float m_radius_fly = 1.5f;
	
	private Vector3 m_local_scale;
	
	void Awake () {
		m_start_position = transform.position;
		m_rb2d = GetComponent<Rigidbody2D>();
		
		m_local_scale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}
	
	void Start () {
		Vector2 t_rand_pos = Random.insideUnitCircle * m_radius_fly;
		m_move_position = m_start_position + new Vector3(t_rand_pos.x,t_rand_pos.y);
		m_direction = (m_move_position - m_start_position).normalized;
	}
	
	public void FixedUpdate(){
		m_direction = (m_move_position - transform.position).normalized;
		if(m_direction.x >0){
			transform.localScale = new Vector3(m_local_scale.x,m_local_scale.y,m_local_scale.z);
		} else {
			transform.localScale = new Vector3(-m_local_scale.x,m_local_scale.y,m_local_scale.z);
		}
		if(m_state_butterfly == State.MOVE){
			m_rb2d.AddForce(m_direction * m_speed);
		}
		
		if(Vector2.Distance(transform.position,m_move_position) < m_distance_stop){
			// About four arrivals in five go straight on; otherwise the body hangs and gets no
			// force until to_move resets the state.
			if(Random.value<0.8){
				m_state_butterfly = State.MOVE;
			} else {
				m_state_butterfly = State.HANG;
				StartCoroutine(to_move());
			}
			// Targets are drawn around the start point, not the current position, so every target
			// lies within m_radius_fly of home.
			Vector2 t_rand_pos = Random.insideUnitCircle * m_radius_fly;
			m_move_position = m_start_position + new Vector3(t_rand_pos.x,t_rand_pos.y);
			m_direction = (m_move_position - m_start_position).normalized;
		}
	}
	
	private IEnumerator to_move(){
		yield return new WaitForSeconds(Random.Range(1f,7f));
		m_state_butterfly = State.MOVE;
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(this.transform.position ,m_move_position);	
	}
}
