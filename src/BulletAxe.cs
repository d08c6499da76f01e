/*
 * Drives a pooled axe projectile that is launched once and spins until its timer runs out.
 * set_direction picks a launch vector (±1, m_angle_shot) and a spin sign. The first physics step
 * after enabling applies one impulse along that vector, and every later step re-imposes the spin.
 * When the frame-time countdown from m_TimeLeft runs out, destroy_bullet despawns the axe and
 * spawns the optional chunk, told the same direction, and the particle effect. OnEnable resets the
 * countdown, impulse flag, alpha and m_is_use so a reused pool instance starts clean.
 */
using UnityEngine;
using System.Collections;

public class BulletAxe : AbstractBulletScript
{
	public float m_speed = 1.0f;
	public float m_speed_rot = 1.0f;
	public float m_TimeLeft = 5.0f;
	public float m_angle_shot = 1.0f;


	Rigidbody2D m_rb2d;
	float m_left_cooldown;
	public GameObject m_chunk;
	float m_curr_rot;
	bool m_impulse = false;
	Vector3 m_vec_direction = new Vector3(1.0f, 1.0f, 0.0f);

	Vector3 m_local_scale;

	SpriteRenderer m_sprite_render;

	public ParticleSystem m_particle_system;

	public void setCoolDown(float v)
	{
		m_left_cooldown = v;
	}

	public bool Impulse 
	{
		get { return m_impulse; }
		set { m_impulse = value; }
	}

	void Awake()
	{
		m_sprite_render = GetComponent<SpriteRenderer>();
		m_rb2d = GetComponent<Rigidbody2D>();

		// Default spin until set_direction runs; positive angular velocity turns counterclockwise.
		m_curr_rot = m_speed_rot;

		// Prefab scale is cached so set_direction always mirrors from the original x, and repeated
		// RIGHT calls never flip it back.
		m_local_scale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	void Start () {
	}

	void OnEnable()
	{
		m_left_cooldown = m_TimeLeft;
		m_impulse = false;
		
		Color c1 = m_sprite_render.color;
		c1.a = 1.0f;
		m_sprite_render.color = c1;
		m_is_use = false;

	}

	
	// Update is called once per frame
	void Update()
	{
		m_left_cooldown -= Time.deltaTime;
		
	}

	// All physics code goes here
	void FixedUpdate()
	{

		if(m_impulse == false)
		{
			m_rb2d.AddForce(m_vec_direction * m_speed, ForceMode2D.Impulse);
			m_impulse = true;
		}

		// Reassigned every physics step, so a collision or torque changes the spin rate for at
		// most one step.
		m_rb2d.angularVelocity = m_curr_rot;


		if(m_left_cooldown <= 0.0f)
		{
			destroy_bullet();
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
			m_vec_direction = new Vector3(1.0f, m_angle_shot, 0.0f);
			m_curr_rot =  -m_speed_rot;
		}
		else
		{
			transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3(-1.0f, m_angle_shot, 0.0f);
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
