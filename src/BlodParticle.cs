/*
 * Each frame, returns this object to SimplePool once its ParticleSystem has stopped playing.
 */
using UnityEngine;

public class BlodParticle : MonoBehaviour {

	private ParticleSystem m_particle_system;

	void Awake () {
		m_particle_system = GetComponent<ParticleSystem>();
	}

	void Update () {
		if(!m_particle_system.isPlaying) {
			SimplePool.Despawn(this.gameObject);
		}
	}

}
