/*
 * Resets the Animator's "kick" integer to zero, or sets or clears its "is_left" bool, on this
 * object's Animator.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour {

	private Animator m_animator;

	// Use this for initialization
	void Awake () {
		m_animator = GetComponent<Animator>();
	}

	void get_up_done() {
		m_animator.SetInteger("kick", 0);
	}

	void to_idle() {
		m_animator.SetInteger("kick", 0);
	}

	void to_left() {
		m_animator.SetBool("is_left", true);
	}

	void to_right() {
		m_animator.SetBool("is_left", false);
	}

}
