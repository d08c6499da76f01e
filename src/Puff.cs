/*
 * Returns this object to SimplePool when Despawn is invoked.
 */
using UnityEngine;

public class Puff : MonoBehaviour {

	void Despawn() {
		SimplePool.Despawn(this.gameObject);
	}
}
