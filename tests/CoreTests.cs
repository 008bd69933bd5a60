/*
 * Tests of the profile store, the seeded random draws, the pausable wait and the menu reset, each
 * one starting the game first through Game.Load or Game.Asura. Values are saved per profile and
 * read back after a restart, and lists stay set-like. The end of a floor or a life clears only
 * some keys. The seed saved with a run, once reloaded, repeats the same draws.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("Game")]
	public class SaveTests
	{
		[Fact]
		public void AProfileKeepsItsValuesOverARestartAndApartFromTheOthers()
		{
			Game.Load();
			GameSave.SaveGameData("Profile2", "Arjun");
			GameSave.SetProfile("Profile2");
			GameSave.SaveData(GameSave.DataType.Coins, "42");
			GameSave.SetProfile("Profile3");
			GameSave.SaveData(GameSave.DataType.Coins, "7");
			GameSave.SetProfile("Profile2");

			// after the restart, each value read below has to come from what was saved, not from
			// what the running game still held.
			Game.Restart();

			Assert.Equal("Profile2", GameSave.GetCurrentProfile());
			// the stored CurrentProfile value is itself a key: "Profile2" looks up the name
			// "Arjun" saved for it.
			Assert.Equal("Arjun", GameSave.LoadStrGameData(GameSave.LoadStrGameData(GameSave.DataType.CurrentProfile)));
			Assert.Equal(42, GameSave.LoadIntData(GameSave.DataType.Coins));
			// Blood is never saved here, so "On" is what a profile reads without it.
			Assert.Equal("On", GameSave.LoadStrData(GameSave.DataType.Blood));

			// index 1 is Profile2 here, so deleting it leaves no current profile and drops its 42
			// coins.
			GameSave.DeleteProfile(1);
			Assert.Equal(string.Empty, GameSave.GetCurrentProfile());
			GameSave.SetProfile("Profile2");
			Assert.Equal(0, GameSave.LoadIntData(GameSave.DataType.Coins));
		}

		[Fact]
		public void ListsKeepEachEntryOnce()
		{
			Game.Load();
			GameSave.SetProfile("Profile1");
			GameSave.SetData("Archer", GameSave.DataType.Stats_New);
			GameSave.SetData("Magi", GameSave.DataType.Stats_New);
			// adding "Archer" a second time keeps a single entry, so the list reads just "Archer"
			// once "Magi" is removed.
			GameSave.SetData("Archer", GameSave.DataType.Stats_New);
			GameSave.RemoveData("Magi", GameSave.DataType.Stats_New);

			Assert.Equal("Archer", GameSave.LoadStrData(GameSave.DataType.Stats_New));
			Assert.True(GameSave.FetchData("Archer", GameSave.DataType.Stats_New));
			Assert.False(GameSave.Exists("Magi", GameSave.DataType.Stats_New));
		}

		[Fact]
		public void ARunEndsWithItsLivesAndANewFloorForgetsTheOldOne()
		{
			Game.Asura();
			GameSave.FreshStart();
			Assert.Equal(2, GameSave.LoadIntData(GameSave.DataType.Lives));
			GameSave.SaveData(GameSave.DataType.Coins, "30");
			GameSave.SaveData(GameSave.DataType.InventSlot + "3", "BigMeat:2");
			PlayerInventory.inventory.ResetInvent();
			GameSave.SaveData(GameSave.DataType.RoomsCleared, "4:5");
			GameSave.IncrementData(GameSave.DataType.Stats_TotalEnemies, 9);

			// a new floor forgets the rooms cleared but keeps the coins.
			GameSave.NextLevelReset();
			Assert.Equal(string.Empty, GameSave.LoadStrData(GameSave.DataType.RoomsCleared));
			Assert.Equal(30, GameSave.LoadIntData(GameSave.DataType.Coins));

			// with a life still left, the run's inventory slot stays.
			GameSave.CheckLives();
			Assert.Equal(1, GameSave.LoadIntData(GameSave.DataType.Lives));
			Assert.Equal("BigMeat:2", GameSave.LoadStrData("InventSlot3"));

			// at zero lives the slot and coins reset, while the Stats_ totals survive.
			GameSave.CheckLives();
			Assert.Equal(0, GameSave.LoadIntData(GameSave.DataType.Lives));
			Assert.Equal(string.Empty, GameSave.LoadStrData("InventSlot3"));
			Assert.Equal(0, GameSave.LoadIntData(GameSave.DataType.Coins));
			Assert.Equal(9, GameSave.LoadIntData(GameSave.DataType.Stats_TotalEnemies));
		}
	}

	[Collection("Game")]
	public class CoreTests
	{
		/// <summary>
		/// eight draws of OgreRandValue(1000), compared as one sequence.
		/// </summary>
		static int[] Draws()
		{
			var draws = new int[8];
			for (int i = 0; i < draws.Length; i++) draws[i] = TelriTor.OgreUltis.OgreRandValue(1000);
			return draws;
		}

		// a continued run generates its floor from the seed it saved
		[Fact]
		public void TheSavedSeedGivesTheSameDraws()
		{
			Game.Load();
			GameSave.SetProfile("Profile1");
			GameSave.SaveData(GameSave.DataType.Seed, "1234");
			GameManager.gManager.SetCurrentSeed(false);
			int[] first = Draws();
			// reloading the saved seed "1234" restarts the generator, so the same eight draws come
			// again.
			GameSave.LoadProgress();
			Assert.Equal(first, Draws());
			// with no argument a new seed is taken, so the draws differ.
			GameManager.gManager.SetCurrentSeed();
			Assert.NotEqual(first, Draws());
		}

		class Waiter : OgreBehaviour
		{
			public bool done;

			public IEnumerator Wait(float seconds)
			{
				yield return StartCoroutine(WaitForSecondsPausable(seconds));
				done = true;
			}
		}

		[Fact]
		public void APausableWaitHoldsWhileTheGameIsPaused()
		{
			Waiter waiter = null;
			Game.Load(() => waiter = new GameObject("Waiter").AddComponent<Waiter>());
			GameManager.gManager.SetGameState(GameStates.GameState.Running);
			waiter.StartCoroutine(waiter.Wait(1f));
			// 0.5 s run, then 2 s paused do not count; after 0.4 s more (0.9 s) the 1 s wait is
			// still going, and 0.2 s later (1.1 s) it is done.
			Game.Frames(0.5f);
			EventManager.eManager.PauseGame();
			Game.Frames(2f);
			Assert.False(waiter.done);
			EventManager.eManager.ResumeGame();
			Game.Frames(0.4f);
			Assert.False(waiter.done);
			Game.Frames(0.2f);
			Assert.True(waiter.done);
		}

		[Fact]
		public void ReturningToTheMenuResetsTheWorldsBehaviours()
		{
			Skeleton skeleton = null;
			Transform body = null;
			Game.Load(() =>
			{
				body = new GameObject("Body").transform;
				skeleton = new GameObject("Skeleton").AddComponent<Skeleton>();
				skeleton.transform.parent = body;
				skeleton.transform.localPosition = new Vector3(0f, 1f, 0f);
			});
			// the skeleton records its body as parent, is cut loose and moved; the menu reset puts
			// it back at local (0, 1, 0) and deactivates it.
			skeleton.Parent(body);
			skeleton.Disconnect();
			skeleton.transform.position = new Vector3(5f, 0f, 5f);

			EventManager.eManager.MainMenuReset();

			Assert.Same(body, skeleton.transform.parent);
			Assert.Equal(new Vector3(0f, 1f, 0f), skeleton.transform.localPosition);
			Assert.False(skeleton.gameObject.activeSelf);
		}
	}
}
