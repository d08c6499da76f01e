/*
 * Plays a timed Animator sequence. HimuraActivate cancels any running sequence, waits 2 s and sets
 * get_flute, waits 25 s and sets is_attack, then after 0.2 s mutes the music and broadcasts
 * StartOneSpanw. HimuraToBegin replays the begin state and clears both flags.
 */
using System.Collections;
using UnityEngine;

public class Himura : MonoBehaviour {

	Animator m_animator;

	void Awake(){
		m_animator = transform.GetComponent<Animator> ();
	}

	public void HimuraToBegin(){
		m_animator.Play ("begin");
		m_animator.SetBool ("get_flute", false);
		m_animator.SetBool ("is_attack", false);
	}


	public void HimuraActivate(){
		StopAllCoroutines ();
		StartCoroutine (Action ());
	}

	IEnumerator Action(){
		yield return new WaitForSeconds(2.0f);

		m_animator.SetBool ("get_flute", true);

		yield return new WaitForSeconds(25.0f);

		m_animator.SetBool ("is_attack", true);
		yield return new WaitForSeconds(0.2f);
		StopFlute ();
		Messenger<bool>.Broadcast ("StartOneSpanw", true);
	}

	void playFlute(){
		Singleton<SoundManager>.Instance.MuteMusic (false);
		Singleton<SoundManager>.Instance.PlayMusic ("20160403fuunshort", false);
	}

	void StopFlute(){
		Singleton<SoundManager>.Instance.MuteMusic (true);
	}
}
