/*
 * Lists the input devices the game tells apart, with None last at 5.
 */
using UnityEngine;


namespace InputSources
{
	public enum InputSource 
	{
		Keyboard,
		X360,
		XBone,
		PS3,
		PS4,
		None
    }
}
