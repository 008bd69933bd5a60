/*
 * Decides each frame whether the player is using a controller or the keyboard. DynamicInput passes
 * a key code to SetJoyIndex, which switches InputManager's scheme. While Settings reports the
 * controls tabs open, it fades in a warning instead.
 */
using System;
using UnityEngine;

[Serializable]
public class InputDetection
{
	[SerializeField] private TweenAlpha keyboardWarning;
	[SerializeField] private TweenAlpha joystickWarning;

	/// <summary>
	/// Called to find the first key being pressed.
	/// </summary>
	/// <returns>The pressed key.</returns>
	public KeyCode FetchKey()
	{
		// Numbered-joystick buttons are skipped; returns 0 (KeyCode.None) when nothing else is
		// held.
		KeyCode[] enumArray = (KeyCode[])Enum.GetValues(typeof(KeyCode));

		for (int i = 0; i < enumArray.Length; i++)
		{
			if (Input.GetKey(enumArray[i]) && !IgnoreJoyKey(enumArray[i]))
			{
				return enumArray[i];
			}
		}
		return 0;
	}

	/// <summary>
	/// Called from update to monitor key input and assign controller index.
	/// </summary>
	public void DynamicInput()
	{
		// Joystick movement wins over mouse movement. Mouse movement passes KeyCode.A, so it takes
		// the keyboard path.
		if (InputManager.input.GetAxis().IsJoyInput())
			SetJoyIndex(0);
		else if (InputManager.input.GetAxis().IsMouseActive())
			SetJoyIndex(KeyCode.A);
		else
		{
			KeyCode[] enumArray = (KeyCode[])Enum.GetValues(typeof(KeyCode));

			for (int i = 0; i < enumArray.Length; i++)
			{
				if (Input.GetKey(enumArray[i]) && !IgnoreJoyKey(enumArray[i]))
				{
					SetJoyIndex(enumArray[i]);
					break;
				}
			}
		}
	}

	private void SetJoyIndex(KeyCode _analyze)
	{	
		string _keyToString = _analyze.ToString ();

		if (_keyToString.Contains (InputSources.Name.Joystick.ToString ()) || InputManager.input.GetAxis().IsJoyInput()) 
		{
			if(!Settings.set.IsControlsTabsOpen())
			{
				InputManager.input.SelectController ();
			}
			else
			{
				// Plays only once the warning has faded to 0.1 or below, so steady input doesn't
				// restart it every frame.
				if (InputManager.input.GetCurrentSource () == InputSources.InputSource.Keyboard && joystickWarning.value <= 0.1f) 
				{
					joystickWarning.ResetToBeginning ();
					joystickWarning.PlayForward ();
				}
			}
		} 
		else 
		{
			if(!Settings.set.IsControlsTabsOpen())
			{
				if (_analyze != 0)
					InputManager.input.SchemeSelect (InputSources.InputSource.Keyboard, false);
			}
			else
			{
				if (InputManager.input.GetCurrentSource () != InputSources.InputSource.Keyboard && keyboardWarning.value <= 0.1f) 
				{
					keyboardWarning.ResetToBeginning ();
					keyboardWarning.PlayForward ();
				}
			}	
		}
	}

	public bool IgnoreJoyKey(KeyCode k)
	{
		// Codes from Joystick1Button0 upward, the numbered joysticks' buttons, count as ignored.
		if (k >= KeyCode.Joystick1Button0)
			return true;
		else
			return false;
	}
}
