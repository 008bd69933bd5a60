/*
 * Chooses, places and tracks item drops in the world, and also holds the input mapping, per-floor
 * pot drops and pause-pose helpers used around them. Chest loot is rolled from per-category pools
 * supplied by FloorManager. A category drops only while its GameSave flag is 0, and
 * RegisterItemDrop sets that flag to 1 and appends the item name to a colon-separated ignore list,
 * so each category and item tends to drop once until the pools empty and are reset. Every placed
 * item takes the first inactive ScavengeDrop from scavengeList. FixedUpdate keeps the nearest
 * reachable drop and the mouse-hovered drop current for the pickup UI. SaveItems and LoadItems
 * write and read placed drops through numbered GameSave slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;
using System.Linq;
using System;
public class ItemDropManager : OgreBehaviour {

    #region THE EXCUTIVE CODE

    public enum ItemRolls
    {
        Melee=0,
        Range=1,
        Mage=2,
        HandArmor=3,
        LegArmor=4,
        ShoulderArmor=5
    }
    /// <summary>
    /// Static access point, assigned in Awake; if several instances wake, the last one assigned is
    /// the one used.
    /// </summary>
    public static ItemDropManager idManager;
    /// <summary>
    /// Created in Awake and handed out by GetRNG, so GetRNG returns null if it is called before
    /// Awake has run.
    /// </summary>
    private ItemRNG rng;

    [SerializeField][Header("PotDrops")]
    private PotDrops potDrop;

    /// <summary>
    /// Pool of drop objects shared by placement, nearest-drop search, hover highlighting and
    /// saving; it is filled in the inspector or replaced by EditorPaste.
    /// </summary>
    [SerializeField]
    [Header("Pool")]
    List<ScavengeDrop> scavengeList;
    /// <summary>
    /// Candidate item names for the current roll; ItemTypeRoll clears it at the start of every
    /// roll.
    /// </summary>
    List<string> itemList;

    /// <summary>
    /// Set by DropItem just before rolling, so that the FloorManager pool getters in WeaponRoll and
    /// ArmorRoll see the chest being opened.
    /// </summary>
    ChestDrop.ChestType chestType;

    /// <summary>
    /// Recomputed every unpaused FixedUpdate. It is null when no drop qualifies or when an enemy is
    /// reported nearby.
    /// </summary>
    private ScavengeDrop nearestScavenge;

    public void Awake()
    {
        // Assigned before the lists are built, so other objects that read idManager during their
        // own Awake may still see itemList and rng unset.
        idManager = this;
        itemList = new List<string>();
        rng = new ItemRNG();
    }

    /// <summary>
    /// Candidates from itemList that pass the ignore checks; RandItem picks its result from this
    /// list.
    /// </summary>
    List<string> dropList;

    /// <summary>
    /// Inspector-visible copy of the last dropList that RandItem picked from.
    /// </summary>
    [SerializeField]
    [Header("Debug")]
    List<string> debugPool;

    /// <summary>
    /// Category labels ("Melee", "Hand" and so on) appended by RegisterItemDrop; it is cleared when
    /// a roll finds nothing left to drop.
    /// </summary>
    [SerializeField]
    List<string> drops;

    public override void ResetBehaviour()
    {
        ResetEverything();
    }

    public override void MainMenuBehaviour() {
        ResetEverything();
	}

    public ItemRNG GetRNG()
    {
        return rng;
    }

    /// <summary>
    /// Stops every coroutine so that delayed drops still waiting in DropWithDelay or Drops are not
    /// placed after a reset. It then clears the hover state and switches off every pooled drop.
    /// </summary>
    void ResetEverything() {
        StopAllCoroutines();
        rayCastHit = null;
        foreach (ScavengeDrop scavenge in scavengeList)
        {
            scavenge.TriggerOff();
        }
    }

    /// <summary>
    /// Builds dropList for one chest roll. A hack item that is not Empty replaces the pools
    /// entirely. Otherwise each category whose save flag is still 0 adds its FloorManager pool. If
    /// filtering leaves nothing, the method clears the drop log, resets saved drop state and calls
    /// itself again, repeating until dropList is non-empty.
    /// </summary>
    void ItemTypeRoll()
    {
		itemList.Clear ();
        if(HackManager.hack.GetHackItem()==ItemEnums.ItemName.Empty.ToString())
        {
            WeaponRoll();
            ArmorRoll();
        }
        else
        {
            itemList.Add(HackManager.hack.GetHackItem());
        }
        dropList = new List<string>();
        for (int i = 0; i < itemList.Count; i++)
        {
            // In the tutorial every candidate is kept. Outside it, an item is dropped from the
            // list if it was already recorded, or if its category flag is 1. For example, a hack
            // item whose category has already dropped is filtered out.
            if(TutorialManager.tManager.IsTutorial() || !IgnoreAllDroppedItem(itemList[i].ToString()))
            {
                dropList.Add(itemList[i].ToString());
            }
            
        }
        
        if(dropList.Count==0)
        {
            drops.Clear();
            GameSave.ResetDrops();
            ItemTypeRoll();
            // Logged only after the recursive roll has returned, so a chain of retries prints one
            // line per level.
            Debug.LogError("Rolling Again!");
        }
    }

    /// <summary>
    /// Replaces the pool with the ScavengeDrop on each given transform. A transform without that
    /// component adds a null entry, which later loops over scavengeList would dereference.
    /// </summary>
    public void EditorPaste(Transform[] data)
    {
        scavengeList = new List<ScavengeDrop>();
        foreach (Transform trans in data)
        {
            scavengeList.Add(trans.GetComponent<ScavengeDrop>());
        }
    }

    /// <summary>
    /// A flag value of 0 means the category has not dropped yet. RegisterItemDrop writes "1", which
    /// keeps that category's pool out of later rolls.
    /// </summary>
    void WeaponRoll()
    {


        if (GameSave.LoadIntData(GameSave.DataType.meleeChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetMeleeItems(chestType));
        if (GameSave.LoadIntData(GameSave.DataType.rangeChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetRangeItems(chestType));
        if (GameSave.LoadIntData(GameSave.DataType.mageChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetMageItems(chestType));

    }


    /// <summary>
    /// Same rule as WeaponRoll for the hand, leg and shoulder armour flags.
    /// </summary>
    void ArmorRoll()
    {
        if (GameSave.LoadIntData(GameSave.DataType.handChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetHandArmorItems(chestType));
        if (GameSave.LoadIntData(GameSave.DataType.legChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetLegArmorItems(chestType));
        if (GameSave.LoadIntData(GameSave.DataType.shoulderChance) == 0)
            itemList.AddRange(FloorManager.fManager.GetShoulderArmorItems(chestType));
    }   
    
	/// <summary>
	/// Runs the nearest-drop search before the raycast, because RayCast reads nearestScavenge when
	/// deciding whether to hide the hover preview.
	/// </summary>
	void FixedUpdate(){
		if (GameManager.gManager.GetGameState() != GameStates.GameState.Pause) {
            FindTheClosestScavenge();
			RayCast ();
		}
	}

    /// <summary>
    /// Linear scan over every pooled drop. Only drops that report IsReached and are active in the
    /// hierarchy count. Because min starts at 9999, a drop at least that far from the player is
    /// never chosen.
    /// </summary>
    void FindTheClosestScavenge()
    {
        float min = 9999;
        ScavengeDrop _nearestScavenge = null;
        foreach (ScavengeDrop scavenge in scavengeList)
        {
            float _dist = Vector3.Distance(Player.player.transform.position, scavenge.transform.position);
            if (_dist<min && scavenge.IsReached() && scavenge.gameObject.activeInHierarchy)
            {
                _nearestScavenge = scavenge;
                min = _dist;
            }
        }
        nearestScavenge = _nearestScavenge;

        // Making Sure it hides the Upgrade preview Icon if no Item is in the vicinity.
        if (EnemyManager.eManager.GetNearestEnemy() != null)
        {
            // Any enemy reported by EnemyManager overrides the distance result, so no pickup
            // target is offered while an enemy is near.
            nearestScavenge = null;
        }

        // The armoury popup closes only when nothing is hovered, nothing is near and the inventory
        // is closed.
        if (rayCastHit == null && nearestScavenge == null && !PlayerInventory.inventory.IsInventOpen())
            ArmoryUI.armory.PopOff();
    }

    /// <summary>
    /// The drop transform hovered in the previous physics step, kept so that Select fires once when
    /// the hover moves to a new drop rather than every step.
    /// </summary>
    Transform rayCastHit;
    /// <summary>
    /// Hover detection runs only while the game is Running, the rune screen is closed and nothing
    /// is loading. In any other state the hover is cleared without touching the UI.
    /// </summary>
    void RayCast()
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !StatsScreen.stats.IsRuneScreenOpen() && !LoadManager.manager.IsLoading())
        {
            // Builds a mask with only the Dropling layer bit set, so the ray ignores every other
            // collider.
            int layerMask = 1 << (int)Layers.Layer.Dropling;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Mouse hover applies only in keyboard mode and reaches at most 1000 units. Every
            // collider on the Dropling layer is expected to carry a ScavengeDrop, since its
            // GetComponent result is used directly.
            if (InputManager.input.IsKeyboard() && Physics.Raycast(ray, out hit, 1000, layerMask))
            {
                if (rayCastHit != hit.transform)
                {
                    hit.transform.GetComponent<ScavengeDrop>().Select();
                }

                rayCastHit = hit.transform;
            }
            else {

                // Making Sure it hides the Upgrade preview Icon if no Item is in the vicinity.
                if (rayCastHit != null && nearestScavenge == null && !PlayerInventory.inventory.IsInventOpen())
                    ArmoryUI.armory.HoverOff();

                // Clearing the hover lets every drop re-evaluate its own highlight through
                // HighlightCheck.
                rayCastHit = null;
                foreach (ScavengeDrop scavenge in scavengeList)
                {
                    scavenge.HighlightCheck();
                }

                
            }
            
        }
        else
        {
            rayCastHit = null;
        }
    }

    /// <summary>
    /// Returns the drop chosen in the last FixedUpdate, or null.
    /// </summary>
    public ScavengeDrop GetScavengeDrop()
    {
        return nearestScavenge;
    }

    /// <summary>
    /// Returns the first inactive pooled drop in list order, or null when all are in use. Callers
    /// call SetItem on the result at once, so the pool needs a free entry for every item shown at
    /// the same time.
    /// </summary>
    ScavengeDrop ScanvengeDrop()
    {
        foreach (ScavengeDrop scavenge in scavengeList)
        {
            if(!scavenge.gameObject.activeInHierarchy)
            {
                return scavenge;
            }
        }
        return null;
    }

    public void DropScavengeLoot( Dictionary<int,Invent> _drops, Vector3 pos)
    {
        // Placement runs as a coroutine so items appear one by one; ResetEverything cancels any
        // that are still pending.
        StartCoroutine(DropWithDelay(_drops,pos));
    }

    /// <summary>
    /// Expects dictionary keys 0 to Count-1. Real items are counted first so the tutorial counter
    /// gets the total before any appear. For example, with three entries of which one is None, the
    /// count is 2 and drops appear at 0.3 s and 0.6 s. Each drop takes a free pool entry only after
    /// its wait.
    /// </summary>
    IEnumerator DropWithDelay(Dictionary<int, Invent> _drops, Vector3 pos)
    {
        int count = 0;
        for(int i = 0; i < _drops.Count; i++)
        {
            if (_drops[i].item != ItemEnums.ItemName.None && _drops[i].item != ItemEnums.ItemName.Empty)
            {
                count++;
            }
        }
        TutorialManager.tManager.IncrementNoOfDrops(count);
        for (int i=0;i<_drops.Count;i++)
        {
            if (_drops[i].item !=ItemEnums.ItemName.None && _drops[i].item != ItemEnums.ItemName.Empty)
            {
                yield return new WaitForSeconds(0.3f);
                ScavengeDrop drop = ScanvengeDrop();
                drop.SetItem(_drops[i],pos,ItemEnums.DropType.Scavenge);
            }
            
        }
        
    }

    /// <summary>
    /// Gold1 to Gold5 force itemCount to 1 to 5, so a Gold3 always carries 3. Other items keep the
    /// count they arrive with.
    /// </summary>
    public void DropScavenge(Invent _invent, Vector3 _pos,ItemEnums.DropType dropType= ItemEnums.DropType.None)
    {

        if (_invent.item == ItemEnums.ItemName.Gold1)
        {
            _invent.itemCount = 1;
        }
        else if (_invent.item == ItemEnums.ItemName.Gold2)
        {
            _invent.itemCount = 2;
        }
        else if (_invent.item == ItemEnums.ItemName.Gold3)
        {
            _invent.itemCount = 3;
        }
        else if (_invent.item == ItemEnums.ItemName.Gold4)
        {
            _invent.itemCount = 4;
        }
        else if (_invent.item == ItemEnums.ItemName.Gold5)
        {
            _invent.itemCount = 5;
        }
        ScavengeDrop drop= ScanvengeDrop();
        drop.SetItem(_invent, _pos, dropType);
    }

    /// <summary>
    /// The open type picks one of three outcomes: experience orbs from FloorManager, a list of gold
    /// drops, or one rolled item.
    /// </summary>
    public void ChestDrop(ChestDrop.ChestType cType,Vector3 _pos, ItemEnums.ChestOpenType chestOpen)
    {
        if(chestOpen== ItemEnums.ChestOpenType.Exp)
        {
            PlayerProgression.progress.DropOrbs(FloorManager.fManager.GetChestExp(),_pos);
        }
        else if(chestOpen == ItemEnums.ChestOpenType.Gold)
        {
            List<Invent> goldList=FloorManager.fManager.GetChestGold();
            for(int i=0;i<goldList.Count;i++)
            {
                // Gold drops are spaced 0.2 s apart by index: the first is placed at once and the
                // third after 0.4 s.
                StartCoroutine(Drops(goldList[i],_pos,i*0.2f));
            }
            
        }
        else
        {
            // DropItem returns an item name, which Enum.Parse turns into an ItemName. The name
            // must match an enum member or the parse throws.
            string itemType = DropItem(cType);
            
            ItemEnums.ItemName item = (ItemEnums.ItemName)Enum.Parse(typeof(ItemEnums.ItemName), itemType);
            Invent _invent = new Invent();
            _invent.item = item;
            _invent.itemCount = 1;

            ScavengeDrop drop = ScanvengeDrop();
            drop.SetItem(_invent, _pos, ItemEnums.DropType.Chest);
        }
    }
    /// <summary>
    /// Waits for its stagger delay and only then takes a pool entry, so the entry is whichever is
    /// free at that moment.
    /// </summary>
    IEnumerator Drops(Invent i, Vector3 _pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        Invent _invent = new Invent();
        _invent = i;
        ScavengeDrop drop = ScanvengeDrop();
        drop.SetItem(_invent, _pos, ItemEnums.DropType.Gold);
    }

    /// <summary>
    /// Rolls a fresh dropList and indexes it with the value from OgreUltis.SystemRandValue, so that
    /// value must stay below the list count.
    /// </summary>
    string RandItem()
    {
        ItemTypeRoll();
        int rand = OgreUltis.SystemRandValue(dropList.Count);
        debugPool = new List<string>(dropList);
        return dropList[rand];
    }

    /// <summary>
    /// Fires the chest-open event, stores the chest type for the pool getters, rolls, and then
    /// records the result so the next roll excludes it. The "-1" start value is always replaced by
    /// RandItem.
    /// </summary>
    string DropItem(ChestDrop.ChestType cType=global::ChestDrop.ChestType.None)
    {
        string itemType = "-1";
        EventList.eventList.ChestOpen();
        chestType = cType;
        itemType = RandItem();
        RegisterItemDrop(itemType);
        return itemType;
    }

    /// <summary>
    /// None and Empty are never recorded. For any other name, the first matching category flag is
    /// set to "1" and a label is logged. The name is then appended with a trailing colon: an empty
    /// list plus "A" gives "A:", and then "B" gives "A:B:". Names that match no category are still
    /// appended.
    /// </summary>
    public void RegisterItemDrop(string _item)
    {
        if (_item == ItemEnums.ItemName.None.ToString() || _item ==ItemEnums.ItemName.Empty.ToString())
            return;
        if (ArmoryManager.aManager.IsMeleeWeapon(_item))
        {
            GameSave.SaveData(GameSave.DataType.meleeChance, "1");
            drops.Add("Melee");
        }
        else if (ArmoryManager.aManager.IsRangeWeapon(_item))
        {
            GameSave.SaveData(GameSave.DataType.rangeChance, "1");
            drops.Add("Range");
        }
        else if (ArmoryManager.aManager.IsMageWeapon(_item))
        {
            GameSave.SaveData(GameSave.DataType.mageChance, "1");
            drops.Add("Mage");
        }
        else if (ArmoryManager.aManager.IsShoulderArmor(_item))
        {
            GameSave.SaveData(GameSave.DataType.shoulderChance, "1");
            drops.Add("Shoulder");
        }
        else if (ArmoryManager.aManager.IsLegArmor(_item))
        {
            GameSave.SaveData(GameSave.DataType.legChance, "1");
            drops.Add("Leg");
        }
        else if (ArmoryManager.aManager.IsHandArmor(_item))
        {
            GameSave.SaveData(GameSave.DataType.handChance, "1");
            drops.Add("Hand");
        }
        string temp = GameSave.LoadStrData(GameSave.DataType.IgnoreItemList);
        temp = temp + _item + ":";
        GameSave.SaveData(GameSave.DataType.IgnoreItemList,temp);
    }

    /// <summary>
    /// Splits the stored list on colons, discarding empty pieces, and tests for an exact,
    /// case-sensitive match.
    /// </summary>
    public bool IgnoreItem(string item)
    {
        
        List<string> ignoreList = GameSave.LoadStrData(GameSave.DataType.IgnoreItemList).Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        if (ignoreList.Contains(item))
        {
            
            return true;
        }
        return false;
    }
   
	/// <summary>
	/// True when the name is already recorded or its category flag is 1; a name that matches no
	/// category is never ignored by the flag checks.
	/// </summary>
	bool IgnoreAllDroppedItem(string item)
    {
        if(IgnoreItem(item))
        {
            return true;
        }

        if(ArmoryManager.aManager.IsMeleeWeapon(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.meleeChance) == 1;
        }
        else if (ArmoryManager.aManager.IsRangeWeapon(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.rangeChance) == 1;
        }
        else if (ArmoryManager.aManager.IsMageWeapon(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.mageChance) == 1;
        }
        else if (ArmoryManager.aManager.IsShoulderArmor(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.shoulderChance) == 1;
        }
        else if (ArmoryManager.aManager.IsLegArmor(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.legChance) == 1;
        }
        else if (ArmoryManager.aManager.IsHandArmor(item))
        {
            return GameSave.LoadIntData(GameSave.DataType.handChance) == 1;
        }
        return false;
    }
    /// <summary>
    /// Takes a BossChest from the object pool and places it one unit in front of the player, then
    /// fixes its height at 0.65 regardless of the player's height.
    /// </summary>
    public void HackChest()
    {
        GameObject chest = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossChest, false);
        // Making Sure the chest is placed correctly, irrespective of where the player is standing.
        chest.transform.position=Player.player.transform.position+ (Player.player.transform.forward*1);
        chest.transform.position = new Vector3(chest.transform.position.x,0.65f, chest.transform.position.z);
    }

    /// <summary>
    /// Empties the save slots Scavenge1 to Scavenge100, the same range LoadItems reads.
    /// </summary>
    public void ResetProgress()
    {
        for (int i = 1; i <=100; i++) {
            GameSave.SaveData(GameSave.DataType.Scavenge.ToString() + i, string.Empty);
        }
    }
    
    /// <summary>
    /// Writes only drops with non-empty save data and numbers them without gaps from 1. LoadItems
    /// reads slots 1 to 100, so drops beyond the hundredth are not reloaded.
    /// </summary>
    public void SaveItems()
    {
        int count = 1;
        foreach(ScavengeDrop scavenge in scavengeList)
        { 
        string itemPos = scavenge.GetSaveData();
            if(itemPos!=string.Empty)
            {
                GameSave.SaveData(GameSave.DataType.Scavenge.ToString() + count, itemPos);
                count++;
            }
           
        }
    }

    /// <summary>
    /// Each non-empty slot is read as colon-separated parts: the item name at index 0 and the x, y,
    /// z position at 1 to 3. At least four parts are needed. Restored items always get a count of 1
    /// and DropType Loot, which also applies the gold counts in DropScavenge.
    /// </summary>
    public void LoadItems()
    {
        for (int i = 1; i <=100; i++)
        {
            string itemPos = GameSave.LoadStrData(GameSave.DataType.Scavenge.ToString() + i);
            if(itemPos!=string.Empty)
            {
                List<string> data = itemPos.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (data.Count>0)
                {
                    Vector3 pos = new Vector3(float.Parse(data[1]), float.Parse(data[2]), float.Parse(data[3]));
                    ItemEnums.ItemName item = (ItemEnums.ItemName)Enum.Parse(typeof(ItemEnums.ItemName), data[0]);

                    Invent inv= new Invent();
                    inv.item = item;
                    inv.itemCount = 1;
                    DropScavenge(inv,pos, ItemEnums.DropType.Loot);
                }
            }

        }
    }

    /// <summary>
    /// Returns the drop table for the current floor, or null outside floors 1 to 5.
    /// </summary>
    public CharDrops GetPotDrop()
    {

        return potDrop.GetCurrentDrop();
    }

    #endregion
}
[Serializable]
public class ItemRNG
{
    // ItemDrop
    public bool IgnoreQuivers()
    {
        // Returns true only when the equipped ranged weapon is one of the listed types.
        ArmoryEnums.WeaponType range=ArmoryManager.aManager.GetCurrentRangedWeapon();
        if (range == ArmoryEnums.WeaponType.MW_Agniraksa || range == ArmoryEnums.WeaponType.MW_Tusharaka
            || range == ArmoryEnums.WeaponType.MW_VayuRaksa || range == ArmoryEnums.WeaponType.MW_Vidhyutvan
            ||range==ArmoryEnums.WeaponType.BW_Choukana || range == ArmoryEnums.WeaponType.BW_Golmanda 
            || range == ArmoryEnums.WeaponType.BW_Gustraka || range == ArmoryEnums.WeaponType.BW_Nirdaya 
            || range == ArmoryEnums.WeaponType.BW_Undadaraya)
        {
            return true;
        }
        return false;
    }
    
}
[Serializable]
public class InputProcess {

    /// <summary>
    /// Inspector key bindings that GetKey returns for each logical action.
    /// </summary>
    [Header("Debug Only!")]
    public KeyCode confirmKey;
    public KeyCode cancelKey;
    public KeyCode attackKey;
    public KeyCode swapKey;
    public KeyCode rollKey;
    public KeyCode spellKey;
    public KeyCode miniMapKey;
    public KeyCode runeSelectKey;
    public KeyCode inventoryKey;
    public KeyCode sellDestroyKey;
    public KeyCode quickHealKey;
    public KeyCode quickQuiverKey;
    public KeyCode pauseKey;

    /// <summary>
    /// Edge-detection flags for the D-pad axes. Each flag is shared by both directions of its axis
    /// and cleared only when that axis reads exactly 0.
    /// </summary>
    private bool xPadFlag = false;
    private bool yPadFlag = false;
    /// <summary>
    /// Edge-detection flags for the analogue triggers, one per side and shared by every key that
    /// maps to that side.
    /// </summary>
    private bool leftTriggerOn=false;
    private bool rightTriggerOn = false;
    #region UNIFIED INPUT SYSTEM
    /// <summary>
    /// With onlyOnce the keyboard or button check is GetKeyDown, true only in the first frame of a
    /// press. Without it, GetKey is true while held. Triggers follow the onlyOnce choice, but the
    /// D-pad check always fires once per push.
    /// </summary>
    public bool ButtonPress(KeyCode _input, bool onlyOnce=false)
    {
        if (onlyOnce) {
            if (Input.GetKeyDown(_input) || IsTriggerButton(_input,onlyOnce)|| DpadInput(_input)) {
                return true;
            }
        }
        else
        {
            if (Input.GetKey(_input) || IsTriggerButton(_input,onlyOnce) || DpadInput(_input)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Treats some joystick button codes as analogue triggers. On Linux with a PS3 or PS4 pad, 19
    /// is the left trigger and 18 the right. For Xbox pads on Mac, 3 and 4 are used with a resting
    /// value of -1. Other Xbox setups use 19 and 18 with a resting value of 0.
    /// </summary>
    public bool IsTriggerButton(KeyCode keyPress,bool onlyOnce)
    {
        if (InputManager.input.IsLinux())
        {
            if(InputManager.input.IsPS3()|| InputManager.input.IsPS4())
            {
                if(keyPress == KeyCode.JoystickButton19)
                {
                    float buttonValue = Input.GetAxisRaw(InputSources.Axes.PSLT.ToString() + InputManager.input.GetSuffix());
                    // One-shot mode returns true only when the trigger first leaves rest. While it
                    // stays pressed neither branch matches and the call ends false. The flag
                    // clears once a read sees rest again. For example, readings 0.5, 0.8, 0 give
                    // true, false, false.
                    if (onlyOnce)
                    {
                        if(buttonValue>0 && !leftTriggerOn)
                        {
                            leftTriggerOn = true;
                            return true;
                        }else if(buttonValue ==0 && leftTriggerOn)
                        {
                            leftTriggerOn = false;
                            return false;
                        }
                    }
                    else
                    {

                        return (buttonValue > 0);
                    }
                }else if (keyPress == KeyCode.JoystickButton18)
                {
                    
                        float buttonValue = Input.GetAxisRaw(InputSources.Axes.PSRT.ToString() + InputManager.input.GetSuffix());
                        if (onlyOnce)
                        {
                            if (buttonValue > 0 && !rightTriggerOn)
                            {
                                rightTriggerOn = true;
                                return true;
                                
                            }
                            else if (buttonValue == 0 && rightTriggerOn)
                            {
                                rightTriggerOn = false;
                                return false;
                            }
                        }
                        else
                        {

                            return (buttonValue > 0);
                        }
                    
                }
            }
        }
        // This check also runs after the Linux PS block when that block did not return, so an Xbox
        // pad on Linux reaches the non-Mac branch.
        if (InputManager.input.IsX360()|| InputManager.input.IsXBone())
        {
            if (InputManager.input.IsMAC())
            {
                if (keyPress == KeyCode.JoystickButton3)
                {
                    float buttonValue = Input.GetAxisRaw(InputSources.Axes.XboxLT.ToString() + InputManager.input.GetSuffix());
                    if (onlyOnce)
                    {
                        // Mac Xbox trigger axes rest at -1, so any reading above -1 counts as
                        // pressed.
                        if (buttonValue > -1 && !leftTriggerOn)
                        {
                            leftTriggerOn = true;
                            return true;
                        }
                        else if (buttonValue == -1 && leftTriggerOn)
                        {
                            leftTriggerOn = false;
                            return false;
                        }
                    }
                    else
                    {

                        return (buttonValue > -1);
                    }
                }
                else if (keyPress == KeyCode.JoystickButton4)
                {
                    float buttonValue = Input.GetAxisRaw(InputSources.Axes.XboxRT.ToString() + InputManager.input.GetSuffix());
                    if (onlyOnce)
                    {
                        if (buttonValue > -1 && !rightTriggerOn)
                        {
                            rightTriggerOn = true;
                            return true;
                        }
                        else if (buttonValue == -1 && rightTriggerOn)
                        {
                            rightTriggerOn = false;
                            return false;
                        }
                    }
                    else
                    {

                        return (buttonValue > -1);
                    }
                }
            }
            else
            {
                if (keyPress == KeyCode.JoystickButton19)
                {
                    float buttonValue = Input.GetAxisRaw(InputSources.Axes.XboxLT.ToString() + InputManager.input.GetSuffix());
                    if (onlyOnce)
                    {
                        if (buttonValue > 0 && !leftTriggerOn)
                        {
                            leftTriggerOn = true;
                            return true;
                        }
                        else if (buttonValue == 0 && leftTriggerOn)
                        {
                            leftTriggerOn = false;
                            return false;
                        }
                    }
                    else
                    {
                        
                        return (buttonValue > 0);
                    }
                }
                else if (keyPress == KeyCode.JoystickButton18)
                {
                    
                        float buttonValue = Input.GetAxisRaw(InputSources.Axes.XboxRT.ToString() + InputManager.input.GetSuffix());
                        if (onlyOnce)
                        {
                            if (buttonValue > 0 && !rightTriggerOn)
                            {
                                rightTriggerOn = true;
                                return true;
                            }
                            else if(buttonValue==0 && rightTriggerOn)
                            {
                                rightTriggerOn = false;
                                return false;
                            }
                        }
                        else
                        {

                            return (buttonValue > 0);
                        }
                    
                }
            }
            
        }
        return false;
    }

   



    /// <summary>
    /// Any frame in which A goes down returns false, even if Enter or the confirm key is pressed in
    /// the same frame.
    /// </summary>
    public bool DefaultConfirm() {
        if (Input.GetKeyDown(KeyCode.A)){
			return false;
		}

		return ButtonPress(KeyCode.KeypadEnter, true) || IsConfirm();
	}

	public bool NameConfirm() {
		
		// Accepts keypad Enter, Return, or joystick buttons 0 and 2, each on its first frame only.
		return ButtonPress(KeyCode.KeypadEnter, true) || ButtonPress(KeyCode.Return, true) || ButtonPress(KeyCode.JoystickButton0, true)|| ButtonPress(KeyCode.JoystickButton2, true);
	}

	public bool DeleteDrop() {
		return ButtonPress(GetKey(InputSources.Key.Delete), true);
	}

	public bool IsConfirm() {
		return ButtonPress (GetKey (InputSources.Key.Confirm), true)|| ButtonPress (KeyCode.Return, true);
	}

	public bool IsLB() {
		// Always false.
		return false;
	}

	/// <summary>
	/// Controllers consume with the confirm binding; keyboard uses Q.
	/// </summary>
	public bool Consume() {
		if (!InputManager.input.IsKeyboard ())
			return InputManager.input.GetProcess ().IsConfirm ();
		return ButtonPress (KeyCode.Q, true);
	}

	/// <summary>
	/// Controllers scavenge with the delete binding; keyboard uses E.
	/// </summary>
	public bool Scavenge() {
		if (!InputManager.input.IsKeyboard ())
			return InputManager.input.GetProcess().DeleteDrop ();
		return ButtonPress (KeyCode.E, true);
	}

	public bool Roll() {
		return ButtonPress (GetKey(InputSources.Key.Roll), true);
	}

	public bool Pause() {
		return ButtonPress (GetKey (InputSources.Key.Pause), true);
	}

	public bool DropItem() {
        return ButtonPress(GetKey(InputSources.Key.Delete), true);
	}

	public bool Rune() {
		return ButtonPress (GetKey (InputSources.Key.RuneSelection), true);
	}

	public bool Inventory() {
		return ButtonPress (GetKey (InputSources.Key.Inventory), true);
	}

	public bool QuickHeal() {
		return ButtonPress (GetKey (InputSources.Key.QuickHeal), true);
	}

	public bool QuickQuiver() {
		return ButtonPress (GetKey (InputSources.Key.QuickQuiver), true);
	}

	public bool Minimap() {
		// Uses held state, so the minimap stays true for as long as its key is down.
		return ButtonPress (GetKey (InputSources.Key.MiniMap), false);
	}

	/// <summary>
	/// Spell input is suppressed while the minimap key is held.
	/// </summary>
	public bool SpellButtonPressed(KeyCode _key) {
		if (Minimap ())
			return false;
		return ButtonPress (_key, true);
	}

	public bool IsAttacking() {
		// A right-mouse press counts as attacking in both keyboard and controller modes.
		return IsRightClick () || ButtonPress (GetKey(InputSources.Key.Attack), true);
	}

    /// <summary>
    /// By default this reports only the press frame; pass false for held state.
    /// </summary>
    public bool IsLeftClick(bool once=true) {

        if(once)
            return Input.GetKeyDown (KeyCode.Mouse0);
        return Input.GetKey(KeyCode.Mouse0);
    }

	public bool IsLeftClickReleased() {

		return Input.GetKeyUp (KeyCode.Mouse0);
	}

	public bool IsRightClick(bool once=true) {
        if(once)
        return Input.GetKeyDown(KeyCode.Mouse1);
        return Input.GetKey(KeyCode.Mouse1);
	}

	public bool IsSpellPressed() {
		return ButtonPress (GetKey(InputSources.Key.Spell), true);
	}

	public bool SwitchWeapons() {
		return ButtonPress (GetKey(InputSources.Key.Switch), true);
	}

	public bool IsClose() {
		return ButtonPress (GetKey(InputSources.Key.Cancel), true);
	}
	public bool IsProfileClose() {
		return IsClose ();
	}

	/// <summary>
	/// Maps a logical action to its configured key; an action without a case returns KeyCode.None.
	/// </summary>
	public KeyCode GetKey(InputSources.Key type) {
		switch (type) {
		case InputSources.Key.Confirm:
			return confirmKey;

		case InputSources.Key.Cancel:
			return cancelKey;

		case InputSources.Key.Attack:
			return attackKey;

		case InputSources.Key.Switch:
			return swapKey;

		case InputSources.Key.Roll:
			return rollKey;

		case InputSources.Key.Spell:
			return spellKey;

		case InputSources.Key.MiniMap:
			return miniMapKey;

		case InputSources.Key.RuneSelection:
			return runeSelectKey;

		case InputSources.Key.Inventory:
			return inventoryKey;

		case InputSources.Key.Delete:
			return sellDestroyKey;

		case InputSources.Key.QuickHeal:
			return quickHealKey;

		case InputSources.Key.QuickQuiver:
			return quickQuiverKey;

		case InputSources.Key.Pause:
			return pauseKey;
		}

		return KeyCode.None;
	}

	/// <summary>
	/// Joystick buttons 14 to 17 stand for D-pad directions read from axes. 16 and 14 pass true to
	/// the X and Y readers, 17 and 15 pass false, and any other code is false.
	/// </summary>
	bool DpadInput(KeyCode _input)
    {
        if (_input == KeyCode.JoystickButton17) return GetDpadX(false);
        if (_input == KeyCode.JoystickButton16) return GetDpadX(true);
        if (_input == KeyCode.JoystickButton15) return GetDpadY(false);
        if (_input == KeyCode.JoystickButton14) return GetDpadY(true);
        return false;
    }

    /// <summary>
    /// Reads the vertical D-pad axis chosen by controller type; an Xbox One pad on Windows 10 reads
    /// the PS4 axis name. With no matching controller the value stays 0, which clears the flag.
    /// Because the flag is shared, two calls in the same frame for the same push return true and
    /// then false.
    /// </summary>
    bool GetDpadY(bool up)
    {
        float _value = 0;

        if (InputManager.input.IsX360())
			_value = Input.GetAxisRaw(InputSources.Axes.XboxPadY.ToString() + InputManager.input.GetSuffix());
        else if (InputManager.input.IsXBone())
        {
            if (InputManager.input.IsWindows10())
            {
				_value = Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix());
            }
            else
            {
				_value = Input.GetAxisRaw(InputSources.Axes.XboxPadY.ToString() + InputManager.input.GetSuffix());
            }
        }
        else if (InputManager.input.IsPS3())
			_value = Input.GetAxisRaw(InputSources.Axes.PS3PadY.ToString() + InputManager.input.GetSuffix());
        else if (InputManager.input.IsPS4())
			_value = Input.GetAxisRaw(InputSources.Axes.PS4PadY.ToString() + InputManager.input.GetSuffix());

        // A positive reading fires for the direction passed as true, and a negative reading for
        // the one passed as false. Only the first call after the axis was last at 0 succeeds.
        if (_value > 0 && up && !yPadFlag){
            yPadFlag = true;
            return true;
        }
        else if (_value < 0 && !up && !yPadFlag) {
            yPadFlag = true;
            return true;
        }
        else if (_value == 0)
        {
            yPadFlag = false;
        }
        return false;
    }

    /// <summary>
    /// Same axis selection and one-shot rule as GetDpadY, applied to the horizontal axis and its
    /// own flag.
    /// </summary>
    bool GetDpadX(bool left)
    {
        float _value = 0;
        if (InputManager.input.IsX360())
			_value = Input.GetAxisRaw(InputSources.Axes.XboxPadX.ToString() + InputManager.input.GetSuffix());
        else if (InputManager.input.IsXBone())
        {
            if (InputManager.input.IsWindows10())
            {
				_value = Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix());
            }
            else
            {
				_value = Input.GetAxisRaw(InputSources.Axes.XboxPadX.ToString() + InputManager.input.GetSuffix());
            }
        }
        else if (InputManager.input.IsPS3())
			_value = Input.GetAxisRaw(InputSources.Axes.PS3PadX.ToString() + InputManager.input.GetSuffix());
        else if (InputManager.input.IsPS4())
			_value = Input.GetAxisRaw(InputSources.Axes.PS4PadX.ToString() + InputManager.input.GetSuffix());
            
        // A positive horizontal reading fires for the direction passed as true (left), and a
        // negative one for false.
        if (_value>0 && left && !xPadFlag) {
            xPadFlag = true;
            return true;
        }
        else if (_value < 0 && !left && !xPadFlag) {
            xPadFlag = true;
            return true;
        }
        else if (_value == 0)
        {
            xPadFlag = false;
        }
        return false;
    }
    #endregion
}
[Serializable]
public class PotDrops
{
    public CharDrops floor1;
    public CharDrops floor2;
    public CharDrops floor3;
    public CharDrops floor4;
    public CharDrops floor5;

    /// <summary>
    /// Matches the floor number from LevelManager to one of the five fields, so any floor outside 1
    /// to 5 gets null.
    /// </summary>
    public CharDrops GetCurrentDrop()
    {
        int floor = LevelManager.levelManager.GetFloorNumber();
        if (floor == 1)
        {
            return floor1;
        }
        if (floor == 2)
        {
            return floor2;
        }
        if (floor == 3)
        {
            return floor3;
        }
        if (floor == 4)
        {
            return floor4;
        }
        if (floor == 5)
        {
            return floor5;
        }
        return null;
    }
}
[Serializable]
public class Trans
{
    /// <summary>
    /// Applied as the local position in ItemTrans.
    /// </summary>
    public Vector3 pos;
    /// <summary>
    /// Applied as local Euler angles in ItemTrans.
    /// </summary>
    public Vector3 rot;
}
/// <summary>
/// Each Update snaps this object's local pose to menuTrans while the game is paused and to
/// defaultTrans otherwise, so the pose switches instantly with no blending.
/// </summary>
public class ItemTrans : OgreBehaviour
{
    [SerializeField]
    Trans defaultTrans,menuTrans;
    Transform t;
    public void Awake()
    {
        // Caches the transform once, because Update writes to it every frame.
        t = transform;
    }
    public override void Update()
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            t.localEulerAngles = menuTrans.rot;
            t.localPosition = menuTrans.pos;
        }
        else
        {
            t.localEulerAngles = defaultTrans.rot;
            t.localPosition = defaultTrans.pos;
        }
    }
}
