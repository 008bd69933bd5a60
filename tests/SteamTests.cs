using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// outside the Game collection: it only drives the host in its own process
	/// </summary>
	public class SteamTests
	{
		// the game asks Steam for the user's stats at the start, the leaderboards open from the main menu
		// (Leaderboards → Level Score, Escape shuts the board, Back), and the gold of the campaign start is stored
		[Fact]
		public void StatsAreReceivedAndStoredAndTheBoardsOpenFromTheMenu()
		{
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 0.9",
				"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
				"click Leaderboards", "wait 0.5", "click LevelScore", "wait 0.5", "show BoardName",
				"press Escape", "wait 0.5", "show BoardName", "click BoardsBack", "wait 0.5",
				"click Play", "wait 0.5", "click NewGame", "wait 0.5", "click TutorialPromptNo", "wait 0.5",
				"click TutorialConfirmPromptNo", "wait 0.5", "click NoobLike", "wait 0.5", "click StartRun", "wait 3"));

			// the stats arrive during the start screen's presses, before the name is typed
			Assert.Contains("Received stats and achievements from Steam", run.After("wait 0.9"));
			Assert.Contains("Leaderboard/BoardName (0.0, 300.0, 0.0) text \"Level Score\"", run.After("show BoardName"));
			// after Escape the board is gone from the shown objects
			Assert.DoesNotContain("BoardName", run.After("press Escape"));
			Assert.Contains("StoreStats - success", run.After("wait 3"));
		}
	}

	[Collection("Game")]
	public class SteamGameTests
	{
		static bool Achieved(string name)
		{
			bool achieved;
			SteamUserStats.GetAchievement(name, out achieved);
			return achieved;
		}

		// Greed unlocks when the gold picked up reaches 15000, not one coin before, and Steam stores it with the stat
		[Fact]
		public void GreedUnlocksAtFifteenThousandGold()
		{
			var stored = new List<string>();
			// the callback is set before anything stores, so the list holds only what this test
			// unlocked
			Callback<UserAchievementStored_t>.Create(a => stored.Add(a.m_rgchAchievementName));
			// stats and achievements both cleared, so the gold counts up from zero: 14999 and then
			// 1 make 15000
			SteamUserStats.ResetAllStats(true);
			Game.Asura();

			PlayerProfile.profile.UpdateCoins(14999);
			Game.Frames(0.1f);
			Assert.False(Achieved("GOLD_15000"));

			PlayerProfile.profile.UpdateCoins(1);
			Game.Frames(0.1f);
			int gold;
			SteamUserStats.GetStat("NumGold", out gold);
			Assert.Equal(15000, gold);
			Assert.True(Achieved("GOLD_15000"));
			Assert.Equal(new[] { "GOLD_15000" }, stored);
		}

		// a run that ends in death posts its total score to Level Score, and the board opened from the main menu
		// shows it
		[Fact]
		public void ADeathPostsTheScoreThatTheBoardShows()
		{
			Game.Asura();
			GameSave.SaveData(GameSave.DataType.TotalScore, "1234");
			Player.player.Death();
			Game.Frames(0.1f);
			GameObject.Find("Leaderboards").GetComponent<MainMenuButton>().Event();
			GameObject.Find("LevelScore").GetComponent<MainMenuButton>().Event();
			Game.Frames(0.1f);
			// a row ends in two spaces and the score
			Assert.EndsWith("  1234", GameObject.Find("Row1").GetComponent<UILabel>().text);
		}
	}
}
