/*
 * Polls its ParticleSystem every frame and despawns the object through SimplePool once playback
 * ends.
 */
using UnityEngine;

public class DespawnParticle : MonoBehaviour {

	private ParticleSystem m_particle_system;

	// Use this for initialization
	void Awake () {
		m_particle_system = GetComponent<ParticleSystem>();
	}

	void Update () {
		if(!m_particle_system.isPlaying) {
			SimplePool.Despawn(this.gameObject);
		}
	}

}
