using UnityEngine;
public class ClickControl : OgreBehaviour {
	
	[SerializeField]
	private TweenAlpha alphaTween;
	
	public override void Update () {
		if (GameManager.gManager.GetGameState () == GameStates.GameState.Menu) {
			if (!alphaTween.enabled) {
				if (Input.anyKeyDown) {
					GameManager.gManager.SlowMo (1f);
					alphaTween.PlayReverse ();
				}
			}
		}
	}
}
