/*
 * A pooled projectile that is launched once and then either bursts on a hit or fades out when its
 * lifetime ends. OnEnable resets alpha and flags and starts the lifetime timer. The next
 * FixedUpdate applies a single impulse along the vector chosen by set_direction. destroy_bullet
 * despawns at once, spawns the chunk and particles, and for bombs broadcasts "BOOM". When the
 * lifetime ends, fruit bullets broadcast "SCORE" -1 and destroy_bullet_2 fades the sprite out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class BulletFruit : AbstractBulletScript {

    private Rigidbody2D m_rb2d; 

	public float m_speed = 1;

	public float m_speed_rot = 1;

	public float m_TimeLeft = 5;

	private float m_left_cooldown;

	public GameObject m_chunk;

	private float m_curr_rot;

	private bool m_impulse = false;

	public float m_angle_shot = 1;

	private Vector3 m_vec_direction = new Vector3(1,1,0);

    private Vector3 m_local_scale;

    private SpriteRenderer m_sprite_render;

    public ParticleSystem m_particle_system;

    public GameObject m_explosion;

    /// <summary>
    /// Index 0 plays only for bombs. Other bullets pick index 1 or 2, because the integer Range
    /// excludes its maximum.
    /// </summary>
    private string[] m_sound_kicks = new string[] {"expl" ,"fruit1", "fruit_2"};

    private bool m_is_sound = true;

	public void setCoolDown(float v) {
		m_left_cooldown = v;
	}

	/// <summary>
	/// Setting this to true before the next physics step skips the launch impulse. Setting it to
	/// false launches the bullet again.
	/// </summary>
	public bool Impulse {
		get {
			return m_impulse;
		}
		set {
			m_impulse = value;
		}
	}

	void Awake () {
        m_sprite_render = GetComponent<SpriteRenderer>();
        m_rb2d = GetComponent<Rigidbody2D> ();
		m_curr_rot = m_speed_rot;
        m_local_scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        // Sound stays on when the key is missing. Only a stored value of 0 or less turns it off.
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.SOUND_ON) && SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON) <= 0) {
            m_is_sound = false;
        }
    }

	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		m_impulse = false;
        Color color = m_sprite_render.color;
        color.a = 1.0f;
        m_sprite_render.color = color;
        m_is_use = false;

        StartCoroutine (LeftCooldownBullet ()); 
	}

	IEnumerator LeftCooldownBullet() {
		// Despawning deactivates the object, which stops this timer, so a bullet destroyed by a
		// hit never reports the -1.
		yield return new WaitForSeconds (m_TimeLeft);
        if (m_type_bullet == Constants.TypeBullet.FRUIT) {
            Messenger<int>.Broadcast("SCORE", -1);
        }
        destroy_bullet_2 ();
	}

	// Update is called once per frame
	void Update () {	   
    }

    void FixedUpdate() {
        if (!m_impulse) {            
            // The vector is not normalized, so a larger m_angle_shot also raises the impulse. With
            // m_angle_shot 1 and m_speed 1, its length is about 1.41.
            m_rb2d.AddForce(m_vec_direction * m_speed, ForceMode2D.Impulse);
            m_impulse = true;
            m_rb2d.angularVelocity = m_curr_rot;
        }
    }

    public override void destroy_bullet () {
        transform.parent = null;
        Messenger.Broadcast("BulletDestroy");
        SimplePool.Despawn(gameObject);
        if (m_chunk) {
            // The chunk is spawned after this bullet is despawned, at the bullet's last position.
            // It is mirrored to match m_curr_direction.
            GameObject chunk = SimplePool.Spawn(m_chunk, transform.position, transform.rotation);
            AbstractBulletChunk chunk_script = chunk.GetComponent<AbstractBulletChunk>();
            chunk_script.set_direction(m_curr_direction);
        }
        if (m_particle_system) {
            SimplePool.Spawn(m_particle_system.gameObject, transform.position, m_particle_system.gameObject.transform.rotation);
        }
        if (m_type_bullet == Constants.TypeBullet.BOMB) {
            Messenger.Broadcast("BOOM");
            if (m_explosion != null) {
                SimplePool.Spawn(m_explosion, transform.position, transform.rotation);
            }
            if (m_is_sound) {
                Singleton<SoundManager>.Instance.PlaySound(m_sound_kicks[0], 1.0f);
            }
        } else if (m_is_sound)  {
            Singleton<SoundManager>.Instance.PlaySound(m_sound_kicks[UnityEngine.Random.Range(1, m_sound_kicks.Length)], 1.0f);
        }
    }

	override protected void set_direction(Constants.Direction v) {
		if (v == Constants.Direction.RIGHT) {
            transform.localScale  = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
            m_vec_direction = new Vector3 (1, m_angle_shot, 0);
			// The spin sign follows the direction: right uses -m_speed_rot and left uses
			// +m_speed_rot. FixedUpdate applies it as angular velocity at launch.
			m_curr_rot = - m_speed_rot;
		} else {
            transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
            m_vec_direction = new Vector3 (-1, m_angle_shot, 0);
			m_curr_rot = m_speed_rot;
		}
	}

    public override void destroy_bullet_2() {
        m_is_use = true;
        transform.parent = null;        
        StartCoroutine(HideBullet());
    }

    IEnumerator HideBullet() {
        float time = 0;       
        Color color = m_sprite_render.color;
        color.a = 1.0f;
        m_sprite_render.color = color;
        float time_to_hide = 1.0f;
        float time_iter = 0.06f;
        while (true) {
            // The alpha drops by 0.06 per 0.06 s step and reaches zero after about 17 steps. It is
            // then forced to 0, because the last step can pass below zero.
            color.a = 1.0f - time / time_to_hide;            
            m_sprite_render.color = color;
            if (time >= time_to_hide) {
                color.a = 0.0f;
                m_sprite_render.color = color;
                SimplePool.Despawn(gameObject);                               
                yield break;
            } 
            time += time_iter;
            yield return new WaitForSeconds(time_iter);
        }
    }
}
