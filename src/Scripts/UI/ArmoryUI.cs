/*
 * Drives the shop, blacksmith and armory screens. It opens and closes the shop panel with tweens
 * and game-state changes, fills the blacksmith slots from the floor's item names, and routes item
 * selection into the item popup and the comparison tab. It also writes rune previews and player
 * stats into labels. lastItem and specialHUD are shared by the selection, hover and close paths:
 * lastItem suppresses reopening the same item, and specialHUD keeps an inventory popup open
 * against PopOff until HoverOff clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;



public class ArmoryUI : OgreBehaviour {
	/// <summary>
	/// Holds whichever instance ran Awake last; it is null before any Awake.
	/// </summary>
	public static ArmoryUI armory;
	[Header("Item PopUp")]
	[SerializeField]
	ItemTab hudArmory;
    [SerializeField]
    ItemTab equippedTab;
	/// <summary>
	/// Name of the item last opened by SelectItem. Selecting the same name again is ignored until
	/// PopOff, MainMenuBehaviour or ResetBehaviour clears it.
	/// </summary>
	string lastItem = string.Empty;

	[Header("Shop")]
	[SerializeField]
	TweenAlpha shopObject;
	[SerializeField]
	TweenAlpha shopPopUp;
	[SerializeField]
	TweenAlpha blackSmithPopUp;
	[SerializeField]
	List<PurchaseTween> purchaseTween;
	[SerializeField]
	GameObject openShop;
	[SerializeField]
	List<InventSlot> shopList1;
	[SerializeField]
	List<InventSlot> blackSmithList;
	[SerializeField]
	List<GameObject> shopTypes;

	[Header("Inventory Attributes")]
	[SerializeField]
	List<UILabel> meleeLabel;
	[SerializeField]
	List<UILabel> rangeLabel;
	[SerializeField]
	List<UILabel> mageLabel;
	[SerializeField]
	List<UILabel> healthLabel;
	[SerializeField]
	List<UILabel> msLabel;
	[SerializeField]
	List<UILabel> staminaLabel;
	[SerializeField]
	List<UISlider> healthSlider;
	[SerializeField]
	List<UILabel> burnLabel;
	[SerializeField]
	List<UILabel> poisonLabel;

	[Header("Rune Stat")]
	[SerializeField]
	UILabel runeMeleeLabel;
	[SerializeField]
	UILabel runeRangeLabel;
	[SerializeField]
	UILabel runeMagicLabel;
	[SerializeField]
	UILabel runeStaminaLabel;
	[SerializeField]
	UILabel runeHealthLabel;
	[SerializeField]
	UILabel runeBurnLabel;
	[SerializeField]
	UILabel runePoisonLabel;

	/// <summary>
	/// True while a popup opened by InventPopUp is showing. It makes PopOff do nothing, and
	/// HoverOff clears it before calling PopOff.
	/// </summary>
	bool specialHUD = false;

	private void Awake()	{
		armory = this;
	}

	public override void Start()
	{
		// A null rune blanks every rune preview label at start.
		UpdateRuneStat(null);
	}

	public override void MainMenuBehaviour()
	{
		specialHUD = false;
		lastItem = string.Empty;
	}

	public override void ResetBehaviour()
	{
		specialHUD = false;
		lastItem = string.Empty;
	}

	public override void PauseBehaviour()
	{
		HoverOff();
	}

	public string BlackSmithItemName(int slotIndex, int shopNumber, List<InventSlot> genList)
	{
		List<string> itemList = new List<string>(FloorManager.fManager.GetBlackSmithItems());
		// Returns the name at slotIndex from a copy of the floor's blacksmith item list; an index
		// past its count throws ArgumentOutOfRangeException.
		string itemName = itemList[slotIndex];

		return itemName;
	}

	public void UpdateShopList()
	{
		for(int i = 0; i < blackSmithList.Count; i++)
		{
			Invent item = new Invent();
			item.itemCount = 1;
			// Each slot gets a single-count item whose enum value is parsed from the name at the
			// same index. A name that is not an ItemName member makes Enum.Parse throw, which
			// stops the loop before Refresh.
			item.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), BlackSmithItemName(i, 1, blackSmithList));

			blackSmithList[i].UpdateItem(item);
		}

		Refresh();
	}

	public void PopUpName(string i)
	{
		// Every tween is sent out before any is sent back in with the new name.
		foreach(PurchaseTween pt in purchaseTween)
        {
            pt.TweenOut();
        }

		foreach(PurchaseTween pt in purchaseTween)
		{
			pt.TweenIn(i);
		}	
	}


	public void ShopPopUpOpen()
	{
	    // Opens only when the popup's alpha tween sits at 0 and the item popup is closed, so a
	    // repeated call while it is visible does nothing.
	    if(shopPopUp.value == 0 && !hudArmory.IsOpen())
        {
            shopPopUp.PlayForward();
        }
	}

	public void BlackSmithOpen()
	{
		if(blackSmithPopUp.value == 0 && !hudArmory.IsOpen())
        {
            blackSmithPopUp.PlayForward();
        }
	}

	public void ShopPopUpClose()
	{
		// Reverses both popups together, so closing the shop popup also hides the blacksmith
		// popup.
		shopPopUp.PlayReverse();
		blackSmithPopUp.PlayReverse();
	}

	public bool IsShopOpen()
	{
		// Both IsShopOpen and IsOpen report whether the shop root is active in the hierarchy,
		// which requires its parents to be active as well.
		if(openShop.activeInHierarchy)
		{
			return true;
		}

		return false;
	}

	public bool IsOpen()
	{
		if(openShop.activeInHierarchy)
		{
			return true;
		}

		return false;
	}

	public void OpenShop()
	{
	    // The menu state is set first, then the slots are redrawn before the panel is activated
	    // and its fade restarts from the beginning.
	    GameManager.gManager.SetGameState(GameStates.GameState.InGameMenu);
		Refresh();
		UISFX.sfx.ShopOpen();
		openShop.SetActive(true);
		shopObject.ResetToBeginning();
		shopObject.PlayForward();
	}

	public void PurchaseShopItem(string itemType)
	{
		// The name of EquipType.None means there is nothing to buy, so the method returns before
		// the sound plays or the order is sent.
		if(itemType == ItemEnums.EquipType.None.ToString()) { return; }

		UISFX.sfx.ShopBought();
		ArmoryManager.aManager.ProcessShopOrder(itemType);
	}

	public void Refresh()
	{
		foreach(InventSlot i in shopList1)
		{
			i.Refresh();
		}

		foreach(InventSlot i in blackSmithList)
		{
			i.Refresh();
		}
	}

	public void Close()
	{
		// The item popup closes normally, while the comparison tab is force-closed.
		if(hudArmory.IsOpen()) { hudArmory.Close(); }
		if(equippedTab.IsOpen()) { equippedTab.ForceClose(); }
	}

	public void SelectItem(string item, ItemEnums.ItemType itemCategory, ItemEnums.EquipType eType, int cost = 0)
	{
		// Selecting the item already shown returns early, so the popup is not reloaded; lastItem
		// must be cleared before the same item can open again.
		if(lastItem == item) { return; }
		// The shop and blacksmith popups are hidden before the item popup opens.
		ShopPopUpClose();
		lastItem = item;
		hudArmory.Open();
        LoadItemData(item, itemCategory, eType, cost);
	}

	public void InventPopUp(string item, int count, ItemEnums.ItemType type, ItemEnums.EquipType equipType)
    {
        // Marks the popup as held, so PopOff leaves it open until HoverOff.
        specialHUD = true;
       	hudArmory.InitItem(item, count, type, equipType);
		OpenEquippedTab(item, type);
    }

    public void HoverOff()
    {
        specialHUD = false;
        PopOff();
    }

	public void PopOff()
	{		
		// While specialHUD is set nothing closes. Otherwise the selection is forgotten, and the
		// popups close only if the shop panel is inactive.
		if(!specialHUD)
		{
			lastItem = string.Empty;
			if(!IsShopOpen()) { Close(); }
		}
	}

	public void OpenShopType(RoomEnums.RoomType sType)
	{
		ShopPopUpClose();

		// Depth of field is on for every shop room type and off for Empty, which CloseArmory
		// passes to reset the view.
		if(sType == RoomEnums.RoomType.Empty)
		{
			GameCam.cam.EnableDOF(false);
		}
		else
		{
			GameCam.cam.EnableDOF(true);
		}

		if(sType == RoomEnums.RoomType.BlackSmith)
		{
			Player.player.GetSFX().BlackSmithOpen();
		}

		// Only the child whose GameObject name equals the room type's enum name stays active; all
		// the others are deactivated.
		foreach(GameObject obj in shopTypes)
		{
			if(obj.name.Equals(sType.ToString()))
			{
				obj.SetActive(true);
			}
			else
			{
				obj.SetActive(false);
			}
		}
	}

	IEnumerator DelayClose()
	{
		shopObject.PlayForward();
		// The panel is deactivated only after waiting the tween's duration, so the tween plays
		// before the panel disappears.
		yield return new WaitForSeconds(shopObject.duration);
		openShop.SetActive(false);
	}

	public void CloseShop()
	{
        StartCoroutine(DelayClose()); 
	}

	public void CloseArmory()
	{
        // The Running state is restored only when the rune screen is not open, so that screen
        // keeps its menu state.
        if(!StatsScreen.stats.IsRuneScreenOpen()) 
        {
            GameManager.gManager.SetGameState(GameStates.GameState.Running);
        }
		Close();
		CloseShop();
		// Clears the player's shop reference, then resets the room view to Empty, which turns
		// depth of field off and deactivates the shop type objects.
		Player.player.AssingGameShop(null);
		OpenShopType(RoomEnums.RoomType.Empty);
		HoverOff();
	}

    private void OpenEquippedTab(string _loadItem, ItemEnums.ItemType itemCategory)
	{
        // Equipped items, and items for which IsTaaviz is true, get no comparison tab; other items
        // show the item RelatedItem names, if there is one.
        if(itemCategory == ItemEnums.ItemType.Equipped || ArmoryManager.aManager.IsTaaviz(_loadItem))
		{
			equippedTab.ForceClose();
		}
		else
		{
            string oppEquip = ArmoryManager.aManager.RelatedItem(_loadItem);

            // Both an empty and a null name mean there is no related item.
            if(oppEquip != string.Empty && oppEquip != null)
            {
                equippedTab.InitItem(oppEquip, 0, itemCategory, ItemEnums.EquipType.None);
            }
            else
            {
                equippedTab.ForceClose();
            }
		}
	}

    public void LoadItemData(string loadItem, ItemEnums.ItemType itemCategory, ItemEnums.EquipType eType, int cost = 0)
	{
        OpenEquippedTab(loadItem, itemCategory);

        // All three branches make the same call, so the category only changes what OpenEquippedTab
        // and InitItem do with it.
        if(itemCategory == ItemEnums.ItemType.Loot)
		{
            hudArmory.InitItem(loadItem, cost, itemCategory, eType);
		}
		else if(itemCategory == ItemEnums.ItemType.Shop || itemCategory == ItemEnums.ItemType.BlackSmith)
		{
            hudArmory.InitItem(loadItem, cost, itemCategory, eType);
		}
		else
		{
            hudArmory.InitItem(loadItem, cost, itemCategory, eType);
		}
	}

    private bool ExceptionRune(RuneTween rt)
    {
        // True for any non-null rune except IncreaseMeleeDmgUpgrade and BonusHealthUpgrade, the
        // two upgrade runes whose previews are still drawn.
        if(rt != null && (rt.GetRuneType() != RuneManager.RuneType.IncreaseMeleeDmgUpgrade && rt.GetRuneType() != RuneManager.RuneType.BonusHealthUpgrade))
        {
            return true;
        }
        return false;
    }

	public void UpdateRuneStat(RuneTween rt)
	{
        // The range label is reset to red on every call, and only the Ranger Vengeance branch
        // turns it green. A class type other than the four handled leaves the label texts
        // unchanged.
        runeRangeLabel.color = Color.red;
		// Nothing is previewed for a null rune, a rune already selected, or an upgrade rune
		// outside the two exceptions. Null is tested first, so no later call is made on it.
		if(rt == null || rt.IsSelected() || (rt.IsUpgradeRune() && ExceptionRune(rt)))
		{
			runeMeleeLabel.text = string.Empty;
			runeRangeLabel.text = string.Empty;
			runeMagicLabel.text = string.Empty;
			runeStaminaLabel.text = string.Empty;     
			runeHealthLabel.text = string.Empty;
			runeBurnLabel.text = string.Empty;
			runePoisonLabel.text = string.Empty;
		}
		else if(rt.GetClassType() == RuneEnums.ClassType.Warrior)
		{
			int secondVal = 0;
			if(rt.GetRuneType() == RuneManager.RuneType.IncreaseMeleeDmg)
			{
				string runeValStr = StatsScreen.stats.GetRuneValueStr(rt.GetRuneType()); 
				// The value string is split on ':' with empty parts dropped, and the first part is
				// the bonus: "12:3" gives 12. An empty string leaves no parts and throws
				// IndexOutOfRangeException, and a non-numeric first part throws FormatException.
				string[] strSplit = runeValStr.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
				secondVal = int.Parse(strSplit[0]);
				// The base melee rune adds its bonus to the design damage value (damage 10 and
				// bonus 5 show +15), while range and magic show the plain design value.
				runeMeleeLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal() + secondVal);
                runeRangeLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal().ToString());
                runeMagicLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal().ToString()); 
			}
			else if(rt.GetRuneType() == RuneManager.RuneType.IncreaseMeleeDmgUpgrade)
			{
				string runeValStr = StatsScreen.stats.GetRuneValueStr(rt.GetRuneType());
				string[] strSplit = runeValStr.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
				secondVal = int.Parse(strSplit[0]);
				// The upgrade shows only its own bonus, without the design damage value.
				runeMeleeLabel.text = "+" + secondVal;

            	runeRangeLabel.text = string.Empty;
                runeMagicLabel.text = string.Empty;
			}
			else
			{
				runeMeleeLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal());
                runeRangeLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal().ToString());
                runeMagicLabel.text = "+" + (DesignCommander.dCommander.GetDamageVal().ToString());
			}

			runeStaminaLabel.text = string.Empty;     
			runeHealthLabel.text = string.Empty;
			runeBurnLabel.text = string.Empty;
			runePoisonLabel.text = string.Empty;
		}
		else if(rt.GetClassType() == RuneEnums.ClassType.Ranger)
		{
			int secondVal = 0;
			if(rt.GetRuneType() == RuneManager.RuneType.Vengeance || rt.GetRuneType() == RuneManager.RuneType.VengeanceUpgrade)
			{
				string runeValStr = StatsScreen.stats.GetRuneValueStr(rt.GetRuneType());
				string[] strSplit = runeValStr.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
				secondVal = int.Parse(strSplit[0]);
				runeRangeLabel.color = Color.green;
				runeRangeLabel.text = "+" + (secondVal);
			}
			else
			{
				runeRangeLabel.text = string.Empty;
			}
			runeMeleeLabel.text = string.Empty;
			runeMagicLabel.text = string.Empty;
			// Ranger previews always show the design stamina value; range shows a bonus only for
			// Vengeance and its upgrade.
			runeStaminaLabel.text = "+" + (DesignCommander.dCommander.GetStaminaVal());     
			runeHealthLabel.text = string.Empty;
			runeBurnLabel.text = string.Empty;
			runePoisonLabel.text = string.Empty;
		}
		else if(rt.GetClassType() == RuneEnums.ClassType.Paladin)
		{
			int secondVal = 0;
			if(rt.GetRuneType() == RuneManager.RuneType.BonusHealth)
			{
				string runeValStr = StatsScreen.stats.GetRuneValueStr(rt.GetRuneType());
				string[] strSplit = runeValStr.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
				secondVal = int.Parse(strSplit[0]);
				// BonusHealth adds its bonus to the design health value, the upgrade shows its
				// bonus alone, and other Paladin runes show the design value.
				runeHealthLabel.text = "+" + (DesignCommander.dCommander.GetHealthVal() + secondVal);
			}
			else if(rt.GetRuneType() == RuneManager.RuneType.BonusHealthUpgrade)
			{
				string runeValStr = StatsScreen.stats.GetRuneValueStr(rt.GetRuneType());
				string[] strSplit = runeValStr.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
				secondVal = int.Parse(strSplit[0]);
				runeHealthLabel.text = "+" + secondVal;
			}
			else
			{
				runeHealthLabel.text = "+" + (DesignCommander.dCommander.GetHealthVal());
			}

			runeMeleeLabel.text = string.Empty;
			runeRangeLabel.text = string.Empty;
			runeMagicLabel.text = string.Empty;
			runeStaminaLabel.text = string.Empty;  
			runeBurnLabel.text = string.Empty;
			runePoisonLabel.text = string.Empty;
		}
		else if(rt.GetClassType() == RuneEnums.ClassType.Mage)
		{
			runeMeleeLabel.text = string.Empty;
			runeRangeLabel.text = string.Empty;
			runeMagicLabel.text = string.Empty;
			runeStaminaLabel.text = string.Empty;     
			runeHealthLabel.text = string.Empty;
			// Mage runes preview only the design burn and poison damage.
			runeBurnLabel.text = "+" + DesignCommander.dCommander.GetBurn().damage.ToString();
			runePoisonLabel.text = "+" + DesignCommander.dCommander.GetPoison().damage.ToString();
		}
	}


	public void UpdateStats()
	{
		foreach(UISlider slider in healthSlider)
		{
			// Every health slider gets the same HP value from the player.
			slider.value = Player.player.GetHPValue();
		}

        float healthAttr = Player.player.GetAttribute().Health;

        // Each damage label reads low-high, with the damage buff added to both ends and the
        // DmgRange attribute shown first. Buff 2, MeleeDmgRange 5 and MeleeDamage 9 show "7-11".
        float meleeBaseDamage = (Player.player.GetDmgBuff() + Player.player.GetAttribute().MeleeDamage);
        float meleeBonusDamage = Player.player.GetDmgBuff() + Player.player.GetAttribute().MeleeDmgRange;

        // Ranged damage also adds the enemy manager's bounty damage to both ends.
        float rangeBaseDamage = (Player.player.GetDmgBuff() + Player.player.GetAttribute().RangeDamage) + EnemyManager.eManager.BountyDamage();
       	float rangeBonusDamage = Player.player.GetDmgBuff() + Player.player.GetAttribute().RangeDmgRange + EnemyManager.eManager.BountyDamage();

        float mageBaseDamage = Player.player.GetDmgBuff() + Player.player.GetAttribute().MageDamage;
        float mageBonusDamage = Player.player.GetDmgBuff() + Player.player.GetAttribute().MageDmgRange;

        foreach(UILabel meleeLbl in meleeLabel)
        {
            meleeLbl.color = Color.white;
            meleeLbl.text = meleeBonusDamage + "-" + meleeBaseDamage;
        }

        foreach(UILabel rangeLbl in rangeLabel)
        {
            rangeLbl.color = Color.white;

            // The ranged and magic labels are exclusive: IsMage decides which one shows numbers,
            // and the other reads Not Equipped.
            if(ArmoryManager.aManager.IsMage())
            {
                rangeLbl.text = "Not Equipped";
            }
            else
            {
                rangeLbl.text = rangeBonusDamage + "-" + rangeBaseDamage;
            }
        }

        foreach(UILabel mageLbl in mageLabel)
        {
            mageLbl.color = Color.white;
            if(!ArmoryManager.aManager.IsMage())
            {
                mageLbl.text = "Not Equipped";
            }
            else
            {
                mageLbl.text = mageBonusDamage + "-" + mageBaseDamage;
            }
        }

        foreach(UILabel heaLbl in healthLabel)
        {   
            heaLbl.color = Color.white;
            // Shows current HP over the Health attribute.
            heaLbl.text = Player.player.GetHP() + "/" + healthAttr;
        }

        foreach(UILabel msLbl in msLabel)
        {
            msLbl.color = Color.white;
            msLbl.text = AsuraStats.stats.MSConverteredStr().ToString();
        }

        foreach(UILabel sminaLbl in staminaLabel)
        {
            sminaLbl.color = Color.white;
            sminaLbl.text = Player.player.GetAttribute().Stamina.ToString();
        }

        foreach(UILabel burnLbl in burnLabel)
        {
            burnLbl.color = Color.white;
            // Burn and poison show per-second damage taken from the player's attributes.
            burnLbl.text = (Player.player.GetAttribute().GetBurn().damage + "/s");
        }

        foreach(UILabel poisonLbl in poisonLabel)
        {
            poisonLbl.color = Color.white;
            poisonLbl.text = (Player.player.GetAttribute().GetPoison().damage + "/s");
        }
    }
}
