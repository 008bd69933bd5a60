using UnityEngine;

// A slot of the inventory screen and of the shop: one of the player's own slots, an equipped item (with the equip
// type it shows), an item for sale at the shop or the blacksmith, or a loot slot. PlayerInventory and ArmoryUI
// hand the slots their items (an Invent that the slot shares with the inventory) and refresh them; the player
// selects a slot (hover, keys or pad) and confirms it to use, buy or take its item, or drops it.
public class InventSlot : OgreButton
{
	[Header("Slot")]
	[SerializeField]
	private ItemEnums.ItemType slotType;
	[SerializeField]
	private ItemEnums.EquipType equipType = ItemEnums.EquipType.None;

	[Header("Item")]
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel countLabel;

	private Invent invent = new Invent();

	public Invent GetItem()
	{
		return invent;
	}

	public ItemEnums.EquipType GetEquipType()
	{
		return equipType;
	}

	public ItemEnums.ItemType GetSlotType()
	{
		return slotType;
	}

	public bool IsShop()
	{
		return slotType == ItemEnums.ItemType.Shop;
	}

	public bool IsBlackSmith()
	{
		return slotType == ItemEnums.ItemType.BlackSmith;
	}

	public bool IsLoot()
	{
		return slotType == ItemEnums.ItemType.Loot;
	}

	public bool IsEmpty()
	{
		return invent.item == ItemEnums.ItemName.Empty || invent.item == ItemEnums.ItemName.None;
	}

	public void UpdateItem(Invent _invent)
	{
		invent = _invent;
	}

	// shows the item: its icon, and how many there are (the stock of a shop's item)
	public void Refresh()
	{
		if (IsEmpty())
		{
			icon.spriteName = string.Empty;
		}
		else
		{
			string texName = ConsumableBuff.buff.FetchBuffData(invent.item.ToString(), ArmoryManager.FetchType.texName.ToString());
			if (!texName.Contains("Tex"))
			{
				texName += "Tex";
			}
			icon.spriteName = texName;
		}

		if (countLabel != null)
		{
			bool showCount = !IsEmpty() && (IsShop() || IsBlackSmith() || invent.itemCount > 1);
			countLabel.text = showCount ? invent.itemCount.ToString() : string.Empty;
		}
	}

	public void Highlight()
	{
		EnableHighlight(true);
	}

	public void DisableHightlight()
	{
		EnableHighlight(false);
	}

	public override void Select()
	{
		base.Select();
		PlayerInventory.inventory.SetCurrentID(buttonID);
		PlayerInventory.inventory.SlotSelectedType(slotType);

		if (IsEmpty())
		{
			ArmoryUI.armory.HoverOff();
		}
		else
		{
			ArmoryUI.armory.InventPopUp(invent.item.ToString(), invent.itemCount, slotType, equipType);
		}
	}

	// keys and pad move from the selected slot to its neighbours while the inventory or the shop is open
	public override void Update()
	{
		if ((PlayerInventory.inventory.IsInventOpen() || ArmoryUI.armory.IsShopOpen()) && PlayerInventory.inventory.GetCurrentID() == buttonID)
		{
			ProcessInput();
		}
	}

	// confirm: buy at the shop or the blacksmith, take from a loot slot, use from the inventory
	public override void Event()
	{
		if (IsEmpty())
		{
			return;
		}

		if (IsShop() || IsBlackSmith())
		{
			Purchase();
		}
		else if (IsLoot())
		{
			Take();
		}
		else if (!IsEquipment())
		{
			QuickUse();
		}
	}

	// uses one of the item; a talisman (taaviz) is worn in the inventory and is not used up
	public void QuickUse()
	{
		if (IsEmpty() || ArmoryManager.aManager.IsTaaviz(invent.item.ToString()))
		{
			return;
		}

		if (ConsumableBuff.buff.ItemUsed(invent))
		{
			RemoveOne();
			PlayerInventory.inventory.Refresh();
		}
	}

	// drops the item on the floor: one of the inventory's, or the equipped one (the class's own weapon stays)
	public void DestroyItem()
	{
		string itemName = invent.item.ToString();

		if (IsEquipment())
		{
			if (ArmoryManager.aManager.IsDefaultItem(itemName))
			{
				PlayerInventory.inventory.CannotDrop("Cannot drop this item", transform.position);
				return;
			}
			ArmoryManager.aManager.UnEquipItem(itemName);
		}
		else
		{
			PlayerInventory.inventory.ThrowItem(itemName, Player.player.transform.position);
			RemoveOne();
		}

		Player.player.SetBaseAttributes();
		PlayerInventory.inventory.Refresh();
	}

	void Purchase()
	{
		string itemName = invent.item.ToString();

		if (invent.itemCount <= 0)
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat);
			return;
		}

		float cost = float.Parse(ConsumableBuff.buff.FetchBuffData(itemName, ArmoryManager.FetchType.cost.ToString()));
		if (IsShop() && Player.player.GetAttribute().Chindi > 0)
		{
			cost = Mathf.RoundToInt(cost * (100 - Player.player.GetAttribute().Chindi) / 100f);
			if (cost <= 1)
			{
				cost = 1;
			}
		}

		if (!PlayerProfile.profile.HasRequiredCoins(cost))
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NotEnoughGold);
			return;
		}

		PlayerProfile.profile.CoinTransaction(cost);
		invent.itemCount--;
		ArmoryUI.armory.PurchaseShopItem(itemName);
		Refresh();
	}

	// an item of the armoury is equipped as from the floor, anything else goes to the inventory
	void Take()
	{
		string itemName = invent.item.ToString();

		if (ArmoryManager.aManager.EquipItem(itemName, Player.player.transform.position))
		{
			Player.player.GetSFX().SwitchWeapons();
		}
		else if (PlayerInventory.inventory.AddItemToInvent(invent.item, invent.itemCount))
		{
			Player.player.GetSFX().AsuraPickItem();
		}
		else
		{
			return;
		}

		invent.item = ItemEnums.ItemName.Empty;
		invent.itemCount = 0;
		Player.player.SetBaseAttributes();
		PlayerInventory.inventory.Refresh();
		Refresh();
	}

	// a slot that shows what is equipped (PlayerInventory fills these); a talisman's slot holds an inventory item
	bool IsEquipment()
	{
		return equipType != ItemEnums.EquipType.None && equipType != ItemEnums.EquipType.Taaviz;
	}

	// the slot's Invent is the inventory's own: emptied here, it is empty there
	void RemoveOne()
	{
		invent.itemCount--;
		if (invent.itemCount <= 0)
		{
			invent.item = ItemEnums.ItemName.Empty;
			invent.itemCount = 0;
		}

		if (IsEmpty())
		{
			ArmoryUI.armory.HoverOff();
		}
	}
}
