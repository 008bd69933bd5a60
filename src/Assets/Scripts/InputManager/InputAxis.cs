/*
 * Reads movement, d-pad, right-stick, trigger and mouse values from Unity's Input class. It picks
 * the axis or button to read from the controller type and platform that the InputManager singleton
 * reports. Controller axes are looked up by name: an InputSources.Axes member's name with
 * InputManager.input.GetSuffix() appended, so each such name must exist in the project's input
 * settings. Each reading method asks InputManager.input again on every call and keeps no state of
 * its own. When no branch matches, or nothing is pressed, the methods return zero.
 */
using System;
using UnityEngine;

[Serializable]
public class InputAxis
{
	/// <summary>
	/// Keyboard reads the "Vertical" axis; any other source reads the JoyY axis, whose name gets no
	/// suffix.
	/// </summary>
	public float GetVertical()
	{
		if (InputManager.input.IsKeyboard ()) 
			return GetKeyboardVertical ();
		else
			return GetJoyVertical ();
	}
	
	/// <summary>
	/// Keyboard reads the "Horizontal" axis; any other source reads the JoyX axis, whose name gets
	/// no suffix.
	/// </summary>
	public float GetHorizontal()
	{
		if (InputManager.input.IsKeyboard ()) 
			return GetKeyboardHorizontal ();
		else 
			return GetJoyHorizontal ();
	}

	/// <summary>
	/// GetAxisRaw skips Unity's smoothing, so keys give -1, 0 or 1 at once.
	/// </summary>
	private float GetKeyboardVertical()
	{
		return Input.GetAxisRaw ("Vertical");
	}

	private float GetKeyboardHorizontal()
	{
		return Input.GetAxisRaw ("Horizontal");
	}

	/// <summary>
	/// Left is negative and right positive. Xbox One on Windows 10 reads the PS4 pad axis, on Mac
	/// it reads buttons, and elsewhere it reads the Xbox pad axis.
	/// </summary>
	public float GetDpadX() 
	{
		if (InputManager.input.IsXBone ()) 
		{
			if(InputManager.input.IsWindows10())
			{
				return Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix());
			}
			else if (InputManager.input.IsMAC ()) 
			{
				// On Mac the d-pad is read as buttons with GetKeyDown, which is true only in the
				// frame a button goes down. So -1 or 1 comes back once per press, and holding the
				// button yields 0 on later frames. Left wins if both go down in the same frame.
				if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadLeft)))
					return -1f;
				else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadRight)))
					return 1f;
			}
			else
			{
				return Input.GetAxisRaw (InputSources.Axes.XboxPadX.ToString () + InputManager.input.GetSuffix ());
			}
		}
		else if (InputManager.input.IsX360()) 
		{
			if (InputManager.input.IsMAC ()) 
			{
				if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadLeft)))
					return -1f;
				else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadRight)))
					return 1f;
			} 
			else
			{
				return Input.GetAxisRaw (InputSources.Axes.XboxPadX.ToString () + InputManager.input.GetSuffix ());
			}
		}
		else
		{
			if (InputManager.input.IsPS3 ()) 
			{
				if (InputManager.input.IsMAC ()) 
				{
					if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.PS3EnumMac.DpadLeft)))
						return -1f;
					else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.PS3EnumMac.DpadRight)))
						return 1f;
				}
				// For PS3 on Mac, when neither button went down this frame, control falls through
				// to the PS3 axis read instead of returning 0.
				return Input.GetAxisRaw (InputSources.Axes.PS3PadX.ToString () + InputManager.input.GetSuffix ());
			}
			else if (InputManager.input.IsPS4())
			{
				return Input.GetAxisRaw (InputSources.Axes.PS4PadX.ToString () + InputManager.input.GetSuffix ());
			}
		}
		// Reached for Xbox controllers on Mac with no new press, and for any source no branch
		// matches, such as keyboard.
		return 0;
	}

	/// <summary>
	/// Same branching as GetDpadX, with down negative and up positive.
	/// </summary>
	public float GetDpadY() 
	{
		if (InputManager.input.IsXBone ()) 
		{
			if(InputManager.input.IsWindows10())
			{
				return Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix());
			}
			else if (InputManager.input.IsMAC ()) 
			{
				if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadDown)))
					return -1f;
				else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadUp)))
					return 1f;
			}
			else
			{
				return Input.GetAxisRaw (InputSources.Axes.XboxPadY.ToString () + InputManager.input.GetSuffix ());
			}
		}
		else if (InputManager.input.IsX360()) 
		{
			if (InputManager.input.IsMAC ()) 
			{
				if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadDown)))
					return -1f;
				else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.XboxEnumMac.DpadUp)))
					return 1f;
			} 
			else
			{
				return Input.GetAxisRaw (InputSources.Axes.XboxPadY.ToString () + InputManager.input.GetSuffix ());
			}
		}
		else 
		{
			if (InputManager.input.IsPS3 ()) 
			{
				if (InputManager.input.IsMAC ()) 
				{
					if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.PS3EnumMac.DpadDown)))
						return -1f;
					else if (Input.GetKeyDown (InputManager.input.GetKeyCode (InputSources.PS3EnumMac.DpadUp)))
						return 1f;
				}
				return Input.GetAxisRaw (InputSources.Axes.PS3PadY.ToString () + InputManager.input.GetSuffix ());
			}
			else if (InputManager.input.IsPS4())
			{
				return Input.GetAxisRaw (InputSources.Axes.PS4PadY.ToString () + InputManager.input.GetSuffix ());
			}
		}
		return 0;
	}

	public float GetMouseScroll()
	{
		return Input.GetAxis ("Mouse ScrollWheel");
	}

	public bool IsMouseActive()
	{
		// Any nonzero movement on either axis this frame counts. The names used here are "MouseX"
		// and "MouseY", which must match the input settings exactly.
		if (Input.GetAxisRaw ("MouseX") != 0 || Input.GetAxisRaw ("MouseY") != 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Xbox 360 and Xbox One share the Xbox axis; PS3 and PS4 each have their own. Any other
	/// source, keyboard included, gives 0.
	/// </summary>
	public float GetRightAnalogX()
	{
		if (InputManager.input.IsX360 () || InputManager.input.IsXBone ()) 
		{
			return Input.GetAxisRaw (InputSources.Axes.XboxRightAnalogX.ToString () + InputManager.input.GetSuffix ());
		}
		else if (InputManager.input.IsPS3()) 
		{
			return Input.GetAxisRaw (InputSources.Axes.PS3RightAnalogX.ToString () + InputManager.input.GetSuffix ());
		}
		else if (InputManager.input.IsPS4()) 
		{
			return Input.GetAxisRaw(InputSources.Axes.PS4RightAnalogX.ToString() + InputManager.input.GetSuffix());
		}
		return 0;
	}

	/// <summary>
	/// Same source choice as GetRightAnalogX, for the vertical axis.
	/// </summary>
	public float GetRightAnalogY()
	{
		if (InputManager.input.IsX360 () || InputManager.input.IsXBone ()) 
		{
			return Input.GetAxisRaw (InputSources.Axes.XboxRightAnalogY.ToString () + InputManager.input.GetSuffix ());
		}
		else if (InputManager.input.IsPS3())
		{
			return Input.GetAxisRaw (InputSources.Axes.PS3RightAnalogY.ToString () + InputManager.input.GetSuffix ());
		}
		else if (InputManager.input.IsPS4()) 
		{
			return Input.GetAxisRaw(InputSources.Axes.PS4RightAnalogY.ToString() + InputManager.input.GetSuffix());
		}
		return 0;
	}

	#region Full Joysticks

	private float GetJoyHorizontal ()
	{
		return Input.GetAxisRaw (InputSources.Axes.JoyX.ToString ());
	}

	private float GetJoyVertical ()
	{
		return Input.GetAxisRaw (InputSources.Axes.JoyY.ToString ());
	}

	#endregion

	/// <summary>
	/// Returns the first active trigger or d-pad direction in a fixed order: left trigger, right
	/// trigger, right, left, up, down. For example, with LT at 0.3 and the d-pad held right, LT is
	/// returned. Results are InputSources.X360Enum members cast to KeyCode, in the PlayStation
	/// branches too, so callers get the same codes for every pad. 0 (KeyCode.None) means nothing is
	/// active.
	/// </summary>
	public KeyCode AxisPressed()
	{
		if (InputManager.input.IsX360 () || InputManager.input.IsXBone ()) 
		{
			float rT = Input.GetAxisRaw (InputSources.Axes.XboxRT.ToString () + InputManager.input.GetSuffix ());
			float lT = Input.GetAxisRaw (InputSources.Axes.XboxLT.ToString () + InputManager.input.GetSuffix ());
			float _DpadX = Input.GetAxisRaw (InputSources.Axes.XboxPadX.ToString () + InputManager.input.GetSuffix ());
			float _DpadY = Input.GetAxisRaw (InputSources.Axes.XboxPadY.ToString () + InputManager.input.GetSuffix ());
			
			// Triggers are tested only for Xbox controllers, and any value above 0 counts as
			// pressed.
			if (lT > 0)
				return (KeyCode)InputSources.X360Enum.LT;
			else if (rT > 0)
				return (KeyCode)InputSources.X360Enum.RT;
			else if (_DpadX > 0)
				return (KeyCode)InputSources.X360Enum.DpadRight;
			else if (_DpadX < 0)
				return (KeyCode)InputSources.X360Enum.DpadLeft;
			else if (_DpadY > 0)
				return (KeyCode)InputSources.X360Enum.DpadUp;
			else if (_DpadY < 0)
				return (KeyCode)InputSources.X360Enum.DpadDown;
		}
		else if(InputManager.input.IsPS3())
		{
			// PlayStation pads report only d-pad directions here, never triggers.
			float _DpadX = Input.GetAxisRaw(InputSources.Axes.PS3PadX.ToString() + InputManager.input.GetSuffix());
			float _DpadY = Input.GetAxisRaw(InputSources.Axes.PS3PadY.ToString() + InputManager.input.GetSuffix());
			
			if(_DpadX > 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadRight;
			}
			else if(_DpadX < 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadLeft;
			}
			else if(_DpadY > 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadUp;
			}
			else if(_DpadY < 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadDown;
			}
		}
		else if(InputManager.input.IsPS4())
		{
			float _DpadX = Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix());
			float _DpadY = Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix());

			if(_DpadX > 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadRight;
			}
			else if(_DpadX < 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadLeft;
			}
			else if(_DpadY > 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadUp;
			}
			else if(_DpadY < 0)
			{
				return (KeyCode)InputSources.X360Enum.DpadDown;
			}
		}
		return 0;
	}

	/// <summary>
	/// Loops through all axis and tests if it is not 0. Used for detecting controller input.
	/// </summary>
	/// <returns><c>true</c>, if joy input was ised, <c>false</c> otherwise.</returns>
	public bool IsJoyInput()
	{
		// A controller type of None gives false before any axis is read.
		if (InputManager.input.GetControllerType() != InputSources.InputSource.None)
		{
			// On Windows 10 the Xbox pad axes are left out. Joystick X/Y and the PS3 and PS4 pad
			// axes are checked, and any nonzero value makes the result true.
			if(InputManager.input.IsWindows10())
			{
				if(Input.GetAxisRaw(InputSources.Axes.JoyX.ToString()) != 0 || Input.GetAxisRaw(InputSources.Axes.JoyY.ToString()) != 0 || 
				   Input.GetAxisRaw(InputSources.Axes.PS3PadX.ToString() + InputManager.input.GetSuffix()) != 0 || Input.GetAxisRaw(InputSources.Axes.PS3PadY.ToString() + InputManager.input.GetSuffix()) != 0 || 
				   Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix()) != 0 || Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix()) != 0)
					return true;
				else
					return false;
			}
			else
			{
				if(Input.GetAxisRaw(InputSources.Axes.JoyX.ToString()) != 0 || Input.GetAxisRaw(InputSources.Axes.JoyY.ToString()) != 0 ||
				   Input.GetAxisRaw(InputSources.Axes.XboxPadX.ToString() + InputManager.input.GetSuffix()) != 0 || Input.GetAxisRaw(InputSources.Axes.XboxPadY.ToString() + InputManager.input.GetSuffix()) != 0 ||
				   Input.GetAxisRaw(InputSources.Axes.PS3PadX.ToString() + InputManager.input.GetSuffix()) != 0 || Input.GetAxisRaw(InputSources.Axes.PS3PadY.ToString() + InputManager.input.GetSuffix()) != 0 || 
				   Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix()) != 0 || Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix()) != 0)
					return true;
				else
					return false;
			}
		}
		return false;
	}
}
