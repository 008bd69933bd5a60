/*
 * Plays a color tween forward on hover and reversed on hover exit.
 */
using UnityEngine;

public class HoverTween : MonoBehaviour {
	public TweenColor tScale;

	private void OnHover(bool isOver){
		if(isOver){
			tScale.ResetToBeginning();
			tScale.PlayForward();
		}
		else{
			tScale.ResetToBeginning();
			tScale.PlayReverse();
		}
	}
}
