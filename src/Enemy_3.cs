/*
 * Drives a pooled enemy that runs, jumps and lunges according to its Animator states, with no
 * state field of its own. FixedUpdate sets a running velocity during Run. It adds one jump impulse
 * during Jump and one attack impulse during Hit, each guarded by a flag cleared on enable. Update
 * despawns it at the end-of-hit or end-of-death states, or when its lifetime expires.
 */
using UnityEngine;
using System.Collections;

public class Enemy_3 : AbstractBulletScript {
	[SerializeField]
	private GameObject m_particle_blood;
	
	public float m_speed = 9f;
	public float m_TimeLeft = 7f;

	private Rigidbody2D m_rb2d;
	private BoxCollider2D m_boxcol2d;
	private float m_left_cooldown;
	
	private Animator m_animator;
	
	private Vector3 m_local_scale;
	
	private Vector3 m_vec_direction = new Vector3(-1,0,0);
	/// <summary>
	/// Diagonal jump vector pointing up and forward; set_direction mirrors its x sign along with
	/// the run direction. Its length is about 1.41, so with the default speed of 15 the jump
	/// impulse is about 21.
	/// </summary>
	private Vector3 m_vec_jump = new Vector3(-1,1,0);
	
	private bool m_impulse;
	private bool m_impulse_jump;
	public float m_impulse_attack_speed = 30f; 
	public float m_impulse_jump_speed = 15f; 	

	void Awake () {
		m_rb2d = GetComponent<Rigidbody2D>();
		m_animator = transform.Find("Animator").GetComponent<Animator>();
		m_boxcol2d = GetComponent<BoxCollider2D>();
		
		m_local_scale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}
	
	void OnEnable(){
		// Both impulse flags are cleared here so each jump and each lunge fires once per spawn.
		m_impulse = false;
		m_is_use = false;
		m_left_cooldown = m_TimeLeft;
		m_animator.SetTrigger("Run");
		m_impulse_jump = false;
	}
	
	void Update () {
		m_left_cooldown -= Time.deltaTime;
		
		if(IsAnimationPlaying("EndHit")){
			Hide();
		}
		if(IsAnimationPlaying("EndDead")){
			Dead();
		}
		if(m_left_cooldown<=0){
			Hide();
		}
	}
	
	void FixedUpdate() {
		if(IsAnimationPlaying("Run")){
			m_rb2d.velocity = m_vec_direction * m_speed;
		}
		if(IsAnimationPlaying("Jump") && !m_impulse_jump){
			m_impulse_jump = true;
			m_rb2d.AddForce(m_vec_jump*m_impulse_jump_speed, ForceMode2D.Impulse);
			// Adds a small forward push as ordinary force for this one physics step on top of the
			// jump impulse.
			m_rb2d.AddForce(m_vec_direction*m_speed, ForceMode2D.Force);
		}	

		if(IsAnimationPlaying("Hit") && !m_impulse){
			m_rb2d.AddForce(m_vec_direction*m_impulse_attack_speed, ForceMode2D.Impulse);
			m_impulse = true;
			StartCoroutine(StopAttackMoved());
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
		// Hits count only while running or jumping. The kill just triggers the Dead animation, and
		// the despawn with its broadcast waits for the end-of-death state in Update.
		if(IsAnimationPlaying("Run") || IsAnimationPlaying("Jump")){
			if (m_particle_blood != null) {
				SimplePool.Spawn (m_particle_blood, transform.position, transform.rotation);
			}
			m_animator.SetTrigger("Dead");
			// Set at the kill, so m_is_use is true on both the kill path and the Hide path.
			m_is_use = true;

		}
	}
	

	public override void destroy_bullet_2(){
	}
	
	private void Hide(){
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
			m_vec_jump = new Vector3 (1, 1, 0);
		} else {
			transform.localScale = new Vector3 (m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3 (-1, 0, 0);
			m_vec_jump = new Vector3 (-1, 1, 0);
		}
		transform.eulerAngles = new Vector3 (0f, 0f, 0f);
		transform.position = new Vector3 (transform.position.x, -0.62f, transform.position.z);
	}
}
