/*
 * A statistics entry for one weapon or one armor piece. It passes the item name to AukaadUI for
 * the unlocked and new checks. When selected and unlocked, it opens the item tab in Aukaad mode,
 * anchored to this button. Deselecting hides the armory hover.
 */
using UnityEngine;

public class ItemUI : AukaadUI 
{
	[Header("Name"), SerializeField]
	private ArmoryEnums.WeaponType weapon = ArmoryEnums.WeaponType.None;
	[SerializeField]
	private ArmoryEnums.Armors armor = ArmoryEnums.Armors.None;

	[Header("PopUp"), SerializeField]
	private ItemTab itemTab;

	public override void EnableMore()
	{
		if(weapon != ArmoryEnums.WeaponType.None)
		{
			stat_name = weapon.ToString();
		}

		if(armor != ArmoryEnums.Armors.None)
		{
			// If both a weapon and an armor are set, the armor name is kept because it is assigned
			// last.
			stat_name = armor.ToString();
		}
		
		stat_name2 = string.Empty;
		
		base.EnableMore();
	}
	
	public override void Select()
	{
		base.Select();


		if(statTex.activeInHierarchy)
		{
			string itemName = string.Empty;
			// Here the weapon is checked first. If neither is set, an empty name is passed to
			// InitItem.
			if(weapon != ArmoryEnums.WeaponType.None)
			{
				itemName = weapon.ToString();
			}
			else if(armor != ArmoryEnums.Armors.None)
			{
				itemName = armor.ToString();
			}
			
			itemTab.InitItem(itemName, 0, ItemEnums.ItemType.Aukaad, ItemEnums.EquipType.None, transform);
		}
	}
	
	public override void UnSelect()
	{
		base.UnSelect();
		
		ArmoryUI.armory.HoverOff();
	}

}
