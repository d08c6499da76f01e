/*
 * An empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Akt2 : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}
