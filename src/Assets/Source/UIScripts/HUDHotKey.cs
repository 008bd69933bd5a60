using UnityEngine;

// A hot key of the HUD (quick heal, quick quiver, rune screen, ...): it shows how many of its items the inventory
// holds, and flashes when the tutorial points at it.
public class HUDHotKey : OgreBehaviour
{
	[SerializeField]
	private HotKeys.HotKey key;
	[SerializeField]
	private UILabel stock;
	[SerializeField]
	private UITweener flash;

	public HotKeys.HotKey GetKey()
	{
		return key;
	}

	public void LabelUpdate()
	{
		if (key == HotKeys.HotKey.QuickHeal)
			stock.text = PlayerInventory.inventory.HealCount().ToString();
		else if (key == HotKeys.HotKey.QuickQuiver)
			stock.text = PlayerInventory.inventory.QuiverCount().ToString();
	}

	public void Flash()
	{
		flash.ResetToBeginning();
		flash.PlayForward();
	}
}
