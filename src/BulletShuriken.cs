/*
 * Moves a pooled shuriken horizontally at constant speed while it spins. Each physics step
 * overwrites the velocity with m_vec_direction * m_speed and the angular velocity with the spin
 * sign chosen in set_direction, so outside forces last at most one step. When the frame-time
 * countdown from m_TimeLeft expires, it starts the fade in destroy_bullet_2 rather than the chunk
 * burst. destroy_bullet is the path that broadcasts BulletDestroy, despawns the shuriken and
 * spawns the chunk and particles.
 */
using UnityEngine;
using System.Collections;

public class BulletShuriken : AbstractBulletScript
{
	public float m_speed = 1.0f;
	public float m_speed_rot = 1.0f;
	public float m_TimeLeft = 5.0f;


	Rigidbody2D m_rb2d;
	float m_left_cooldown;
	public GameObject m_chunk;
	float m_curr_rot;
	Vector3 m_vec_direction = new Vector3(1.0f, 0.0f, 0.0f);

	SpriteRenderer m_sprite_render;
	
	Vector3 m_local_scale;

	public ParticleSystem m_particle_system;
	// Use this for initialization
	void Awake () {
		m_local_scale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z);

		m_sprite_render = GetComponent<SpriteRenderer>();
		m_rb2d = GetComponent<Rigidbody2D>();

		m_curr_rot = m_speed_rot;
	}

	void Start () {

	}

	void OnEnable()
	{
		m_left_cooldown = m_TimeLeft;
		
		m_is_use = false;
	}

	
	// Update is called once per frame
	void Update () {

		m_left_cooldown -= Time.deltaTime;

		Color c1 = m_sprite_render.color;
		// Holds alpha at 1 until m_is_use is set, so only the fade started by destroy_bullet_2 can
		// lower it.
		if(!m_is_use) c1.a = 1.0f;
		m_sprite_render.color = c1;

	}

	// All physics code goes here
	void FixedUpdate()
	{

		m_rb2d.velocity = m_vec_direction * m_speed;
		m_rb2d.angularVelocity = m_curr_rot;


		// The m_is_use check starts the fade only once; after that the countdown keeps falling but
		// is ignored.
		if(m_left_cooldown <= 0.0f && !m_is_use)
		{
			destroy_bullet_2();
		}
		
	}
	
	public override void destroy_bullet()
	{
		transform.parent = null;
		
		Messenger.Broadcast("BulletDestroy");

		SimplePool.Despawn(this.gameObject);
		
		if(m_chunk)
		{
			GameObject chunk = SimplePool.Spawn(m_chunk, transform.position, transform.rotation);
			
			AbstractBulletChunk chunk_script = chunk.GetComponent<AbstractBulletChunk>();
			
			chunk_script.set_direction(m_curr_direction);
			
		}
		
		if (m_particle_system)
		{
			SimplePool.Spawn(m_particle_system.gameObject, transform.position, m_particle_system.gameObject.transform.rotation);
		}
		
	}

	protected override void set_direction(Constants.Direction v)
	{
		if(v == Constants.Direction.RIGHT)
		{
			
			transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3(1.0f, 0.0f, 0.0f);
			m_curr_rot =  -m_speed_rot;
		}
		else
		{
			transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3(-1.0f, 0.0f, 0.0f);
			m_curr_rot =  m_speed_rot;
		}


	}

	public override void destroy_bullet_2()
	{
		m_is_use = true;
		
		transform.parent = null;
		
		StartCoroutine(HideBullet());
		
	}
	
	IEnumerator HideBullet()
	{
		float t = 0.0f;
		Color c = m_sprite_render.color;
		c.a = 1.0f;
		m_sprite_render.color = c;
		while(true)
		{
			// t grows 0.06 per 0.06 s wait, so alpha goes 1, 0.94 … 0.04, and after 17 steps t is
			// 1.02, when alpha is forced to 0 and the object despawns.
			c.a = 1.0f - (t / 1.0f);
			m_sprite_render.color = c;
			if(t >= 1.0f)
			{
				c.a = 0.0f;
				m_sprite_render.color = c;
				SimplePool.Despawn(this.gameObject);
				yield break;
			}
			t += 0.06f;
			yield return new WaitForSeconds(0.06f);
		}    
		
	}
}
