using UnityEngine;

// A button of the pop-up that the exit portal opens (GameSetUp.LevelPopUp): 0 goes on to the next floor,
// 1 stays on this one.
public class LevelButton : OgreButton
{
	public override void Select()
	{
		base.Select();
		GameSetUp.setUp.SetCurrentID(buttonID);
	}

	public override void Event()
	{
		if (buttonID == 0)
		{
			UISFX.sfx.HeavyButton();
			GameSetUp.setUp.LevelTransit();
		}
		else if (buttonID == 1)
		{
			UISFX.sfx.ButtonClick();
			GameSetUp.setUp.LevelPopUp(false);
		}
	}

	public override void Update()
	{
		if (GameSetUp.setUp.CanTakeInput() && GameSetUp.setUp.GetCurrentID() == buttonID)
			ProcessInput();
	}
}
