/*
 * Holds input enumerations only: click targets, mouse buttons, abstract actions in Key, analog
 * axes split per controller family, control and preset choices, and button tables per controller
 * and platform. Every button table gives its members explicit integers between 330 and 349, and
 * the number for one button changes from table to table.
 */
using UnityEngine;

namespace InputSources
{
	public enum Click
	{
		None,
		Ground,
		Chest,
		Item
	}

	public enum Mouse 
	{
		LeftClick, 
		RightClick,
		MiddleClick
	}

	/// <summary>
	/// With no explicit values, each member's number is its position: None is 0, Confirm 1 and
	/// AltAttack 17.
	/// </summary>
	public enum Key
	{
		None,
		Confirm, 
		Cancel,
		Attack, 
		Switch,
		Roll, 
		Spell, 
		MiniMap,
		RuneSelection,
		Inventory,
		Delete,
		QuickHeal,
		QuickQuiver,
		Pause,
		Preset,
		Move,
		SpellHotKey,
		AltAttack
	}

	public enum Axes 
	{
		JoyX,
		JoyY,
		XboxLT,
		XboxRT,
		XboxPadX,
		XboxPadY,
		PS3PadX,
		PS3PadY,
		PS4PadX,
		PS4PadY,
		XboxRightAnalogX,
		XboxRightAnalogY,
		PS3RightAnalogX,
		PS3RightAnalogY,
		PS4RightAnalogX,
		PS4RightAnalogY,
		PSLT,
		PSRT
	}

	public enum PCControl
	{
		None, Keyboard, Mouse
	}

	public enum Name
	{
		Joystick,
		JoystickX,
		Joystick1
	}

	/// <summary>
	/// Explicit values make numbers independent of order; LT is 349 and RT 348, so sorting by value
	/// reverses them.
	/// </summary>
	public enum X360Enum 
	{
		A = 330,
		B = 331,
		X = 332,
		Y = 333,
		LB = 334,
		RB = 335,
		Back = 336,
		Start = 337,
		L3 = 338,
		R3 = 339,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		LT = 349,
		RT = 348
	}

	/// <summary>
	/// Same button names as X360Enum but other numbers, e.g. A is 330 there and 346 here, so match
	/// layouts by name, never by cast.
	/// </summary>
	public enum XboxEnumMac
	{
		B = 347,
		A = 346,
		Y = 349,
		X = 348,
		LB = 343,
		RB = 344, 
		Back = 340, 
		Start = 339,
		L3 = 341, 
		R3 = 342,
		DpadUp = 335,
		DpadDown = 336, 
		DpadLeft = 337,
		DpadRight = 338,
		LT = 333,
		RT = 334
	}

	public enum PS3Enum
	{
		Cross = 332,
		Circle = 331,
		Square = 333,
		Triangle = 330,
		L1 = 334,
		R1 = 335,
		Share = 338,
		Options = 341,
		L3 = 339,
		R3 = 340,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		L2 = 336,
		R2 = 337
	} 

	/// <summary>
	/// DpadRight is 335 and DpadDown 336 here, and PS exists here but not in PS3Enum.
	/// </summary>
	public enum PS3EnumMac
	{
		Cross = 344,
		Square = 345,
		Triangle = 342,
		Circle = 343,
		L1 = 340,
		R1 = 341,
		Share = 330,
		Options = 333,
		L3 = 331,
		R3 = 332,
		DpadUp = 334,
		DpadDown = 336,
		DpadLeft = 337,
		DpadRight = 335,
		L2 = 338,
		R2 = 339,
		PS = 346
	}
	
	public enum PS4Enum 
	{
		Cross = 331,
		Circle = 332,
		Square = 330,
		Triangle = 333,
		L1 = 334,
		R1 = 335,
		Share = 338,
		Options = 339,
		L3 = 340,
		R3 = 341,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		L2 = 336,
		R2 = 337,
		PS = 342,
		TouchPad = 343
	} 

	/// <summary>
	/// Repeats every PS4Enum value and only lacks TouchPad (343).
	/// </summary>
	public enum PS4EnumMac
	{
		Cross = 331,
		Circle = 332,
		Square = 330,
		Triangle = 333,
		L1 = 334,
		R1 = 335,
		Share = 338,
		Options = 339,
		L3 = 340,
		R3 = 341,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		L2 = 336,
		R2 = 337,
		PS = 342
	} 

	/// <summary>
	/// Identical to X360Enum except L3 and R3, each one higher at 339 and 340.
	/// </summary>
	public enum X360EnumLinux
	{
		A = 330,
		B = 331,
		X = 332,
		Y = 333,
		LB = 334,
		RB = 335,
		Back = 336,
		Start = 337,
		L3 = 339,
		R3 = 340,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		LT = 349,
		RT = 348			
	}

	public enum PSEnumLinux
	{
		Cross = 330,
		Circle = 331,
		Square = 332,
		Triangle = 333,
		L1 = 334,
		R1 = 335,
		Share = 336,
		Options = 337,
		L3 = 339,
		R3 = 340,
		DpadUp = 344,
		DpadDown = 345,
		DpadRight = 346,
		DpadLeft = 347,
		L2 = 349,
		R2 = 348,
		PS = 338				
	}

	public enum VisualPreset
	{
		High, Medium, Low, Custom
	}

	public enum PresetName
	{
		Classic, Legacy, Custom
	}
}
