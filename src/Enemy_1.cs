/*
 * Drives a pooled ground enemy through run, attack and death states. Each enable resets it to
 * running, and Update counts down its lifetime while probing a box around it for the player.
 * Finding the player starts an attack, where FixedUpdate gives one lunge impulse that a coroutine
 * stops. A hit while running plays the death animation. It despawns on the end-of-hit or
 * end-of-death animation state, or on timeout.
 */
using UnityEngine;
using System.Collections;

public class Enemy_1 : AbstractBulletScript {
	public enum StateEnemy {RUN, ATTAСK, DEAD};
	private StateEnemy m_state_enemy;
	[SerializeField]
	private GameObject m_particle_blood;
	
	public float m_speed = 5f;
	public float m_TimeLeft = 5f;

	private Rigidbody2D m_rb2d;
	private BoxCollider2D m_boxcol2d;
	private Vector2 m_size_check_player_kick = new Vector2(3f,2f);
	private float m_left_cooldown;
	
	private Animator m_animator;

	private Vector3 m_local_scale;
	
	private Vector3 m_vec_direction = new Vector3(-1,0,0);
	private bool m_impulse;
	public float m_impulse_attack_speed = 5f; 


	void Awake () {
		m_rb2d = GetComponent<Rigidbody2D>();
		m_animator = transform.Find("Animator").GetComponent<Animator>();
		m_boxcol2d = GetComponent<BoxCollider2D>();

		m_local_scale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}

	void OnEnable(){
		m_boxcol2d.enabled = true;
		m_impulse = false;
		m_is_use = false;
		m_left_cooldown = m_TimeLeft;
		m_state_enemy = StateEnemy.RUN;
		m_animator.SetTrigger("Run");
	}

	void Update () {
		m_left_cooldown -= Time.deltaTime;
		
		switch(m_state_enemy){
		case StateEnemy.RUN:
			check_player();
		break;
		case StateEnemy.ATTAСK:
			if(IsAnimationPlaying("EndHit")){
				Hide();
			}
			break;
		case StateEnemy.DEAD:
			if(IsAnimationPlaying("EndDead")){
				Dead();
			}
			break;
		}

		if(m_left_cooldown<=0){
			Hide();
		}
	}
	
	void FixedUpdate() {
		if(m_state_enemy == StateEnemy.RUN){
			m_rb2d.velocity = m_vec_direction * m_speed;
		}
		// m_impulse limits the lunge to a single impulse per attack; check_player clears it as the
		// attack begins.
		if(m_state_enemy == StateEnemy.ATTAСK && ! m_impulse){
			m_rb2d.AddForce(m_vec_direction*m_impulse_attack_speed, ForceMode2D.Impulse);
			m_impulse = true;
			StartCoroutine(StopAttackMoved());
		}
	}

	/// <summary>
	/// Waits roughly 0.3 seconds of frame time, then zeroes velocity to end the lunge; FixedUpdate
	/// stops setting velocity once the enemy leaves the run state.
	/// </summary>
	private IEnumerator StopAttackMoved(){
		float ElapsedTime = 0.0f;
		float TotalTime = 0.3f;
		while (ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			yield return null;
		}
		m_rb2d.velocity = new Vector2(0,0);
	}

	public bool IsAnimationPlaying (string animationName) {
		if (m_animator.GetCurrentAnimatorStateInfo (0).IsName (animationName))
			return true;
		else
			return false;
	}
	void check_player(){
		int _layerMask = 0;
		// Builds a mask with only the Player layer's bit set, so the box test ignores every other
		// layer.
		_layerMask |= 1 << LayerMask.NameToLayer("Player");

		Vector2 t_size = m_size_check_player_kick;
		bool t_is_kick = Physics2D.OverlapBox(transform.position,t_size,0f,_layerMask);
		if(t_is_kick){
			m_state_enemy = StateEnemy.ATTAСK;
			m_animator.SetTrigger("Hit");
			m_impulse = false;
		}
	}
	
	public override void destroy_bullet ()
	{
		// Only a running enemy can be killed; hits during attack or death are ignored, and turning
		// off the collider stops further hits.
		if(m_state_enemy == StateEnemy.RUN){
			m_state_enemy = StateEnemy.DEAD;
			if (m_particle_blood != null) {
				SimplePool.Spawn (m_particle_blood, transform.position, transform.rotation);
			}
			m_animator.SetTrigger("Dead");
			m_rb2d.velocity = new Vector2(0,0);
			m_boxcol2d.enabled = false;
		}
	}

	public override void destroy_bullet_2(){
	}

	private void Hide(){
		// Unlike Dead, Hide sets m_is_use and sends no BulletDestroy broadcast; both detach from
		// any parent before despawning.
		m_is_use = true;
		this.transform.parent = null;
		SimplePool.Despawn (this.gameObject);
	}
	private void Dead(){
		this.transform.parent = null;
		Messenger.Broadcast("BulletDestroy");
		SimplePool.Despawn (this.gameObject);
	}

	protected override void set_direction (Constants.Direction v)
	{
		if (v == Constants.Direction.RIGHT) {
			transform.localScale = new Vector3 (-m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3 (1, 0, 0);
		} else {
			transform.localScale = new Vector3 (m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3 (-1, 0, 0);
		}
		transform.eulerAngles = new Vector3 (0f, 0f, 0f);
		// Resets rotation and puts the enemy at a fixed height of -0.62, whatever its spawn point.
		transform.position = new Vector3 (transform.position.x, -0.62f, transform.position.z);
	}

	private void OnDrawGizmos()
	{
		Color t_color = Color.grey;
		t_color.a = 0.5f;
		Gizmos.color = t_color ;
		Gizmos.DrawCube(transform.position,m_size_check_player_kick);
	}
	
}
