using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("Game")]
	public class CodexTests
	{
		// after a run that killed enemies and found an item and a rune, Shastra shows the rune, Aukaad the
		// profile's statistics, the enemies and the item, each marked new until its window has been seen. The hero
		// can't fight in the host yet, so the run is played in-process up to the game's own calls that record what
		// it found (an enemy's death, an item equipped, a rune picked on the web); then the player starts the game.
		[Fact]
		public void AukaadAndShastraShowWhatARunFoundMarkedNewUntilSeen()
		{
			// This runs in-process in the "Game" collection, so it does not run alongside other
			// tests that also drive the game's singletons.
			Game.Asura();
			GameSave.SaveGameData("Profile1", "Arjun");
			GameManager.gManager.SetDifficulty(GameStates.Difficulty.NoobLike);
			GameSave.FreshStart();
			GameSetUp.setUp.StartGame();
			Game.Frames(8f);
			foreach (string unit in new[] { "DevaInfantry", "DevaInfantry", "DevaArcherChamp" })
				EnemyPoolManager.poolManager.LoadUnitReturn(unit, Vector3.zero, null).DeathTrigger(RuneManager.RuneType.None);
			ArmoryManager.aManager.EquipItem("W_IronTalvar", Vector3.zero);
			StatsScreen.stats.RuneSelected(RuneManager.RuneType.Critical, false, true);

			// "show" finds names in any case: each look at the "New" marks is spelt its own way, for run.After
			string keys(string key, int n) => string.Join("\n", Enumerable.Repeat("press " + key + "\nwait 0.2", n));
			// The host is given the game's persistent data path as its save folder, so it reads
			// what the in-process run saved.
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1", "press Return", "wait 1.5", "show New",
				keys("DownArrow", 4), "press Return", "wait 0.5", "show RunesFound", "show NEW", "show Icon",
				keys("RightArrow", 5), "show Critical", keys("DownArrow", 8), "wait 2", "show ShastraScroll",
				"press Escape", "wait 0.5", "show new",
				"click Aukaad", "wait 0.5", "show Stats", "show NeW", "show Portrait",
				"mouse 1480 850", "wait 0.5", "show EnemyName", "mouse 850 40", "wait 0.5", "show Name",
				"press Escape", "wait 0.5", "click Aukaad", "wait 0.5", "show nEW", "press Escape", "wait 0.5",
				"click Shastra", "wait 0.5", "show neW"), Application.persistentDataPath);

			string marks = run.After("show New");
			Assert.Contains("MainMenuButtons/Shastra/New (", marks);
			Assert.Contains("MainMenuButtons/Aukaad/New (", marks);
			Assert.Contains("text \"1/82\"", run.After("show RunesFound"));
			// Only Critical is new among the runes; Execute stays unfound, with NoneTex.
			Assert.Equal(new[] { "Critical" }, Entries(run.After("show NEW"), "Shastra/Runes/", "/New"));
			Assert.Contains("Runes/Critical/Icon (250.0, 400.0, 0.0) sprite CriticalTex", run.After("show Icon"));
			Assert.Contains("Runes/Execute/Icon (430.0, 400.0, 0.0) sprite NoneTex", run.After("show Icon"));
			Assert.Contains("Critical/PopPos/RunePopUp/Critical (", run.After("show Critical"));
			Assert.Contains("ShastraScroll (0.0, 0.0, 0.0) value 0.87", run.After("show ShastraScroll"));
			Assert.DoesNotContain("Shastra/New", run.After("show new"));
			Assert.Contains("MainMenuButtons/Aukaad/New (", run.After("show new"));

			string stats = run.After("show Stats");
			Assert.Contains("StatsName (-700.0, 400.0, 0.0) text \"Arjun\"", stats);
			Assert.Contains("StatsKills (-700.0, 250.0, 0.0) text \"3\"", stats);
			Assert.Contains("StatsChampions (-700.0, 100.0, 0.0) text \"1 / 9\"", stats);
			Assert.Contains("StatsWeapons (-700.0, 0.0, 0.0) text \"1 / 57\"", stats);
			Assert.Contains("StatsDeva (-700.0, -100.0, 0.0) text \"1 / 23\"", stats);
			string[] found = { "DevaArcherChamp", "DevaInfantry", "W_IronTalvar" };
			Assert.Equal(found, Entries(run.After("show NeW"), "Aukaad/", "/New"));
			Assert.Equal(found, Entries(run.After("show Portrait"), "Aukaad/", "/Portrait"));
			Assert.Contains("text \"Deva Infantry\"", run.After("show EnemyName"));
			Assert.Contains("W_IronTalvar/AukaadItemTab/Name (-610.0, -470.0, 0.0) text \"Iron Talvar\"", run.After("show Name"));

			// seen: the next time, neither window marks anything new
			Assert.DoesNotContain("/New (", run.After("show nEW"));
			// Once both windows have been seen, neither keeps any "New" mark.
			Assert.DoesNotContain("/New (", run.After("show neW"));
		}

		// the entries (by name) whose part shows, in the order of their names
		static string[] Entries(string shown, string window, string part)
		{
			// A line counts only where the part is followed by " ("; the name is the path segment
			// just before it, and sorting makes the host's order irrelevant. Duplicates are kept.
			return shown.Split('\n').Where(l => l.Contains(window) && l.Contains(part + " ("))
				.Select(l => l.Substring(0, l.IndexOf(part + " (")).Split('/').Last()).OrderBy(n => n).ToArray();
		}
	}
}
