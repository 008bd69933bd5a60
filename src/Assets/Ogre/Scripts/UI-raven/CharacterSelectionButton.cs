using UnityEngine;

// A button of the character screen (CharacterSelection): 0 starts the run with the character shown, 1 shows the
// previous character, 2 the next one, 3 goes back to the difficulties.
public class CharacterSelectionButton : OgreButton
{
	[SerializeField]
	private CharacterSelection charSelect;

	public override void Select()
	{
		base.Select();
		charSelect.SetCurrentID(buttonID);
	}

	public override void Event()
	{
		if (buttonID == 0)
		{
			// a locked character starts nothing: the screen stays
			if (charSelect.StartGame())
			{
				UISFX.sfx.HeavyButton();
			}
			else
			{
				UISFX.sfx.ButtonClick();
				charSelect.Enable(true);
			}
		}
		else if (buttonID == 1)
		{
			UISFX.sfx.ButtonClick();
			charSelect.Decrement();
		}
		else if (buttonID == 2)
		{
			UISFX.sfx.ButtonClick();
			charSelect.Increment();
		}
		else if (buttonID == 3)
		{
			UISFX.sfx.ButtonClick();
			charSelect.Close();
		}
	}

	public override void Update()
	{
		if (charSelect.CanTakeInput() && charSelect.GetCurrentID() == buttonID)
			ProcessInput();
	}
}
