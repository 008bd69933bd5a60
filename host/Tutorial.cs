// Scene "Asura", the tutorial: TutorialManager's parts (a pop-up per lesson, named as its state, whose text types in
// and tells the manager when it is typed; the counter of what is left to do; the "tutorial complete" note) and the
// tutorial's level: from the floor's spawn base a corridor, where a TutorialCollider tells of the creatures ahead, then
// three tutorial rooms (each starts its lesson as the hero enters: fighting, evading, the bow) joined by corridors, and
// the pivot at the last room's front, where the level generator goes on with the floor. The minimap shows (through
// TutorialMinimap) while the lessons ask for it. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// each lesson's pop-up text, by the state that shows it
		static readonly Dictionary<TutorialManager.TutorialState, string> lessons = new Dictionary<TutorialManager.TutorialState, string>
		{
			{ TutorialManager.TutorialState.Intro1, "Welcome, Asura. The devas hold the temples; win them back. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Intro2, "Each floor is a maze of rooms; its master waits at the end. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Move1, "Walk with W A S D, or click the ground to go there. Head up the corridor." },
			{ TutorialManager.TutorialState.RangeEnemies, "Creatures ahead. The counter shows how many are left to beat. (Confirm to go on)" },
			{ TutorialManager.TutorialState.MeleeAttack, "Attack with Space or the right mouse button. Beat the two creatures." },
			{ TutorialManager.TutorialState.Stamina, "Attacks tire you: watch the stamina bar, it fills again when you rest. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Investigate, "The fallen leave their souls behind. Go and look at a corpse." },
			{ TutorialManager.TutorialState.Corpse, "A corpse can be absorbed for experience." },
			{ TutorialManager.TutorialState.Absorb1, "Absorb the corpse to grow stronger. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Absorb2, "Absorb the other one too." },
			{ TutorialManager.TutorialState.LevelUp, "You levelled up! Each level gives a shastra point. (Confirm to go on)" },
			{ TutorialManager.TutorialState.ShastraScreen, "The shastra screen: spend your points on runes." },
			{ TutorialManager.TutorialState.ShastraTypes, "Runes come in four schools. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Yodha, "Yodha: the warrior's runes. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Chalak, "Chalak: the ranger's runes. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Bal, "Bal: the paladin's runes. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Mantra, "Mantra: the mage's runes. (Confirm to go on)" },
			{ TutorialManager.TutorialState.ActivePassive, "Some runes are spells you cast, others always work. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Unlock, "Runes unlock the ones beside them. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Death, "When you die the run ends, but what you unlocked stays. (Confirm to go on)" },
			{ TutorialManager.TutorialState.SelectVidyut, "Take Vidyut, the lightning spell." },
			{ TutorialManager.TutorialState.VidyutSelected, "Vidyut is yours." },
			{ TutorialManager.TutorialState.Move2, "Hold M to see the map, then go on to the next room." },
			{ TutorialManager.TutorialState.Evasion, "Roll with Left Shift to dodge blows. (Confirm to go on)" },
			{ TutorialManager.TutorialState.EvadeThrice, "Dodge three times." },
			{ TutorialManager.TutorialState.CastVidyut, "Cast Vidyut on the creatures." },
			{ TutorialManager.TutorialState.CastingVidyut, "Aim, and let it strike." },
			{ TutorialManager.TutorialState.VidyutMissed, "Cast it again." },
			{ TutorialManager.TutorialState.Recharge, "Spells recharge with time. (Confirm to go on)" },
			{ TutorialManager.TutorialState.ControllerHotKey1, "Open the spell dial." },
			{ TutorialManager.TutorialState.ControllerHotKey2, "Put the spell on a hot key." },
			{ TutorialManager.TutorialState.ControllerHotKey3, "Your hot keys cast at once. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Move3, "Go on to the next room." },
			{ TutorialManager.TutorialState.SwitchWeapons, "Press R to take your bow." },
			{ TutorialManager.TutorialState.RangeAttack, "Shoot the two creatures." },
			{ TutorialManager.TutorialState.Inspect, "Look at what they left behind." },
			{ TutorialManager.TutorialState.Scavenge1, "Scavenge the corpse for items." },
			{ TutorialManager.TutorialState.Scavenge2, "Pick up what it dropped." },
			{ TutorialManager.TutorialState.LowHP, "You are hurt. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Repleninsh, "Open your inventory." },
			{ TutorialManager.TutorialState.Inventory, "Your items are kept here. (Confirm to go on)" },
			{ TutorialManager.TutorialState.EatMeat, "Eat the meat to heal." },
			{ TutorialManager.TutorialState.RefillQuiver, "Refill your quiver with the arrows." },
			{ TutorialManager.TutorialState.CloseInventory, "Close the inventory." },
			{ TutorialManager.TutorialState.Destiny, "Your destiny lies beyond. (Confirm to go on)" },
			{ TutorialManager.TutorialState.Quest, "Find the floor's master and beat it. (Confirm to go on)" },
			{ TutorialManager.TutorialState.End, "Tutorial complete." },
		};

		static void Tutorial(Transform ui, Dictionary<Type, Component> made)
		{
			var manager = (TutorialManager)made[typeof(TutorialManager)];
			GameObject tutorialGo = Make("Tutorial", ui, false);
			var screens = new List<TutorialScreen>();
			foreach (KeyValuePair<TutorialManager.TutorialState, string> lesson in lessons)
				screens.Add(LessonScreen(lesson.Key.ToString(), tutorialGo.transform, lesson.Value));
			Set(manager, "tScreens", screens);
			Set(manager, "tutorialGo", tutorialGo);
			UILabel counter = Label("TutorialCounter", tutorialGo.transform, "", 700f, 300f);
			UILabel counterPop = Label("TutorialCounterPop", tutorialGo.transform, "", 700f, 300f);
			counterPop.gameObject.AddComponent<TweenScale>().enabled = false;
			Fade(counterPop.gameObject, 1f, 0f);
			Set(manager, "statusLabel", new List<UILabel> { counter });
			Set(manager, "tweenLabel", new List<UILabel> { counterPop });
			// the note of the end, clear until its fade plays
			UILabel complete = Label("TutorialComplete", ui, "Tutorial complete", 0f, 200f);
			complete.alpha = 0f;
			Set(manager, "tutorialComplete", Fade(complete.gameObject, 0f, 1f));
			Set(manager, "tutorialPanel", tutorialGo.AddComponent<UIPanel>());
			var generator = (LevelGenerator)made[typeof(LevelGenerator)];
			Set(manager, "tutorialLevel", TutorialLevel(generator, manager));
			// the minimap's frame, shown while the lessons ask for the map
			Set(Make("TutorialMinimap", ui).AddComponent<TutorialMinimap>(), "minimap", Make("TutorialMap", ui, false));
		}

		// a lesson's pop-up: it fades in, its text types in and, typed, tells its screen (TypingEnd)
		static TutorialScreen LessonScreen(string state, Transform parent, string text)
		{
			GameObject go = Make(state, parent, false);
			TutorialScreen screen = go.AddComponent<TutorialScreen>();
			Set(screen, "screenAlpha", Fade(go, 0f, 1f));
			UILabel label = Label("Lesson", go.transform, text, 0f, -300f);
			TypewriterEffect typing = label.gameObject.AddComponent<TypewriterEffect>();
			Set(typing, "charsPerSecond", 60);
			typing.onFinished.Add(new EventDelegate(screen, "TypingEnd"));
			return screen;
		}

		// the tutorial's level ahead of floor 1's spawn base: corridor, room, corridor, room, corridor, room, pivot
		static GameObject TutorialLevel(LevelGenerator generator, TutorialManager manager)
		{
			GameObject level = Make("TutorialLevel", generator.transform, false);
			var rooms = new List<PathNode>();
			var spawns = new[]
			{
				new List<FloorData.Enemy> { FloorData.Enemy.DevaMilitia, FloorData.Enemy.DevaMilitia },
				new List<FloorData.Enemy> { FloorData.Enemy.DevaMilitia },
				new List<FloorData.Enemy> { FloorData.Enemy.DevaMilitia, FloorData.Enemy.DevaMilitia },
			};
			for (int i = 0; i < 3; i++)
			{
				float z = i * (RoomWidth + CorridorLength);
				GameObject corridor = Corridor("TutorialCorridor" + (i + 1));
				corridor.transform.parent = level.transform;
				corridor.transform.localPosition = new Vector3(0f, 0f, z);
				GameObject room = Room("TutorialRoom" + (i + 1), RoomEnums.RoomSize.Small);
				room.transform.parent = level.transform;
				room.transform.localPosition = new Vector3(0f, 0f, z + CorridorLength);
				PathNode node = room.GetComponent<PathNode>();
				Set(node, "rType", RoomEnums.RoomType.Tutorial);
				Set(node, "tutorialRoomSpawn", spawns[i]);
				Set(node, "uniqueID", -(i + 1));
				// the gates that close the room while it is fought are the tutorial's room walls, which it opens when the
				// room's lessons are done (EnemyManager.DisableSpawns)
				room.transform.Find("Portals").gameObject.tag = Tags.Tag.RoomWall.ToString();
				// the way on: the front's door instead of its wall
				foreach (string part in new[] { "Walls", "Doors" })
					foreach (Transform side in room.transform.Find(part))
						if (side.name == "Front") side.gameObject.SetActive(part == "Doors");
				rooms.Add(node);
			}
			// the first corridor tells of the creatures in the first room as the hero nears it
			GameObject warn = Box("TutorialCollider", level.transform, new Vector3(0f, 5f, 25f), new Vector3(10f, 10f, 10f), Layers.Layer.Default, true).gameObject;
			Set(warn.AddComponent<TutorialCollider>(), "target", rooms[0].transform);
			Set(manager, "rooms", rooms);
			GameObject pivot = Make("PivotTutorial", level.transform);
			pivot.transform.localPosition = new Vector3(0f, 0f, 3f * (RoomWidth + CorridorLength));
			PathNode start = pivot.AddComponent<PathNode>();
			Set(start, "roomSize", RoomEnums.RoomSize.BasePivot);
			Set(start, "sides", new List<GameObject> { Point("Exit", pivot.transform, 0f, 0f, Vector3.forward) });
			Set(generator, "tutorialPivot", start);
			return level;
		}
	}
}
