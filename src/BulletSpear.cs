/*
 * Launches a pooled spear with one impulse on its first physics step and then leaves its flight to
 * physics. Every step it turns the body to point along its velocity, so the spear follows its arc.
 * set_direction only picks the launch vector (±1, m_angle_shot) and does not mirror the sprite.
 * When the frame-time countdown from m_TimeLeft reaches zero, destroy_bullet despawns it and
 * spawns the optional chunk and particles, while destroy_bullet_2 fades it out over about a
 * second.
 */
using UnityEngine;
using System.Collections;

public class BulletSpear : AbstractBulletScript
{
	public float m_speed = 1.0f;
	public float m_TimeLeft = 5.0f;

	Rigidbody2D m_rb2d;
	float m_left_cooldown;
	public GameObject m_chunk;
	bool m_impulse = false;
	public float m_angle_shot = 0.5f;
	Vector3 m_vec_direction = new Vector3(1.0f, 1.0f, 0.0f);

	Vector3 m_local_scale;
	Vector3 m_sprite_extents;

	SpriteRenderer m_sprite_render;

	public ParticleSystem m_particle_system;

	public void setCoolDown(float v)
	{
		m_left_cooldown = v;
	}

	/// <summary>
	/// Clearing Impulse makes the next physics step launch again, and setting it before the first
	/// step skips the launch.
	/// </summary>
	public bool Impulse 
	{
		get { return m_impulse; }
		set { m_impulse = value; }
	}


	void Awake()
	{
		m_sprite_render = GetComponent<SpriteRenderer>();
		m_rb2d = GetComponent<Rigidbody2D>();

		m_local_scale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z);

		m_sprite_extents = m_sprite_render.sprite.bounds.extents;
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
				// Example: m_speed 10 facing RIGHT at the default angle gives an impulse of (10,
				// 5), which changes velocity by that amount divided by the body's mass.
				m_rb2d.AddForce(m_vec_direction * m_speed, ForceMode2D.Impulse);
				m_impulse = true;
			}

			Vector2 dir_slerp = m_rb2d.velocity;
			// A velocity of (2, 2) gives 45°; a stopped body gives Atan2(0, 0) = 0, so it lies
			// flat.
			float angle = Mathf.Atan2(dir_slerp.y, dir_slerp.x) * Mathf.Rad2Deg;
			m_rb2d.rotation = angle;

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
			m_vec_direction = new Vector3(1.0f, m_angle_shot, 0.0f);
		}
		else
		{
			m_vec_direction = new Vector3(-1.0f, m_angle_shot, 0.0f);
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
