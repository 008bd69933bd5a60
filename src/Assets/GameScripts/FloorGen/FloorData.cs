/*
 * Holds the generation settings for one dungeon floor and turns them into enemy spawn lists, champ
 * and boss choices, and extra chest drops. SetData reads each setting by key from FloorManager for
 * a named floor. Ranges are kept as "min:max" text, and colon-separated names are parsed into enum
 * lists. FloorSpawns, GuardianSpawns and ArenaSpawns each pick up to three enemy types and return
 * their names as strings, mostly through GetEnemyList. Champ and boss selection read saved
 * progress from GameSave. Awake creates normalItemList, which SetData then initialises, so Awake
 * has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TelriTor;

public class FloorData : OgreBehaviour
{
    /// <summary>
    /// Spawn lists are built with ToString and config lists are read back with Enum.Parse, so these
    /// member names are the format shared with the floor config text. Renaming a member breaks any
    /// config that uses the old name, and reordering changes the underlying ints, including that of
    /// None, which sits mid-list.
    /// </summary>
    public enum Enemy
    {
        //Deva Enemies
        DevaMilitia,
        DevaInfantry,
        DevaSpearmen,
        DevaHammerInfantry,
        DevaFlameInfantry,
        DevaEliteSpearmen,
        DevaBlazeInfantry,
        DevaMace,
        None,
        DevaJavelin,
        DevaForestBowman,
        DevaEliteJavelin,
        DevaEliteCrossBow,
        DevaArcher,
        DevaCrossBow,
        DevaFrostWraith,
        DevaPyro,
        DevaFlyPyro,
        DevaHealer,
        DevaSpreadPyro,
        DevaElectric,
        DevaStoneMage,

        //Elephant Enemies
        ElephantInfantry,
        ElephantWarrior,
        ElephantEliteWarrior,
        ElephantShieldInfantry,
        ElephantRangedPyro,
        ElephantRangedFrost,
        ElephantRapidRanged,
        ElephantBeamRanged,

        //Monkey Enemies
        MonkeyBaller,
        MonkeyBasher,
        MonkeyClaw,
        MonkeyFire,
        MonkeyMelee,
        MonkeyTrapper,
        MonkeyEliteRange,
        MonkeyRange,
        MonkeySpear,
        MonkeyDemon,

        //Naga Enemies
        NagaInfantry,
        NagaFrostSupport,
        NagaPyroSupport,
        NagaGlaiver,

        //Poison Enemies
        DevaInfantryPoison,
        DevaArcherPoison,
        MonkeyClawPoison,
        MonkeyPoisonRange,
        NagaPoisonInfantry,

        //Heroes
        DevaInfantryHero,
        DevaArcherHero,
        DevaMageHero,
        ElephantHero,
        NagaHero,
        MonkeyHero,
    }

    /// <summary>
    /// These range fields hold "min:max" text such as "1:1". SetData overwrites them from the floor
    /// config, and the colon is what MinMax-style parsing splits on.
    /// </summary>
    [Header("Room Control")]
    public string minMaxTotalRooms;
    public string minMaxEmpty = "1:1";
    public string minMaxMedium;
    public string minMaxBig;

    [Header("Enemy Room Rolls")]
    public float arenaRoom;
    public float champRoom;
    public float enemyChestRoom;
    public float guardianRoom;

    [Header("Shop Room")]
    public float shop1Room = 100;

    [Header("BlackSmithRoom Roll")]
    public float blackSmithShop;

    [Header("Chest Room Roll")]
    public string itemRoomMinMax = "1:1";
    public string redCrateRoomMinMax = "1:1";
    public string expRoomMinMax = "1:1";
    public string goldRoomMinMax = "1:1";

    [Header("Key Room Roll")]
    public string expKeyRoomMinMax = "1:1";
    public string goldKeyRoomMinMax = "1:1";
    public string itemKeyRoomMinMax = "1:1";

    [Header("Pots")]
    public string minMaxPots = "0:2";
    /// <summary>
    /// SetData clears pots and traps and rebuilds them from colon-separated name lists.
    /// </summary>
    public List<PotPooler.PotName> pots;

    [Header("Traps")]
    public string trapCountPerRoom = "0:0";
    public List<TrapPooler.TrapName> traps;

    //type of Gold to make from Chest
    public List<ItemEnums.Gold> goldType;

    [Header("Chest Items")]
    //min max for exp, what is odds of it being chosen
    public string expRoll = "3:4";
    //min max for gold, what is odds of it being chosen
    public string goldRoll = "3:5";
    public ItemList normalItemList;

    //list of what might drop and how many will drop
    public List<ItemEnums.AddDrop> chestAddDropsList;

    //min max for my additional drops after rolling in chest
    public string countAddDrops;

    //which Gold to roll from
    public List<ItemEnums.Gold> addGoldList;
    //which Arrows to roll from
    public List<ItemEnums.Arrows> addArrowList;
    //which Meat to roll from
    public List<ItemEnums.HealTypes> addMeatList;

    public List<ItemEnums.LootItem> commonPool;
    [Header("Loot Room")]
    public string lootMinMax = "1:1";

    [Header("Totem Room")]
    public string totemExp = "0:0";

    [Header("Base Room")]
    //special room with enemies in it
    public RoomEnums.RoomSize baseRoom;

    [Header("Spawns")]
    public string bigRoomSpawnsMinMax;
    public string mediumRoomSpawnsMinMax;
    public string smallRoomSpawnsMinMax;

    public string heroRoomsMinMax = "1:2";
    [Header("Heros")]
    public List<HeroUnit> heroTypes;
    public List<EnemyEnums.HeroType> heroList;

    public string guardianSpawnMinMax = "3:5";
    [Header("Enemies")]
    public List<FloorData.Enemy> commonList;
    /// <summary>
    /// Hidden from the Inspector because SetChestEnemyList clears and refills it at run time.
    /// </summary>
    [HideInInspector]
    public List<FloorData.Enemy> chestEnemyRoomList;
    public List<FloorData.Enemy> rareList;

    [Header("Rare Room Rolls")]
    public string mediumMinMax = "0:2";
    public string bigMinMax = "0:2";

    [Header("Guadian Room")]
    public List<FloorData.Enemy> guardianList;

    [Header("Arena Room")]
    public List<FloorData.Enemy> arenaList;

    [Header("Champs")]
    public List<EnemyEnums.Champ> champList;

    [Header("Bosses")]
    public List<GameStates.BossType> bossList;

    private void Awake()
    {
        // Replaces any serialized list with a fresh ItemList. SetData later calls InitList on it,
        // so loading floor data before Awake would find the serialized value instead.
        normalItemList = new ItemList();
    }

    public RoomEnums.RoomSize GetBaseRoom()
    {
        return baseRoom;
    }

    public List<FloorData.Enemy> GetCommonList()
    {
        // Hack mode overrides the common list only when it offers at least three enemies. This
        // matches the three types FloorSpawns draws from the list.
        if ( HackManager.hack.GetHackMode()
            && HackManager.hack.GetSpawns().Count >= 3)
        {
            return HackManager.hack.GetSpawns();
        }

        return commonList;
    }

    public List<FloorData.Enemy> GetRareList()
    {
        return rareList;
    }

    public List<EnemyEnums.HeroType> GetHeroList()
    {
        return heroList;
    }

    public List<FloorData.Enemy> GetGuardians()
    {
        return guardianList;
    }

    public List<FloorData.Enemy> GetArena()
    {
        return arenaList;
    }

    /// <summary>
    /// Returns only a champ that is both listed for this floor and recorded as unlocked in
    /// GameSave. A saved ForceChamp name wins if it matches such a champ. Otherwise one unlocked
    /// champ is chosen at a random index, and None is returned when no listed champ is unlocked.
    /// </summary>
    public EnemyEnums.Champ GetChamps()
    {
        string forceChamp = GameSave.LoadStrData(GameSave.DataType.ForceChamp);

        List<EnemyEnums.Champ> champs = new List<EnemyEnums.Champ>();
        foreach(EnemyEnums.Champ champ in champList)
        {
            if ( GameSave.Exists(champ.ToString(), GameSave.DataType.ChampsUnlocked))
            {
                champs.Add(champ);
                // The forced-name check sits inside the unlock test. Forcing a locked champ
                // therefore has no effect, and the loop falls through to the random pick.
                if ( forceChamp == champ.ToString())
                {
                    return champ;
                }
            }
        }

        if ( champs.Count > 0)
        {
            int value = OgreUltis.OgreRandValue(0,champs.Count);
            return champs[value];
        }

        return EnemyEnums.Champ.None;
    }

    /// <summary>
    /// When TrueEnding is saved as 1, the whole bossList is returned. Otherwise the first boss is
    /// always offered, and each later boss needs its predecessor recorded in BossesKilled. The loop
    /// stops one short of the end, so the last boss only appears after the true ending. Example:
    /// for [A, B, C] with A killed, the result is [A, B].
    /// </summary>
    public List<GameStates.BossType> GetBoss()
    {
        if ( GameSave.LoadIntData(GameSave.DataType.TrueEnding) == 1)
        {
            return bossList;
        }

        List<GameStates.BossType> availableBosses = new List<GameStates.BossType>();
        for (int i = 0; i < bossList.Count - 1; i++)
        {
            if ( i == 0 || GameSave.Exists(bossList[i - 1].ToString(), GameSave.DataType.BossesKilled))
            {
                availableBosses.Add(bossList[i]);
            }
        }

        return availableBosses;
    }

    /// <summary>
    /// Reports the second boss as newly reachable while the current boss is the first in bossList
    /// and the second has not been killed. This needs at least two entries in bossList. Otherwise
    /// it returns None.
    /// </summary>
    public GameStates.BossType GetUnlockedBoss()
    {
        if ( GameManager.gManager.GetBoss() == bossList[0] 
            && !GameSave.Exists(bossList[1].ToString(), GameSave.DataType.BossesKilled))
        {
            return bossList[1];
        }
        return GameStates.BossType.None;
    }

    public virtual List<FloorData.Enemy> GetChestEnemyList()
    {
        return chestEnemyRoomList;
    }

    /// <summary>
    /// Builds a new list of five fixed blacksmith offer names on every call, so callers can modify
    /// the result freely. Derived floors may override it.
    /// </summary>
    public virtual List<string> GetBlackSmithList()
    {

        List<string> blackSmithList = new List<string>();
        blackSmithList.Add(ItemEnums.BlackSmith.RandWeapon.ToString());
        blackSmithList.Add(ItemEnums.BlackSmith.RandBow.ToString());
        blackSmithList.Add(ItemEnums.BlackSmith.RandMagic.ToString());
        blackSmithList.Add(ItemEnums.BlackSmith.RandArmor.ToString());
        blackSmithList.Add(ItemEnums.BlackSmith.Tarkash.ToString());
        return blackSmithList;
    }

    /// <summary>
    /// Linear search for the first hero whose buff matches. It returns null when none does, so
    /// callers must handle null.
    /// </summary>
    public HeroUnit GetHero(EnemyEnums.HeroBuff buff)
    {
        foreach ( HeroUnit hero in heroTypes)
        {
            if ( hero.GetBuff() == buff)
            {
                return hero;
            }
        }

        return null;
    }

    public FloorData.Enemy GetEnemy(List<FloorData.Enemy> list)
    {
        // Picks the element at a random index drawn from the list's count. An enemy listed twice
        // is twice as likely.
        FloorData.Enemy enemy = list[OgreUltis.OgreRandValue(list.Count)];

        return enemy;
    }

    public EnemyEnums.HeroType GetEnemy(List<EnemyEnums.HeroType> list)
    {
        EnemyEnums.HeroType enemy = list[OgreUltis.OgreRandValue(list.Count)];

        return enemy;
    }

    public virtual void SetChestEnemyList()
    {
        chestEnemyRoomList.Clear();
        // The same hack-mode rule as GetCommonList, so chest enemy rooms follow the override too.
        if ( HackManager.hack.GetHackMode()
            && HackManager.hack.GetSpawns().Count >= 3)
        {
            chestEnemyRoomList.AddRange(HackManager.hack.GetSpawns());
        }
        else
        {
            // The three picks are independent, so the same common enemy can fill more than one
            // slot.
            chestEnemyRoomList.Add(commonList[OgreUltis.OgreRandValue(commonList.Count)]);
            chestEnemyRoomList.Add(commonList[OgreUltis.OgreRandValue(commonList.Count)]);
            chestEnemyRoomList.Add(commonList[OgreUltis.OgreRandValue(commonList.Count)]);
        }
    }

    /// <summary>
    /// Caps the guardian count rolled by FloorManager at maxSpawns. It then draws three types from
    /// a copy of the guardian list, removing A and B after they are drawn so they are not drawn
    /// again. C is drawn but not removed.
    /// </summary>
    public virtual List<string> GuardianSpawns(int maxSpawns)
    {
        List<string> spawns = new List<string>();
        int spawn = FloorManager.fManager.GetGuardianSpawn();
        spawn = spawn > maxSpawns ? maxSpawns : spawn;
        List<FloorData.Enemy> list = new List<FloorData.Enemy>(GetGuardians());
        FloorData.Enemy enemyA = GetEnemy(list);
        list.Remove(enemyA);
        FloorData.Enemy enemyB = GetEnemy(list);
        list.Remove(enemyB);
        FloorData.Enemy enemyC = GetEnemy(list);
        // This count is taken after two removals, so the guardian list needs at least five entries
        // to reach this branch. Smaller lists fall back to GetEnemyList with the same three types.
        if (list.Count >= 3)
        {
            int aCount = 0;
            int bCount = 0;
            int cCount = 0;
            int maxCount = 2;
            // The three base names are added even when spawn is below three, since the extra loop
            // then simply does not run.
            spawns.Add(enemyA.ToString());
            spawns.Add(enemyB.ToString());
            spawns.Add(enemyC.ToString());
            // Each extra spawn rolls: 66 or more tries A, 33 or more tries B, and anything else
            // tries C, with each type capped at two extras. A roll whose target is full falls to
            // the next test, and one that reaches a full C adds nothing. At most nine names
            // result; for example, spawn 5 gives the three base names plus two rolled ones.
            for (int i = 0; i < spawn - 3; i++)
            {
                int value = OgreUltis.OgreRandValue(100);
                if ( value >= 66 && aCount < maxCount)
                {
                    ++aCount;
                    spawns.Add(enemyA.ToString());
                }
                else if ( value >= 33 && bCount < maxCount)
                {
                    ++bCount;
                    spawns.Add(enemyB.ToString());
                }
                else if ( cCount < maxCount)
                {
                    ++cCount;
                    spawns.Add(enemyC.ToString());
                }
            }
        }
        else
        {
            spawns = GetEnemyList(enemyA, enemyB, enemyC, spawn);
        }

        return spawns;
    }

    public virtual List<string> ArenaSpawns(int wave)
    {
        List<string> spawns = new List<string>();
        // Draws three types from a copy of the arena list, removing each after it is drawn so
        // that, with distinct entries, A, B and C differ. The wave number then decides the mix.
        List<FloorData.Enemy> list = new List<FloorData.Enemy>(GetArena());
        FloorData.Enemy enemyA = GetEnemy(list);
        list.Remove(enemyA);
        FloorData.Enemy enemyB = GetEnemy(list);
        list.Remove(enemyB);
        FloorData.Enemy enemyC = GetEnemy(list);
        list.Remove(enemyC);

        // Wave 1 spawns A and B only.
        if (wave == 1)
        {
            spawns.Add(enemyA.ToString());
            spawns.Add(enemyB.ToString());
        }
        else if (wave == 2)
        {
            spawns.Add(enemyA.ToString());
            spawns.Add(enemyB.ToString());
            // Wave 2 adds a third spawn, which is A or B on a coin flip.
            if (OgreUltis.OgreRand(50))
            {
                spawns.Add(enemyB.ToString());
            }
            else
            {
                spawns.Add(enemyA.ToString());
            }
        }
        else if (wave == 3)
        {
            // Wave 3 rolls three times: above 66 gives A, above 33 gives B, and anything else
            // gives C. A type can be missed or repeated.
            for (int i = 0; i < 3; i++)
            {
                int value = OgreUltis.OgreRandValue(100);
                if (value > 66)
                {
                    spawns.Add(enemyA.ToString());
                }
                else if (value > 33)
                {
                    spawns.Add(enemyB.ToString());
                }
                else
                {
                    spawns.Add(enemyC.ToString());
                }
            }
        }
        else
        {
            // Waves past 3, and any other value such as 0, start with one of each type. One or two
            // rolled extras follow, giving four or five names in all.
            spawns.Add(enemyA.ToString());
            spawns.Add(enemyB.ToString());
            spawns.Add(enemyC.ToString());
            int add = OgreUltis.OgreRandValueMaxInclusive(1,2);
            for (int i = 0; i < add; i++)
            {
                int value = OgreUltis.OgreRandValue(100);
                if (value > 66)
                {
                    spawns.Add(enemyA.ToString());
                }
                else if (value > 33)
                {
                    spawns.Add(enemyB.ToString());
                }
                else
                {
                    spawns.Add(enemyC.ToString());
                }
            }
        }

        return spawns;
    }

    /// <summary>
    /// Fills up to count slots from three types, each capped at three. The branch depends on
    /// whether count is above six.
    /// </summary>
    public List<string> GetEnemyList(FloorData.Enemy enemyX, FloorData.Enemy enemyY, FloorData.Enemy enemyZ, int count)
    {
        List<string> spawns = new List<string>();

        int xCount = 0;
        int yCount = 0;
        int zCount = 0;
        int maxCount = 3;
        // Above six, X, Y and Z first get one slot each. Count minus three rolls then follow the
        // same 66/33 ladder as GuardianSpawns. A roll that lands on a full Z adds nothing, so the
        // result can be shorter than count and never exceeds nine.
        if (count > 6)
        {
            ++xCount;
            spawns.Add(enemyX.ToString());
            ++yCount;
            spawns.Add(enemyY.ToString());
            ++zCount;
            spawns.Add(enemyZ.ToString());
            for (int i = 0; i < count - maxCount; i++)
            {
                int value = OgreUltis.OgreRandValue(100);
                if (value >= 66 && xCount < maxCount)
                {
                    ++xCount;
                    spawns.Add(enemyX.ToString());
                }
                else if (value >= 33 && yCount < maxCount)
                {
                    ++yCount;
                    spawns.Add(enemyY.ToString());
                }
                else if (zCount < maxCount)
                {
                    ++zCount;
                    spawns.Add(enemyZ.ToString());
                }
            }
        }
        else
        {
            // At six or fewer, only X and Y are used. Because && binds before ||, X is taken when
            // the coin succeeds while X is under three, or whenever Y is already full; otherwise Y
            // is taken. Every pass adds one name, so the result has exactly count entries. For
            // example, count 6 can end as 3 X and 3 Y but never as 4 of either. A zero or negative
            // count yields an empty list.
            for (int i = 0; i < count; i++)
            {
                if (OgreUltis.OgreRand(50) && xCount < maxCount || yCount >= maxCount)
                {
                    ++xCount;
                    spawns.Add(enemyX.ToString());
                }
                else if (yCount < maxCount)
                {
                    ++yCount;
                    spawns.Add(enemyY.ToString());
                }
            }
        }

        return spawns;
    }

    /// <summary>
    /// Empty hook that derived floors override; the base class loads nothing here.
    /// </summary>
    public virtual void LoadData()
    {

    }

    /// <summary>
    /// Reads every setting for the named floor from FloorManager by key. Range fields keep the raw
    /// text. Room rolls go through int.Parse, which throws on non-numeric text. List fields are
    /// cleared and refilled from names, and an unknown name makes Enum.Parse throw, stopping the
    /// load part-way.
    /// </summary>
    protected void SetData(string _floor)
    {
        minMaxTotalRooms = FloorManager.fManager.FetchFloorData(_floor, "totalRooms");

        minMaxMedium = FloorManager.fManager.FetchFloorData(_floor, "mediumRooms");

        minMaxBig = FloorManager.fManager.FetchFloorData(_floor, "bigRooms");

        minMaxEmpty = FloorManager.fManager.FetchFloorData(_floor, "emptyRooms");

        // Each room roll below is read the same way, so every one of these keys must hold a plain
        // integer.
        arenaRoom = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "arenaRoom"));

        champRoom = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "champRoom"));

        enemyChestRoom = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "enemyChestRoom"));

        guardianRoom = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "guardianRoom"));

        shop1Room = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "shopRoom"));

        blackSmithShop = int.Parse(FloorManager.fManager.FetchFloorData(_floor, "blackSmithRoom"));

        itemRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "itemRoom");

        redCrateRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "redCrateRoom");

        expRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "expRoom");

        goldRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "goldRoom");

        expKeyRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "expKeyRoom");

        goldKeyRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "goldKeyRoom");

        itemKeyRoomMinMax = FloorManager.fManager.FetchFloorData(_floor, "itemKeyRoom");

        minMaxPots = FloorManager.fManager.FetchFloorData(_floor, "pots");

        SetPots(FloorManager.fManager.FetchFloorData(_floor, "potTypes"), pots);

        trapCountPerRoom = FloorManager.fManager.FetchFloorData(_floor, "traps");

        SetTraps(FloorManager.fManager.FetchFloorData(_floor, "trapTypes"), traps);

        expRoll = FloorManager.fManager.FetchFloorData(_floor, "chestExpRoll");

        goldRoll = FloorManager.fManager.FetchFloorData(_floor, "chestGoldRoll");

        SetGoldList(FloorManager.fManager.FetchFloorData(_floor, "chestGold"), goldType);

        countAddDrops = FloorManager.fManager.FetchFloorData(_floor, "countAddDrops");

        SetGoldList(FloorManager.fManager.FetchFloorData(_floor, "addGoldList"), addGoldList);
        SetList(FloorManager.fManager.FetchFloorData(_floor, "chestAddDropsList"), chestAddDropsList);
        SetList(FloorManager.fManager.FetchFloorData(_floor, "addMeatList"), addMeatList);
        SetList(FloorManager.fManager.FetchFloorData(_floor, "addArrowList"), addArrowList);

        // Relies on the ItemList created in Awake.
        normalItemList.InitList(FloorManager.fManager.FetchFloorData(_floor, "chestItems"));

        lootMinMax = FloorManager.fManager.FetchFloorData(_floor, "lootRoom");

        SetLootList(FloorManager.fManager.FetchFloorData(_floor, "lootDrops"), commonPool);

        totemExp = FloorManager.fManager.FetchFloorData(_floor, "totemXp");

        smallRoomSpawnsMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemySmallSpawn");

        mediumRoomSpawnsMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemyMediumSpawn");

        bigRoomSpawnsMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemyBigSpawn");

        heroRoomsMinMax = FloorManager.fManager.FetchFloorData(_floor, "heroRooms");

        guardianSpawnMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemyGuardianSpawn");

        mediumMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemyMediumRare");

        bigMinMax = FloorManager.fManager.FetchFloorData(_floor, "enemyBigRare");

        // Each target list is cleared before it is filled, so loading a floor replaces the
        // previous floor's lists rather than extending them.
        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor,"heroList"), heroList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyCommonList"), commonList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyRareList"), rareList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyGuardians"), guardianList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyArena"), arenaList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyChamps"), champList);

        SetEnemyList(FloorManager.fManager.FetchFloorData(_floor, "enemyBosses"), bossList);


    }

    /// <summary>
    /// Draws three distinct-slot types from a copy of the common list, so hack-mode overrides apply
    /// here too. The spawn count rolled by FloorManager for the room size is capped at
    /// numberOfSpawns before it goes to GetEnemyList. Guardian rooms delegate to GuardianSpawns
    /// with the same cap, and any other room size returns an empty list.
    /// </summary>
    public virtual List<string> FloorSpawns(RoomEnums.RoomSize rType, RoomEnums.RoomType room, int numberOfSpawns)
    {
        List<string> spawns = new List<string>();
        List<FloorData.Enemy> list = new List<FloorData.Enemy>(GetCommonList());
        List<FloorData.Enemy> rareList = new List<FloorData.Enemy>(GetRareList());
        FloorData.Enemy enemyA = GetEnemy(list);
        list.Remove(enemyA);
        FloorData.Enemy enemyB = GetEnemy(list);
        list.Remove(enemyB);
        FloorData.Enemy enemyC = GetEnemy(list);
        list.Remove(enemyC);
        int max = numberOfSpawns;
        if ( rType == RoomEnums.RoomSize.Small)
        {
            numberOfSpawns = FloorManager.fManager.GetSmallSpawn();
            numberOfSpawns = numberOfSpawns > max ? max : numberOfSpawns;
            spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns);
        }
        else if( rType == RoomEnums.RoomSize.Medium)
        {
            numberOfSpawns = FloorManager.fManager.GetMediumSpawn();
            numberOfSpawns = numberOfSpawns > max ? max : numberOfSpawns;
            // Rare rooms give one slot to a rare enemy. For example, a medium roll of 8 capped at
            // 6 becomes 6; GetEnemyList gets 5, so only A and B appear, and the rare makes six.
            if (room == RoomEnums.RoomType.EnemyRare)
            {
                spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns-1);
                FloorData.Enemy enemy = GetEnemy(rareList);
                spawns.Add(enemy.ToString());
            }
            else if (room == RoomEnums.RoomType.EnemyHero)
            {
                // Hero rooms give one slot to a hero when there are at least two spawns. With one
                // spawn the hero is added on top, for two names; with zero spawns the room holds
                // only the hero.
                if (numberOfSpawns >= 2)
                {
                    spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns-1);
                }
                else
                {
                    spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns);
                }
                EnemyEnums.HeroType enemy = GetEnemy(heroList);
                spawns.Add(enemy.ToString());
            }
            else
            {
                spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns);
            }
        }
        else if( rType == RoomEnums.RoomSize.Big)
        {
            numberOfSpawns = FloorManager.fManager.GetBigSpawn();
            numberOfSpawns = numberOfSpawns > max ? max : numberOfSpawns;
            // Big rooms follow the same rare and hero rules as medium rooms, using the big-room
            // spawn roll.
            if (room == RoomEnums.RoomType.EnemyRare)
            {
                spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns-1);
                FloorData.Enemy enemy = GetEnemy(rareList);
                spawns.Add(enemy.ToString());
            }
            else if (room == RoomEnums.RoomType.EnemyHero)
            {
                if (numberOfSpawns >= 2)
                {
                    spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns - 1);
                }
                else
                {
                    spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns);
                }
                EnemyEnums.HeroType enemy = GetEnemy(heroList);
                spawns.Add(enemy.ToString());
            }
            else
            {
                spawns = GetEnemyList(enemyA, enemyB, enemyC, numberOfSpawns);
            }
        }
        else if (rType == RoomEnums.RoomSize.Guardian)
        {
            spawns = GuardianSpawns(max);
        }

        return spawns;
    }

    /// <summary>
    /// Each Set helper below clears its target list and fills it from a colon-separated list of
    /// enum names. Empty segments are dropped by RemoveEmptyEntries, so "A::B" still yields two
    /// entries.
    /// </summary>
    void SetPots(string _parse, List<PotPooler.PotName> _pots)
    {
        _pots.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach ( string parse in temp)
        {
            pots.Add( (PotPooler.PotName)Enum.Parse(typeof(PotPooler.PotName), parse));
        }
    }

    /// <summary>
    /// Trap names must match TrapPooler.TrapName exactly, since Enum.Parse is case-sensitive in
    /// this form.
    /// </summary>
    void SetTraps(string _parse, List<TrapPooler.TrapName> _traps)
    {
        _traps.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _traps.Add((TrapPooler.TrapName)Enum.Parse(typeof(TrapPooler.TrapName), parse));
        }
    }

    void SetLootList( string _parse, List<ItemEnums.LootItem> _loots)
    {
        _loots.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _loots.Add((ItemEnums.LootItem)Enum.Parse(typeof(ItemEnums.LootItem), parse));
        }
    }

    /// <summary>
    /// SetData uses this helper for both the chest gold list and the additional gold list.
    /// </summary>
    void SetGoldList(string _parse, List<ItemEnums.Gold> _gold)
    {
        _gold.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _gold.Add((ItemEnums.Gold)Enum.Parse(typeof(ItemEnums.Gold), parse));
        }
    }

    void SetList(string _parse, List<ItemEnums.AddDrop> _list)
    {
        _list.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _list.Add((ItemEnums.AddDrop)Enum.Parse(typeof(ItemEnums.AddDrop), parse));
        }
    }

    void SetList(string _parse, List<ItemEnums.HealTypes> _list)
    {
        _list.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _list.Add((ItemEnums.HealTypes)Enum.Parse(typeof(ItemEnums.HealTypes), parse));
        }
    }

    void SetList(string _parse, List<ItemEnums.Arrows> _list)
    {
        _list.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _list.Add((ItemEnums.Arrows)Enum.Parse(typeof(ItemEnums.Arrows), parse));
        }
    }

    /// <summary>
    /// Enemy names must match members of FloorData.Enemy exactly. Reusing a name in the text adds
    /// it twice, which doubles its chance in GetEnemy.
    /// </summary>
    void SetEnemyList(string _parse, List<FloorData.Enemy> _enemies)
    {
        _enemies.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _enemies.Add((FloorData.Enemy)Enum.Parse(typeof(FloorData.Enemy), parse));
        }
    }


    void SetEnemyList(string _parse, List<EnemyEnums.Champ> _enemies)
    {
        _enemies.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _enemies.Add((EnemyEnums.Champ)Enum.Parse(typeof(EnemyEnums.Champ), parse));
        }
    }

    void SetEnemyList(string _parse, List<EnemyEnums.HeroType> _enemies)
    {
        _enemies.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _enemies.Add((EnemyEnums.HeroType)Enum.Parse(typeof(EnemyEnums.HeroType), parse));
        }
    }

    /// <summary>
    /// Boss order in the text matters, because GetBoss unlocks each boss through its predecessor
    /// and GetUnlockedBoss reads the first two entries.
    /// </summary>
    void SetEnemyList(string _parse, List<GameStates.BossType> _enemies)
    {
        _enemies.Clear();
        List<string> temp = _parse.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (string parse in temp)
        {
            _enemies.Add((GameStates.BossType)Enum.Parse(typeof(GameStates.BossType), parse));
        }
    }

    /// <summary>
    /// Splits "min:max" and passes both bounds to OgreRandValueMaxInclusive. Text without two
    /// numeric parts throws, either from indexing or from int.Parse.
    /// </summary>
    int MinMax(string levelData)
    {
        string[] minMax = levelData.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        int min = int.Parse(minMax[0]);
        int max = int.Parse(minMax[1]);
        int value = OgreUltis.OgreRandValueMaxInclusive(min, max);
        return value;
    }

    /// <summary>
    /// Chooses an additional-drop category, then a concrete entry from the matching list. It
    /// converts that entry's name to ItemName with Enum.Parse, so gold, meat and arrow names must
    /// also exist as ItemName members. Only the Gold, Meat and Quiver categories set a name to
    /// convert.
    /// </summary>
    ItemEnums.ItemName GetLoot()
    {
        string item = string.Empty;
        ItemEnums.AddDrop drop = chestAddDropsList[OgreUltis.OgreRandValue(chestAddDropsList.Count)];
        if (drop == ItemEnums.AddDrop.Gold)
        {
            item = addGoldList[OgreUltis.OgreRandValue(addGoldList.Count)].ToString();
        }
        else if (drop == ItemEnums.AddDrop.Meat)
        {
            item = addMeatList[OgreUltis.OgreRandValue(addMeatList.Count)].ToString();
        }
        else if (drop == ItemEnums.AddDrop.Quiver)
        {
            item = addArrowList[OgreUltis.OgreRandValue(addArrowList.Count)].ToString();
        }
        return (ItemEnums.ItemName)Enum.Parse(typeof(ItemEnums.ItemName), item);
    }

    /// <summary>
    /// Builds the extra chest drops, each drawn by GetLoot. How many are drawn comes from the
    /// countAddDrops range read by MinMax.
    /// </summary>
    public List<ItemEnums.ItemName> GetChestLoots()
    {
        List<ItemEnums.ItemName> temp = new List<ItemEnums.ItemName>();
        for (int i = 0; i < MinMax(countAddDrops); i++)
        {
            temp.Add(GetLoot());
        }
        return temp;
    }
}
