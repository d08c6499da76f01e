/*
 * Animator state behaviour that, on entering its state, hides the story buttons through the menu
 * that menu.Start assigns.
 */
using UnityEngine;

public class hide_button_story : StateMachineBehaviour {
	public virtual menu Script { get; set; }

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (Script != null) {
			Script.hide_button_story();
		}
	}
}
