/*
 * Drives one room or corridor piece of a generated floor through three phases: generation, room
 * typing and play. During generation, sides, pickedSide, the side paths and neighbours are
 * narrowed and linked through PickPossibleSide, IsValidSide, RemoveNode, AddPath and AddNeighbour.
 * AssignRoomType then fills the room with chests, presets, loot or guardian pieces for its type.
 * During play, StartRoom locks the room and readies its enemies, RoomEnd unlocks it, and
 * RevealRoom, HideRoom and Peek drive the minimap. Progress such as accessed, cleared, opened and
 * peeked is read and written through FloorManager under uniqueID, which lets loading rebuild the
 * same state. ResetNode returns the node to a blank, inactive state so that SetUsed can bring it
 * back for another floor.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;
using System.Collections;
using System.Xml.Serialization;

public class PathNode : MonoBehaviour {

    [Header("MiniMap")]
    [SerializeField]
    List<GameObject> roomMiniMap;

    [Header("Tutorial")]
    [SerializeField]
    List<FloorData.Enemy> tutorialRoomSpawn;

    [SerializeField]
    [Header("DO NOT CHANGE!")]
    List<PathNode> sidePath1;
    [SerializeField]
    List<PathNode> sidePath2;
    [SerializeField]
    List<PathNode> sidePath3;

    [Header("Room Data")]
    [SerializeField]
    RoomEnums.RoomSize roomSize;
    [SerializeField]
    RoomEnums.RoomType rType;
    [SerializeField]
    bool isRoom;
    [SerializeField]
    int uniqueID;
    [SerializeField]
    BoxCollider bCollider;
    [SerializeField]
    List<GameObject> toggleMeshes;
    [SerializeField]
    List<Renderer> toggleRenderer;

    [Header("Meshes")]
    [SerializeField]
    float distanceToRender = 40f;

    bool isUsed = false;
    [Header("Room Assignments")]
    [SerializeField]
    List<GameObject> sides;
    [SerializeField]
    List<GameObject> walls;
    [SerializeField]
    List<GameObject> doors;
    [SerializeField]
    List<GameObject> permanentWalls;

    [Header("NavMesh Obstacles")]
    [SerializeField]
    List<NavMeshObstacle> navMeshObstacle;

    [Header("Debug Only")]
    [SerializeField]
    List<Enemy> enemiesOfThisRoom;

    bool roomStarted = false;

    [SerializeField]
    bool rayCast;

    [Header("Room Start / End")]
    [SerializeField]
    List<GameObject> portals;

    [SerializeField]
    List<Animation> doorAnim;

    [Header("Boss Room")]
    [SerializeField]
    GameObject closedGate;
    [SerializeField]
    GameObject exitGate;
    [SerializeField]
    List<TweenColor> bossPortalClosed;
    [SerializeField]
    List<TweenColor> bossPortalExit;
    /// <summary>
    /// Set by RevealRoom and PathReveal. It stops RevealRoom from running twice and is read by
    /// IsRoomNextToPathExplored on neighbouring nodes.
    /// </summary>
    bool revelead = false;

    bool peeked = false;

    [Header("CutScene Gameobjects")]
    [SerializeField]
    Transform midPoint;
    [SerializeField]
    Transform bossCutScenePoint;
    [SerializeField]
    Transform asuraCutScenePoint;

    /// <summary>
    /// Index into sides used by RemoveNode, UpdateWalls, PickedNode and IsValidSide. PickSide
    /// rerolls it.
    /// </summary>
    int pickedSide = 0;

    [Header("Chest Data")]
    [SerializeField]
    Transform chestSpawn;

    [SerializeField]
    Transform guardChestSpawn;

    /// <summary>
    /// The three chest instances created by the latest LoadChest call. ChestPicked shows at most
    /// the ones whose names match.
    /// </summary>
    List<GameObject> randChest;

    [Header("Guardian Room")]
    [SerializeField]
    Animation guardianSpikes;
    [SerializeField]
    List<GameObject> guadianWalls;
    [SerializeField]
    [Header("Loot Point")]
    GameObject lootPoint;

    [Header("Presets")]
    [SerializeField]
    List<GameObject> roomPresets;

    [SerializeField]
    List<GameObject> emptyRoomPresets;

    [Header("Spawns")]
    [SerializeField]
    List<GameObject> defaultSpawns;

    [SerializeField]
    List<GameObject> spawnPoints;

    [SerializeField]
    List<GameObject> spawnPoints2;

    [Header("Must Assign")]
    [SerializeField]
    List<GameObject> triggers;

    [SerializeField]
    List<GameObject> lockDownColliders;

    [SerializeField]
    List<GameObject> arrowColliders;

    [SerializeField]
    List<GameObject> fleePointParents;

    [Header("Optional")]
    [SerializeField]
    List<GameObject> turrets;

    [SerializeField]
    List<Animation> gateAnim;

    [SerializeField]
    List<TrapPattern> trapPatterns;

    /// <summary>
    /// Copy of sides taken in Awake, before generation removes any entries. ResetNode restores from
    /// it and DebugLevelGen draws from it.
    /// </summary>
    List<GameObject> sidesSaved;

    [SerializeField]
    List<GameObject> keyRoomDoors;

    [SerializeField]
    List<TweenColor> portalGates;

    [Header("Lights")]
    [SerializeField]
    List<GameObject> roomLights;

    [Header("Generation")]
    [SerializeField]
    List<PathNode> neighbours;
    GameObject guardianChest;

    [SerializeField]
    [Header("Final Cutscene")]
    FirstEnding end;

    [Header("PotSpawns")]
    [SerializeField]
    List<GameObject> potSpawns;

    [SerializeField]
    [Header("TrapSpawns")]
    List<GameObject> trapSpawns;

    [Header("Towers")]
    [SerializeField]
    List<FloorTower> towers;

    [Header("Hero Unit")]
    [SerializeField]
    Enemy heroUnit;

    /// <summary>
    /// Stays -1 until SetUsed stores the number it is given.
    /// </summary>
    int roomNumber = -1;

    List<string> spawnsList;

    public List<GameObject> specialRoomTrigger;

    void Awake()
    {
        // The copy has to be taken here, before any generation call removes entries from sides, or
        // ResetNode could not restore the full set of exits.
        sidesSaved = new List<GameObject>(sides);

        bCollider = GetComponent<BoxCollider>();
    }

    void Start()
    {
        // Gives pickedSide a starting value. Nav mesh obstacles stay off until StartRoom turns
        // them on.
        PickSide();
        EnableNavMeshObstacle(false);
    }

    public Transform GetBossPoint()
    {
        return bossCutScenePoint;
    }

    public void SetUniqueID(int id)
    {
        uniqueID = id;
        // Setting the ID also rerolls corridor traps, so assigning IDs is the moment corridor trap
        // patterns are chosen.
        CorridorTraps();
    }

    public Transform GetAsuraPoint()
    {
        return asuraCutScenePoint;
    }

    public void CorridorTraps()
    {
        if (isRoom)
            return;

        // Every pattern is switched off first, so at most one stays loaded after the roll below.
        for(int i = 0; i < trapPatterns.Count; i++)
            trapPatterns[i].OffPattern();

        // If OgreRand(50) passes and there is at least one pattern, one pattern chosen by
        // OgreRandValue is loaded. Otherwise the corridor keeps no pattern.
        if (OgreUltis.OgreRand(50) && trapPatterns.Count > 0)
            trapPatterns[OgreUltis.OgreRandValue(trapPatterns.Count)].LoadPattern();
    }

    public void BossExitPortal(bool enable)
    {
        // When disabling, the closed-portal tweens restart from the beginning and play forward.
        // When enabling, they play in reverse from wherever they are.
        if (!enable)
        {
            for (int i = 0; i < bossPortalClosed.Count; i++)
            {
                bossPortalClosed[i].ResetToBeginning();
                bossPortalClosed[i].PlayForward();
            }
        }
        else
        {
            for (int i = 0; i < bossPortalClosed.Count; i++)
                bossPortalClosed[i].PlayReverse();
        }
        // The exit gate and the closed gate are always set to opposite states. Either one may be
        // left unassigned.
        if (exitGate != null)
            exitGate.SetActive(enable);
        if (closedGate != null)
            closedGate.SetActive(!enable);

        // The exit tweens restart only when enabling. Disabling leaves them as they are.
        if (enable)
        {
            for (int i = 0; i < bossPortalExit.Count; i++)
            {
                bossPortalExit[i].ResetToBeginning();
                bossPortalExit[i].PlayForward();
            }
        }
    }

    public void OpenSaysMe(bool load = false)
    {
        // With load true, the key check and key use are both skipped. LevelReady relies on this to
        // reopen rooms that a save already marks as opened.
        if (PlayerProfile.profile.GetKeys() > 0 || load)
        {
            if(!load)
                PlayerProfile.profile.KeyUsed();
            Player.player.GetSFX().OpenKeyRoom();
            // Called with saveLoad false, so RoomExplored is counted. Nothing happens if the room
            // was already revealed.
            RevealRoom(false);

            for(int i = 0; i < keyRoomDoors.Count; i++)
                keyRoomDoors[i].SetActive(false);
            PortalGates(false);
            // Stores RoomsOpened so that IsRoomOpened, LoadChest, LevelReady and PortalGates treat
            // the room as opened afterwards.
            FloorManager.fManager.SetFloorData(uniqueID, GameSave.DataType.RoomsOpened);
        }
        else
        {
            // No key and not loading, so the player gets the NeedAKey status label and event text
            // instead.
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NeedAKey, 0f, true);
            EventList.eventList.AddText(Statuses.Status.NeedAKey);
        }
    }

    public void PatternLoad()
    {
        for (int i = 0; i < trapPatterns.Count; i++)
        {
            // Patterns whose object is inactive in the hierarchy are skipped.
            if(trapPatterns[i].gameObject.activeInHierarchy)
                trapPatterns[i].LoadPattern();
        }
    }

    public List<GameObject> GetSpawnPoints()
    {
        // Returns only the default spawns that are active in the hierarchy. Unlike
        // GetActiveSpawns, it never looks at spawnPoints or spawnPoints2.
        List<GameObject> activeSpawns = new List<GameObject>();

        for (int i = 0; i < defaultSpawns.Count; i++)
        {
            if (defaultSpawns[i].activeInHierarchy)
                activeSpawns.Add(defaultSpawns[i]);
        }

        return activeSpawns;
    }

    public int GetActiveSpawns()
    {
        List<GameObject> activeSpawns = new List<GameObject>();

        for (int i = 0; i < spawnPoints.Count; i++)
        {
            if (spawnPoints[i].activeInHierarchy)
                activeSpawns.Add(spawnPoints[i]);
        }

        for (int i = 0; i < spawnPoints2.Count; i++)
        {
            if (spawnPoints2[i].activeInHierarchy)
                activeSpawns.Add(spawnPoints2[i]);
        }

        // When no spawn point in either list is active, all default spawns are counted whether
        // active or not. For example, 0 active points and 4 defaults returns 4. SetRoomPreset
        // passes this count to FloorManager.GetSpawns.
        if (activeSpawns.Count == 0)
        {
            activeSpawns.AddRange(defaultSpawns);
        }
        return activeSpawns.Count;
    }

    public void ActiveTraps()
    {
        TrapBase trap = null;
        for (int i = 0; i < turrets.Count; i++)
        {     
            // Every active turret must carry a TrapBase, because the result is used without a null
            // check. SetRoom links each trap back to this node.
            if (turrets[i].activeInHierarchy)
            {
                trap = turrets[i].GetComponent<TrapBase>();
                trap.LoadTrap();
                trap.SetRoom(this);
            }
        }
    }

    public void ActiveTotems()
    {
        TrapBase totemBuff = null;
        for (int i = 0; i < turrets.Count; i++)
        {     
            // Only the first active turret is taken as the totem, even when more are active.
            if (turrets[i].activeInHierarchy)
            {
                totemBuff = turrets[i].GetComponent<TrapBase>();
                break;
            }
        }

        // The totem is loaded and its buff handed to every listed enemy only when its buff type is
        // not None.
        if (totemBuff != null && totemBuff.GetBuffType() != TrapBase.BuffType.None)
        {
            totemBuff.LoadTrap();
            for (int i = 0; i < enemiesOfThisRoom.Count; i++)
            {
                enemiesOfThisRoom[i].AssignTotemBuff(totemBuff);
            }
        }

        // In a room the save marks as cleared, the totem takes a HitTrap of 100. The loading and
        // buff assignment above still run before this.
        if (totemBuff != null && FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared))
        {
            totemBuff.HitTrap(100f);
        }
    }

    void LoadChest()
    {
        // Chests from an earlier call are hidden before any early return, so a cleared or opened
        // room ends up showing none of them.
        if (randChest != null)
        {
            for (int i = 0; i < randChest.Count; i++)
            {
                randChest[i].SetActive(false);
            }
        }

        // A cleared room gets no new chests, except ChestEnemy rooms, which go on and rebuild
        // theirs.
        if (FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared) && GetRoomType() != RoomEnums.RoomType.ChestEnemy)
        {
            return;
        }

        // Key rooms that the save marks as opened also get no new chests.
        if (GetRoomType() == RoomEnums.RoomType.ItemKey || GetRoomType() == RoomEnums.RoomType.GoldKey || GetRoomType() == RoomEnums.RoomType.ExpKey)
        {
            if (IsRoomOpened())
                return;
        }

        // Each call that reaches this point instantiates three new prefabs from Resources. The
        // earlier instances are only hidden, not reused.
        randChest = new List<GameObject>();

        // Each prefab must have a Reward_Chest2 child with a ChestDrop, which is told which node
        // owns it so the drop can report back here.
        GameObject normalChest = Instantiate(Resources.Load("NormalChest")) as GameObject;
        normalChest.transform.FindChild("Reward_Chest2").GetComponent<ChestDrop>().AssignChestPathNode(this);
        normalChest.transform.parent = chestSpawn;
        normalChest.transform.localPosition = Vector3.zero;

        GameObject demonChest = Instantiate(Resources.Load("DemonChest")) as GameObject;
        demonChest.transform.FindChild("Reward_Chest2").GetComponent<ChestDrop>().AssignChestPathNode(this);
        demonChest.transform.parent = chestSpawn;
        demonChest.transform.localPosition = Vector3.zero;

        GameObject chestEnemy = Instantiate(Resources.Load("ChestEnemy")) as GameObject;
        chestEnemy.transform.FindChild("Reward_Chest2").GetComponent<ChestDrop>().AssignChestPathNode(this);
        chestEnemy.transform.parent = chestSpawn;
        chestEnemy.transform.localPosition = Vector3.zero;

        normalChest.gameObject.SetActive(false);
        demonChest.gameObject.SetActive(false);
        chestEnemy.gameObject.SetActive(false);

        randChest.Add(normalChest);
        randChest.Add(demonChest);
        randChest.Add(chestEnemy);

        // ChestPicked matches by substring on the instance name, and Unity names clones like
        // NormalChest(Clone). So "Demon" picks DemonChest(Clone) and "Normal" picks
        // NormalChest(Clone).
        if(rType == RoomEnums.RoomType.RedCrate)
        {
            ChestPicked("Demon");
        }
        else if (rType == RoomEnums.RoomType.ChestEnemy)
        {
            // The chest enemy is shown only if the room has not been accessed. Otherwise all three
            // chests stay hidden.
            if (!FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsAccessed))
                ChestPicked("ChestEnemy");
        }
        else
        {
            ChestPicked("Normal");
        }
    }

    void LoadGuardian()
    {
        if (guardianChest != null)
        {
            guardianChest.SetActive(false);
        }
        GameObject val = null;

        // With no delay the coroutine contains no yield, so the guardian walls and spikes are set
        // at once, inside this call: up for an uncleared room, down for a cleared one.
        if (FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared))
        {
            StartCoroutine(GuardianRoom(false));
        }
        else
        {
            StartCoroutine(GuardianRoom(true));
        }


        // Once the room has been accessed, no guardian chest is spawned again. This stops a second
        // chest after a save load.
        if (FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsAccessed))
            return;

        // The chest is parented to guardChestSpawn with zero local position and rotation, so it
        // takes that transform's pose. RoomEnd later aims the cut-scene camera at it.
        val = Instantiate(Resources.Load("GuardianChest")) as GameObject;
        val.transform.FindChild("Reward_Chest2").GetComponent<ChestDrop>().AssignChestPathNode(this);
        val.transform.parent = guardChestSpawn;
        val.transform.localPosition = Vector3.zero;
        val.transform.localEulerAngles = Vector3.zero;
        guardianChest = val;
    }

    void EmptyRoomPreset(bool enable)
    {
        if (enable)
        {
            // Turning all empty presets off first means at most one is active after a random pick.
            EmptyRoomPreset(false);
            if (emptyRoomPresets.Count > 0)
            {
                int rand = OgreUltis.OgreRandValue(emptyRoomPresets.Count);

                emptyRoomPresets[rand].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < emptyRoomPresets.Count; i++)
            {
                emptyRoomPresets[i].SetActive(false);
            }
        }
    }

    public void RandRoomPreset(bool enable)
    {
        if (enable)
        {
            // Clears both room presets and empty presets before choosing, so at most one room
            // preset shows afterwards.
            RandRoomPreset(false);
            EmptyRoomPreset(false);
            if (roomPresets.Count > 0)
            {

                List<GameObject> temp = new List<GameObject>(roomPresets);
                List<GameObject> active = new List<GameObject>();

                for (int i = 0; i < temp.Count; i++)
                {
                    // Only presets whose parent is active in the hierarchy are candidates. If none
                    // qualifies, nothing is turned on.
                    if (temp[i].transform.parent.gameObject.activeInHierarchy)
                    {
                        active.Add(temp[i]);
                    }
                }


                if (active.Count > 0)
                {
                    int rand = OgreUltis.OgreRandValue(active.Count);

                    active[rand].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < roomPresets.Count; i++)
            {
                roomPresets[i].SetActive(false);
            }
        }
    }

    public bool GetRoomStarted()
    {
        return roomStarted;
    }

    public bool IsRevelead()
    {
        return revelead;
    }

    public bool IsPeeked()
    {
        return peeked;
    }
    #region Reset
    public void ResetNode()
    {
        heroUnit = null;
        // The steps that follow put the node back to the state the generator expects. Boss gates
        // closed, towers on, obstacles off and neighbours cleared come before the exits are
        // restored.
        BossExitPortal(false);

        if (end != null)
            end.gameObject.SetActive(false);

        foreach (FloorTower t in towers)
            t.ActivateTower();
        EnableNavMeshObstacle(false);
        neighbours.Clear();

        PortalGates(false);
        revelead = false;
        peeked = false;

        for (int i = 0; i < arrowColliders.Count; i++)
        {
            arrowColliders[i].SetActive(true);
        }
        EmptyRoomPreset(false);
        // With false, enemies are only switched off temporarily here. The list itself is cleared
        // further down.
        Renable(false);
        EnableLockDownColliders(false);
        for (int i = 0; i < keyRoomDoors.Count; i++)
            keyRoomDoors[i].SetActive(false);
        // sides has to be rebuilt from the saved copy before PickSide, so that pickedSide indexes
        // the full set of exits again.
        sides = new List<GameObject>(sidesSaved);
        PickSide();
        if (sidePath1 != null)
            sidePath1.Clear();
        if (sidePath2 != null)
            sidePath2.Clear();
        if (sidePath3 != null)
            sidePath3.Clear();
        // The room type goes back to Empty, so every type check stays neutral until AssignRoomType
        // runs again.
        rType = RoomEnums.RoomType.Empty;
        roomStarted = false;

        if (randChest != null)
        {
            for (int i = 0; i < randChest.Count; i++)
                randChest[i].SetActive(false);
        }

        foreach (var pwall in permanentWalls)
            pwall.SetActive(true);

        if (enemiesOfThisRoom != null)
            enemiesOfThisRoom.Clear();

        for (int i = 0; i < walls.Count; i++)
        {
            walls[i].SetActive(true);
        }
        for (int i = 0; i < doors.Count; i++)
        {
            doors[i].SetActive(false);
        }
        // Deactivates the GameObject last, after every child object has been set. SetUsed is the
        // matching call that reactivates it.
        DisableIt();

    }

    public void SetUsed(int numb)
    {
        // Stores the given number, marks the node used and activates it. Meshes start on, lights
        // follow the lighting setting, and DistanceCheck then hides the meshes again if the player
        // is too far away.
        roomNumber = numb;
        isUsed = true;
        gameObject.SetActive(true);
        OnRoom();
        EnableLights(Settings.set.IsLightingOn());
        DistanceCheck();
    }

    public void DisableIt()
    {
        isUsed = false;
        gameObject.SetActive(false);
    }

    public int GetRoomNumber()
    {
        return roomNumber;
    }

    public bool IsUsed()
    {
        return isUsed;
    }
    #endregion

    #region Choose Which Chest to Drop
    void ChestPicked(string chestname)
    {
        // Shows every chest whose name contains chestname and hides the rest. A name matching none
        // of them hides all three.
        for (int i = 0; i < randChest.Count; i++)
        {
            if (randChest[i].name.Contains(chestname))
            {
                randChest[i].SetActive(true);
            }
            else
            {
                randChest[i].SetActive(false);
            }
        }
    }
    #endregion

    void LootRoom()
    {
        // Rooms without a loot point never drop loot.
        if (lootPoint == null)
            return;

        string item = FloorManager.fManager.GetLootItem(GetRoomType());

        // Loot drops only while the saved LootSpawned value is 0. The value FloorManager returns
        // must parse as an ItemName or no item drops.
        if (GameSave.LoadIntData(GameSave.DataType.LootSpawned) == 0)
        {
            try
            {
                ItemEnums.ItemName result = (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), item);

                Invent thisItem = new Invent();
                thisItem.item = result;
                thisItem.itemCount = 1;

                ItemDropManager.idManager.DropScavenge(thisItem, lootPoint.transform.position, ItemEnums.DropType.Loot);
            }
            catch
            {
                Debug.LogError(item);
            }
        }
    }

    public void Renable(bool resetEnemies = true)
    {

        // Every listed enemy is switched off temporarily, whatever resetEnemies is.
        for (int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            enemiesOfThisRoom[i].TempOff();
        }

        // When resetting, boss and champion rooms force their enemies off and drop them from the
        // list. Enemies in other room types stay listed.
        if (resetEnemies)
        {
            for (int i = 0; i < enemiesOfThisRoom.Count; i++)
            {
                if (rType == RoomEnums.RoomType.Boss)
                {
                    enemiesOfThisRoom[i].ForceOff();
                }
                else if (rType == RoomEnums.RoomType.Champion)
                {
                    enemiesOfThisRoom[i].ForceOff();
                }
            }

            if (rType == RoomEnums.RoomType.Boss || rType == RoomEnums.RoomType.Champion)
            {
                enemiesOfThisRoom.Clear();
            }
        }

        // Triggers and flee point parents are reactivated so the room can start again.
        for (int i = 0; i < triggers.Count; i++)
        {
            triggers[i].SetActive(true);
        }

        for (int i = 0; i < fleePointParents.Count; i++)
        {
            fleePointParents[i].SetActive(true);
        }
    }

    void WallEnableDisable(string wallName)
    {
        // Turns off every permanent wall whose name equals wallName. Walls with other names are
        // left as they are.
        for (int i = 0; i < permanentWalls.Count; i++)
        {
            if (permanentWalls[i].name == wallName)
            {
                permanentWalls[i].SetActive(false);
            }
        }
    }

    #region On Player Room Enter
    public void TutorialReady()
    {
        // Clears the reveal and peek flags and the minimap before deciding what to load, so a
        // tutorial room starts hidden.
        revelead = false;
        peeked = false;
        Renable(false);
        HideRoom();

        if (GetRoomType() == RoomEnums.RoomType.Tutorial)
        {
            LoadEnemies();
        }
        else if (GetRoomType() == RoomEnums.RoomType.Item)
        {
            LoadChest();
        }
    }

    void SetRoomPreset()
    {
        if(GetRoomType() == RoomEnums.RoomType.Tutorial)
        {
            // Tutorial rooms use the fixed enemy list from the inspector, converted to strings.
            // All other rooms ask FloorManager for spawns based on size, type and active spawn
            // count.
            spawnsList = new List<string>(); ;
            foreach(FloorData.Enemy e in tutorialRoomSpawn)
                spawnsList.Add(e.ToString());
        }
        else
            spawnsList = FloorManager.fManager.GetSpawns(GetRoomSize(), GetRoomType(), GetActiveSpawns());
    }

    public bool IsEnemyOfThisRoom(Enemy e)
    {
        for(int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if(enemiesOfThisRoom[i] == e)
            {
                return true;
            }
        }
        return false;
    }


    public RoomEnums.RoomType GetRoomType()
    {
        return rType;
    }

    public void LoadEnemyRoomPreset()
    {
        // Only the three plain enemy room types get a random room preset here.
        if (rType == RoomEnums.RoomType.Enemy || rType == RoomEnums.RoomType.EnemyRare || rType == RoomEnums.RoomType.EnemyHero)
            RandRoomPreset(true);
    }

    public void LevelReady()
    {
        // Key rooms that the save marks as opened are reopened with load true, so no key is spent
        // again.
        if(GetRoomType() == RoomEnums.RoomType.ItemKey || 
            GetRoomType() == RoomEnums.RoomType.GoldKey || 
            GetRoomType() == RoomEnums.RoomType.ExpKey)
        {
            if (IsRoomOpened())
                OpenSaysMe(true);
        }
    }

    public void LoadEnemies()
    {
        SetRoomPreset();
        // The spawn list is built before anything else. A room the save marks as cleared is
        // revealed with saveLoad true, so it does not add to the explored count again.
        if (FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared))
        {
            RevealRoom(true);
            if (GetRoomType() == RoomEnums.RoomType.Boss)
                BossExitPortal(true);
        }
        // Enemies from an earlier load go back to the pool before new ones spawn, so the same room
        // never holds two sets.
        if (enemiesOfThisRoom != null && enemiesOfThisRoom.Count > 0)
        {
            for (int i = 0; i < enemiesOfThisRoom.Count; i++)
                enemiesOfThisRoom[i].ForcePool();

            enemiesOfThisRoom.Clear();
        }
        if (rType == RoomEnums.RoomType.Guardian ||
            rType == RoomEnums.RoomType.Enemy || 
            rType == RoomEnums.RoomType.EnemyRare || 
            rType == RoomEnums.RoomType.EnemyHero || 
            rType == RoomEnums.RoomType.Arena ||
            rType == RoomEnums.RoomType.Tutorial)
        {
            if(rType == RoomEnums.RoomType.Guardian)
            {
                // Guardian rooms spawn on the default spawns. The cleared flag is passed along so
                // the spawner can take a room that is already cleared into account.
                EnemyManager.eManager.SpawnRoomUnits(spawnsList, defaultSpawns, this, true, FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared));
            }
            else if (rType == RoomEnums.RoomType.Arena)
            {
                EnemyManager.eManager.SetArenaSpawns();
            }
            else if (rType == RoomEnums.RoomType.Tutorial)
            {
                EnemyManager.eManager.SpawnRoomUnits(spawnsList, defaultSpawns, this, false, false);
            }
            else
            {
                // This local list hides the spawnPoints field, which is why the field is reached
                // through this.spawnPoints.
                List<GameObject> spawnPoints = new List<GameObject>();
                spawnPoints.AddRange(this.spawnPoints);
                spawnPoints.AddRange(spawnPoints2);
                bool temp = false;
                for (int i = 0; i < spawnPoints.Count; i++)
                {
                    if (spawnPoints[i].activeInHierarchy)
                        temp = true;
                }

                // When no combined point is active, the defaults are appended to the whole list,
                // and inactive points stay in it too.
                if(spawnPoints.Count == 0 || temp == false)
                    spawnPoints.AddRange(defaultSpawns);

                EnemyManager.eManager.SpawnRoomUnits(spawnsList, spawnPoints, this, true, FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsCleared));
            }
        }
    }

    public List<Enemy> GetRoomEemies()
    {
        return enemiesOfThisRoom;
    }

    public void AddEnemy(Enemy e)
    {
        // Creates the list if it is missing and ignores duplicates, so the same enemy is counted
        // once.
        if (enemiesOfThisRoom == null)
            enemiesOfThisRoom = new List<Enemy>();

        if (!enemiesOfThisRoom.Contains(e))
            enemiesOfThisRoom.Add(e);
    }

    public List<Enemy> FilteredEnemies()
    {
        // Returns a new list of the enemies that are not dead. The stored list is not changed.
        List<Enemy> enemies = new List<Enemy>();
        for (int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if (!enemiesOfThisRoom[i].IsDead())
            {
                enemies.Add(enemiesOfThisRoom[i]);
            }
        }
        return enemies;
    }

    public void RoomAccessed()
    {
        // Records RoomsAccessed. LoadChest and LoadGuardian read this to avoid spawning reward
        // chests a second time.
        FloorManager.fManager.SetFloorData(uniqueID, GameSave.DataType.RoomsAccessed);
    }
    #endregion

    #region On Player Room Exit
    public void RoomEnd()
    {
        // StartCoroutine needs an active GameObject, so the delayed spike drop is skipped while
        // the node is inactive.
        if(gameObject.activeInHierarchy)
            StartCoroutine(GuardianRoom(false, 2f));

        // The room is recorded as cleared before the gates reopen. PortalGates and IsTriggerOn
        // read the saved data afterwards.
        FloorManager.fManager.SetFloorData(uniqueID, GameSave.DataType.RoomsCleared);

        PortalGates(false);
        EnableNavMeshObstacle(false);
        // After a boss fight, boosted health is handled, the in-game music resumes and base
        // attributes are reset. Lockdown colliders go up when GetBossesKilled returns exactly 5.
        if (rType == RoomEnums.RoomType.Boss)
        {
            if (Player.player.GetAttribute().BoostHP > 0)
            {
                Player.player.GetAttribute().Health = -Player.player.GetAttribute().BoostHP;
            }
            SFXHandler.sfx.StartInGameBGM();
            Player.player.SetBaseAttributes(0);
            if (LevelManager.levelManager.GetBossesKilled() == 5)
                EnableLockDownColliders(true);
        }

        for (int i = 0; i < specialRoomTrigger.Count; i++)
            specialRoomTrigger[i].SetActive(false);

        // If a guardian chest exists and is active, the cut-scene camera is pointed at it with the
        // two timing values given.
        if (guardianChest != null && guardianChest.activeInHierarchy)
        {
            GameCam.cam.SetCutSceneCam(guardianChest.transform, 3f, 2f);
        }
    }
    #endregion

    #region Start
    public void StartRoom()
    {

        // Closes the room: boss portal shut, nav obstacles on and gates closed, with the started
        // flag set before the enemies are readied.
        BossExitPortal(false);
        EnableNavMeshObstacle(true);
        PortalGates(true);
        roomStarted = true;


        for (int i = 0; i < arrowColliders.Count; i++)
        {
            arrowColliders[i].SetActive(false);
        }

        for (int i = 0; i < specialRoomTrigger.Count; i++)
            specialRoomTrigger[i].SetActive(true);

        int enemyCount = 0;
        // There is no break, so if more than one living enemy is a hero unit, the last one in the
        // list becomes heroUnit. Each of them still gets HeroReady.
        for (int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if(!enemiesOfThisRoom[i].IsDead())
                if(enemiesOfThisRoom[i].GetEStats().isHeroUnit)
                {
                    heroUnit = enemiesOfThisRoom[i];
                    heroUnit.HeroReady();
                }
        }

        // Living non-bosses are marked ready, but the count includes living bosses too. For
        // example, 3 living minions and 1 living boss gives 4.
        for (int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if (!enemiesOfThisRoom[i].IsDead())
            {
                if(!enemiesOfThisRoom[i].IsBoss())
                    enemiesOfThisRoom[i].MarkReady();
                enemyCount++;
            }
        }

        // Champion rooms cast the bonus rune if the player has that attribute. Other non-boss
        // rooms report the living count to EnemyManager, and boss rooms do neither.
        if (rType != RoomEnums.RoomType.Boss)
        {
            if (rType == RoomEnums.RoomType.Champion)
            {
                if (Player.player.GetAttribute().BonusAgainstBossAndChamp > 0)
                {
                    Player.player.GetSpell().CastSpell(RuneManager.RuneType.BonusDmgAgainstBossAndChamp);
                }
            }
            else
            {
                EnemyManager.eManager.SetCreatureCount(enemyCount);
            }
        }

        if (rType == RoomEnums.RoomType.Boss)
            GameCam.cam.SetBossCam();
        else if (rType == RoomEnums.RoomType.Champion)
            GameCam.cam.SetChampCam();

        // Turrets are loaded and linked to this room, then active trap patterns load, after the
        // enemy setup above.
        ActiveTraps();
        PatternLoad();
    }
    #endregion

    #region Peek Rooms
    public void NeighbourPeek()
    {
        // Each neighbour decides in Peek whether it shows up on the minimap.
        for(int i = 0; i < neighbours.Count; i++)
        {
            neighbours[i].Peek();
        }
    }

    public bool IsEnemySpecialRoom()
    {
        // Returns true for these listed types. Plain enemy rooms, Empty, Sacrifice, Tutorial and
        // Shop2 to Shop4 return false.
        if(GetRoomType() == RoomEnums.RoomType.Arena ||
            GetRoomType() == RoomEnums.RoomType.Boss ||
            GetRoomType() == RoomEnums.RoomType.Champion ||
            GetRoomType() == RoomEnums.RoomType.Guardian ||
            GetRoomType() == RoomEnums.RoomType.BlackSmith ||
            GetRoomType() == RoomEnums.RoomType.ChestEnemy ||
            GetRoomType() == RoomEnums.RoomType.CommonLoot ||
            GetRoomType() == RoomEnums.RoomType.EpicLoot ||
            GetRoomType() == RoomEnums.RoomType.Exp ||
            GetRoomType() == RoomEnums.RoomType.ExpKey ||
            GetRoomType() == RoomEnums.RoomType.Gold ||
            GetRoomType() == RoomEnums.RoomType.GoldKey ||
            GetRoomType() == RoomEnums.RoomType.Item ||
            GetRoomType() == RoomEnums.RoomType.ItemKey ||
            GetRoomType() == RoomEnums.RoomType.RareLoot ||
            GetRoomType() == RoomEnums.RoomType.RedCrate ||
            GetRoomType() == RoomEnums.RoomType.Shop1)
        {
            return true;
        }
        return false;
    }

    void Peek()
    {
        if (IsEnemySpecialRoom())
        {
            // Saves the peek so that HideRoom can replay it after a load. Turning the minimap off
            // then on resets the minimap pieces to shown.
            FloorManager.fManager.SetFloorData(uniqueID, GameSave.DataType.RoomsPeeked);
            peeked = true;
            MinimapReveal(false);
            MinimapReveal(true);
        }
    }
    #endregion

    public void RevealRoom(bool saveLoad = false)
    {
        // Runs once per reveal. ResetNode, TutorialReady and PathReveal are the places that change
        // the flag.
        if (revelead == true)
            return;

        revelead = true;

        // A room with no registered enemies and one of these non-combat types is marked cleared as
        // soon as it is revealed.
        if (enemiesOfThisRoom.Count == 0)
        {
            if (GetRoomType() == RoomEnums.RoomType.BlackSmith ||
            GetRoomType() == RoomEnums.RoomType.Empty ||
            GetRoomType() == RoomEnums.RoomType.ChestEnemy ||
            GetRoomType() == RoomEnums.RoomType.CommonLoot ||
            GetRoomType() == RoomEnums.RoomType.RareLoot ||
            GetRoomType() == RoomEnums.RoomType.EpicLoot ||
            GetRoomType() == RoomEnums.RoomType.Shop1 ||
            GetRoomType() == RoomEnums.RoomType.Item || 
            GetRoomType() == RoomEnums.RoomType.ItemKey ||
            GetRoomType() == RoomEnums.RoomType.RedCrate ||
            GetRoomType() == RoomEnums.RoomType.Exp ||
            GetRoomType() == RoomEnums.RoomType.Gold ||
            GetRoomType() == RoomEnums.RoomType.ExpKey ||
            GetRoomType() == RoomEnums.RoomType.GoldKey)
            {
                FloorManager.fManager.SetFloorData(uniqueID, GameSave.DataType.RoomsCleared);
            }
        }
        // Save loads pass true so the explored counter is not raised a second time.
        if (!saveLoad)
        {
            FloorManager.fManager.RoomExplored();
        }

        MinimapReveal(false);
        MinimapReveal(true);

        // Reveals every corridor node attached through AddPath as well.
        if (sidePath1.Count > 0)
        {
            for (int i = 0; i < sidePath1.Count; i++)
            {
                sidePath1[i].PathReveal();
            }
        }
        if (sidePath2.Count > 0)
        {
            for (int i = 0; i < sidePath2.Count; i++)
            {
                sidePath2[i].PathReveal();
            }
        }
        if (sidePath3.Count > 0)
        {
            for (int i = 0; i < sidePath3.Count; i++)
            {
                sidePath3[i].PathReveal();
            }
        }
    }

    void MinimapReveal(bool enable)
    {
        // Sets every minimap object for this node to the given state.
        for(int i = 0; i < roomMiniMap.Count; i++)
        {
            roomMiniMap[i].SetActive(enable);
        }
    }

    public void HideRoom()
    {
        MinimapReveal(false);

        // Hides the attached corridor nodes through their own HideRoom. Their side-path lists are
        // walked the same way.
        if (sidePath1.Count > 0)
        {
            for (int i = 0; i < sidePath1.Count; i++)
            {
                sidePath1[i].HideRoom();
            }
        }
        if (sidePath2.Count > 0)
        {
            for (int i = 0; i < sidePath2.Count; i++)
            {
                sidePath2[i].HideRoom();
            }
        }
        if (sidePath3.Count > 0)
        {
            for (int i = 0; i < sidePath3.Count; i++)
            {
                sidePath3[i].HideRoom();
            }
        }

        // A room the save marks as peeked is peeked again, so hiding does not lose what the player
        // has already seen.
        if(FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsPeeked))
        {
            Peek();
        }
    }

    public void PathReveal()
    {
        // Marks the node revealed without the cleared marking or explored count that RevealRoom
        // does.
        revelead = true;
        MinimapReveal(true);
    }

    public void PathwayNode()
    {
        // Sets pickedSide back to 0.
        pickedSide = 0;
    }

    public RoomEnums.RoomSize GetRoomSize()
    {
        return roomSize;
    }

    public bool IsEnemyRoom(bool forEmptying = false)
    {
        // Returns true for Enemy, EnemyRare and EnemyHero. forEmptying gives the same result for
        // each of these types.
        if (forEmptying && rType == RoomEnums.RoomType.Enemy)
            return true;
        if (rType == RoomEnums.RoomType.Enemy)
            return true;
        if (rType == RoomEnums.RoomType.EnemyRare)
            return true;
        if (rType == RoomEnums.RoomType.EnemyHero)
            return true;

        return false;
    }

    public bool IsCornerRoom()
    {
        // True only when exactly three sides are left.
        if (sides.Count == 3)
            return true;

        return false;
    }

    public bool IsBossRoom()
    {
        if (rType == RoomEnums.RoomType.Boss)
            return true;

        return false;
    }

    public void AssignRoomType(RoomEnums.RoomType newRoom)
    {
        // The type is stored first, because every helper below reads rType or GetRoomType.
        rType = newRoom;

        // Key and red crate rooms clear presets, show their key doors and load a chest. The three
        // key variants also close their portal gates, and RedCrate does not.
        if (rType == RoomEnums.RoomType.ItemKey || 
            rType == RoomEnums.RoomType.RedCrate || 
            rType == RoomEnums.RoomType.GoldKey ||
            rType == RoomEnums.RoomType.ExpKey)
        {
            RandRoomPreset(false);
            for (int i = 0; i < keyRoomDoors.Count; i++)
                keyRoomDoors[i].SetActive(true);
            LoadChest();
            if (rType == RoomEnums.RoomType.ItemKey ||
                rType == RoomEnums.RoomType.GoldKey ||
                rType == RoomEnums.RoomType.ExpKey)
                PortalGates(true);
        }
        else if (rType == RoomEnums.RoomType.CommonLoot || rType == RoomEnums.RoomType.RareLoot || rType == RoomEnums.RoomType.EpicLoot)
        {
            RandRoomPreset(false);
            LootRoom();
        }
        else if (rType == RoomEnums.RoomType.Sacrifice)
        {
            RandRoomPreset(false);
        }
        else if (rType == RoomEnums.RoomType.Boss)
        {
            RandRoomPreset(false);
        }
        else if (rType == RoomEnums.RoomType.Guardian)
        {
            RandRoomPreset(false);
            LoadGuardian();
        }
        else if (rType == RoomEnums.RoomType.Arena)
        {
            RandRoomPreset(false);
        }
        else if (rType == RoomEnums.RoomType.Champion)
        {
            RandRoomPreset(false);
        }
        else if (rType == RoomEnums.RoomType.Tutorial)
        {
            RandRoomPreset(false);
        }
        else if (rType == RoomEnums.RoomType.ChestEnemy)
        {
            // ChestEnemy rooms load their chest without clearing room presets.
            LoadChest();
        }
        else if (rType == RoomEnums.RoomType.Empty ||
                rType == RoomEnums.RoomType.Item ||
                rType == RoomEnums.RoomType.Shop1 ||
                rType == RoomEnums.RoomType.Shop2 ||
                rType == RoomEnums.RoomType.Shop3 ||
                rType == RoomEnums.RoomType.Shop4 ||
                rType == RoomEnums.RoomType.BlackSmith ||
                rType == RoomEnums.RoomType.Exp ||
                rType == RoomEnums.RoomType.Gold)
        {

            RandRoomPreset(false);
            // Shop types only clear presets. Item, Gold and Exp rooms also load a chest, and Empty
            // rooms pick one empty preset.
            if (rType == RoomEnums.RoomType.Shop1 ||
                rType == RoomEnums.RoomType.Shop2 ||
                rType == RoomEnums.RoomType.Shop3 ||
                rType == RoomEnums.RoomType.Shop4)
            {

            }
            else if (rType == RoomEnums.RoomType.Item ||
                rType == RoomEnums.RoomType.Gold ||
                rType == RoomEnums.RoomType.Exp)
            {
                LoadChest();
            }
            else if (rType == RoomEnums.RoomType.Empty)
            {
                EmptyRoomPreset(true);

            }
        }


        // Every branch ends here, so a newly typed room starts hidden on the minimap, apart from
        // any saved peek.
        HideRoom();
    }

    void WallDoorSwitch(string name)
    {
        // Turns off walls and turns on doors whose name matches, which opens that side.
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i].name == name)
            {
                walls[i].SetActive(false);
            }
        }
        for (int i = 0; i < doors.Count; i++)
        {
            if (doors[i].name == name)
            {
                doors[i].SetActive(true);
            }
        }
    }

    #region Generation
    //Generation - Remove a side from available sides for more path space
    public void RemoveNode()
    {
        // Corridor nodes are ignored. For rooms, the picked side becomes a door and leaves the
        // list, and a room with no sides left is handed to LevelGenerator.RemoveRoom.
        if (isRoom)
        {

            WallDoorSwitch(sides[pickedSide].name);
            sides.RemoveAt(pickedSide);

            if (sides.Count == 0)
            {
                LevelGenerator.levelGen.RemoveRoom(this);
                return;
            }
        }
    }

    //Generation - Pick a random side to spawn path
    void PickSide()
    {
        // Only rooms reroll. Corridor nodes keep their current pickedSide.
        if (!IsRoom())
            return;

        pickedSide = OgreUltis.OgreRandValue(sides.Count);
    }

    public bool PickPossibleSide()
    {
        // Tries a random side. A blocked side is removed and the method tries again, until one
        // passes or no sides remain. For example, with 3 sides and 2 blocked, it returns true on
        // the one that passes with 1 side left, or false if all 3 are blocked.
        PickSide();

        if (!IsValidSide(pickedSide))
        {
            if(sides.Count > 0)
                sides.RemoveAt(pickedSide);
            if (sides.Count == 0)
            {
                return false;
            }
            return PickPossibleSide();
        }   

        return true;
    }

    bool IsValidSide(int pSide)
    {
        if(sides.Count == 0)
        {
            return false;
        }
        
        // Reads sides[pickedSide] and casts five rays from it: straight ahead, plus forward ±
        // right/1.4 and forward ± right/4, which fan them out to both sides.
        Vector3 startingPoint = sides[pickedSide].transform.position;
        Vector3 direction = sides[pickedSide].transform.forward;
        Vector3 direction1 = ((sides[pickedSide].transform.forward + (sides[pickedSide].transform.right / 1.4f)));
        Vector3 direction2 = (sides[pickedSide].transform.forward - (sides[pickedSide].transform.right / 1.4f));
        Vector3 direction3 = ((sides[pickedSide].transform.forward + (sides[pickedSide].transform.right / 4)));
        Vector3 direction4 = (sides[pickedSide].transform.forward - (sides[pickedSide].transform.right / 4));
        // Layer mask used by all five casts, with a reach of 80 units each.
        int raycast = int.MinValue;
        float raycastLength = 80.0f;

        // This node's own collider is turned off so the rays do not stop on it. Each return below
        // turns it back on.
        if (bCollider != null)
        {
            bCollider.enabled = false;
        }

        RaycastHit hit;
        // A hit blocks the side only when it is on another transform tagged Room or Path. Hits on
        // other tags let the check go on to the next ray.
        if (Physics.Raycast(startingPoint, direction, out hit, raycastLength, raycast) && hit.transform != transform)
        {
            if (hit.transform.tag == Tags.Tag.Room.ToString() || hit.transform.tag == Tags.Tag.Path.ToString())
            {
                if (bCollider != null)
                {
                    bCollider.enabled = true;
                }

                Debug.DrawRay(startingPoint, direction * raycastLength, Color.red);
                return false;
            }
        }
        RaycastHit hit1;
        if (Physics.Raycast(startingPoint, direction1, out hit1, raycastLength, raycast) && hit1.transform != transform)
        {
            if (hit1.transform.tag == Tags.Tag.Room.ToString() || hit1.transform.tag == Tags.Tag.Path.ToString())
            {
                if (bCollider != null)
                {
                    bCollider.enabled = true;
                }

                Debug.DrawRay(startingPoint, direction1 * raycastLength, Color.red);
                return false;
            }
        }
        RaycastHit hit2;
        if (Physics.Raycast(startingPoint, direction2, out hit2, raycastLength, raycast) && hit2.transform != transform)
        {
            if (hit2.transform.tag == Tags.Tag.Room.ToString() || hit2.transform.tag == Tags.Tag.Path.ToString())
            {
                if (bCollider != null)
                {
                    bCollider.enabled = true;
                }

                Debug.DrawRay(startingPoint, direction2 * raycastLength, Color.red);
                return false;
            }
        }
        RaycastHit hit3;
        if (Physics.Raycast(startingPoint, direction3, out hit3, raycastLength, raycast) && hit3.transform != transform)
        {
            if (hit3.transform.tag == Tags.Tag.Room.ToString() || hit3.transform.tag == Tags.Tag.Path.ToString())
            {
                if (bCollider != null)
                {
                    bCollider.enabled = true;
                }

                Debug.DrawRay(startingPoint, direction3 * raycastLength, Color.red);
                return false;
            }
        }
        RaycastHit hit4;
        if (Physics.Raycast(startingPoint, direction4, out hit4, raycastLength, raycast) && hit4.transform != transform)
        {
            if (hit4.transform.tag == Tags.Tag.Room.ToString() || hit4.transform.tag == Tags.Tag.Path.ToString())
            {
                if (bCollider != null)
                {
                    bCollider.enabled = true;
                }

                Debug.DrawRay(startingPoint, direction4 * raycastLength, Color.red);
                return false;
            }
        }

        // All five rays are clear, so they are drawn green for debugging and the side is valid.
        Debug.DrawRay(startingPoint, direction * raycastLength, Color.green);
        Debug.DrawRay(startingPoint, direction1 * raycastLength, Color.green);
        Debug.DrawRay(startingPoint, direction2 * raycastLength, Color.green);
        Debug.DrawRay(startingPoint, direction3 * raycastLength, Color.green);
        Debug.DrawRay(startingPoint, direction4 * raycastLength, Color.green);

        if (bCollider != null)
        {
            bCollider.enabled = true;
        }
        return true;
    }

    public bool IsTriggerOn()
    {
        // A room the save marks as cleared never triggers again. The listed non-combat types never
        // trigger at all, so only the remaining types return true.
        if(FloorManager.fManager.FetchFloorData(uniqueID,GameSave.DataType.RoomsCleared))
            return false;
        if (rType == RoomEnums.RoomType.Empty || 
            rType == RoomEnums.RoomType.Sacrifice ||
            rType == RoomEnums.RoomType.Shop1 ||
            rType == RoomEnums.RoomType.Shop2 ||
            rType == RoomEnums.RoomType.Shop3 ||
            rType == RoomEnums.RoomType.Shop4 ||
            rType == RoomEnums.RoomType.Item ||
            rType == RoomEnums.RoomType.ItemKey ||
            rType == RoomEnums.RoomType.RedCrate ||
            rType == RoomEnums.RoomType.CommonLoot ||
            rType == RoomEnums.RoomType.RareLoot ||
            rType == RoomEnums.RoomType.EpicLoot ||
            rType == RoomEnums.RoomType.ChestEnemy ||
            rType == RoomEnums.RoomType.BlackSmith ||
            rType == RoomEnums.RoomType.Gold ||
            rType == RoomEnums.RoomType.Exp ||
            rType == RoomEnums.RoomType.ExpKey ||
            rType == RoomEnums.RoomType.GoldKey)
            return false;

        return true;
    }

    public bool IsShop()
    {
        // Only Shop1 counts as a shop here.
        if (rType == RoomEnums.RoomType.Shop1)
            return true;

        return false;
    }

    public bool IsEmptyRoom()
    {
        if(rType == RoomEnums.RoomType.Empty)
            return true;

        return false;
    }

    public bool IsRoom()
    {
        return isRoom;
    }

    public void ChestEnemyRoomTrigger()
    {
        // Only a ChestEnemy room reacts. It pauses the game state, binds the player to this room
        // and stops them, starts the room, then advances to the next wave and spawns the chest
        // enemies.
        if (GetRoomType() == RoomEnums.RoomType.ChestEnemy)
        {
            GameManager.gManager.SetGameState(GameStates.GameState.Pause);
            Player.player.SetPlayerRoom(this);
            Player.player.Stop(true);
            StartRoom();
            EnemyManager.eManager.AdvanceNextWave(GetRoomType());
            EnemyManager.eManager.ChestEnemySpawns();
        }
    }

    //Generation - Adding a path to this room
    public void AddPath(List<PathNode> newPath)
    {
        // The path is copied into the first empty slot. A fourth path is ignored once all three
        // slots are taken.
        if (sidePath1.Count == 0)
            sidePath1 = new List<PathNode>(newPath);
        else if (sidePath2.Count == 0)
            sidePath2 = new List<PathNode>(newPath);
        else if (sidePath3.Count == 0)
            sidePath3 = new List<PathNode>(newPath);
    }

    public bool IsValidRoom()
    {
        // A room stays valid while it still has at least one side.
        if(isRoom && sides.Count > 0)
            return true;

        return false;
    }

    public void UpdateWalls()
    {
        // Turns off the permanent walls named like the currently picked side.
        WallEnableDisable(sides[pickedSide].name);
    }

    public GameObject PickedNode()
    {
        return sides[pickedSide];
    }

    public void AddNeighbour(PathNode p)
    {
        neighbours.Add(p);
    }

    public List<PathNode> GetNeighbours()
    {
        return neighbours;
    }

    public bool AdjacentRoomQuery(RoomEnums.RoomSize rs)
    {
        // True if any neighbour has the given room size. With no neighbours it is false.
        for(int i = 0; i < neighbours.Count; i++)
        {
            if (neighbours[i].GetRoomSize() == rs)
                return true;
        }
        return false;
    }

    public bool AdjacentCheck()
    {
        // Returns true for the listed sizes. Because of short-circuiting, PickPossibleSide runs,
        // and can remove sides, only for other sizes.
        if (GetRoomSize() == RoomEnums.RoomSize.Shop ||
            GetRoomSize() == RoomEnums.RoomSize.Item ||
            GetRoomSize() == RoomEnums.RoomSize.RedCrate ||
            GetRoomSize() == RoomEnums.RoomSize.ItemKey ||
            GetRoomSize() == RoomEnums.RoomSize.Loot ||
            GetRoomSize() == RoomEnums.RoomSize.BlackSmith ||
            !PickPossibleSide() ||
            !IsValidRoom())
            return true;

        return false;
    }
    #endregion

    #region NavMeshObstacles
    public void EnableNavMeshObstacle(bool enable)
    {
        // Sets every listed obstacle to the given state.
        foreach (NavMeshObstacle nmo in navMeshObstacle)
            nmo.enabled = enable;
    }
    #endregion

    #region Portal Related
    public bool IsRoomOpened()
    {
        return FloorManager.fManager.FetchFloorData(uniqueID, GameSave.DataType.RoomsOpened);
    }

    public void PortalGates(bool enable)
    {
        // Portals follow the flag every time. When opening an already-opened room, the door, gate
        // and tween steps below are skipped.
        foreach (GameObject go in portals)
            go.SetActive(enable);

        if(!enable && IsRoomOpened())
            return;

        for (int i = 0; i < doorAnim.Count; i++)
        {
            if (enable)
            {
                doorAnim[i].Play("DoorClose");
            }
            else
            {
                doorAnim[i].Play("DoorOpen");
            }
        }

        for (int i = 0; i < gateAnim.Count; i++)
        {
            // Gate animations play only on gates active in the hierarchy. Door animations play on
            // all doors.
            if (gateAnim[i].gameObject.activeInHierarchy)
            {
                if (enable)
                {
                    gateAnim[i].Play("GateClose");
                }
                else
                {
                    gateAnim[i].Play("GateOpen");
                }
            }
        }

        for(int i = 0; i < portalGates.Count; i++)
        {
            if(enable)
            {
                // Closing restarts the gate tweens from the beginning. Opening plays them in
                // reverse from their current point.
                portalGates[i].ResetToBeginning();
                portalGates[i].PlayForward();
            }
            else
            {
                portalGates[i].PlayReverse();
            }
        }
    }

    public void EnableLockDownColliders(bool enable)
    {
        for (int i = 0; i < lockDownColliders.Count; i++)
        {
            lockDownColliders[i].SetActive(enable);
        }
    }
    #endregion

    #region CopyPaste
    public void EditorPaste(Transform[] copyList)
    {
        // Replaces the spawn point list with the pasted transforms' GameObjects, in the same
        // order.
        spawnPoints = new List<GameObject>();

        for (int i = 0; i < copyList.Length; i++)
            spawnPoints.Add(copyList[i].gameObject);
    }
    #endregion

    #region ToggleRenderers
    public void AssignToggleMeshes(List<GameObject> _obList)
    {
        // Stores a copy of the list, so later changes to the caller's list do not affect the
        // toggled meshes.
        toggleMeshes = new List<GameObject>(_obList);
    }
    #endregion

    #region AdditionalLoads
    public void PotPos(List<GameObject> _obList)
    {
        // Each object's world x and z are written into its local position with y set to 0, then
        // the list is copied into potSpawns.
        for (int i = 0; i < _obList.Count; i++)
            _obList[i].transform.localPosition = new Vector3(_obList[i].transform.position.x, 0, _obList[i].transform.position.z);
        potSpawns = new List<GameObject>(_obList);
    }
    public void TrapPos(List<GameObject> _obList)
    {
        trapSpawns = new List<GameObject>(_obList);
    }
    public void SetCannon(List<GameObject> _obList)
    {
        turrets = new List<GameObject>(_obList);
    }
    public void AssignNavMesh(List<NavMeshObstacle> _obList)
    {
        navMeshObstacle = new List<NavMeshObstacle>(_obList);
    }
    #endregion

    #region RoomLights
    public void EnableLights(bool enable)
    {
        // Sets every room light to the given state. SetUsed passes the lighting setting here.
        foreach (GameObject go in roomLights)
            go.SetActive(enable);
    }
    #endregion

    #region Roomless Functions
    public void ReadyRooms()
    {
        // Totems go first, then hero buffs, both over the current enemy list.
        ActiveTotems();
        ReadyHeroUnits();
    }

    void ReadyHeroUnits()
    {
        EnemyEnums.HeroBuff heroBuff= EnemyEnums.HeroBuff.None;

        // Only the first living hero sets the buff. With no living hero, minions receive
        // HeroBuff.None.
        for(int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if (!enemiesOfThisRoom[i].IsDead())
                if (enemiesOfThisRoom[i].IsHero())
                {
                    heroBuff = enemiesOfThisRoom[i].SetHero();
                    break;
                }
        }

        for (int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            if (!enemiesOfThisRoom[i].IsDead())
                if (!enemiesOfThisRoom[i].IsHero())
                    enemiesOfThisRoom[i].SetHeroMinions(heroBuff);
        }
    }

    public Transform GetMidPoint()
    {
        // Returns the assigned mid point transform.
        return midPoint;
    }

    public int GetUniqueID()
    {
        return uniqueID;
    }

    public void EndGame()
    {
        // Both end-game calls do nothing when no FirstEnding is assigned.
        if (end != null)
            end.gameObject.SetActive(true);
    }

    public void BossUlti()
    {
        if (end != null)
            end.BossUlti();
    }


    #endregion

    #region GuardianRoom
    IEnumerator GuardianRoom(bool enable, float delay = 0)
    {

        // With no delay, walls follow the flag and the spikes sit at local y 0 when enabling or y
        // 1000 when disabling, all without waiting.
        if (delay == 0)
        {
            foreach (GameObject go in guadianWalls)
                go.SetActive(enable);

            if (enable)
            {
                if (guardianSpikes != null)
                    guardianSpikes.transform.localPosition = new Vector3(guardianSpikes.transform.localPosition.x, 0, guardianSpikes.transform.localPosition.z);
            }
            else
            {
                if (guardianSpikes != null)
                    guardianSpikes.transform.localPosition = new Vector3(guardianSpikes.transform.localPosition.x, 1000, guardianSpikes.transform.localPosition.z);
            }
        }
        else
        {
            // With a delay, the same wall change happens after the wait. Enabling then moves the
            // spikes to y 1000, while disabling plays the GuardianSpikes animation instead.
            yield return new WaitForSeconds(delay);
            foreach (GameObject go in guadianWalls)
                go.SetActive(enable);

            if (enable)
            {
                if (guardianSpikes != null)
                    guardianSpikes.transform.localPosition = new Vector3(guardianSpikes.transform.localPosition.x, 1000, guardianSpikes.transform.localPosition.z);
            }
            else
            {
                if (guardianSpikes != null)
                    guardianSpikes.Play("GuardianSpikes");
            }
        }
    }
    #endregion
    #region Debug level gen
    void FixedUpdate()
    {
        // A debug toggle that draws the generation rays every physics step while set.
        if (rayCast)
            DebugLevelGen();
    }

    void DebugLevelGen()
    {
        // Draws from the saved full side list, so sides already removed by generation are drawn as
        // well.
        for (int i = 0; i < sidesSaved.Count; i++)
            DrawRay(sidesSaved[i].transform);
    }

    void DrawRay(Transform _side)
    {
        // Uses the same five directions and 80-unit length as IsValidSide, but in magenta and
        // without casting.
        Vector3 startingPoint = _side.position;
        Vector3 direction = _side.forward;
        Vector3 direction1 = ((_side.forward + (_side.right / 1.4f)));
        Vector3 direction2 = (_side.forward - (_side.right / 1.4f));
        Vector3 direction3 = ((_side.forward + (_side.right / 4)));
        Vector3 direction4 = (_side.forward - (_side.right / 4));
        float raycastLength = 80.0f;

        Debug.DrawRay(startingPoint, direction * raycastLength, Color.magenta);
        Debug.DrawRay(startingPoint, direction1 * raycastLength, Color.magenta);
        Debug.DrawRay(startingPoint, direction2 * raycastLength, Color.magenta);
        Debug.DrawRay(startingPoint, direction3 * raycastLength, Color.magenta);
        Debug.DrawRay(startingPoint, direction4 * raycastLength, Color.magenta);
    }
    #endregion

    #region RendererOnOff
    void OnRoom()
    {
        // Shows all toggle meshes and enables all toggle renderers. OffRoom below does the
        // reverse.
        for (int i = 0; i < toggleMeshes.Count; i++)
        {
            toggleMeshes[i].SetActive(true);
        }
        for (int i = 0; i < toggleRenderer.Count; i++)
        {
            toggleRenderer[i].enabled = true;
        }
    }

    void OffRoom()
    {
        for (int i = 0; i < toggleMeshes.Count; i++)
        {
            toggleMeshes[i].SetActive(false);
        }
        for (int i = 0; i < toggleRenderer.Count; i++)
        {
            toggleRenderer[i].enabled = false;
        }
    }

    public void DistanceCheck()
    {
        // Compares the player's distance with distanceToRender. With the default of 40, a player
        // 30 units away turns the room on and one 50 units away turns it off.
        if (Vector3.Distance(Player.player.transform.position, transform.position) < distanceToRender)
        {
            OnRoom();
        }
        else
        {
            OffRoom();
        }
    }
    #endregion

    #region Side Path Check
    public bool IsRoomNextToPathExplored()
    {
        // Only pathway nodes check anything. Other sizes return true at once.
        if (GetRoomSize() == RoomEnums.RoomSize.Pathway)
        {
            for (int i = 0; i < neighbours.Count; i++)
            {
                // The check fails on any neighbour that is not revealed, except neighbours of size
                // BasePivot, which are ignored.
                if (!neighbours[i].IsRevelead() && neighbours[i].GetRoomSize() != RoomEnums.RoomSize.BasePivot)
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion

    #region Pot Loader
    public void LoadPots()
    {
        // Only pot spawns active in the hierarchy are candidates.
        List<GameObject> active = new List<GameObject>();
        foreach (GameObject go in potSpawns)
            if(go.activeInHierarchy)
                active.Add(go);

        List<PotPooler.PotName> pots = new List<PotPooler.PotName>(FloorManager.fManager.GetPots());

        // Makes GetPotsCount attempts, and each attempt uses up one random spawn. For example, a
        // count of 3 with 5 active spawns fills 3 different spawns, while a count of 6 fills all 5
        // and skips the rest. Pot names can repeat.
        for(int i = 0; i < FloorManager.fManager.GetPotsCount(); i++)
        {
            if (active.Count > 0)
            {
                PotPooler.PotName i1 = pots[OgreUltis.OgreRandValue(pots.Count)];
                GameObject go = active[OgreUltis.OgreRandValue(active.Count)];
                active.Remove(go);

                PotPooler.poolManager.LoadPot(i1, go.transform.position, go.transform);
            }
        }
    }

    public void LoadTraps()
    {
        // Works like LoadPots, with active trap spawns and the trap list and count from
        // FloorManager.
        List<GameObject> active = new List<GameObject>();
        foreach (GameObject go in trapSpawns)
            if (go.activeInHierarchy)
                active.Add(go);

        List<TrapPooler.TrapName> traps = new List<TrapPooler.TrapName>(FloorManager.fManager.GetTraps());

        for (int i = 0; i < FloorManager.fManager.GetTrapCount(); i++)
        {
            if (active.Count > 0)
            {
                TrapPooler.TrapName i1 = traps[OgreUltis.OgreRandValue(traps.Count)];
                GameObject go = active[OgreUltis.OgreRandValue(active.Count)];
                active.Remove(go);

                TrapPooler.poolManager.LoadTrap(i1, go.transform.position, go.transform);
            }
        }
    }

    public HeroUnit GetHeroStats()
    {
        // Returns stats only for a living hero set by StartRoom, and null otherwise.
        if (heroUnit != null && !heroUnit.IsDead())
            return heroUnit.GetEStats().GetHeroStats();

        return null;
    }

    public void RemoveEvasion()
    {
        // Removes evasion from every listed enemy, dead or alive.
        for(int i = 0; i < enemiesOfThisRoom.Count; i++)
        {
            enemiesOfThisRoom[i].GetEStats().RemoveEvasion();
        }
    }
    #endregion
}
