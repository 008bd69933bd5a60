/*
 * Scrolls a patch-log panel with the stick, D-pad or mouse wheel, but only while the pointer
 * hovers over it. While the left button is held, the target follows the scrollbar, so dragging is
 * not pulled back by the easing.
 */
using UnityEngine;

public class PatchLog : OgreBehaviour 
{
	[SerializeField]
	private UIScrollBar scroll;
	[SerializeField]
	private float dest;
	[SerializeField]
	private float speed = 0.5f;
	private bool canScroll;

	public override void EnableMore()
	{

	}

	public override void DisableMore()
	{

	}

	/// <summary>
	/// Stores the hover state passed in. Scrolling input is read only while this is true.
	/// </summary>
	private void OnHover(bool isOver)
	{
		canScroll = isOver;
	}

	public override void Update()
	{
		if(InputManager.input.GetProcess().IsLeftClick(false))
		{
			dest = scroll.value;
		}
		else if(canScroll)
		{
			float v = InputManager.input.GetAxis().GetVertical();
			float d = InputManager.input.GetAxis().GetDpadY();
			float s = InputManager.input.GetAxis().GetMouseScroll();
			// Up input of any kind moves the target back by speed and down input moves it forward.
			// The result is clamped to 0–1, so with speed 0.5 one press moves at most half the
			// range.
			if(v > 0 || d > 0 || s > 0)
			{
				dest = scroll.value - speed;
			}
			else if(v < 0 || d < 0 || s < 0)
			{
				dest = scroll.value + speed;
			}
			
			dest = Mathf.Clamp01(dest);
			scroll.value = Mathf.Lerp(scroll.value, dest, Time.deltaTime * 10f);
		}
	}
}
