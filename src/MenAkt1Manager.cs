/*
 * Awake calls HideMen_2, whose body, like every other method here, is empty.
 */
using UnityEngine;

public class MenAkt1Manager : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		HideMen_2 ();
	}

	public void ShowMen_1(){
	}

	public void HideMen_1(){
	}

	public void ShowMen_2(){
	}

	public void HideMen_2(){
	}
}
