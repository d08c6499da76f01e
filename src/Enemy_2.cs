/*
 * Drives a pooled enemy that appears at one of two fixed positions, lunges once and disappears,
 * unless it is hit first. Its state follows its Animator: FixedUpdate enters the attack state and
 * gives one impulse when the Hit animation state plays. Update despawns it on the end-of-hit or
 * end-of-death animation state, or when its lifetime runs out.
 */
using UnityEngine;
using System.Collections;

public class Enemy_2 : AbstractBulletScript {
	public enum StateEnemy {SHOW, ATTAСK, DEAD};
	private StateEnemy m_state_enemy;
	[SerializeField]
	private GameObject m_particle_blood;

	public float m_TimeLeft = 7f;
	/// <summary>
	/// Spawn points for each facing; set_direction moves the enemy to the left one when facing left
	/// and to the right one when facing right.
	/// </summary>
	public Vector3 m_position_left = new Vector3(2.13f,-0.6875973f,-1.500801f);
	public Vector3 m_position_right = new Vector3(-2.13f,-0.6875973f,-1.500801f);
	private Rigidbody2D m_rb2d;
	private BoxCollider2D m_boxcol2d;
	private float m_left_cooldown;
	
	private Animator m_animator;

	private Vector3 m_local_scale;
	
	private Vector3 m_vec_direction = new Vector3(-1,0,0);
	private bool m_impulse;
	public float m_impulse_attack_speed = 15f;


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
		m_state_enemy = StateEnemy.SHOW;
		m_animator.SetTrigger("Show");
	}

	void Update () {
		m_left_cooldown -= Time.deltaTime;

		// Checked in every state, so the end-of-hit animation despawns the enemy without the kill
		// broadcast.
		if(IsAnimationPlaying("EndHit")){
			Hide();
		}
		if(m_state_enemy == StateEnemy.DEAD && IsAnimationPlaying("EndDead")){
			Dead();
		}
		if(m_left_cooldown<=0){
			Hide();
		}
	}

	void FixedUpdate() {
		// m_impulse keeps the impulse to one per enable, because only OnEnable clears it.
		if(IsAnimationPlaying("Hit")){
			m_state_enemy = StateEnemy.ATTAСK;
			if(!m_impulse){
				m_rb2d.AddForce(m_vec_direction*m_impulse_attack_speed, ForceMode2D.Impulse);
				m_impulse = true;
				StartCoroutine(StopAttackMoved());
			}
		}
	}	
	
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
	
	public override void destroy_bullet ()
	{
		// Kills count only during SHOW; once the Hit animation has moved the enemy to the attack
		// state, hits are ignored.
		if(m_state_enemy == StateEnemy.SHOW){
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
		m_is_use = true;
		this.transform.parent = null;
		SimplePool.Despawn (this.gameObject);
	}
	/// <summary>
	/// Dead broadcasts BulletDestroy before despawning, whereas Hide sets m_is_use instead.
	/// </summary>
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
			transform.position = m_position_right;
		} else {
			transform.localScale = new Vector3 (m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3 (-1, 0, 0);
			transform.position = m_position_left;
		}
		transform.eulerAngles = new Vector3 (0f, 0f, 0f);
	}
}
