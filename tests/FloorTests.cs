using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the level generator lays out a floor from the floor's data and the run's seed
	[Collection("Game")]
	public class FloorTests
	{
		// a NoobLike run that starts from its saved seed, as a continued run does
		static List<PathNode> Generate(int seed)
		{
			Game.Asura();
			// order matters: the fresh start comes before the seed is saved, and the seed before
			// the progress loads it, so the generator starts from this seed
			GameManager.gManager.SetDifficulty(GameStates.Difficulty.NoobLike);
			GameSave.FreshStart();
			GameSave.SaveData(GameSave.DataType.Seed, seed.ToString());
			GameSave.LoadProgress();
			GameSetUp.setUp.StartGame();
			// 8 s of frames for the floor to be laid out
			Game.Frames(8f);
			return Engine.SceneObjects().Select(go => go.GetComponent<PathNode>()).Where(p => p != null && p.IsUsed()).ToList();
		}

		static string Layout(List<PathNode> nodes)
		{
			// each used node's name, position and room type in scene order, so two equal strings
			// mean the same floor
			return string.Join(" ", nodes.Select(n => n.name + n.transform.position + n.GetRoomType()));
		}

		[Fact]
		public void TheSeedDecidesTheFloor()
		{
			string first = Layout(Generate(11));
			Assert.Equal(first, Layout(Generate(11)));
			// the next seed up lays out another floor
			Assert.NotEqual(first, Layout(Generate(12)));
		}

		[Fact]
		public void AFloorHasTheRoomsItsDataAsksForJoinedByCorridors()
		{
			List<PathNode> nodes = Generate(5);
			List<PathNode> rooms = nodes.Where(n => n.IsRoom()).ToList();

			Assert.Single(rooms, r => r.GetRoomSize() == RoomEnums.RoomSize.Boss && r.GetRoomType() == RoomEnums.RoomType.Boss);
			Assert.Equal(LevelGenerator.levelGen.GetShops().Count, rooms.Count(r => r.GetRoomSize() == RoomEnums.RoomSize.Shop));
			Assert.Equal(LevelGenerator.levelGen.GetBlackSmith().Count, rooms.Count(r => r.GetRoomSize() == RoomEnums.RoomSize.BlackSmith));
			Assert.Contains(rooms, r => r.GetRoomType() == RoomEnums.RoomType.Enemy);
			// a corridor joins exactly two nodes, a room is joined to each node next to it, and no two rooms overlap
			Assert.All(nodes.Where(n => !n.IsRoom()), c => Assert.Equal(2, c.GetNeighbours().Count));
			Assert.All(rooms, r => Assert.All(r.GetNeighbours(), n => Assert.Contains(r, n.GetNeighbours())));
			// no two rooms share both position and facing
			Assert.Equal(rooms.Count, rooms.Select(r => r.transform.position + r.transform.forward).Distinct().Count());

			// a corridor shows one of its trap layouts, its traps going, or none, each half the time
			var shown = nodes.Where(n => !n.IsRoom()).Select(c => new[] { "SpikePattern", "ChopperPattern" }.Select(c.transform.Find).Where(p => p.gameObject.activeSelf).ToList()).ToList();
			Assert.All(shown, s => Assert.True(s.Count <= 1));
			// over a whole floor both cases are seen: a bare corridor and one with a layout
			Assert.Contains(shown, s => s.Count == 0);
			Assert.All(shown.SelectMany(s => s).SelectMany(p => p.Cast<Transform>()), t => Assert.True(t.GetComponent<TrapBase>().IsCurrentTrapActive()));
			Assert.Contains(shown, s => s.Count == 1);
			// a room's towers are on but where they overlap the tower of a room laid out later, which stays on
			var towers = rooms.SelectMany(r => r.transform.Cast<Transform>().Select(t => t.GetComponent<FloorTower>()).Where(t => t != null)).ToList();
			// two towers of different paths overlap when they are within 24 of each other on both
			// x and z
			Func<FloorTower, FloorTower, bool> overlap = (a, b) => a.path != b.path
				&& Math.Abs(a.transform.position.x - b.transform.position.x) < 24f && Math.Abs(a.transform.position.z - b.transform.position.z) < 24f;
			// a tower is on exactly when no tower it overlaps has a higher room number
			Assert.All(towers, t => Assert.Equal(!towers.Any(o => overlap(t, o) && o.GetRoomNumber() > t.GetRoomNumber()), t.gameObject.activeSelf));
			Assert.Contains(towers, t => !t.gameObject.activeSelf);
			// each room shows one of its props, of the run's difficulty
			Assert.All(rooms, r => Assert.Single(r.transform.Find("Props").Cast<Transform>(), p => p.gameObject.activeSelf && p.name.StartsWith("NoobLike")));
		}
	}
}
