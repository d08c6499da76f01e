/*
 * Animates a pooled burst of pieces, each a child Rigidbody2D with a sprite. Awake records each
 * piece's local position and rotation once. Every OnEnable puts the pieces back in that layout
 * around the current root position, restores full alpha, zeroes their motion and starts
 * add_impulse. That coroutine throws every piece after a short delay and chains into Hide, which
 * waits five seconds, fades all sprites over about two seconds and despawns the root.
 * set_direction mirrors the root and sets the sign of the throw.
 */
using UnityEngine;
using System.Collections;

public class BulletChunkArrow : AbstractBulletChunk {




	struct state_rigidbody2d
	{
		public Vector3 m_pos;
		public Vector3 m_euler_angles;
		public Quaternion m_rotat;
	}



	Rigidbody2D[] m_arr_rb2d;
	state_rigidbody2d[] m_arr_state_rigidbody2d;
	SpriteRenderer[] m_arr_sprite_renderer;

	Vector3 m_local_scale;

	public float m_min_force = 10.0f;

	/// <summary>
	/// Read only after add_impulse's 0.05 s wait, so calling set_direction right after spawning
	/// still steers the throw.
	/// </summary>
	Constants.Direction m_direction = Constants.Direction.LEFT;


	public override void set_direction(Constants.Direction d)
	{
		m_direction = d;
		if(d == Constants.Direction.LEFT)
		{
			transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
		}
		if(d == Constants.Direction.RIGHT)
		{
			transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
		}
		
	}
	
	void Awake () 
	{
		m_arr_rb2d = transform.GetComponentsInChildren<Rigidbody2D>();
		
		m_arr_state_rigidbody2d = new state_rigidbody2d[m_arr_rb2d.Length];

		m_arr_sprite_renderer = new SpriteRenderer[m_arr_rb2d.Length];

		
		for(int i = 0; i < m_arr_rb2d.Length; ++i)
		{
			m_arr_state_rigidbody2d[i].m_pos = m_arr_rb2d[i].transform.localPosition;
			m_arr_state_rigidbody2d[i].m_euler_angles = m_arr_rb2d[i].transform.eulerAngles;
			m_arr_state_rigidbody2d[i].m_rotat = m_arr_rb2d[i].transform.rotation;
			
			m_arr_sprite_renderer[i] = m_arr_rb2d[i].transform.GetComponent<SpriteRenderer>();
		}

		m_local_scale = new Vector3 (transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	void OnEnable()
	{
		for(int i = 0; i < m_arr_sprite_renderer.Length; ++i)
		{
			Color c = m_arr_sprite_renderer[i].color;
			c.a = 1.0f;
			m_arr_sprite_renderer[i].color = c;
		}

		for(int i = 0; i < m_arr_rb2d.Length; ++i)
		{
			// Adds the stored local offset to the root's world position without applying the
			// root's rotation or scale.
			m_arr_rb2d[i].transform.position = this.transform.position + m_arr_state_rigidbody2d[i].m_pos;
			m_arr_rb2d[i].transform.eulerAngles = m_arr_state_rigidbody2d[i].m_euler_angles;
			m_arr_rb2d[i].transform.rotation = m_arr_state_rigidbody2d[i].m_rotat;
			m_arr_rb2d[i].velocity = new Vector2(0.0f, 0.0f);
			m_arr_rb2d[i].angularVelocity = 0.0f;
		}

		StartCoroutine(add_impulse());

	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator add_impulse()
	{
		yield return new WaitForSeconds(0.05f);
		
		for(int i = 0; i < m_arr_rb2d.Length; ++i)
		{
			float direction = 1.0f;
			if(m_direction == Constants.Direction.RIGHT) direction = -1.0f;

			// For RIGHT the x part lies between -1 and 0, otherwise between 0 and 1; the magnitude
			// runs from m_min_force to m_min_force + 40, for example 10 to 50 with the default.
			m_arr_rb2d[i].AddForce(new Vector2(Random.Range(direction, 0.0f), Random.Range(0.0f, 1.0f)) * Random.Range(m_min_force, m_min_force + 40.0f));
			m_arr_rb2d[i].AddTorque(Random.Range(-10, 10));
		}


		StartCoroutine("Hide");
	}

	IEnumerator Hide()
	{

		yield return new WaitForSeconds (5.0f);

		float _t = 0.0f;
		float t_hide = 2.0f;
		float t_iteration = 0.1f;

		Color c = new Color();

		for(int i = 0; i < m_arr_sprite_renderer.Length; ++i)
		{
			// c keeps the last renderer's colour, so during the fade every piece takes that RGB
			// with the shared alpha.
			c = m_arr_sprite_renderer[i].color;
			c.a = 1.0f;
			m_arr_sprite_renderer[i].color = c;
		}


		while(true)
		{
			
			c.a = 1.0f - (_t / t_hide);

			for(int i = 0; i<m_arr_sprite_renderer.Length; ++i)
			{
				
				m_arr_sprite_renderer[i].color = c;
			}

			if(_t >= t_hide)
			{
				SimplePool.Despawn(this.gameObject);
				
				yield break;
			}

			_t+= t_iteration;

			yield return new WaitForSeconds(t_iteration);
		}
		
	}
}
