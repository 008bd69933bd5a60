// Scene "Asura"'s level: each floor's start (a pivot at the spawn base) and the rooms and corridors that the level
// generator loads by name ("Floor1Small", "Floor1CorridorStraight", "Floor2Corridor", "ParentBase", ...). A room is
// a 60 x 60 box (tagged Room) entered at its back edge, with a side on each other edge (Front, Left, Right) where a
// corridor can leave; behind each side a wall, opened to a door when a corridor leaves there. A corridor is a box 40
// long (tagged Path) whose far end is where the next room begins. So rooms sit on a grid 100 apart, and the
// generator's 80-long side rays (on the Room layer, where rooms and corridors are) see exactly the neighbouring
// cell. Their boxes are triggers that one walks through; what one walks on is a floor (on the Floor layer, where the
// mouse's ray finds the ground) and what stops one is a wall: a door is a wall with a 10-wide gap, and the room's
// portals close the gaps while a fight lasts (walls and portals are tagged Wall, which a charge or a knock-back stops
// at). Inside, the room's trigger starts it (WaveTriggerBox) and peeks at its neighbours (RoomPeeked); its tile on the
// minimap's layer shows once the room is revealed; points tagged FleePoint ring its middle for creatures that back off,
// and a champion room has the point its champion enters at (CutScenePoint). A boss's room has its spawn and cut-scene
// points and the exit portal; the other points that the code finds by tag are tagged. A room has towers at its corners
// and props for each difficulty; a corridor has its trap layouts (Traps.cs). The art is blank.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const float RoomWidth = 60f, CorridorLength = 40f;

		static readonly RoomEnums.RoomSize[] roomSizes =
		{
			RoomEnums.RoomSize.Small, RoomEnums.RoomSize.Medium, RoomEnums.RoomSize.Big, RoomEnums.RoomSize.Boss,
			RoomEnums.RoomSize.Shop, RoomEnums.RoomSize.BlackSmith, RoomEnums.RoomSize.Item, RoomEnums.RoomSize.ItemKey,
			RoomEnums.RoomSize.Loot, RoomEnums.RoomSize.ChestEnemy, RoomEnums.RoomSize.Champion, RoomEnums.RoomSize.Arena,
			RoomEnums.RoomSize.Guardian, RoomEnums.RoomSize.RedCrate,
		};

		internal static void RegisterRooms()
		{
			Prefabs.builders["ParentBase"] = () => new GameObject("ParentBase");
			for (int floor = 1; floor <= 5; floor++)
			{
				string corridor = floor == 1 ? "Floor1CorridorStraight" : "Floor" + floor + "Corridor";
				Prefabs.builders[corridor] = () => Corridor(corridor);
				foreach (RoomEnums.RoomSize size in roomSizes)
				{
					string name = "Floor" + floor + size;
					RoomEnums.RoomSize s = size;
					Prefabs.builders[name] = () => Room(name, s);
				}
			}
		}

		static GameObject Point(string name, Transform parent, float x, float z, Vector3 facing, bool active = true)
		{
			GameObject go = Make(name, parent, active);
			go.transform.localPosition = new Vector3(x, 0f, z);
			go.transform.forward = facing;
			return go;
		}

		static BoxCollider Area(GameObject go, float length, float width, float back = 0f)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 5f, length / 2f - back);
			box.size = new Vector3(width, 10f, length);
			box.isTrigger = true;
			// the ground under it, its top below the feet of one who stands at the floor's height
			Box("Floor", go.transform, new Vector3(0f, -1f, length / 2f - back), new Vector3(width, 1f, length), Layers.Layer.Floor);
			// the cover over it at the walls' top, on TransparentFX: a spot that sees it overhead is one a spear may
			// fall on (MonkeySpear looks up to it)
			Box("Cover", go.transform, new Vector3(0f, 10f, length / 2f - back), new Vector3(width, 1f, length), Layers.Layer.TransparentFX, true);
			return box;
		}

		static BoxCollider Box(string name, Transform parent, Vector3 center, Vector3 size, Layers.Layer layer, bool trigger = false)
		{
			GameObject go = Make(name, parent);
			go.transform.localRotation = Quaternion.identity;
			go.layer = (int)layer;
			if (layer == Layers.Layer.Wall) go.tag = Tags.Tag.Wall.ToString();
			else if (layer == Layers.Layer.Floor) go.tag = Tags.Tag.Floor.ToString();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
			box.isTrigger = trigger;
			// a wall turns see-through while the camera's collider passes it
			if (layer == Layers.Layer.Wall)
			{
				go.AddComponent<Renderer>();
				go.AddComponent<SetMaterial>();
			}
			return box;
		}

		// a wall across a side (along the point's right), whole or with the door's gap in its middle
		static void Wall(Transform side, float width, bool door)
		{
			if (!door)
			{
				Box("Wall", side, new Vector3(0f, 5f, 0f), new Vector3(width, 10f, 1f), Layers.Layer.Wall);
				return;
			}
			float part = (width - 10f) / 2f;
			Box("WallLeft", side, new Vector3(-(5f + part / 2f), 5f, 0f), new Vector3(part, 10f, 1f), Layers.Layer.Wall);
			Box("WallRight", side, new Vector3(5f + part / 2f, 5f, 0f), new Vector3(part, 10f, 1f), Layers.Layer.Wall);
		}

		static GameObject Room(string name, RoomEnums.RoomSize size)
		{
			GameObject room = new GameObject(name);
			room.tag = "Room";
			room.layer = (int)Layers.Layer.Room;
			Area(room, RoomWidth, RoomWidth);
			PathNode node = room.AddComponent<PathNode>();
			Set(node, "isRoom", true);
			Set(node, "roomSize", size);
			float h = RoomWidth / 2f;
			Transform sides = Make("Sides", room.transform).transform, walls = Make("Walls", room.transform).transform, doors = Make("Doors", room.transform).transform;
			var sideList = new List<GameObject>();
			var wallList = new List<GameObject>();
			var doorList = new List<GameObject>();
			string[] names = { "Front", "Left", "Right" };
			Vector3[] at = { new Vector3(0f, 0f, RoomWidth), new Vector3(-h, 0f, h), new Vector3(h, 0f, h) };
			Vector3[] facing = { Vector3.forward, Vector3.left, Vector3.right };
			GameObject portals = Make("Portals", room.transform, false);
			Wall(Point("Back", walls, 0f, 0f, Vector3.back).transform, RoomWidth, true);
			Box("Back", portals.transform, new Vector3(0f, 5f, 0f), new Vector3(10f, 10f, 1f), Layers.Layer.Wall);
			for (int i = 0; i < names.Length; i++)
			{
				sideList.Add(Point(names[i], sides, at[i].x, at[i].z, facing[i]));
				wallList.Add(Point(names[i], walls, at[i].x, at[i].z, facing[i]));
				doorList.Add(Point(names[i], doors, at[i].x, at[i].z, facing[i], false));
				Wall(wallList[i].transform, RoomWidth, false);
				Wall(doorList[i].transform, RoomWidth, true);
				Box(names[i], portals.transform, at[i] + new Vector3(0f, 5f, 0f), facing[i].x == 0f ? new Vector3(10f, 10f, 1f) : new Vector3(1f, 10f, 10f), Layers.Layer.Wall);
			}
			Set(node, "sides", sideList);
			Set(node, "walls", wallList);
			Set(node, "doors", doorList);
			Set(node, "portals", new List<GameObject> { portals });

			GameObject trigger = Box("WaveTrigger", room.transform, new Vector3(0f, 5f, h), new Vector3(RoomWidth - 12f, 10f, RoomWidth - 12f), Layers.Layer.Default, true).gameObject;
			WaveTriggerBox wave = trigger.AddComponent<WaveTriggerBox>();
			Set(wave, "pNode", node);
			Set(wave, "portals", new List<GameObject>());
			Set(wave, "triggers", new List<GameObject> { trigger });
			Placeholders.Empty(wave, "tpPoints");
			Set(node, "triggers", new List<GameObject> { trigger });
			Set(trigger.AddComponent<RoomPeeked>(), "pNode", node);
			Set(node, "roomMiniMap", new List<GameObject> { MiniMapTile(room.transform, node, RoomWidth, RoomWidth) });
			if (size == RoomEnums.RoomSize.Boss) BossRoom(room.transform, node);
			Tagged(size == RoomEnums.RoomSize.Champion ? "ChampionSpawnPoint" : size == RoomEnums.RoomSize.Shop ? "ShopPoint"
				: size == RoomEnums.RoomSize.BlackSmith ? "BlackSmithPoint" : null, room.transform, 0f, h);
			var spawns = new List<GameObject>();
			for (int i = 0; i < 6; i++)
				spawns.Add(Point("Spawn" + i, room.transform, -20f + 8f * i, h + (i % 2 == 0 ? 10f : -10f), Vector3.back));
			Set(node, "spawnPoints", spawns);
			Set(node, "defaultSpawns", new List<GameObject>(spawns));
			var pots = new List<GameObject>();
			var traps = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				pots.Add(Point("Pot" + i, room.transform, i < 2 ? -25f : 25f, i % 2 == 0 ? 5f : RoomWidth - 5f, Vector3.forward));
				traps.Add(Point("Trap" + i, room.transform, i < 2 ? -12f : 12f, i % 2 == 0 ? 18f : RoomWidth - 18f, Vector3.forward));
			}
			Set(node, "potSpawns", pots);
			Set(node, "trapSpawns", traps);
			Set(node, "chestSpawn", Point("ChestSpawn", room.transform, 0f, h, Vector3.back).transform);
			Set(node, "guardChestSpawn", Point("GuardChestSpawn", room.transform, 0f, h + 10f, Vector3.back).transform);
			Set(node, "midPoint", Point("MidPoint", room.transform, 0f, h, Vector3.forward).transform);
			FleePoints(room.transform, node);
			if (size == RoomEnums.RoomSize.Champion) Point("CutScenePoint", room.transform, 0f, h + 15f, Vector3.back);
			Set(node, "roomPresets", RoomPresets(room.transform, node, size));
			Set(node, "emptyRoomPresets", new List<GameObject> { Make("EmptyPreset", room.transform, false) });
			Towers(room.transform, node);
			Props(room.transform);
			Placeholders.FillPrefab(room);
			return room;
		}

		// a point the code finds by its tag (where a boss or champion comes, a developer's teleport lands, a camera looks)
		static void Tagged(string tag, Transform room, float x, float z)
		{
			if (tag != null) Point(tag, room, x, z, Vector3.back).tag = tag;
		}

		// the boss's room: where the boss comes and the cut-scenes stand the two, the gate at its far wall that the
		// boss's death opens into the exit portal (LevelExit, a trigger), and the points the cameras look at then
		static void BossRoom(Transform room, PathNode node)
		{
			Tagged("BossSpawnPoint", room, 0f, 45f);
			Tagged("BossKilled", room, 0f, 30f);
			Tagged("PortalCutScene", room, 0f, 55f);
			Tagged("GameFinishPoint", room, 0f, 50f);
			Set(node, "bossCutScenePoint", Point("BossCutScenePoint", room, 0f, 40f, Vector3.back).transform);
			Set(node, "asuraCutScenePoint", Point("AsuraCutScenePoint", room, 0f, 20f, Vector3.forward).transform);
			Set(node, "closedGate", Point("ClosedGate", room, 0f, 57f, Vector3.back));
			GameObject exit = Point("ExitPortal", room, 0f, 57f, Vector3.back, false);
			Box("Portal", exit.transform, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 2f), Layers.Layer.Default, true).gameObject.AddComponent<LevelExit>();
			Set(node, "exitGate", exit);
			if (room.name == "Floor5Boss") FinalSetPieces(room, node);
		}

		// the points a creature runs to when it backs off or teleports (tagged FleePoint): a ring around the room's
		// middle, inside the room's interior that shows while the hero is near (toggled by distance from the room's
		// entrance, so the whole room counts)
		static void FleePoints(Transform room, PathNode node)
		{
			GameObject interior = Make("Interior", room);
			GameObject points = Make("FleePoints", interior.transform);
			for (int i = 0; i < 8; i++)
			{
				float angle = i * Mathf.PI / 4f;
				Point("FleePoint" + i, points.transform, 18f * Mathf.Sin(angle), RoomWidth / 2f + 18f * Mathf.Cos(angle), Vector3.forward).tag = Tags.Tag.FleePoint.ToString();
			}
			Set(node, "toggleMeshes", new List<GameObject> { interior });
			Set(node, "fleePointParents", new List<GameObject> { points });
			Set(node, "distanceToRender", 70f);
		}

		// the towers at the room's outer corners, 10 out on each axis, 24 wide, that PathNode.ResetNode switches on: rooms
		// on the grid put the facing towers of neighbours over each other, and a tower switches itself off where it
		// overlaps another room or the tower of a room laid out later (FloorTower, a trigger with a kinematic body). On
		// "Ignore Raycast" (2), out of the rays' way
		static void Towers(Transform room, PathNode node)
		{
			var towers = new List<FloorTower>();
			for (int i = 0; i < 4; i++)
			{
				GameObject go = Point("Tower" + i, room, i % 2 == 0 ? -RoomWidth / 2f - 10f : RoomWidth / 2f + 10f, i < 2 ? -10f : RoomWidth + 10f, Vector3.forward);
				go.tag = Tags.Tag.Tower.ToString();
				go.layer = 2;
				BoxCollider box = go.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, 5f, 0f);
				box.size = new Vector3(24f, 10f, 24f);
				box.isTrigger = true;
				go.AddComponent<Rigidbody>().isKinematic = true;
				towers.Add(go.AddComponent<FloorTower>());
				towers[i].path = node;
			}
			Set(node, "towers", towers);
		}

		// the room's props, of which DifficultyObjects shows one of the run's difficulty when the room comes on; blank art
		static void Props(Transform room)
		{
			DifficultyObjects props = Make("Props", room).AddComponent<DifficultyObjects>();
			string[] lists = { "nooblike", "rogueLike", "demonLike" };
			for (int d = 0; d < lists.Length; d++)
			{
				var list = new List<GameObject>();
				for (int i = 0; i < 2; i++)
					list.Add(Point((GameStates.Difficulty)d + "Prop" + i, props.transform, i == 0 ? -20f : 20f, RoomWidth / 2f, Vector3.forward, false));
				Set(props, lists[d], list);
			}
		}

		// the room's tile as the minimap's camera sees it, hidden until the room is revealed or peeked
		static GameObject MiniMapTile(Transform room, PathNode node, float width, float length)
		{
			GameObject tile = Make("MiniMapTile", room, false);
			tile.layer = (int)Layers.Layer.MiniMap;
			tile.transform.localPosition = new Vector3(0f, 0f, length / 2f);
			tile.transform.localScale = new Vector3(width, 1f, length);
			Renderer render = tile.AddComponent<Renderer>();
			render.sharedMaterial = new Material((Shader)null) { color = new Color(0.6f, 0.6f, 0.6f, 1f) };
			RoomMinimap map = tile.AddComponent<RoomMinimap>();
			map.SetUp(node);
			return tile;
		}

		static GameObject Corridor(string name)
		{
			GameObject corridor = new GameObject(name);
			corridor.tag = "Path";
			corridor.layer = (int)Layers.Layer.Room;
			Area(corridor, CorridorLength, 10f);
			PathNode node = corridor.AddComponent<PathNode>();
			Set(node, "roomSize", RoomEnums.RoomSize.Pathway);
			Set(node, "roomMiniMap", new List<GameObject> { MiniMapTile(corridor.transform, node, 10f, CorridorLength) });
			// the minimap's mark of a way not yet taken, gone once the hero walks it
			GameObject mark = Make("UnexploredMark", corridor.transform, false);
			mark.layer = (int)Layers.Layer.MiniMap;
			mark.transform.localPosition = new Vector3(0f, 0f, CorridorLength);
			RoomReveal reveal = corridor.AddComponent<RoomReveal>();
			Set(reveal, "pNode", node);
			Set(reveal, "markers", new List<GameObject> { mark });
			Wall(Point("LeftWall", corridor.transform, -5f, CorridorLength / 2f, Vector3.left).transform, CorridorLength, false);
			Wall(Point("RightWall", corridor.transform, 5f, CorridorLength / 2f, Vector3.right).transform, CorridorLength, false);
			Set(node, "sides", new List<GameObject> { Point("End", corridor.transform, 0f, CorridorLength, Vector3.forward) });
			CorridorPatterns(corridor.transform, node);
			Placeholders.FillPrefab(corridor);
			return corridor;
		}

		// each floor's start: the spawn base (a room-sized area behind the pivot, tagged Room so that no corridor runs
		// back into it) and the pivot at its front edge, where the first corridor leaves
		static void Level(LevelGenerator generator)
		{
			Set(generator, "parent", Make("Level", generator.transform).transform);
			var bases = new List<GameObject>();
			for (int floor = 1; floor <= 5; floor++)
			{
				GameObject pivot = Make("Pivot" + floor, generator.transform);
				PathNode node = pivot.AddComponent<PathNode>();
				Set(node, "roomSize", RoomEnums.RoomSize.BasePivot);
				Set(node, "sides", new List<GameObject> { Point("Exit", pivot.transform, 0f, 0f, Vector3.forward) });
				Set(generator, "floor" + floor + "Pivots", new List<PathNode> { node });
				GameObject spawnBase = Make("Base" + floor, generator.transform, false);
				spawnBase.tag = "Room";
				spawnBase.layer = (int)Layers.Layer.Room;
				Area(spawnBase, RoomWidth, RoomWidth, RoomWidth);
				Wall(Point("Front", spawnBase.transform, 0f, 0f, Vector3.forward).transform, RoomWidth, true);
				Wall(Point("Back", spawnBase.transform, 0f, -RoomWidth, Vector3.back).transform, RoomWidth, false);
				Wall(Point("Left", spawnBase.transform, -RoomWidth / 2f, -RoomWidth / 2f, Vector3.left).transform, RoomWidth, false);
				Wall(Point("Right", spawnBase.transform, RoomWidth / 2f, -RoomWidth / 2f, Vector3.right).transform, RoomWidth, false);
				bases.Add(spawnBase);
			}
			Set(generator, "baseMesh", bases);
		}
	}
}
