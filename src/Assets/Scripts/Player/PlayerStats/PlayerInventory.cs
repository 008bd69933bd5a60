using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerInventory : OgreBehaviour
{
    /// <summary>
    /// Instance of the PlayerInventory.
    /// </summary>
public static PlayerInventory inventory;

    /// <summary>
    /// All of the items owned during game.
    /// </summary>
    [SerializeField]
    Dictionary<int, Invent> invent;

    [Header("IDs")]
    /// <summary>
    /// ID offering the current selection.
    /// </summary>
    [SerializeField]
    int selectionID;
    /// <summary>
    /// ID offering the current popup.
    /// </summary>
    [SerializeField]
    int popSelectionID;

    [SerializeField]
    [Header("PopUp")]
    /// <summary>
    /// Pop up text shown when can no longer drop any items.
    /// </summary>
    TweenAlpha cannotDropItem;
    /// <summary>
    /// Effect shown on the cannot be dropped text.
    /// </summary>
    [SerializeField]
    TypewriterEffect typeEffect;
    /// <summary>
    /// Text one the cannot drop popup.
    /// </summary>
    [SerializeField]
    UILabel cannotText;
    [SerializeField]
    [Header("Slots")]
    /// <summary>
    /// List of all the inventory slots possible.
    /// </summary>
    List<InventSlot> inventoryList;

    [Header("HUD Objects")]
    /// <summary>
    /// List of all the HUD objects.
    /// </summary>
    [SerializeField]
    List<GameObject> hudObjects;

    [SerializeField]
    [Header("Inventory Division")]
    /// <summary>
    /// List of slots that are part of the actualy interactive inventory.
    /// </summary>
    List<InventSlot> actualInventory;
    /// <summary>
    /// List of slots that are part of the duplicate inventory.
    /// </summary>
    [SerializeField]
    List<InventSlot> duplicateInventory;

    [Header("Gameobjects")]
    /// <summary>
    /// Camera used for the inventory screen.
    /// </summary>
    [SerializeField]
    GameObject inventoryCam;
    /// <summary>
    /// Inventory game object.
    /// </summary>
    [SerializeField]
    GameObject inventoryGo;

    [Header("Buttons Info")]
    /// <summary>
    /// Actions associated with slots.
    /// </summary>
    [SerializeField]
    GameObject inventoryButtons;

    [Header("Input")]
    /// <summary>
    /// PC input screen.
    /// </summary>
    [SerializeField]
    GameObject pcInput;
    /// <summary>
    /// Xbox input screen.
    /// </summary>
    [SerializeField]
    GameObject x360Input;

    [Header("Hot Keys")]
    /// <summary>
    /// All of the hotkeys when inventory is clsoed.
    /// </summary>
    [SerializeField]
    List<HUDHotKey> updateStock;
    /// <summary>
    /// Controls if the inventory is open or not.
    /// </summary>
    bool inventOpen;


    /// <summary>
    /// Last ranged weapon tracking for mage kit.
    /// </summary>
    [SerializeField]
    ItemEnums.ItemName lastRangeWeapon;
    /// <summary>
    /// Delay time of when the inventory can open.
    /// </summary>
    float delay = -1f;

	public PlayerInventory()
	{
		
	}

    public void Awake()
    {
        inventory = this;
    }

    public override void Update()
    {
        /// Delay pospones the inventory flash and such
        if (delay >= 0)
        {
            delay += Time.deltaTime;
            if (delay >= 0.1f)
            {
                delay = -1;
            }
        }

        /// Gamestate need for contol blocking for failure and cutscenes
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Loading ||
            GameManager.gManager.GetGameState() == GameStates.GameState.GameOver ||
            GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        /// If running rune screen cant open inventory
        if (StatsScreen.stats.IsRuneScreenOpen())
        {
            return;
        }

        if (InputManager.input.GetProcess().Inventory()) { InventoryInteract(); }
        if (InputManager.input.GetProcess().QuickHeal() && !inventOpen) { QuickHeal(); }
        if (InputManager.input.GetProcess().QuickQuiver() && !inventOpen) { QuickArrow(); }

        /// Manage events when inventory is active
        if (inventOpen || ArmoryUI.armory.IsShopOpen())
        {
            /// Event / confirm
            if (InputManager.input.GetProcess().IsConfirm())
            {
                /// Find the slot thats hover ("selected") and trigger
                for (int i = 0; i < inventoryList.Count; i++)
                {
                    if (inventoryList[i].GetButtonID() == GetCurrentID() && inventoryList[i].gameObject.activeInHierarchy)
                    {
                        inventoryList[i].Event();
                    }
                }
            }

            /// Delete and drop
            if (InputManager.input.GetProcess().DeleteDrop() && !TutorialManager.tManager.IsTutorial())
            {
                for (int i = 0; i < inventoryList.Count; i++)
                {
                    if (inventoryList[i].GetButtonID() == GetCurrentID() && inventoryList[i].gameObject.activeInHierarchy &&
                       !inventoryList[i].IsShop() && !inventoryList[i].IsBlackSmith() && !inventoryList[i].IsEmpty())
                    {
                        inventoryList[i].DestroyItem();
                        break;
                    }
                }
            }
        }
    } /// Update

    /// <summary>
    /// When the player tries to drop an item when there is no free space.
    /// </summary>
    public void CannotDrop(string _str, Vector3 pos)
    {
        cannotText.text = _str;
        cannotDropItem.value = 0;
        cannotDropItem.enabled = false;
        cannotDropItem.ResetToBeginning();
        cannotDropItem.PlayForward();
        cannotDropItem.transform.position = pos;
        typeEffect.enabled = false;
        typeEffect.enabled = true;

        if (typeEffect.isActive)
        {
            typeEffect.ResetToBeginning();
        }
    } /// CannotDrop

    /// <summary>
    /// Spawn item when dropping it.
    /// </summary>
    public void ThrowItem(string i, Vector3 pos)
    {
        /// Convert string to invent
        Invent _item = new Invent();
        _item.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), i);
        _item.itemCount = 1;

        /// Try to drop item
        if (!ArmoryManager.aManager.IsDefaultItem(_item.item) && _item.item != ItemEnums.ItemName.Empty && (int)_item.item != 0)
        {
            EventList.eventList.AddDropEvent(ConsumableBuff.buff.FetchBuffData(i, "name"));
            ItemDropManager.idManager.DropScavenge(_item, pos, ItemEnums.DropType.Throw);
        }
    } /// ThrowItem

    /// <summary>
    /// Is inventory open.
    /// </summary>
    public bool IsInventOpen()
    {
        return inventOpen;
    } /// IsInventOpen

    /// <summary>
    /// Interact with the inventory.
    /// </summary>
    public void InventoryInteract()
    {
        if(IsInventOpen())
        {
            InventoryClose();
        }
        else
        {
            InventoryOpen();
        }
    } /// InventoryInteract

    /// <summary>
    /// Open the inventory screen and map.
    /// </summary>
    public void InventoryOpen()
    {
        if (delay != -1)
        {
            return;
        }

        foreach (GameObject go in hudObjects)
        {
            go.SetActive(false);
        }

        /// Cannot drop item pop up
        cannotDropItem.value = 0;
        cannotDropItem.enabled = false;
        delay = 0;
        inventoryGo.SetActive(true);
        inventoryCam.SetActive(true);
        inventOpen = true;

        Refresh();
        EventManager.eManager.UIEventTrigger();

        /// Try to update tutorial
        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Inventory);
        /// Update stats with tooltip
        ArmoryUI.armory.UpdateStats();
    } /// InventoryOpen

    /// <summary>
    /// Close the inventory screen and map.
    /// </summary>
    public void InventoryClose()  
    {
        if (delay != -1)
        {
            return;
        }

        if (inventOpen)
        {
			if(TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.CloseInventory)){
				return;
			}

            foreach (GameObject go in hudObjects)
            {
                go.SetActive(true);
            }

            delay = 0;
            inventOpen = false;
            inventoryGo.SetActive(false);
            inventoryCam.SetActive(false);
            Refresh();
			EventManager.eManager.ResumeGame();

            /// Clear all tooltips in armory
            ArmoryUI.armory.HoverOff();

            /// Try to update tutorial
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Destiny);
        }
    } /// InventoryClose

    /// <summary>
    /// Shop item name at the given index.
    /// </summary>
    string GetShopItem(int index)
    {
        List<string> items = new List<string>();
        items.Add(ItemEnums.ShopExclusive.Aushad.ToString());
        items.Add(ItemEnums.ShopExclusive.Dava.ToString());
        items.Add(ItemEnums.ShopExclusive.Amrut.ToString());
        items.Add(ItemEnums.ShopExclusive.Keys.ToString());
        items.Add(ItemEnums.ShopExclusive.ShopQuiver.ToString());
        items.Add(ItemEnums.ShopExclusive.Water.ToString());
        items.Add(ItemEnums.ShopExclusive.AntiDote.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Whetstone.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Teer.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Jadoogar.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Bal.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Chal.ToString());
		items.Add(ItemEnums.ShopExclusive.Nakshatra.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Anubhav.ToString());
		items.Add(ItemEnums.ShopExclusive.T_Raftaar.ToString());
        return items[index];
    } /// GetShopItem

    /// <summary>
    /// Create dictionary to save the inventory.
    /// </summary>
    public void ResetInvent()
    {
        /// Create invent saved datas.
        invent = new Dictionary<int, Invent>();
        int i = 0;
        for (int j = 0; j < inventoryList.Count; j++)
        {
            /// Create invent object
            Invent _invent = new Invent();

            /// Get the data
            string[] data = GameSave.LoadStrData(GameSave.DataType.InventSlot.ToString() + i.ToString()).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);

            /// Check  for item in the data else its blank!
            if (data.Length > 0)
            {
                /// Set item namme
                _invent.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), data[0]);
                /// Set item quantity
                _invent.itemCount = int.Parse(data[1]);
            }
            /// First shop indexes
            else if(j >= 12 && j <= 26)
            {
                 _invent.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), GetShopItem(j - 12));
                    _invent.itemCount = int.Parse(ArmoryManager.aManager.FetchShopData(_invent.item.ToString(), ArmoryManager.FetchType.qty));
                
            }
            
            i++;

            /// Add the invent object to the dictionary
            invent.Add(j, _invent);

            /// Update the slot with its saved data
            inventoryList[j].UpdateItem(invent[j]);
        }
        Refresh();

        /// Start inventory
        delay = -1;
    } /// ResetInvent

    /// <summary>
    /// Does player have space in his inventory?
    /// </summary>
    public bool HasSpaceLeft(string _check)
    {
        foreach (InventSlot slot in actualInventory)
        {
            if (slot.GetItem().item == ItemEnums.ItemName.Empty)
            {
                return true;
            }
        }
        return false;
    } /// HasSpaceLeft

    /// <summary>
    /// Actual inven slots in the invenetory.
    /// </summary>
    public List<InventSlot> GetInventSlots()
    {
        return actualInventory;
    } /// GetInventSlots

    /// <summary>
    /// Update the stock when the player buys an item.
    /// </summary>
    bool UpdateStock(ItemEnums.ItemName _item, int quantity = 1)
    {
        if (_item == ItemEnums.ItemName.Key)
        {
            PlayerProfile.profile.UpdateKeys(quantity);
            Player.player.GetSFX().AsuraPickItem();
            _item = ItemEnums.ItemName.Empty;
            return true;
        }
        else if(_item == ItemEnums.ItemName.Gold ||
            _item == ItemEnums.ItemName.Gold1 ||
            _item == ItemEnums.ItemName.Gold2 ||
            _item == ItemEnums.ItemName.Gold3 ||
            _item == ItemEnums.ItemName.Gold4 ||
            _item == ItemEnums.ItemName.Gold5)
        {
            PlayerProfile.profile.UpdateCoins(quantity);
            _item = ItemEnums.ItemName.Empty;
            return true;
        }
        return false;
    } /// UpdateStock

    /// <summary>
    /// Add an item to the inventory.
    /// </summary>
    public bool AddItemToInvent(ItemEnums.ItemName item, int quantity = 1)
    {
        if (UpdateStock(item, quantity))
        {
            item = ItemEnums.ItemName.Empty;
            return true;
        }

        foreach (KeyValuePair<int, Invent> _invent in invent)
        {
            if (_invent.Value.item == ItemEnums.ItemName.Empty)
            {
                _invent.Value.item = item;
                _invent.Value.itemCount += quantity;
                Refresh();
                return true;
            }
        }
		Player.player.GetPlayerGUI().SetLabel(Statuses.Status.InventoryIsFull);
        return false;
    } /// AddItemToInvent

    /// <summary>
    /// When the player bought or grab item.
    /// </summary>
    public bool AddItemToInvent(Invent inv)
    {
        /// Add to stock
        if (UpdateStock(inv.item, inv.itemCount))
        {
            inv.item = ItemEnums.ItemName.Empty;
            return true;
        }

        for (int j = 0; j < invent.Count; j++)
        {
            if (invent[j].item == ItemEnums.ItemName.Empty)
            {
                invent[j] = inv;
                return true;
            }
        }
		Player.player.GetPlayerGUI().SetLabel(Statuses.Status.InventoryIsFull);
        return false;
    } /// AddItemToInvent

    /// <summary>
    /// Slot has been emptied so update invent too.
    /// </summary>
    public void ReportEmpty(InventSlot empty)
    {
        int emptyID = inventoryList.IndexOf(empty);
        invent[emptyID] = new Invent();
    } /// ReportEmpty

    /// <summary>
    /// Update inventory HUD.
    /// </summary>
    public void Refresh()
    {
        /// Update the slots for equipping items
        for (int i = 0; i < invent.Count; i++)
        {
            if (inventoryList[i].GetEquipType() != ItemEnums.EquipType.None)
            {
                Invent temp = new Invent();
                string type = string.Empty;
                if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Melee)
                {
                    type = ArmoryManager.aManager.GetCurrentWeapon().ToString();
                }
                else if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Range)
                {
                    type = ArmoryManager.aManager.GetCurrentRangedWeapon().ToString();
                }
                else if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Hand)
                {
                    type = ArmoryManager.aManager.GetCurrentHandArmor().ToString();
                }
                else if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Shoulder)
                {
                    type = ArmoryManager.aManager.GetCurrentArmor().ToString();
                }
                else if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Leg)
                {
                    type = ArmoryManager.aManager.GetCurrentLegArmor().ToString();
                }
                else if (inventoryList[i].GetEquipType() == ItemEnums.EquipType.Taaviz)
                {
                    continue;
                }

                temp.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), type);
                invent[i] = temp;
            }
        }

        /// Update inventory
        for (int i = 0; i < inventoryList.Count; i++)
        {
            /// Do not update replicate lists, only the armory masters.
            if (!inventoryList[i].IsLoot() && 
                !inventoryList[i].IsShop() &&
                !inventoryList[i].IsBlackSmith())
            {
                inventoryList[i].UpdateItem(invent[i]);
            }
            inventoryList[i].Refresh();
        }

        /// Update stock in HUD
        foreach (HUDHotKey hkey in updateStock)
        {
            hkey.LabelUpdate();
        }

        /// Update the armory material list
        for (int i = 0; i < duplicateInventory.Count; i++)
        {
            duplicateInventory[i].UpdateItem(actualInventory[i].GetItem());
            duplicateInventory[i].Refresh();
        }

        /// Achivement for 100% collect
        AchivementCheck();

    } /// Refresh

    /// <summary>
    /// Special access trigger.
    /// </summary>
    public void SpecialAccess(int id)
    {
        foreach (InventSlot slot in actualInventory)
        {
            if (slot.GetButtonID() == id)
            {
                slot.Event();
                break;
            }
        }
    } /// SpecialAccess

    /// <summary>
    /// Flash the tutorial hotkeys.
    /// </summary>
    public void TutorialFlash(HotKeys.HotKey key)
    {
        foreach (HUDHotKey hud in updateStock)
        {
            if (key == hud.GetKey())
            {
                hud.Flash();
            }
        }
    } /// TutorialFlash

    /// <summary>
    /// Flash the tutorial item.
    /// </summary>
    public void TutorialFlash(ItemEnums.ItemName item)
    {
        for (int i = 0; i < inventoryList.Count; i++)
        {
            if (inventoryList[i].GetItem().item == item && (int)item != 0)
            {
                inventoryList[i].Highlight();
            }
            else
            {
                inventoryList[i].DisableHightlight();
            }
        }
    } /// TutorialFlash

    // Select first loot slot
    public void SelectFirstLootSlot()
    {
        for (int i = 0; i < inventoryList.Count; i++)
        {
            if (inventoryList[i].IsLoot())
            {
                inventoryList[i].Select();
                break;
            }
        }
    } /// SelectFirstLootSlot

    /// <summary>
    /// Current selected slot index
    /// </summary>
    public int GetCurrentID()
    {
        return selectionID;
    } /// GetCurrentID

    /// <summary>
    /// Set the current slot index
    /// </summary>
    public void SetCurrentID(int id)
    {
        StartCoroutine(UpdateDelay(id));
    } /// SetCurrentID

    IEnumerator UpdateDelay(int id)
    {
        selectionID = -1;
        yield return new WaitForSeconds(0.15f);
        selectionID = id;
    } /// UpdateDelay

    /// <summary>
    /// Current selected popup index
    /// </summary>
    public int GetPopCurrentID()
    {
        return popSelectionID;
    } /// GetPopCurrentID

    /// <summary>
    /// Set the current popup index
    /// </summary>
    public void SetPopCurrentID(int id)
    {
        StartCoroutine(UpdatePopDelay(id));
    } /// SetPopCurrentID
    
    IEnumerator UpdatePopDelay(int id)
    {
        popSelectionID = -1;
        yield return new WaitForSeconds(0.15f);
        popSelectionID = id;
    } /// UpdatePopDelay

    public void SaveInventory()
    {
        int i = 0;
        for (int j = 0; j < inventoryList.Count; j++)
        {
            GameSave.SaveData(GameSave.DataType.InventSlot.ToString() + i.ToString(),
                              inventoryList[j].GetItem().item.ToString() + ":" +
                              inventoryList[j].GetItem().itemCount.ToString());
            i++;
        }
    } /// SaveInventory

    /// <summary>
    /// When we select the slot we want to change the actions shown on the bottom
    /// </summary>
    public void SlotSelectedType(ItemEnums.ItemType type)
    {
        inventoryButtons.SetActive(false);
        if(type == ItemEnums.ItemType.Inventory || type == ItemEnums.ItemType.Equipped)
        {
            inventoryButtons.SetActive(true);
        }
        else if(type == ItemEnums.ItemType.Loot)
        {
        }
    } /// SlotSelectedType

    /// <summary>
    /// Use healing item 
    /// </summary>
    public void QuickHeal()
    {
        bool hasMeat = false;
        foreach (InventSlot _slot in actualInventory)
        {
            if (_slot.GetItem().item == ItemEnums.ItemName.SmallMeat ||
                _slot.GetItem().item == ItemEnums.ItemName.BigMeat ||
                _slot.GetItem().item == ItemEnums.ItemName.Hrudaya)
            {
                hasMeat = true;
                _slot.QuickUse();
                break;
            }
        }

        if (!hasMeat)
        {
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NoMeat);
        }
    } /// QuickHeal

    /// <summary>
    /// Use all arrow options.
    /// </summary>
    public void QuickArrow()
    {
        InventSlot quiver = null;
        foreach (InventSlot _slot in actualInventory)
        {
            if (_slot.GetItem().item == ItemEnums.ItemName.Arrows5 ||
                _slot.GetItem().item == ItemEnums.ItemName.Arrows15 ||
                _slot.GetItem().item == ItemEnums.ItemName.ArrowsFull ||
                _slot.GetItem().item == ItemEnums.ItemName.ShopQuiver)
            {
                quiver = _slot;
                break;
            }
        }

        if(quiver == null)
        {
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NoQuivers);
        }
        else
        {
            if (!Player.player.GetPlayerAmmo().IsQuiverFull())
            {
                quiver.QuickUse();
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.QuiverUsed);
            }
            else
            {
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.QuiversFull);
            }
        }
    } /// QuickArrow

    /// <summary>
    /// How many quicks in invent.
    /// </summary>
    public int HealCount()
    {
        int total = 0;
        foreach (InventSlot slot in inventoryList)
        {
            if (slot.GetSlotType() == ItemEnums.ItemType.Inventory)
            {
                if (slot.GetItem().item == ItemEnums.ItemName.SmallMeat ||
                    slot.GetItem().item == ItemEnums.ItemName.BigMeat ||
                    slot.GetItem().item == ItemEnums.ItemName.Hrudaya)
                {
                    total += slot.GetItem().itemCount;
                }
            }
        }
        return total;
    } /// HealCount

    /// <summary>
    /// Equip item trigger
    /// </summary>
    public void EquipTrigger(ItemEnums.ItemName _item)
    {
        if (ArmoryManager.aManager.IsWeapon(_item.ToString()))
        {
            string type = ArmoryManager.aManager.FetchItemData(_item.ToString(), ArmoryManager.FetchType.type);
            string wClass = ArmoryManager.aManager.FetchItemData(_item.ToString(), ArmoryManager.FetchType.weaponClass);
            if(type == PlayerEnums.HeroType.Range.ToString())
            {
                if(wClass == ArmoryEnums.ItemClass.Bow.ToString())
                {
                    if(Player.player.GetPlayerAmmo().GetArrows() > 0)
                    {
                        lastRangeWeapon = _item;
                    }
                }
                else
                {
                    lastRangeWeapon = _item;
                }
            }
        }
    } /// EquipTrigger

    /// <summary>
    /// How many arrows are in the inventory.
    /// </summary>
    public int QuiverCount()
    {
        /// Check arrow count first
        int total = 0;
        foreach (InventSlot slot in inventoryList)
        {
            if (slot.GetSlotType() == ItemEnums.ItemType.Inventory)
            {
                if (slot.GetItem().item == ItemEnums.ItemName.Arrows5 ||
                    slot.GetItem().item == ItemEnums.ItemName.Arrows15 ||
                    slot.GetItem().item == ItemEnums.ItemName.ArrowsFull)
                {
                    total += slot.GetItem().itemCount;
                }
            }
        }
        return total;
    } /// QuiverCount

    /// <summary>
    /// Can the player reincarnate?
    /// </summary>
    public bool CanReincarnate()
    {
        foreach (InventSlot slot in inventoryList)
        {
            if (slot.GetItem().item == ItemEnums.ItemName.Nakshatra && !slot.IsShop())
            {
                return true;
            }
        }
        return false;
    } /// CanReincarnate

    /// <summary>
    /// Use a reincarnation.
    /// </summary>
    public void UseReincarnate()
    {
        foreach (InventSlot slot in inventoryList)
        {
            if (slot.GetItem().item == ItemEnums.ItemName.Nakshatra && !slot.IsShop())
            {
                ReportEmpty(slot);
                Refresh();
                break;
            }
        }
    } /// UseReincarnate

    void FixedUpdate()
    {
        if (InputManager.input.IsKeyboard())
        {
            pcInput.SetActive(true);
            x360Input.SetActive(false);
        }
        else
        {
            pcInput.SetActive(false);
            x360Input.SetActive(true);
        }
    }

    /// <summary>
    /// Give player the equip all achivement
    /// </summary>
    void AchivementCheck()
    {
        bool hasAll = true;

        /// Check for all items
        foreach (InventSlot slot in actualInventory)
        {
            if (slot.GetItem().item == ItemEnums.ItemName.Empty)
            {
                hasAll = false;
            }
        }

        // Check for all equiped items
        if (ArmoryManager.aManager.GetCurrentArmor() == ArmoryEnums.ArmorType.None ||
            ArmoryManager.aManager.GetCurrentHandArmor() == ArmoryEnums.HandArmorType.None ||
            ArmoryManager.aManager.GetCurrentLegArmor() == ArmoryEnums.LegArmorType.None ||
            ArmoryManager.aManager.IsDefaultItem(ArmoryManager.aManager.GetCurrentWeapon().ToString()))
        {
            hasAll = false;
        }

        /// Achceve
        if (hasAll && SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.EquipAll, 1);
        }
    }
} /// PlayerInventory

/// <summary>
/// liability class for the inventory buy/ sell
/// </summary>
[System.Serializable]
public class Invent
{
    /// <summary>
    /// Type of item
    /// </summary>
    public ItemEnums.ItemName item;
    /// <summary>
    /// How many of this item
    /// </summary>
    public int itemCount;

    public Invent()
    {
        item = ItemEnums.ItemName.Empty;
        itemCount = 0;
    }
} /// Invent

// liability class for player swap settings
[System.Serializable]
public class PlayerItemSwap
{
    /// <summary>
    /// Specific properties of the swap slot
    /// </summary>
    [SerializeField]
    PlayerEnums.HeroType hType;
    [SerializeField]
    UISprite swapTexture;
    [SerializeField]
    UISprite swapTexture2;

	public PlayerItemSwap()
	{
		
	} 

    /// <summary>
    /// Set hero type
    /// </summary>
    public void SetType(PlayerEnums.HeroType type)
    {
        hType = type;
        SetTexture();
    } /// SetType

    /// <summary>
    /// Set swap texture
    /// </summary>
    void SetTexture()
    {
        if (GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            if (ArmoryManager.aManager.IsDefaultItem(ArmoryManager.aManager.GetCurrentWeapon().ToString()))
            {
                swapTexture.spriteName = "Fist";
            }
            else
            {
                swapTexture.spriteName = "SwordIcon";
            }
        }
        else
        {
            swapTexture.spriteName = "Bow";
        }

        swapTexture2.spriteName = swapTexture.spriteName;
    } /// SetTexture

    /// <summary>
    /// Current hero type
    /// </summary>
    public PlayerEnums.HeroType GetHeroType()
    {
        return hType;
    } /// GetHeroType

    /// <summary>
    /// Ranged / melee swap
    /// </summary>
    public bool SwitchWeapons()
    {
        if (Player.player.GetAttribute().OneShotOneKill > 0)
        {
            return true;
        }

        if (GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            /// No Weapon in that slot
            if((ArmoryManager.aManager.GetRangedWeaponData().weaponClass == ArmoryEnums.ItemClass.None.ToString()))
            {
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NoWeapon);
            }
            /// Ammo is in inventory or desperate skill is charged or boomerang or mage
            else if (Player.player.GetPlayerAmmo().GetArrows() > 0 || Player.player.GetSpell().IsDesperate() ||
                    (ArmoryManager.aManager.GetRangedWeaponData().weaponClass == ArmoryEnums.ItemClass.Boomerang.ToString() ||
                     ArmoryManager.aManager.GetRangedWeaponData().weaponClass == ArmoryEnums.ItemClass.Mage.ToString()))
            {
                SetType(PlayerEnums.HeroType.Range);
                Player.player.GetSFX().SwitchWeapons();
                ArmoryManager.aManager.EquipRangedWeapon(ArmoryManager.aManager.GetCurrentRangedWeapon(), true);
            }
            else
            {
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NoAmmo);
                return false;
            }
        }
        else if (hType == PlayerEnums.HeroType.Range)
        {
            Player.player.GetSFX().SwitchWeapons();
            SetType(PlayerEnums.HeroType.Melee);
            ArmoryManager.aManager.EquipWeapon(ArmoryManager.aManager.GetCurrentWeapon(), true);
        }

        Player.player.SetBaseAttributes();
        return true;
    } /// SwitchWeapons
} /// PlayerItemSwap

/// <summary>
/// Player lock on
/// </summary>
public class PlayerLockOn : OgreBehaviour 
{
    Transform lockON;
    Transform playerTrans;
    Transform potLockON;

    public PlayerLockOn()
    {
        
    }

    public void Awake()
    {
        playerTrans = transform;
    } /// Awake

    public void ResetLockOn()
    {
        lockON = null;
    } /// ResetLockOn

    public override void Update()
    {
        if (!InputManager.input.IsKeyboard())
        {
            if (lockON != null && !Player.player.IsDead())
            {
                if (Player.player.GetAsuraMove().IsAttacking())
                {
                    playerTrans.LookAt(new Vector3(lockON.position.x, playerTrans.position.y, lockON.position.z));
                }
                else if (Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Idle)
                {
                    Vector3 direction = new Vector3(lockON.position.x, playerTrans.position.y, lockON.position.z) - playerTrans.position;

                    float step = 100f * Time.deltaTime;
                    Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, step, 0.0f);

                    playerTrans.rotation = Quaternion.LookRotation(newDirection);
                } /// if (Player.player.GetAsuraMove().IsAttacking())
            } /// if (lockON != null)
        } /// if (!InputManager.input.IsKeyboard())
    } /// Update

    void FixedUpdate()
    {
        if (InputManager.input.IsKeyboard())
        {
            MouseHover();
        }
        else
        {
            AutoLock();
        }
    }

    void AutoMouseLock()
    {
        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            if (!LockOn(135f))
            {
                ResetLockOn();
            }
        }
    }

    /// <summary>
    /// When we are not using a mouse we gotta lock on
    /// </summary>
    void AutoLock()
    {
        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            if (!LockOn(135f))
            {
                ResetLockOn();
            }
        }
        else
        {
            if(!LockOn(90f))
            {
                ResetLockOn();
            }
            LockOn(45f);
            LockOn(25f);
        }
    } /// AutoLock
   
    /// <summary>
    /// Auto Raycasted lock on
    /// </summary>
    bool LockOn(float coneAngle)
    {
        bool lockedOn = false;
        float shortestDistance = 20;

        /// Grab all traps first because they should have priority
        GameObject[] traps = GameObject.FindGameObjectsWithTag(Tags.Tag.Trap.ToString());
        IEnumerable<GameObject> validTraps = traps.Where(
                                   trap => (Vector3.Angle(trap.transform.position - playerTrans.position, playerTrans.forward) < coneAngle * 0.5f));
        List<GameObject> objFinal = validTraps.ToList();

        foreach (GameObject trap in objFinal)
        {
            /// Activated the hiddent traps
            Transform trapObj = trap.transform.FindChild("Object");
            if (trapObj != null)
            {
                TrapBase tBase = trapObj.GetComponent<TrapBase>();
                if (tBase.IsCurrentTrapActive())
                {
                    float distance = Vector3.Distance(playerTrans.position, trap.transform.position);

                    if (distance < shortestDistance)
                    {
                        SetLockOn(trap.transform);
                        shortestDistance = distance;
                        lockedOn = true;
                    }
                }
            }
            else
            {
                float distance = Vector3.Distance(playerTrans.position, trap.transform.position);

                if (distance < shortestDistance)
                {
                    SetLockOn(trap.transform);
                    shortestDistance = distance;
                    lockedOn = true;
                }
            }
        }

        if(Player.player.GetRoom() != null)
        {
             /// Next grab all the enemies
            List<Enemy> enemies = Player.player.GetRoom().FilteredEnemies();
            IEnumerable<Enemy> validEnemies = enemies.Where(
                                       enemy => (Vector3.Angle(enemy.transform.position - playerTrans.position, playerTrans.forward) < coneAngle * 0.5f));
            List<Enemy> enemyFinal = validEnemies.ToList();

            
            foreach (Enemy enemy in enemyFinal)
            {
                float distance = Vector3.Distance(playerTrans.position, enemy.transform.position);
                if (distance < shortestDistance && enemy.GetEnemyState() != Enemy.EnemyState.InitDelay && enemy.IsReady())
                {
                    SetLockOn(enemy.transform);
                    shortestDistance = distance;
                    lockedOn = true;
                }
            }
        }


        /// Then grab the obstacles that block player action
        if (!lockedOn)
        {
            traps = GameObject.FindGameObjectsWithTag(Tags.Tag.InteractiveObstacle.ToString());
            validTraps = traps.Where(
                                       trap => (Vector3.Angle(trap.transform.position - playerTrans.position, playerTrans.forward) < coneAngle * 0.5f));
            objFinal = validTraps.ToList();

            foreach (GameObject trap in objFinal)
            {
                float distance = Vector3.Distance(playerTrans.position, trap.transform.position);

                if (distance < shortestDistance)
                {
                    SetLockOn(trap.transform);
                    shortestDistance = distance;
                    lockedOn = true;
                }
            }
        }

        return lockedOn;
    } /// LockOn

    /// <summary>
    /// Current lock on target
    /// </summary>
    public Transform GetLockOn()
    {
        return lockON;
    } /// GetLockOn

    /// <summary>
    /// Forces a lockon on a certain target
    /// </summary>
    public void SetLockOn(Transform t)
    {
        lockON = t;
    } /// SetLockOn

    /// <summary>
    /// Mouse hovering lock on
    /// </summary>
    void MouseHover()
    {
        if (InputManager.input.IsKeyboard() && GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            SetLockOn(OgreCursor.cursor.GetTrans());
        }
    } /// MouseHover
} /// PlayerLockOn

// This class is used to fire particles at a specific time in animations
[System.Serializable]
public class PlayerReleaseParticles 
{
    /// <summary>
    /// Shoot bullets from this position.
    /// </summary>
    [Header("Boomerang")]
    public Transform bowShootPos;
    /// <summary>
    /// Shoot bullets from this position.
    /// </summary>
    [Header("Boomerang")]
    public Transform boomerangShootPos;
    public Transform boomerangParticlePos;

    [Header("Spear")]
    public Transform spearShootPos;
    public Transform spearParticlePos;
    [Header("Mage")]
    public System.Collections.Generic.List<Transform> mageParticlePos;

    [Header("Spell Particles")]
    public ParticleSystem daggerParticle;
    public ParticleSystem hammerParticle;

} /// PlayerReleaseParticles
