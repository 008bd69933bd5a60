using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PauseTests
	{
		// the pause key stops the run and brings up the pause menu over the fog, and takes it away; its
		// settings page; quit to the menu abandons the run (nothing left to continue) and clears the floor away, and a
		// new run starts on a floor of its own; quit to desktop ends the program
		[Fact]
		public void ThePauseMenuResumesQuitsToTheMenuAndToTheDesktop()
		{
			// the first Escape pauses, the second resumes, the third pauses again for the settings
			// page
			HostRun run = HostRun.Play(HostRun.NewCampaign + string.Join("\n",
				"press Escape", "wait 0.5", "show Pause", "show BlackFog", "press Escape", "wait 0.5", "show PauseScreen",
				"press Escape", "wait 0.5", "click PauseSettings", "wait 0.5", "show PauseSound", "click PauseReturn", "wait 0.5",
				"click PauseQuitToMenu", "wait 0.5", "click QuitPromptYes", "wait 2", "show PlayModeButtons", "show Floor1Boss",
				"show Lives", "click Continue", "wait 1", "show LoadingText",
				"click NewGame", "wait 0.5", "click NoobLike", "wait 0.5", "click StartRun", "wait 12", "click PressToStart", "wait 2",
				"show Floor1Boss", "press Escape", "wait 0.5", "click PauseQuitToDesktop", "wait 0.5", "click QuitToDesktopPromptYes",
				"wait 1", "show Asura"));

			string paused = run.After("show Pause");
			Assert.Contains("PauseMenu/PauseResume (", paused);
			Assert.Contains("PauseMenu/PauseSaveQuit (", paused);
			Assert.Contains("UI Root/BlackFog (", run.After("show BlackFog"));
			// gone after the second Escape: the pause was taken away
			Assert.DoesNotContain("PauseScreen (", run.After("show PauseScreen"));
			Assert.Contains("PauseSettingsMenu/PauseSound (", run.After("show PauseSound"));
			Assert.Contains("MainMenu/PlayModeButtons (", run.After("show PlayModeButtons"));
			Assert.DoesNotContain("/Floor1Boss (", run.After("show Floor1Boss"));
			// no lives left for Continue to use
			Assert.Contains("text \"0\"", run.After("show Lives"));
			Assert.DoesNotContain("LoadingText (", run.After("show LoadingText"));
			// only one boss room after the new run's start, so the old floor is not left beside
			// the new one
			Assert.Single(Regex.Matches(run.Output.Substring(run.Output.LastIndexOf("> show Floor1Boss")), "/Floor1Boss \\("));
			// quit to desktop is the last thing the host logs
			Assert.EndsWith("Application.Quit\n", run.Output);
		}

		// save & quit keeps the run; a new start of the program shows it on the main menu (floor, date, time,
		// lives, character) and Continue loads it on the floor it was saved on, from the same seed
		[Fact]
		public void ASavedRunContinuesInANewRunOfTheProgram()
		{
			string save = HostRun.NewSaveFolder();
			HostRun first = HostRun.Play(HostRun.NewCampaign + string.Join("\n",
				"show Floor1", "press Escape", "wait 0.5", "click PauseSaveQuit", "wait 0.5", "click SaveQuitPromptYes", "wait 2",
				"show PlayModeButtons"), save);
			// a new start of the program on the same save folder; Return picks the saved profile
			HostRun second = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1", "press Return", "wait 1.5", "click Play", "wait 0.5",
				"show Level", "show Date", "show Lives", "show Character", "click Continue", "wait 12", "click PressToStart", "wait 2",
				"show Floor1", "show Asura"), save);

			Assert.Contains("MainMenu/PlayModeButtons (", first.After("show PlayModeButtons"));
			Assert.Contains("ContinueInfo/Level (300.0, 200.0, 0.0) text \"Level: 1\"", second.After("show Level"));
			// today's date, as day/month/year
			Assert.Contains("text \"Date: " + DateTime.Now.ToString("dd/MM/yyyy") + "\"", second.After("show Date"));
			Assert.Contains("ContinueInfo/Lives (300.0, 40.0, 0.0) text \"2\"", second.After("show Lives"));
			Assert.Contains("text \"Character: Rakshasa Of Yodha\"", second.After("show Character"));
			// the seed may be negative
			string seed = Regex.Match(first.Output, "Start Seed: (-?\\d+)").Groups[1].Value;
			Assert.Contains("Level Generated: " + seed + "\n", second.Output);
			// the listings after the command's own line must match, so the same floor was built
			// again
			Assert.Equal(first.After("show Floor1").Substring(first.After("show Floor1").IndexOf('\n')),
				second.After("show Floor1").Substring(second.After("show Floor1").IndexOf('\n')));
			Assert.Contains("\nAsura (0.0, 0.6, 0.0)", second.After("show Asura"));
		}
	}

	[Collection("Game")]
	public class PauseRuleTests
	{
		// the pause holds the run's time and a fight (the creature beside the hero stays and strikes no blow); with a
		// creature alive save & quit resumes the run instead, and saves nothing
		[Fact]
		public void SaveAndQuitIsRefusedWhileCreaturesAreAlive()
		{
			Game.NewRun();
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.FilteredEnemies().Count > 0 && !p.IsEnemySpecialRoom());
			Player.player.transform.position = room.GetMidPoint().position;
			Game.Frames(1f);
			Enemy foe = room.FilteredEnemies()[0];
			Game.Press(KeyCode.Escape);
			// read after Escape, so any time counted from here is counted while paused
			float session = PlayerProfile.profile.GetSessionTimer();
			Vector3 at = foe.transform.position;
			Game.Frames(3f);
			Assert.Equal(GameStates.GameState.Pause, GameManager.gManager.GetGameState());
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(session, PlayerProfile.profile.GetSessionTimer());
			Assert.Equal(at, foe.transform.position);
			// still full health: the creature struck no blow while paused
			Assert.Equal(10f, Player.player.GetHP());

			UICamera.Click("PauseSaveQuit");
			Game.Frames(0.5f);

			Assert.Equal(GameStates.GameState.Running, GameManager.gManager.GetGameState());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(string.Empty, GameSave.LoadStrData(GameSave.DataType.Date));
		}

		// what save & quit keeps comes back with Continue: the hero's place, level and inventory
		[Fact]
		public void AContinuedRunComesBackAsSaved()
		{
			Game.NewRun();
			Player.player.transform.position = new Vector3(30f, 0.6f, 40f);
			PlayerProgression.progress.ForceLevelUp();
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.SmallMeat, 2);
			UIManager.manager.SaveQuit();
			Game.Frames(2f);

			// the steps Continue takes, then FinishLoading in place of press to start
			GameSave.LoadProgress();
			GameSetUp.setUp.StartGame();
			Game.Frames(8f);
			LoadManager.manager.FinishLoading();
			Game.Frames(1f);

			Assert.Equal(new Vector3(30f, 0.6f, 40f), Player.player.transform.position);
			// one level above the first, from ForceLevelUp
			Assert.Equal(2, PlayerProgression.progress.GetAsuraLevel());
			// the two meats came back
			Assert.Equal(2, PlayerInventory.inventory.HealCount());
		}
	}
}
