/*
 * Names four d-pad directions and seven hot-key entries, without behaviour.
 */
namespace HotKeys
{
	public enum Direction
	{
		DpadUp, DpadDown, DpadLeft, DpadRight
	}

	public enum HotKey
	{
		QuickHeal, QuickQuiver, RuneScreen, Inventory, Close, Attack, Switch
	}
}
