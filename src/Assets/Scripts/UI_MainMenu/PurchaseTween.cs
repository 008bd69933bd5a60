/*
 * Fades a purchase highlight in when its name matches, and snaps it out.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PurchaseTween : OgreBehaviour
{
	[SerializeField] private string tweenName;
	[SerializeField] private TweenAlpha tween;
	
	public void TweenIn(string puchaseItem)
	{
		// Calls with any other name do nothing.
		if(tweenName == puchaseItem)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	public void TweenOut()
	{
		tween.value = 0;
		tween.enabled = false;
	}
}
