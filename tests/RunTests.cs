using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the run goes on from floor to floor
	[Collection("Game")]
	public class RunTests
	{
		// the boss's death opens the exit portal; walking in brings up the pop-up, "yes" ends the floor (the level-end
		// screen), "next floor" loads the next one, with another of the loading tips than the new run's, and "press to
		// start" stands the hero at its start
		[Fact]
		public void TheBossExitLeadsToTheNextFloor()
		{
			Game.NewRun();
			Transform tips = Engine.SceneObjects().First(g => g.name == "LoadingTips").transform;
			// exactly one tip shows during a loading
			Transform tip = Enumerable.Range(0, tips.childCount).Select(tips.GetChild).Single(t => t.gameObject.activeSelf);
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.GetRoomSize() == RoomEnums.RoomSize.Boss);
			// 10 into the room along its forward, at the hero's height
			Player.player.transform.position = room.transform.position + room.transform.forward * 10f + new Vector3(0f, 0.6f, 0f);
			Game.Frames(6f);
			foreach (Enemy boss in room.FilteredEnemies())
				boss.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 10000f);
			// 10 seconds for the exit portal to open
			Game.Frames(10f);
			GameObject exit = GameObject.Find("ExitPortal");
			Assert.NotNull(exit);

			Player.player.transform.position = exit.transform.position + new Vector3(0f, 0.6f, 0f);
			Game.Frames(1f);
			Assert.True(GameObject.Find("LevelPopUp").activeInHierarchy);
			UICamera.Click("LevelPopUpYes");
			Game.Frames(3f);
			Assert.True(LoadManager.manager.IsLevelEndScreen());
			// the floor number is already 2 on the level-end screen
			Assert.Equal(2, LevelManager.levelManager.GetFloorNumber());

			UICamera.Click("NextFloor");
			Game.Frames(12f);
			// read again from the same tips: another one shows now
			Transform next = Enumerable.Range(0, tips.childCount).Select(tips.GetChild).Single(t => t.gameObject.activeSelf);
			Assert.True(next.gameObject.activeInHierarchy);
			Assert.NotEqual(tip.name, next.name);
			// FinishLoading in place of press to start
			LoadManager.manager.FinishLoading();
			Game.Frames(2f);
			Assert.Equal(GameStates.GameState.Running, GameManager.gManager.GetGameState());
			Assert.Equal(new Vector3(0f, 0.6f, 0f), Player.player.transform.position);
			Assert.Contains(Engine.SceneObjects(), g => g.activeInHierarchy && g.name == "Floor2Boss");
			Assert.DoesNotContain(Engine.SceneObjects(), g => g.activeInHierarchy && g.name == "Floor1Boss");
		}
	}
}
