/*
 * Builds a dungeon level by placing corridor and room prefabs one after another, each attached to
 * an open side of an earlier piece, until a precomputed list of room kinds runs out. Init must run
 * first: it picks a start pivot from the floor's pivot list, sets the matching walls and doors,
 * reads this floor's room counts from FloorManager and builds predetermineList. StartGenerating
 * then waits three seconds and runs GenerateNode, which alternates corridor and room turns and
 * records the pieces in allNodes, allCorridors and considerNodes. When every listed kind is
 * placed, GenerateRooms assigns a room type to each room and loads enemies, pots, traps and items.
 * Reset, NextLevel and DisableLevel return the shared lists and the walls and doors to their
 * starting state for the next level or the main menu.
 */
using TelriTor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour {
  /// <summary>
  /// Set in Awake so other components reach the generator through the class; a second instance's
  /// Awake would overwrite it.
  /// </summary>
  public static LevelGenerator levelGen;

  /// <summary>
  /// Used as the only pivot when the TutorialMode save value is 1.
  /// </summary>
  [Header("Pivots")]
  [SerializeField]
  private PathNode tutorialPivot;

  /// <summary>
  /// GetPivots picks a pivot list by level number: level 0 uses floor1Pivots, level 1 floor2Pivots,
  /// and so on up to level 4 or more using floor5Pivots.
  /// </summary>
  [SerializeField]
  private List<PathNode> floor1Pivots;

  [SerializeField]
  private List<PathNode> floor2Pivots;

  [SerializeField]
  private List<PathNode> floor3Pivots;

  [SerializeField]
  private List<PathNode> floor4Pivots;

  [SerializeField]
  private List<PathNode> floor5Pivots;

  [Header("Base")]
  [SerializeField]
  private Transform parent;

  /// <summary>
  /// LoadSpawnRoom shows each entry whose name contains the level number plus one and hides the
  /// rest.
  /// </summary>
  [SerializeField]
  private List<GameObject> baseMesh;

  [SerializeField]
  private List<GameObject> baseExteriors;

  [Header("Lights")]
  [SerializeField]
  private List<GameObject> lights;

  /// <summary>
  /// UpdateWallsDoors switches the walls, doors and permaWalls by comparing each object's name with
  /// the chosen pivot's name.
  /// </summary>
  [SerializeField]
  [Header("Walls / Doors")]
  private List<GameObject> walls;

  [SerializeField]
  private List<GameObject> permaWalls;

  [SerializeField]
  private List<GameObject> doors;

  [SerializeField]
  [Header("GenData")]
  private List<PathNode> allNodes;

  [SerializeField]
  private List<PathNode> allCorridors;

  /// <summary>
  /// Rooms placed directly off the first room are added here.
  /// </summary>
  [SerializeField]
  private List<PathNode> ignoreNodes;

  /// <summary>
  /// Every node ever instantiated by LevelPooler; a node whose name matches and which is not marked
  /// used is handed out again instead of loading a new copy.
  /// </summary>
  [SerializeField]
  private List<PathNode> levelPooled;

  /// <summary>
  /// Room kinds still to be placed; GetRoomName removes one entry per room, and generation ends
  /// once it is empty and no room is pending.
  /// </summary>
  [SerializeField]
  private List<RoomEnums.RoomSize> predetermineList;

  /// <summary>
  /// Rooms that RNGRoom can choose as the next attach point; a valid room is added when it is
  /// placed.
  /// </summary>
  [SerializeField]
  private List<PathNode> considerNodes;

  /// <summary>
  /// Total room count plus one per special room plus one for the boss, passed to the minimap when
  /// the level is done.
  /// </summary>
  private int roomsMinMax;

  /// <summary>
  /// Node that the next corridor or room attaches to.
  /// </summary>
  private PathNode baseNode;

  /// <summary>
  /// Raised by one on each room turn; GetRoomName uses it to hold back some kinds for the first
  /// rooms, and it is stored on each piece through SetUsed.
  /// </summary>
  private int roomCounter;

  private string nodeGenType;

  /// <summary>
  /// Room prefab name picked on a corridor turn and placed on the following turn; null means no
  /// room is pending.
  /// </summary>
  private string nextRoomGenType;

  private GameObject parentBase;

  /// <summary>
  /// Last room placed; on the next room turn it receives the corridor pieces gathered in
  /// recentPath.
  /// </summary>
  private PathNode recentRoom;

  /// <summary>
  /// First room placed this level; several enemy and rare-room queries leave it out.
  /// </summary>
  private PathNode firstRoom;

  private List<PathNode> recentPath;

  private PathNode currentRoom;

  private bool spawnRoomSet;

  /// <summary>
  /// Starts true; GenerateNode loops only while it is false, and StartGenerating clears it.
  /// </summary>
  private bool generationEnd = true;

  /// <summary>
  /// Stays true until the first room is placed; pieces placed before that get PathReveal outside
  /// the tutorial.
  /// </summary>
  private bool isFirstPath = true;

  /// <summary>
  /// True means the next GenerateNode iteration places a corridor, false means it places the
  /// pending room.
  /// </summary>
  private bool pathTurn = true;

  /// <summary>
  /// Each of these lists comes from FloorManager in SetRoomsCount; their counts decide how many
  /// entries of each kind go into predetermineList, and their contents are the types handed to the
  /// rooms in GenerateRooms.
  /// </summary>
  private List<RoomEnums.RoomType> shopRooms;

  private List<RoomEnums.RoomType> blackSmithRooms;

  private List<RoomEnums.RoomType> itemRoom;

  private List<RoomEnums.RoomType> goldRoom;

  private List<RoomEnums.RoomType> expRoom;

  private List<RoomEnums.RoomType> lootRooms;

  private List<RoomEnums.RoomType> itemKeyRoom;

  private List<RoomEnums.RoomType> goldKeyRoom;

  private List<RoomEnums.RoomType> expKeyRoom;

  private List<RoomEnums.RoomType> chestEnemy;

  private List<RoomEnums.RoomType> championRoom;

  private List<RoomEnums.RoomType> arenaRoom;

  private List<RoomEnums.RoomType> guardianRoom;

  private List<RoomEnums.RoomType> redCrateRoom;

  private void Awake() {
    levelGen = this;
  }

  /// <summary>
  /// In tutorial mode three is added to the number of placed rooms.
  /// </summary>
  public float GetRoomCount() {
    if (GameSave.LoadIntData(GameSave.DataType.TutorialMode) == 1) {
      return allNodes.Count + 3;
    }
    return allNodes.Count;
  }

  /// <summary>
  /// Replaces the exterior list with the game objects of the given transforms.
  /// </summary>
  public void EditorPaste(Transform[] copyList) {
    baseExteriors = new List<GameObject>();
    foreach (Transform b in copyList) {
      baseExteriors.Add(b.gameObject);
    }
  }

  /// <summary>
  /// Hooks DisableLevel to the main menu event so the level is torn down when it fires.
  /// </summary>
  public void OnEnable() {
    EventManager.mainMenu += DisableLevel;
  }

  private List<RoomEnums.RoomSize> GetRooms(int count, RoomEnums.RoomSize roomSize) {
    List<RoomEnums.RoomSize> list = new List<RoomEnums.RoomSize>();
    for (int i = 0; i < count; i++)
      list.Add(roomSize);
    return list;
  }

  /// <summary>
  /// Fills predetermineList for the new floor: one Boss, one entry per special room type, the big
  /// and medium counts, and the remaining base rooms. Gold and exp rooms use the Item size and the
  /// gold and exp key rooms use ItemKey, so AssignItemRoom later shares those rooms out. LoadStart
  /// is called only after the list is complete.
  /// </summary>
  private void PredetermineRoomList() {
    FloorManager.fManager.SetRolls();
    int num = FloorManager.fManager.GetTotalRoomCount();
    int bigRoomCount = FloorManager.fManager.GetBigRoomCount();
    int mediumRoomCount = FloorManager.fManager.GetMediumRoomCount();
    // The base room count is what remains of the total; for example 10 total, 2 big and 3 medium
    // leave 5 base rooms, and a negative result adds none.
    num = num - mediumRoomCount - bigRoomCount;
    predetermineList.Clear();
    predetermineList.Add(RoomEnums.RoomSize.Boss);
    predetermineList.AddRange(
        GetRooms(shopRooms.Count, RoomEnums.RoomSize.Shop));
    predetermineList.AddRange(
        GetRooms(blackSmithRooms.Count, RoomEnums.RoomSize.BlackSmith));
    predetermineList.AddRange(
        GetRooms(itemRoom.Count, RoomEnums.RoomSize.Item));
    predetermineList.AddRange(
        GetRooms(goldRoom.Count, RoomEnums.RoomSize.Item));
    predetermineList.AddRange(GetRooms(expRoom.Count, RoomEnums.RoomSize.Item));
    predetermineList.AddRange(
        GetRooms(itemKeyRoom.Count, RoomEnums.RoomSize.ItemKey));
    predetermineList.AddRange(
        GetRooms(goldKeyRoom.Count, RoomEnums.RoomSize.ItemKey));
    predetermineList.AddRange(
        GetRooms(expKeyRoom.Count, RoomEnums.RoomSize.ItemKey));
    predetermineList.AddRange(
        GetRooms(lootRooms.Count, RoomEnums.RoomSize.Loot));
    predetermineList.AddRange(
        GetRooms(chestEnemy.Count, RoomEnums.RoomSize.ChestEnemy));
    predetermineList.AddRange(
        GetRooms(championRoom.Count, RoomEnums.RoomSize.Champion));
    predetermineList.AddRange(
        GetRooms(arenaRoom.Count, RoomEnums.RoomSize.Arena));
    predetermineList.AddRange(
        GetRooms(guardianRoom.Count, RoomEnums.RoomSize.Guardian));
    predetermineList.AddRange(
        GetRooms(redCrateRoom.Count, RoomEnums.RoomSize.RedCrate));
    for (int i = 0; i < bigRoomCount; i++) {
      predetermineList.Add(RoomEnums.RoomSize.Big);
    }
    for (int i = 0; i < mediumRoomCount; i++) {
      predetermineList.Add(RoomEnums.RoomSize.Medium);
    }
    for (int i = 0; i < num; i++) {
      predetermineList.Add(FloorManager.fManager.GetBaseRoom());
    }
    LoadManager.manager.LoadStart();
  }

  /// <summary>
  /// Walks considerNodes in order and stops at the first successful roll. The argument shrinks with
  /// position by integer division (50, 25, 16, 12, 10 for the first five rooms). If no roll
  /// succeeds, p is returned unchanged.
  /// </summary>
  public PathNode RNGRoom(PathNode p) {
    PathNode result = p;
    for (int i = 0; i < considerNodes.Count; i++) {
      if (OgreUltis.OgreRand(50 / (i + 1))) {
        result = considerNodes[i];
        break;
      }
    }
    return result;
  }

  /// <summary>
  /// Picks a random kind from a filtered copy of predetermineList and returns the floor prefix
  /// joined with the enum's name, for example "Floor2" and Medium give "Floor2Medium". While
  /// roomCounter is below 2, big, item, shop, smith, red crate, chest enemy and loot kinds are held
  /// back; below 4 the boss, champion, arena, guardian and item key kinds are held back too. Only
  /// the copy is filtered, so held-back kinds stay in the real list for later rooms.
  /// </summary>
  public string GetRoomName() {
    string result = GetBasePrefabName();
    List<RoomEnums.RoomSize> list = new List<RoomEnums.RoomSize>();
    list = new List<RoomEnums.RoomSize>(predetermineList);
    if (roomCounter < 2) {
      list.RemoveAll((RoomEnums.RoomSize item) => item == RoomEnums.RoomSize.Big);
      list.RemoveAll((RoomEnums.RoomSize
                          item) => item == RoomEnums.RoomSize.Item);
      list.RemoveAll((RoomEnums.RoomSize
                          item) => item == RoomEnums.RoomSize.Shop);
      list.RemoveAll((RoomEnums.RoomSize Item) => Item ==
                                                  RoomEnums.RoomSize.BlackSmith);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.RedCrate);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.ChestEnemy);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.Loot);
    }
    if (roomCounter < 4) {
      list.Remove(RoomEnums.RoomSize.Boss);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.Champion);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.Arena);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.Guardian);
      list.RemoveAll((RoomEnums.RoomSize item) => item ==
                                                  RoomEnums.RoomSize.ItemKey);
    }
    int index = OgreUltis.OgreRandValue(0, list.Count);
    string result2 = result + list[index];
    // Remove deletes only the first equal entry, so the count of that kind drops by one.
    predetermineList.Remove(list[index]);
    return result2;
  }

  public void RevealAll() {
    foreach (PathNode allNode in allNodes) {
      allNode.RevealRoom(false);
    }
  }

  /// <summary>
  /// The objects named like the chosen pivot are opened: the wall and permanent wall are hidden and
  /// the door is shown. Every other object gets the opposite state.
  /// </summary>
  public void UpdateWallsDoors(string selectedPath) {
    foreach (GameObject wall in walls) {
      if (wall.name == selectedPath)
        wall.SetActive(false);
      else
        wall.SetActive(true);
    }
    foreach (GameObject door in doors) {
      if (door.name == selectedPath)
        door.SetActive(true);
      else
        door.SetActive(false);
    }
    foreach (GameObject permawall in permaWalls) {
      if (permawall.name == selectedPath)
        permawall.SetActive(false);
      else
        permawall.SetActive(true);
    }
  }

  public void RemoveRoom(PathNode roomN) {
    if (considerNodes.Contains(roomN)) {
      considerNodes.Remove(roomN);
    }
  }

  public void TurnOffBaseMesh() {
    foreach (GameObject item in baseMesh) {
      item.SetActive(false);
    }
  }

  /// <summary>
  /// Returns enemy rooms other than the first room, keeping only corner rooms when isCorner is true
  /// and only non-corner rooms otherwise.
  /// </summary>
  private List<PathNode> GetEnemyRooms(bool isCorner = false,
                                       bool emptyCheck = false) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (allNodes[num].IsEnemyRoom(emptyCheck) &&
          allNodes[num] != firstRoom) {
        if (isCorner) {
          if (allNodes[num].IsCornerRoom()) {
            list.Add(allNodes[num]);
          }
        } else if (!allNodes[num].IsCornerRoom()) {
          list.Add(allNodes[num]);
        }
      }
    }
    return list;
  }

  private List<PathNode> GetAllEnemyRooms(bool firstRoomCheck = true) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (firstRoomCheck) {
        if (allNodes[num].IsEnemyRoom(false) && allNodes[num] != firstRoom) {
          list.Add(allNodes[num]);
        }
      } else if (allNodes[num].IsEnemyRoom(false)) {
        list.Add(allNodes[num]);
      }
    }
    return list;
  }

  private List<PathNode>
  GetAllEnemyRooms(RoomEnums.RoomSize rSize) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (allNodes[num].IsEnemyRoom(false) && allNodes[num] != firstRoom &&
          allNodes[num].GetRoomSize() == rSize) {
        list.Add(allNodes[num]);
      }
    }
    return list;
  }

  /// <summary>
  /// With ignoreRoom given, that room is left out of the empty rooms returned.
  /// </summary>
  private List<PathNode> GetEmptyRooms(PathNode ignoreRoom = null) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (ignoreRoom == null) {
        if (allNodes[num].IsEmptyRoom()) {
          list.Add(allNodes[num]);
        }
      } else if (allNodes[num].IsEmptyRoom() && allNodes[num] != ignoreRoom) {
        list.Add(allNodes[num]);
      }
    }
    return list;
  }

  /// <summary>
  /// With firstRoomCheck true, the first room is left out.
  /// </summary>
  private List<PathNode> GetRooms(RoomEnums.RoomSize rSize,
                                  bool firstRoomCheck = false) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (firstRoomCheck) {
        if (allNodes[num].GetRoomSize() == rSize && allNodes[num] != firstRoom) {
          list.Add(allNodes[num]);
        }
      } else if (allNodes[num].GetRoomSize() == rSize) {
        list.Add(allNodes[num]);
      }
    }
    return list;
  }

  private List<PathNode> GetRooms(RoomEnums.RoomSize rSize,
                                  RoomEnums.RoomType roomType) {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (allNodes[num].GetRoomSize() == rSize &&
          allNodes[num].GetRoomType() == roomType) {
        list.Add(allNodes[num]);
      }
    }
    return list;
  }

  /// <summary>
  /// Returns the first Boss-size room in placement order, or null when there is none.
  /// </summary>
  private PathNode GetBossRoom() {
    List<PathNode> list = new List<PathNode>();
    for (int num = 0; num < allNodes.Count; num++) {
      if (allNodes[num].GetRoomSize() == RoomEnums.RoomSize.Boss) {
        return allNodes[num];
      }
    }
    return null;
  }

  /// <summary>
  /// With enable false the meshes are only hidden. Otherwise, outside the final boss, the mesh
  /// whose name contains the level number plus one is shown (level 1 looks for "2") and every
  /// exterior is turned on.
  /// </summary>
  private void LoadSpawnRoom(bool enable = true) {
    if (!enable) {
      TurnOffBaseMesh();
      return;
    }
    int num = LevelManager.levelManager.GetLevelNumber();
    num++;
    if (!LevelManager.levelManager.IsFinalBoss()) {
      foreach (GameObject item in baseMesh) {
        if (item.name.Contains(num + string.Empty)) {
          item.SetActive(true);
        } else {
          item.SetActive(false);
        }
      }
      foreach (GameObject baseExterior in baseExteriors) {
        baseExterior.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Runs LoadSpawnRoom once per level; Init and Reset clear the flag.
  /// </summary>
  private void SetSpawnRoom() {
    if (!spawnRoomSet) {
      LoadSpawnRoom();
      spawnRoomSet = true;
    }
  }

  /// <summary>
  /// Gives the type to one random room of the size; when there is no such room, nothing happens.
  /// </summary>
  private void AssignRoom(RoomEnums.RoomSize roomSize,
                          RoomEnums.RoomType roomsType) {
    List<PathNode> list = new List<PathNode>();
    list = GetRooms(roomSize);
    if (list.Count > 0) {
      list[OgreUltis.OgreRandValue(list.Count)].AssignRoomType(roomsType);
    }
  }

  /// <summary>
  /// Gives the i-th room of the size, in placement order, the i-th type. predetermineList adds one
  /// room of the size per type, so the counts match once generation finishes.
  /// </summary>
  private void AssignRoom(RoomEnums.RoomSize roomSize,
                          List<RoomEnums.RoomType> newRooms) {
    List<PathNode> list = new List<PathNode>();
    list = GetRooms(roomSize);
    for (int i = 0; i < newRooms.Count; i++) {
      list[i].AssignRoomType(newRooms[i]);
    }
  }

  /// <summary>
  /// Only rooms still of type Empty are filled, so successive calls for one size take the rooms
  /// left free. For example, with 2 item types and 1 gold type, the first call types two Item rooms
  /// and the gold call sees only the third.
  /// </summary>
  private void AssignItemRoom(RoomEnums.RoomSize roomSize,
                              List<RoomEnums.RoomType> newRooms) {
    List<PathNode> list = new List<PathNode>();
    list = GetRooms(roomSize, RoomEnums.RoomType.Empty);
    for (int i = 0; i < newRooms.Count; i++) {
      list[i].AssignRoomType(newRooms[i]);
    }
  }

  /// <summary>
  /// Runs once, after the last room is placed: it assigns the boss, hero, rare and normal enemy
  /// rooms, then the special rooms, then the empty rooms, and then loads each room's content while
  /// reporting progress.
  /// </summary>
  private void GenerateRooms() {
    GameManager.gManager.ShowSeed("Level Generated");
    LoadManager.manager.LoadProgress(0.5f);
    StopGenerating();
    int levelNumber = LevelManager.levelManager.GetLevelNumber();
    PlayerInventory.inventory.Refresh();
    levelNumber++;
    if (GetBossRoom() != null) {
      GetBossRoom().AssignRoomType(RoomEnums.RoomType.Boss);
    }
    // Taken before hero rooms are assigned; the loops below still read each room's current type.
    List<PathNode> rooms = GetEmptyRooms();
    int heroSpawn = FloorManager.fManager.GetHeroSpawn();
    List<PathNode> list = new List<PathNode>();
    // Each pass picks a random Medium or Big room and makes it a hero room; below floor 3 the
    // first room is left out, and on floor 3 Big rooms are skipped. A room already picked can be
    // picked again.
    for (int i = 0; i < heroSpawn; i++) {
      list.Clear();
      bool firstRoomCheck = true;
      if (LevelManager.levelManager.GetFloorNumber() >= 3) {
        firstRoomCheck = false;
      }
      list.AddRange(GetRooms(RoomEnums.RoomSize.Medium, firstRoomCheck));
      if (LevelManager.levelManager.GetFloorNumber() != 3) {
        list.AddRange(GetRooms(RoomEnums.RoomSize.Big, firstRoomCheck));
      }
      if (list.Count > 0) {
        list[OgreUltis.OgreRandValue(list.Count)].AssignRoomType(
            RoomEnums.RoomType.EnemyHero);
      }
    }
    // Rare rooms are the first Big rooms in placement order, up to the count, and not a random
    // choice.
    int bigRareRoom = FloorManager.fManager.GetBigRareRoom();
    int num3 = 0;
    foreach (PathNode item in rooms) {
      if (item != firstRoom && item.GetRoomType() !=
                                   RoomEnums.RoomType.EnemyHero &&
          item.GetRoomSize() == RoomEnums.RoomSize.Big && num3 < bigRareRoom) {
        num3++;
        item.AssignRoomType(RoomEnums.RoomType.EnemyRare);
      }
    }
    bigRareRoom = FloorManager.fManager.GetMediumRareRoom();
    num3 = 0;
    foreach (PathNode item2 in rooms) {
      if (item2 != firstRoom && item2.GetRoomType() !=
                                    RoomEnums.RoomType.EnemyHero &&
          item2.GetRoomSize() == RoomEnums.RoomSize.Medium &&
          num3 < bigRareRoom) {
        num3++;
        item2.AssignRoomType(RoomEnums.RoomType.EnemyRare);
      }
    }
    // Every Small, Medium or Big room that is not rare or hero becomes a normal enemy room.
    foreach (PathNode item3 in rooms) {
      if ((item3.GetRoomSize() == RoomEnums.RoomSize.Small ||
           item3.GetRoomSize() == RoomEnums.RoomSize.Medium ||
           item3.GetRoomSize() == RoomEnums.RoomSize.Big) &&
          item3.GetRoomType() != RoomEnums.RoomType.EnemyRare &&
          item3.GetRoomType() != RoomEnums.RoomType.EnemyHero) {
        item3.AssignRoomType(RoomEnums.RoomType.Enemy);
      }
    }
    AssignRoom(RoomEnums.RoomSize.Shop, shopRooms);
    AssignRoom(RoomEnums.RoomSize.BlackSmith, RoomEnums.RoomType.BlackSmith);
    AssignRoom(RoomEnums.RoomSize.Sacrifice, RoomEnums.RoomType.Sacrifice);
    // Item and ItemKey rooms are set to Empty first, so AssignItemRoom's Empty filter finds them.
    List<PathNode> rooms2 = GetRooms(RoomEnums.RoomSize.Item);
    foreach (PathNode item4 in rooms2) {
      item4.AssignRoomType(RoomEnums.RoomType.Empty);
    }
    rooms2 = GetRooms(RoomEnums.RoomSize.ItemKey);
    foreach (PathNode item5 in rooms2) {
      item5.AssignRoomType(RoomEnums.RoomType.Empty);
    }
    AssignItemRoom(RoomEnums.RoomSize.Item, itemRoom);
    AssignItemRoom(RoomEnums.RoomSize.Item, goldRoom);
    AssignItemRoom(RoomEnums.RoomSize.Item, expRoom);
    AssignItemRoom(RoomEnums.RoomSize.ItemKey, itemKeyRoom);
    AssignItemRoom(RoomEnums.RoomSize.ItemKey, goldKeyRoom);
    AssignItemRoom(RoomEnums.RoomSize.ItemKey, expKeyRoom);
    AssignRoom(RoomEnums.RoomSize.RedCrate, redCrateRoom);
    AssignRoom(RoomEnums.RoomSize.Loot, lootRooms);
    AssignRoom(RoomEnums.RoomSize.ChestEnemy, RoomEnums.RoomType.ChestEnemy);
    AssignRoom(RoomEnums.RoomSize.Champion, RoomEnums.RoomType.Champion);
    AssignRoom(RoomEnums.RoomSize.Arena, RoomEnums.RoomType.Arena);
    AssignRoom(RoomEnums.RoomSize.Guardian, RoomEnums.RoomType.Guardian);
    List<PathNode> list2 = new List<PathNode>();
    int emptyRoom = FloorManager.fManager.GetEmptyRoom();
    // Each pass sets a random Small or Medium room to Empty unless it is a hero room, so repeats
    // and hero picks leave fewer than emptyRoom empty rooms.
    for (int j = 0; j < emptyRoom; j++) {
      list2.Clear();
      list2.AddRange(GetRooms(RoomEnums.RoomSize.Small));
      list2.AddRange(GetRooms(RoomEnums.RoomSize.Medium));
      if (list2.Count > 0) {
        int index = OgreUltis.OgreRandValue(list2.Count);
        if (list2[index].GetRoomType() != RoomEnums.RoomType.EnemyHero) {
          list2[index].AssignRoomType(RoomEnums.RoomType.Empty);
        }
      }
    }
    // Averages every room position together with the generator's own; rooms at (0,0,0) and
    // (10,0,0) with the generator at (2,0,0) give (4,0,0).
    Vector3 a;
    a = default(Vector3);
    foreach (PathNode allNode in allNodes) {
      a += allNode.transform.position;
    }
    a += base.transform.position;
    a /= (float)(allNodes.Count + 1);
    EnemyManager.eManager.RePosMiniMap(a, roomsMinMax);
    GameManager.gManager.ShowSeed("Rooms Loaded");
    LoadManager.manager.LoadProgress(0.65f);
    // Presets for every room load before Prefetch and before any room loads its enemies.
    foreach (PathNode allNode2 in allNodes) {
      allNode2.LoadEnemyRoomPreset();
    }
    LoadManager.manager.Prefetch(levelNumber);
    foreach (PathNode allNode3 in allNodes) {
      allNode3.LoadEnemies();
    }
    GameManager.gManager.ShowSeed("Enemies Loaded");
    LoadManager.manager.LoadProgress(0.8f);
    // The pot and trap pools are reset before rooms and corridors take pots and traps from them.
    PotPooler.poolManager.PotReset();
    TrapPooler.poolManager.TrapReset();
    foreach (PathNode allNode4 in allNodes) {
      allNode4.LoadPots();
      allNode4.LoadTraps();
    }
    foreach (PathNode allCorridor in allCorridors) {
      allCorridor.CorridorTraps();
    }
    // Turning the parent off and on again makes Unity run OnDisable and OnEnable on every placed
    // piece.
    parentBase.SetActive(false);
    parentBase.SetActive(true);
    foreach (PathNode allNode5 in allNodes) {
      allNode5.LevelReady();
    }
    EnemyPoolManager.poolManager.LoadSpecialSpawns(championRoom.Count > 0,
                                                   chestEnemy.Count > 0);
    ArmoryManager.aManager.ReloadItems();
    // Saved items are loaded only when the flag was already 1; the flag is then set, so a
    // generation that starts with the flag unset skips this load.
    if (GameSave.LoadIntData(GameSave.DataType.LootSpawned) == 1)
      ItemDropManager.idManager.LoadItems();
    GameSave.SaveData(GameSave.DataType.LootSpawned, "1");
    GameManager.gManager.ShowSeed("Load Finished");
    LoadManager.manager.LoadProgress(1f);
  }

  public void SetCurrentRoom(PathNode p) { currentRoom = p; }

  /// <summary>
  /// Returns null until Init has run.
  /// </summary>
  public List<RoomEnums.RoomType> GetShops() {
    return shopRooms;
  }

  public List<RoomEnums.RoomType> GetBlackSmith() {
    if (blackSmithRooms == null) {
      return new List<RoomEnums.RoomType>();
    }
    return blackSmithRooms;
  }

  /// <summary>
  /// Prepares one level: resets the room lists, picks a random pivot and opens its walls, and
  /// through SetRoomsCount reads the counts and builds predetermineList. SetRoomsCount replaces the
  /// list fields with the lists FloorManager returns.
  /// </summary>
  public void Init() {
    if (shopRooms == null) {
      shopRooms = new List<RoomEnums.RoomType>();
      blackSmithRooms = new List<RoomEnums.RoomType>();
      itemRoom = new List<RoomEnums.RoomType>();
      goldRoom = new List<RoomEnums.RoomType>();
      expRoom = new List<RoomEnums.RoomType>();
      lootRooms = new List<RoomEnums.RoomType>();
      itemKeyRoom = new List<RoomEnums.RoomType>();
      goldKeyRoom = new List<RoomEnums.RoomType>();
      expKeyRoom = new List<RoomEnums.RoomType>();
      chestEnemy = new List<RoomEnums.RoomType>();
      championRoom = new List<RoomEnums.RoomType>();
      arenaRoom = new List<RoomEnums.RoomType>();
      guardianRoom = new List<RoomEnums.RoomType>();
      redCrateRoom = new List<RoomEnums.RoomType>();
    } else {
      blackSmithRooms.Clear();
      shopRooms.Clear();
      itemRoom.Clear();
      goldRoom.Clear();
      expRoom.Clear();
      lootRooms.Clear();
      itemKeyRoom.Clear();
      goldKeyRoom.Clear();
      expKeyRoom.Clear();
      chestEnemy.Clear();
      championRoom.Clear();
      arenaRoom.Clear();
      guardianRoom.Clear();
      redCrateRoom.Clear();
    }
    recentPath = new List<PathNode>();
    // The pivot also becomes the first attach point and the first recentRoom.
    int index = OgreUltis.OgreRandValue(GetPivots().Count);
    baseNode = GetPivots()[index];
    UpdateWallsDoors(GetPivots()[index].gameObject.name);
    recentRoom = baseNode;
    firstRoom = null;
    isFirstPath = true;
    considerNodes = new List<PathNode>();
    SetRoomsCount();
    spawnRoomSet = false;
    currentRoom = null;
  }

  /// <summary>
  /// For example, a total of 10 with 1 shop and 2 item rooms gives 10 + 3 + 1 = 14.
  /// </summary>
  private void SetRoomsCount() {
    roomsMinMax = FloorManager.fManager.GetTotalRoomCount();
    shopRooms = FloorManager.fManager.GetShopRooms();
    blackSmithRooms = FloorManager.fManager.GetBlackSmith();
    itemRoom = FloorManager.fManager.GetItemRooms();
    goldRoom = FloorManager.fManager.GetGoldCrate();
    expRoom = FloorManager.fManager.GetExpCrate();
    lootRooms = FloorManager.fManager.GetLootRoom();
    itemKeyRoom = FloorManager.fManager.GetItemKey();
    goldKeyRoom = FloorManager.fManager.GetGoldKeyCrate();
    expKeyRoom = FloorManager.fManager.GetExpKeyCrate();
    chestEnemy = FloorManager.fManager.GetChestEnemy();
    championRoom = FloorManager.fManager.GetChampionRoom();
    arenaRoom = FloorManager.fManager.GetArenaRoom();
    guardianRoom = FloorManager.fManager.GetGuardianRoom();
    redCrateRoom = FloorManager.fManager.GetRedCrate();
    roomsMinMax += blackSmithRooms.Count + shopRooms.Count + itemRoom.Count +
                   goldRoom.Count + expRoom.Count + lootRooms.Count +
                   itemKeyRoom.Count + goldKeyRoom.Count + expKeyRoom.Count +
                   chestEnemy.Count + championRoom.Count + arenaRoom.Count +
                   guardianRoom.Count + redCrateRoom.Count;
    roomsMinMax++;
    PredetermineRoomList();
  }

  private bool IsRoom() {
    return !nodeGenType.Contains("Corridor");
  }

  /// <summary>
  /// Every object tagged Path is reset, including pooled pieces not in this level's lists; then
  /// each room is deactivated.
  /// </summary>
  public void OffLevel() {
    GameObject[] array = GameObject.FindGameObjectsWithTag(Tags.Tag.Path.ToString());
    for (int i = 0; i < array.Length; i++) {
      array[i].GetComponent<PathNode>().ResetNode();
    }
    foreach (PathNode allNode in allNodes) {
      allNode.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Called from the main menu event: walls and doors return to their closed state, the nodes are
  /// reset and hidden, the level lists are emptied and any generation loop is stopped.
  /// </summary>
  private void DisableLevel() {
    foreach (GameObject wall in walls) {
      wall.SetActive(true);
    }
    foreach (GameObject door in doors) {
      door.SetActive(false);
    }
    foreach (GameObject permaWall in permaWalls) {
      permaWall.SetActive(true);
    }
    parentBase = null;
    OffLevel();
    allNodes.Clear();
    ignoreNodes.Clear();
    allCorridors.Clear();
    considerNodes.Clear();
    nodeGenType = string.Empty;
    nextRoomGenType = string.Empty;
    roomCounter = 0;
    StopGenerating();
    pathTurn = true;
    TurnOffBaseMesh();
  }

  /// <summary>
  /// Returns pooled projectiles, particles and enemies and resets every placed node, but keeps the
  /// level lists; NextLevel clears them afterwards.
  /// </summary>
  public void Reset() {
    spawnRoomSet = false;
    TurnOffBaseMesh();
    ObjectPooler.poolManager.ResetAllProjectiles();
    ParticlePooler.poolManager.ResetAllParticles();
    LevelParticlePooling.poolManager.ResetAllParticles();
    foreach (GameObject wall in walls) {
      wall.SetActive(true);
    }
    foreach (GameObject door in doors) {
      door.SetActive(false);
    }
    foreach (GameObject permaWall in permaWalls) {
      permaWall.SetActive(true);
    }
    parentBase = null;
    EnemyPoolManager.poolManager.ForcePool();
    foreach (PathNode allNode in allNodes) {
      allNode.ResetNode();
    }
    foreach (PathNode allCorridor in allCorridors) {
      allCorridor.ResetNode();
    }
  }

  public void NextLevel() {
    Reset();
    allNodes.Clear();
    ignoreNodes.Clear();
    allCorridors.Clear();
    considerNodes.Clear();
    nodeGenType = string.Empty;
    nextRoomGenType = string.Empty;
    roomCounter = 0;
    pathTurn = true;
  }

  /// <summary>
  /// RNGRoom returns the current base when nothing is chosen, so recentRoom is updated only to a
  /// non-null pick.
  /// </summary>
  private void SelectNextNodeToGenerate() {
    baseNode = RNGRoom(baseNode);
    if (baseNode != null) {
      recentRoom = baseNode;
    }
  }

  /// <summary>
  /// Level 0 gives "Floor1", level 1 "Floor2", up to level 4 or more giving "Floor5".
  /// </summary>
  private string GetBasePrefabName() {
    if (LevelManager.levelManager.GetLevelNumber() >= 4) {
      return "Floor5";
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 3) {
      return "Floor4";
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 2) {
      return "Floor3";
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 1) {
      return "Floor2";
    }
    return "Floor1";
  }

  private List<PathNode> GetPivots() {
    if (GameSave.LoadIntData(GameSave.DataType.TutorialMode) == 1) {
      List<PathNode> list = new List<PathNode>();
      list.Add(tutorialPivot);
      return list;
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 4) {
      return floor5Pivots;
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 3) {
      return floor4Pivots;
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 2) {
      return floor3Pivots;
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 1) {
      return floor2Pivots;
    }
    return floor1Pivots;
  }

  private string GetPathPrefabName() {
    if (LevelManager.levelManager.GetLevelNumber() >= 4) {
      return GetPathStr5();
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 3) {
      return GetPathStr4();
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 2) {
      return GetPathStr3();
    }
    if (LevelManager.levelManager.GetLevelNumber() >= 1) {
      return GetPathStr2();
    }
    return GetPathStr();
  }

  /// <summary>
  /// Each of these lists holds one corridor name, so the random pick has a single candidate.
  /// </summary>
  private string GetPathStr5() {
    List<string> list = new List<string>();
    list.Add("Floor5Corridor");
    int index = OgreUltis.OgreRandValue(list.Count);
    return list[index];
  }

  private string GetPathStr4() {
    List<string> list = new List<string>();
    list.Add("Floor4Corridor");
    int index = OgreUltis.OgreRandValue(list.Count);
    return list[index];
  }

  private string GetPathStr3() {
    List<string> list = new List<string>();
    list.Add("Floor3Corridor");
    int index = OgreUltis.OgreRandValue(list.Count);
    return list[index];
  }

  private string GetPathStr2() {
    List<string> list = new List<string>();
    list.Add("Floor2Corridor");
    int index = OgreUltis.OgreRandValue(list.Count);
    return list[index];
  }

  private string GetPathStr() {
    List<string> list = new List<string>();
    list.Add("Floor1CorridorStraight");
    int index = OgreUltis.OgreRandValue(list.Count);
    return list[index];
  }

  /// <summary>
  /// Reuses a pooled node of the same name that is not in use, matching rooms to rooms and
  /// corridors to corridors by whether the name contains "Corridor". Otherwise the prefab of that
  /// name is loaded from Resources, placed far away at (1000,1000,1000) and added to the pool. A
  /// failed load logs the name.
  /// </summary>
  public GameObject LevelPooler(string nodeType) {
    GameObject gameObject = null;
    if (nodeType.Contains("Corridor")) {
      foreach (PathNode item in levelPooled) {
        if (!item.IsRoom() && !item.IsUsed() &&
            nodeType.Equals(item.gameObject.name)) {
          return item.gameObject;
        }
      }
    } else {
      foreach (PathNode item2 in levelPooled) {
        if (item2.IsRoom() && !item2.IsUsed() &&
            nodeType.Equals(item2.gameObject.name)) {
          return item2.gameObject;
        }
      }
    }
    try {
      gameObject = Instantiate(Resources.Load(nodeType),
                               new Vector3(1000f, 1000f, 1000f),
                               Quaternion.identity) as GameObject;
    } catch {
      Debug.LogError(nodeType);
    }
    PathNode component = gameObject.GetComponent<PathNode>();
    levelPooled.Add(component);
    return gameObject;
  }

  public List<RoomEnums.RoomSize> GetPList() { return predetermineList; }

  /// <summary>
  /// Clears the stop flag before the delayed start, so GenerateNode's loop runs.
  /// </summary>
  public void StartGenerating() {
    generationEnd = false;
    StartCoroutine(DelayLoad());
  }

  /// <summary>
  /// After the three-second wait, the whole generation runs inside GenerateNode in a single frame.
  /// </summary>
  private IEnumerator DelayLoad() {
    yield return new WaitForSeconds(3f);
    TutorialManager.tManager.TutorialLoad();
    GenerateNode();
  }

  public void StopGenerating() { generationEnd = true; }

  /// <summary>
  /// Each iteration places one piece. On a corridor turn it places a corridor and picks the next
  /// room name; on the next turn it places that room and raises roomCounter. The loop ends when the
  /// list is empty and no room is pending, which is right after the last room turn, and then
  /// GenerateRooms runs.
  /// </summary>
  private void GenerateNode() {
    while (!generationEnd) {
      if (predetermineList.Count == 0 && nextRoomGenType == null) {
        GenerateRooms();
        break;
      }
      SetSpawnRoom();
      if (parentBase == null) {
        parentBase = Instantiate(Resources.Load("ParentBase")) as GameObject;
        parentBase.transform.parent = parent;
        parentBase.transform.localPosition = Vector3.zero;
      }
      GameObject gameObject = null;
      if (!pathTurn) {
        pathTurn = true;
        roomCounter++;
        nodeGenType = nextRoomGenType;
        nextRoomGenType = null;
      } else {
        pathTurn = false;
        nodeGenType = GetPathPrefabName();
        nextRoomGenType = GetRoomName();
      }
      gameObject = LevelPooler(nodeGenType);
      gameObject.transform.parent = parentBase.transform;
      PathNode component = gameObject.GetComponent<PathNode>();
      // When the base is a room rather than a pathway or the start pivot, other rooms are tried
      // until one has a free side and is valid.
      if (baseNode.GetRoomSize() != RoomEnums.RoomSize.Pathway &&
          baseNode.GetRoomSize() != RoomEnums.RoomSize.BasePivot) {
        while (!baseNode.PickPossibleSide() || !baseNode.IsValidRoom()) {
          SelectNextNodeToGenerate();
        }
      }
      // A throwing PickedNode is logged with the base's name and validity.
      try {
        GameObject gameObject2 = baseNode.PickedNode();
      } catch {
        Debug.LogError(baseNode.name + " " + baseNode.IsValidRoom());
      }
      // A corridor takes the counter before its room raises it: the first corridor gets 0 and the
      // first room 1.
      component.SetUsed(roomCounter);
      gameObject.name = nodeGenType;
      // On a room turn, the corridors gathered since the last room go to that room and the buffer
      // is emptied; the new room becomes recentRoom, and the first room placed is stored as
      // firstRoom.
      if (IsRoom()) {
        isFirstPath = false;
        gameObject.name = nodeGenType;
        recentRoom.AddPath(recentPath);
        recentPath.Clear();
        if (firstRoom != null && firstRoom == recentRoom) {
          ignoreNodes.Add(component);
        }
        recentRoom = component;
        recentRoom.SetUniqueID(roomCounter);
        if (firstRoom == null) {
          firstRoom = recentRoom;
        }
      } else {
        recentPath.Add(component);
      }

      PathNode pathNode2 = component;
      if (!IsRoom()) {
        pathNode2.PathwayNode();
      }
      if (isFirstPath && !TutorialManager.tManager.IsTutorial()) {
        pathNode2.PathReveal();
      }
      // The piece takes the picked node's position and facing with pitch and roll cleared, and
      // both pieces list each other as neighbours; a failure here is logged.
      try {
        gameObject.transform.position = baseNode.PickedNode().transform.position;
        gameObject.transform.forward = baseNode.PickedNode().transform.forward;
        gameObject.transform.eulerAngles = new Vector3(
            0f, gameObject.transform.eulerAngles.y, 0f);
        baseNode.AddNeighbour(component);
        component.AddNeighbour(baseNode);
      } catch {
        Debug.LogError(baseNode.name + " " + gameObject.name);
      }
      // The old base updates its walls and removes the side just used before the new piece becomes
      // the base.
      baseNode.UpdateWalls();
      baseNode.RemoveNode();
      baseNode = pathNode2;
      // A placed room joins allNodes and, if valid, considerNodes, and RNGRoom may then move the
      // base to an earlier room. A corridor stays the base, so the next room attaches to its far
      // end.
      if (IsRoom()) {
        if (!considerNodes.Contains(baseNode) && baseNode.IsValidRoom()) {
          considerNodes.Add(baseNode);
        }
        if (!allNodes.Contains(baseNode)) {
          allNodes.Add(baseNode);
        }
        try {
          SelectNextNodeToGenerate();
        } catch {
          Debug.LogError(baseNode.GetRoomType() + " " + baseNode.GetRoomSize());
        }
      } else if (!allCorridors.Contains(baseNode)) {
        allCorridors.Add(baseNode);
      }
    }
  }

  /// <summary>
  /// Rooms, corridors and the level lights all follow the current lighting setting.
  /// </summary>
  public void SetLightning() {
    foreach (PathNode allNode in allNodes) {
      allNode.EnableLights(Settings.set.IsLightingOn());
    }
    foreach (PathNode allCorridor in allCorridors) {
      allCorridor.EnableLights(Settings.set.IsLightingOn());
    }
    foreach (GameObject light in lights) {
      light.SetActive(Settings.set.IsLightingOn());
    }
  }

  public void ReadyRooms() {
    foreach (PathNode allNode in allNodes) {
      allNode.ReadyRooms();
    }
  }

  /// <summary>
  /// StopAllCoroutines stops every coroutine on this component, including DelayLoad if it is still
  /// waiting.
  /// </summary>
  public void StartDistanceCheck(bool enable) {
    if (enable) {
      StopAllCoroutines();
      StartCoroutine(DistanceCheck());
    } else {
      StopAllCoroutines();
    }
  }

  /// <summary>
  /// Checks run only while the game is Running; each pass waits one second and then starts a fresh
  /// coroutine, so only StopAllCoroutines ends the cycle.
  /// </summary>
  private IEnumerator DistanceCheck() {
    if (GameManager.gManager.GetGameState() == GameStates.GameState.Running) {
      foreach (PathNode allNode in allNodes) {
        allNode.DistanceCheck();
      }
      foreach (PathNode allCorridor in allCorridors) {
        allCorridor.DistanceCheck();
      }
    }
    yield return new WaitForSeconds(1f);
    StartCoroutine(DistanceCheck());
  }

  /// <summary>
  /// Only active rooms count, and the 9999 start means a room 9999 units or farther away is never
  /// returned; null when no room qualifies.
  /// </summary>
  public PathNode GetTheNearestNode(Vector3 pos) {
    float num = 9999f;
    PathNode result = null;
    foreach (PathNode allNode in allNodes) {
      float num2 = Vector3.Distance(pos, allNode.transform.position);
      if (allNode.gameObject.activeInHierarchy && num2 < num) {
        result = allNode;
        num = num2;
      }
    }
    return result;
  }
}
