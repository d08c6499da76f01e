/*
 * A pooled debris effect made of several physics pieces that fly apart, fade out and return to
 * SimplePool. Awake records each piece's starting layout and sprite. Every OnEnable, which runs on
 * each spawn, restores that layout and starts add_impulse. add_impulse pushes the pieces apart
 * after 0.05 s and then starts Hide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class BulletChunkFruit : AbstractBulletChunk {
	private Rigidbody2D[] m_arr_rb2d;

	private state_rigidbody2d[] m_arr_state_rigidbody2d;

	private SpriteRenderer[] m_arr_sprite_renderer;

	private struct state_rigidbody2d {
		public Vector3 m_pos;
		public Vector3 m_euler_angles;
		public Quaternion m_rotat;
	}

    private Constants.Direction m_direction = Constants.Direction.LEFT;

    public float m_min_force = 10;

    private Vector3 m_local_scale;

    public override void set_direction (Constants.Direction d)
    {
        m_direction = d;
        // Left restores the scale recorded in Awake and right negates its x, so repeated calls
        // never compound the flip.
        if (d == Constants.Direction.LEFT)
        {
            transform.localScale  = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);                
        }
        if (d == Constants.Direction.RIGHT)
        {
            transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
        }
    }

	// Use this for initialization
	void Awake () {
		// This includes the root's own Rigidbody2D if it has one. Each piece is expected to carry
		// a SpriteRenderer, because OnEnable and Hide use these renderers without a null check.
		m_arr_rb2d = transform.GetComponentsInChildren<Rigidbody2D> ();
		m_arr_state_rigidbody2d = new state_rigidbody2d[m_arr_rb2d.Length];
		m_arr_sprite_renderer = new SpriteRenderer[m_arr_rb2d.Length];

		for (int i = 0, i_len = m_arr_rb2d.Length; i < i_len; i++) {
			m_arr_state_rigidbody2d [i].m_pos = m_arr_rb2d [i].transform.localPosition;
			m_arr_state_rigidbody2d [i].m_euler_angles = m_arr_rb2d [i].transform.eulerAngles;
			m_arr_state_rigidbody2d [i].m_rotat = m_arr_rb2d [i].transform.rotation;

			m_arr_sprite_renderer [i] = m_arr_rb2d [i].transform.GetComponent<SpriteRenderer> ();
		}

        m_local_scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

	void OnEnable () {
		for (int i = 0, i_len = m_arr_sprite_renderer.Length; i < i_len; i++) {
			Color color = m_arr_sprite_renderer [i].color;
			color.a = 1.0f;
			m_arr_sprite_renderer [i].color = color;
		}

		for (int i = 0, i_len = m_arr_rb2d.Length; i < i_len; i++) {
			// The stored local position is applied as a world offset from the root's current
			// position. Clearing both velocities makes a reused chunk start at rest.
			m_arr_rb2d [i].transform.position = transform.position + m_arr_state_rigidbody2d [i].m_pos;
			m_arr_rb2d [i].transform.eulerAngles = m_arr_state_rigidbody2d [i].m_euler_angles;
			m_arr_rb2d [i].transform.rotation = m_arr_state_rigidbody2d [i].m_rotat;
			m_arr_rb2d [i].velocity = new Vector2 (0, 0);
			m_arr_rb2d [i].angularVelocity = 0;
		}

		StartCoroutine (add_impulse ());
	}

	void OnDisable () {
		// Stops a pending Hide, so that it cannot despawn the chunk after a later spawn.
		StopAllCoroutines ();
	}

	IEnumerator add_impulse() {
		yield return new WaitForSeconds (0.05f);
		for (int i = 0, i_len = m_arr_rb2d.Length; i < i_len; i++) {
			float x = 1.0f;
			if (i >= 1) {
				x = -1f;
			}
			// Piece 0 gets an x between 0 and 1, and every other piece an x between -1 and 0. The
			// y lies between 0 and 1, and the vector is scaled by m_min_force to m_min_force + 40
			// (10 to 50 by default).
			m_arr_rb2d [i].AddForce (new Vector2 (UnityEngine.Random.Range (x, 0), UnityEngine.Random.Range (0.0f, 1.0f)) * UnityEngine.Random.Range (m_min_force, m_min_force + 40));
			if (i == 1) {
				// The integer Range excludes its maximum, so piece 1 gets a torque of 0 to 9 and
				// the others -10 to -1.
				m_arr_rb2d [i].AddTorque (UnityEngine.Random.Range (0, 10));
			} else {
				m_arr_rb2d [i].AddTorque (UnityEngine.Random.Range (-10, 0));
			}
		}

		StartCoroutine ("Hide");
	}

	IEnumerator Hide() {
		yield return new WaitForSeconds (2.0f);
		float time = 0;
		float time_hide = 2.0f;
		float time_iter = 0.1f;
		Color color = new Color ();
		for (int i = 0, i_len = m_arr_sprite_renderer.Length; i < i_len; i++) {
			color = m_arr_sprite_renderer [i].color;
			color.a = 1.0f;
			m_arr_sprite_renderer[i].color = color;
		}
		while (true) {
			// Every piece gets the last renderer's RGB with the shared alpha. The alpha falls by
			// 0.05 per 0.1 s step, so the fade takes about 20 steps before the despawn.
			color.a = 1.0f - time / time_hide;
			for (int i = 0, i_len = m_arr_sprite_renderer.Length; i < i_len; i++) {
				m_arr_sprite_renderer [i].color = color;
			}
			if (time >= time_hide) {
				SimplePool.Despawn (gameObject);
				yield break;
			}
			time += time_iter;
			yield return new WaitForSeconds(time_iter);
		}
	}
}
