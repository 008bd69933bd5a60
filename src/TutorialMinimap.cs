/*
 * Each physics step shows the minimap only from the Move2 tutorial state up to, but not including,
 * Evasion.
 */
using UnityEngine;

public class TutorialMinimap : OgreBehaviour {
	[SerializeField]
	GameObject minimap;

	void FixedUpdate () {
		if(TutorialManager.tManager.IsStateGreaterThanEqualTo(TutorialManager.TutorialState.Move2) 
			&& TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.Evasion)) {
			minimap.SetActive(true);
		}
		else {
			minimap.SetActive(false);
		}
	}
}
