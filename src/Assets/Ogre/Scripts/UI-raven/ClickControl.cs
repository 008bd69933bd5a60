/*
 * In the main menu, any key pressed while the alpha tween is idle sets slow-mo to 1 and reverses
 * the tween.
 */
using UnityEngine;
public class ClickControl : OgreBehaviour {
	
	[SerializeField]
	private TweenAlpha alphaTween;
	
	public override void Update () {
		if (GameManager.gManager.GetGameState () == GameStates.GameState.MainMenu) {
			if (!alphaTween.enabled) {
				if (Input.anyKeyDown) {
					GameManager.gManager.SlowMo (1f);
					alphaTween.PlayReverse ();
				}
			}
		}
	}
}
