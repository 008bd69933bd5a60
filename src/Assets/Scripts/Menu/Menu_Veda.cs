/*
 * Scrolls a text panel every frame using stick, D-pad or mouse-wheel input. Opening the panel
 * resets the target to 0, so the scrollbar eases back to that end.
 */
using UnityEngine;

public class Veda : OgreBehaviour 
{
	[SerializeField]
	private UIScrollBar scroll;
	[SerializeField]
	private float dest;
	[SerializeField]
	private float speed = 0.5f;

	public override void EnableMore()
	{
		dest = 0f;
	}

	public override void DisableMore()
	{

	}

	public override void Update()
	{
		float v = InputManager.input.GetAxis().GetVertical();
		float d = InputManager.input.GetAxis().GetDpadY();
		float s = InputManager.input.GetAxis().GetMouseScroll();
		// Any up input moves the target 0.1 lower than the current value, and any down input moves
		// it 0.1 higher. With no input the target is kept, so the bar settles where it was
		// heading.
		if(v > 0 || d > 0 || s > 0)
		{
			dest = scroll.value - 0.1f;
		}
		else if(v < 0 || d < 0 || s < 0)
		{
			dest = scroll.value + 0.1f;
		}
		
		dest = Mathf.Clamp01(dest);
		scroll.value = Mathf.Lerp(scroll.value, dest, Time.deltaTime * 10f);
	}
}
