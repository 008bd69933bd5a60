/*
 * Serves per-floor generation data. Almost every method reads the current level number from
 * LevelManager, indexes floorList with it, and either returns that FloorData's values or rolls a
 * count from one of its "min:max" strings through MinMax. Room-type methods turn those rolls into
 * lists holding zero or more copies of a room type. SetRolls must run before GetTotalRoomCount,
 * GetMediumRoomCount and GetBigRoomCount, which only return cached rolls. Explored-room counts and
 * colon-separated id lists persist through GameSave, and the string overload of FetchFloorData
 * reads XML attributes keyed by the current difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class FloorManager : OgreBehaviour 
{
	/// <summary>
	/// Static handle assigned in Awake, so it points to whichever instance awoke last.
	/// </summary>
	public static FloorManager fManager;
    /// <summary>
    /// Indexed directly by level number, so entry 0 serves level 0, and a level number past the end
    /// throws ArgumentOutOfRangeException in the methods that index it.
    /// </summary>
    public List<FloorData> floorList; 
    
    /// <summary>
    /// This and the next two counts are cached by SetRolls and stay 0 until it runs.
    /// </summary>
    private int currentTotalRooms;
    private int currentMediumRoomCount;
    private int currentBigRoomCount;
    private int roomMinMax;
    
    private List<FloorData.Enemy> chestEnemySpawns;

	public void Awake() 
	{ 	
        fManager = this;
        chestEnemySpawns = new List<FloorData.Enemy>();
	}

    public EnemyEnums.Champ GetChamp()
    {
        // The same level-index lookup repeats in nearly every method below; only the FloorData
        // member that is read differs.
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetChamps();
    }

    public HeroUnit GetHero(EnemyEnums.HeroBuff buff)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetHero(buff);
    }

    public List<GameStates.BossType> GetBoss()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetBoss();
    }

    public GameStates.BossType GetBossUnlock()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetUnlockedBoss();
    }

    public void SetChestSpawns()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        floorList[lvl].SetChestEnemyList();
    }

    public List<FloorData.Enemy> GetChestSpawns()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetChestEnemyList();
    }

    public int GetMediumRareRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        // A fresh count is rolled on every call, so two calls can return different values.
        return MinMax(floorList[lvl].mediumMinMax);
    }

    public int GetBigRareRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return MinMax(floorList[lvl].bigMinMax);
    }

    //BlackSmith
    public List<string> GetBlackMelee()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetMelee();
    }

    public List<string> GetBlackRange()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetRange();
    }

    public List<string> GetBlackMagic()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetMage();
    }

    public List<string> GetBlackArmors()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetArmors();
    }

    public List<ItemEnums.ItemName> GetChestLoot()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetChestLoots();
    }

    public List<string> GetBlackSmithItems()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetBlackSmithList();
    }

    //Old Loot
    public string GetLootItem(RoomEnums.RoomType room)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        // The size of commonPool is passed as the bound of the roll, the result is used as an
        // index, and the chosen entry is returned as its ToString text.
        int randItem = OgreUltis.OgreRandValue(floorList[lvl].commonPool.Count);
        return floorList[lvl].commonPool[randItem].ToString();
    }

    public RoomEnums.RoomSize GetBaseRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].GetBaseRoom();
    }

    public int GetEmptyRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return MinMax(floorList[lvl].minMaxEmpty);
    }

    public int GetPotsCount()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return MinMax(floorList[lvl].minMaxPots);
    }

    public int GetTrapCount()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return MinMax(floorList[lvl].trapCountPerRoom);
    }

    public List<PotPooler.PotName> GetPots()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].pots;
    }

    public List<TrapPooler.TrapName> GetTraps()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].traps;
    }

    public List<RoomEnums.RoomType> GetShopRooms()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> shopList = new List<RoomEnums.RoomType>();
        // A single chance roll on shop1Room decides whether the list holds one Shop1 entry or is
        // empty, never null. GetBlackSmith, GetChestEnemy, GetArenaRoom and GetGuardianRoom follow
        // the same pattern.
        if(OgreUltis.OgreRand(floorList[lvl].shop1Room))
            shopList.Add(RoomEnums.RoomType.Shop1);
        return shopList;
    }

    public List<RoomEnums.RoomType> GetItemRooms()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> itemList = new List<RoomEnums.RoomType>();
        // A rolled count of 3 yields [Item, Item, Item], while a count of 0 or below skips the
        // loop and returns an empty list. The other crate and key builders below work the same
        // way.
        int count = MinMax(floorList[lvl].itemRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            itemList.Add(RoomEnums.RoomType.Item);
        }
        return itemList;
    }

    public List<RoomEnums.RoomType> GetLootRoom()
    {
        List<RoomEnums.RoomType> lootList = new List<RoomEnums.RoomType>();
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int count = MinMax(floorList[lvl].lootMinMax);
        for (int i = 0; i < count; i++)
        {
            // Each slot goes through GetLoot, which returns CommonLoot in every case.
            lootList.Add(GetLoot());
        }
        return lootList;
    }

    public List<RoomEnums.RoomType> GetExpCrate()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> expList = new List<RoomEnums.RoomType>();
        int count = MinMax(floorList[lvl].expRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            expList.Add(RoomEnums.RoomType.Exp);
        }
        return expList;
    }

    public List<RoomEnums.RoomType> GetExpKeyCrate()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> expKeyList = new List<RoomEnums.RoomType>();
        int count = MinMax(floorList[lvl].expKeyRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            expKeyList.Add(RoomEnums.RoomType.ExpKey);
        }
        return expKeyList;
    }

    public List<RoomEnums.RoomType> GetGoldCrate()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> goldList = new List<RoomEnums.RoomType>();
        int count = MinMax(floorList[lvl].goldRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            goldList.Add(RoomEnums.RoomType.Gold);
        }
        return goldList;
    }

    public List<RoomEnums.RoomType> GetGoldKeyCrate()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> GoldKeyList = new List<RoomEnums.RoomType>();
        int count = MinMax(floorList[lvl].goldKeyRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            GoldKeyList.Add(RoomEnums.RoomType.GoldKey);
        }
        return GoldKeyList;
    }

    public List<RoomEnums.RoomType> GetRedCrate()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> redList = new List<RoomEnums.RoomType>();
        int count = MinMax(floorList[lvl].redCrateRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            redList.Add(RoomEnums.RoomType.RedCrate);
        }
        return redList;
    }

    public List<RoomEnums.RoomType> GetBlackSmith()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> blackList = new List<RoomEnums.RoomType>();
        if(OgreUltis.OgreRand(floorList[lvl].blackSmithShop))
            blackList.Add(RoomEnums.RoomType.BlackSmith);
        return blackList;
    }

    public List<RoomEnums.RoomType> GetItemKey()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> keyList = new List<RoomEnums.RoomType>();
         int count = MinMax(floorList[lvl].itemKeyRoomMinMax);
        for (int i = 0; i < count; i++)
        {
            keyList.Add(RoomEnums.RoomType.ItemKey);
        }
        return keyList;
    }

    public List<RoomEnums.RoomType> GetChestEnemy()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> list = new List<RoomEnums.RoomType>();
        if (OgreUltis.OgreRand(floorList[lvl].enemyChestRoom) )
            list.Add(RoomEnums.RoomType.ChestEnemy);
        return list;
    }

    public List<RoomEnums.RoomType> GetChampionRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> champRoom = new List<RoomEnums.RoomType>();
        // GetChamp is read first so that all three conditions can test the floor's champion.
        EnemyEnums.Champ champ = GetChamp();
        // Any of three conditions adds a single Champion entry: the floor has a champion and the
        // champRoom chance passes; a non-empty ForceChamp string is saved and the floor has a
        // champion; or HackManager names a champion, which adds the entry even when the floor has
        // none. Because && short-circuits, the champRoom roll is drawn only when the floor has a
        // champion, which changes how many random values are consumed.
        if ((champ != EnemyEnums.Champ.None && OgreUltis.OgreRand(floorList[lvl].champRoom)) 
            || (GameSave.LoadStrData(GameSave.DataType.ForceChamp) != string.Empty && champ != EnemyEnums.Champ.None)
            || HackManager.hack.GetChamp() != EnemyEnums.Champ.None) 
            champRoom.Add(RoomEnums.RoomType.Champion);
        return champRoom;
    }

    public List<RoomEnums.RoomType> GetArenaRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> arenaList = new List<RoomEnums.RoomType>();
        if (OgreUltis.OgreRand(floorList[lvl].arenaRoom))
            arenaList.Add(RoomEnums.RoomType.Arena);
        return arenaList;
    }

    public List<RoomEnums.RoomType> GetGuardianRoom()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<RoomEnums.RoomType> guardianList = new List<RoomEnums.RoomType>();
        if (OgreUltis.OgreRand(floorList[lvl].guardianRoom))
            guardianList.Add(RoomEnums.RoomType.Guardian);
        return guardianList;
    }

    public void SetRolls()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        // Each call re-rolls all three counts from the floor's ranges. The getters below just
        // return these cached values, so repeated getter calls agree until SetRolls runs again.
        currentTotalRooms = MinMax(floorList[lvl].minMaxTotalRooms);
        currentMediumRoomCount = MinMax(floorList[lvl].minMaxMedium);
        currentBigRoomCount = MinMax(floorList[lvl].minMaxBig);
    }

    public void RoomExplored()
    {
        // Read, increment and write back as text, so a stored 4 becomes "5".
        int roomsExplored = GameSave.LoadIntData(GameSave.DataType.RoomsExplored);
            roomsExplored++;

        GameSave.SaveData(GameSave.DataType.RoomsExplored, roomsExplored.ToString());
    }

    public int GetExploredPercent()
    {
        // Loading the count as a float makes the division fractional: 3 explored out of 12 rooms
        // gives 0.25 * 100 = 25. The denominator is LevelGenerator's room count, not
        // currentTotalRooms.
        return Mathf.RoundToInt(GameSave.LoadFloatData(GameSave.DataType.RoomsExplored)/LevelGenerator.levelGen.GetRoomCount()*100);
    }

    public int GetTotalRoomCount()
    {
        return currentTotalRooms;
    }

    public int GetMediumRoomCount()
    {
         return currentMediumRoomCount;
    }

    public int GetBigRoomCount()
    {
         return currentBigRoomCount;
    }

    public RoomEnums.RoomType GetLoot()
    {
        return RoomEnums.RoomType.CommonLoot;
    }

    public int MinMax(string levelData)
    {
        // Expects text like "2:5". Splitting on ':' with empty pieces dropped gives min 2 and max
        // 5, which are passed to OgreRandValueMaxInclusive. A missing colon leaves split[1] out of
        // range, and non-numeric parts make int.Parse throw, so a malformed FloorData string fails
        // at roll time.
        string[] split = levelData.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        int min = int.Parse(split[0]);
        int max = int.Parse(split[1]);
        int roll = OgreUltis.OgreRandValueMaxInclusive(min, max);
        return roll;
    }

    public int SystemMinMax(string levelData)
    {
        // Parsing matches MinMax, but the roll goes through SystemRandValueMaxInclusive instead;
        // GetChestGold uses this version.
        string[] split = levelData.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        int min = int.Parse(split[0]);
        int max = int.Parse(split[1]);
        int roll = OgreUltis.SystemRandValueMaxInclusive(min, max);
        return roll;
    }

    //Current Floor spawns
    public List<string> GetSpawns(RoomEnums.RoomSize rType, RoomEnums.RoomType room, int count)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        // Spawn lists come straight from the floor's FloorSpawns for the given size, room type and
        // count.
        return floorList[lvl].FloorSpawns(rType, room, count);
    }

    public List<string> ArenaSpawns(int wave)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].ArenaSpawns(wave);
    }

    public int GetGuardianSpawn()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int spawn = MinMax(floorList[lvl].guardianSpawnMinMax);
        return spawn;
    }

    public int GetHeroSpawn()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int spawn = MinMax(floorList[lvl].heroRoomsMinMax);
        return spawn;
    }

    public int GetBigSpawn()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int spawn = MinMax(floorList[lvl].bigRoomSpawnsMinMax);
        return spawn;
    }

    public int GetMediumSpawn()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int spawn = MinMax(floorList[lvl].mediumRoomSpawnsMinMax);
        return spawn;
    }

    public int GetSmallSpawn()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int spawn = MinMax(floorList[lvl].smallRoomSpawnsMinMax);
        return spawn;
    }

    public int GetChestExp()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int exp = MinMax(floorList[lvl].expRoll);
        return exp;
    }

    public int GetTotemExp()
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        int exp = MinMax(floorList[lvl].totemExp);
        return exp;
    }

	public List<Invent> GetChestGold()
	{
		List<Invent> goldTypes = new List<Invent>();
        int lvl = LevelManager.levelManager.GetLevelNumber();
         // Both the entry count and each type pick use the System helpers rather than the Ogre
         // helpers used elsewhere in this class.
         int loot = SystemMinMax(floorList[lvl].goldRoll);
        for (int i = 0; i < loot; i++)
        {
            Invent I = new Invent();
            // The picked goldType value is turned into text and parsed back into ItemName, so its
            // name must match an ItemName member exactly or Enum.Parse throws.
            I.item = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), floorList[lvl].goldType[OgreUltis.SystemRandValue(floorList[lvl].goldType.Count)].ToString());
            // The item count follows the tier: Gold and Gold1 give 1, and Gold2 to Gold5 give 2 to
            // 5. Any other item keeps whatever itemCount the new Invent starts with. For example,
            // a roll of 2 that draws Gold3 and then Gold gives entries with counts 3 and 1.
            if (I.item == ItemEnums.ItemName.Gold || I.item == ItemEnums.ItemName.Gold1)
                I.itemCount = 1;
            else if (I.item == ItemEnums.ItemName.Gold2)
                I.itemCount = 2;
            else if (I.item == ItemEnums.ItemName.Gold3)
                I.itemCount = 3;
            else if (I.item == ItemEnums.ItemName.Gold4)
                I.itemCount = 4;
            else if (I.item == ItemEnums.ItemName.Gold5)
                I.itemCount = 5;
            goldTypes.Add(I);
        }
        return goldTypes;
	}

    public List<string> GetMeleeItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetMelee();
    }

    public List<string> GetRangeItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetRange();
    }

    public List<string> GetMageItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        return floorList[lvl].normalItemList.GetMage();
    }

    public List<string> GetHandArmorItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<string> hands = new List<string>();
        // Builds a new string list from the floor's handArmors via ToString, so editing the result
        // leaves the floor data untouched. The leg and shoulder versions below work the same way.
        foreach (var hand in floorList[lvl].normalItemList.handArmors)
        {
            hands.Add(hand.ToString());
        }
        return hands;
    }

    public List<string> GetLegArmorItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<string> legs = new List<string>();
        foreach (var leg in floorList[lvl].normalItemList.legArmors)
        {
            legs.Add(leg.ToString());
        }
        return legs;
    }

    public List<string> GetShoulderArmorItems(ChestDrop.ChestType cType)
    {
        int lvl = LevelManager.levelManager.GetLevelNumber();
        List<string> shoulders = new List<string>();
        foreach (var shoulder in floorList[lvl].normalItemList.shoulderArmors)
        {
            shoulders.Add(shoulder.ToString());
        }
        return shoulders;
    }

    public bool FetchFloorData(int id, GameSave.DataType dataType)
    {
        string floorData = GameSave.LoadStrData(dataType);
        // Null or empty save text means no ids are recorded, so the method returns false.
        if(floorData != string.Empty && floorData != null)
        {
            // Ids are stored as "3:7:12:", and splitting with empty entries removed gives 3, 7 and
            // 12. Matching is by exact string comparison, so id 7 matches while a stored "17"
            // would not.
            string[] strArray = floorData.ToString().Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            for(int i=0; i< strArray.Length; i++)
            {
                if(strArray[i].Equals(id.ToString()))
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    public void SetFloorData(int id, GameSave.DataType dataType)
    {
        // Ids are only recorded while the player is alive.
        if (!Player.player.IsDead())
        {
            string floorData = GameSave.LoadStrData(dataType);
            // Appends the id plus a trailing colon, so "3:" becomes "3:7:", and a null load
            // concatenates as empty to give "7:". Repeats are not checked, so an id can appear
            // twice, and FetchFloorData still reports it as found.
            floorData = floorData + id.ToString() + ":";
            GameSave.SaveData(dataType, floorData);
        }
    }

    public void LoadFloorData()
    {
        float start_time = Time.realtimeSinceStartup;
        int lvl = LevelManager.levelManager.GetLevelNumber();
        // Loading is delegated to the current floor's LoadData.
        floorList[lvl].LoadData();
    }

    public string FetchFloorData(string _floor, string type)
	{
        // The difficulty enum name and the floor string together select the XML node.
        string _difficulty = GameManager.gManager.GetDifficulty().ToString();
		try{
            System.Xml.XmlNode xml = null;
            xml = XMLManager.xmlManager.FetchFloorData(_difficulty, _floor);
			// Returns the named attribute's text; a null node or a missing attribute throws inside
			// the try.
			return xml.Attributes[type].Value.ToString();
        }catch{
			// Any exception is logged with this object's name and the requested type, and the
			// method then returns "-1", so callers must treat "-1" as no data.
			Debug.LogError(name + "_" + type);
		}	
        return "-1";
	}

}
