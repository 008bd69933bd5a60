using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Space skips the logo and then the movie.
		/// </summary>
		const string Boot = "wait 0.5\npress Space\nwait 1.2\npress Space\nwait 1\n";

		// a slot takes a typed name (an empty one is refused), picking it closes the picker, the next start
		// of the program finds it, and the delete pop-up empties it
		[Fact]
		public void AProfileIsCreatedKeptAndDeleted()
		{
			string save = HostRun.NewSaveFolder();
			// The first Return, with an empty name, is refused, so the name prompt is still shown.
			HostRun first = HostRun.Play(Boot + string.Join("\n",
				"press Return", "wait 0.3", "press Return", "wait 0.3", "show NamePrompt",
				"type Arjun", "wait 0.1", "press Return", "wait 0.5", "show Profile1",
				"press Return", "wait 1.5", "show ProfileSelect"), save);
			Assert.Contains("ProfileSelect/NamePrompt (", first.After("show NamePrompt"));
			Assert.Contains("Profile1 (0.0, 200.0, -1000.0) text \"Arjun\"", first.After("show Profile1"));
			// Picking the profile closes the picker.
			Assert.DoesNotContain("ProfileSelect (", first.After("show ProfileSelect"));

			// A second process on the same folder is the program's next start.
			HostRun second = HostRun.Play(Boot + string.Join("\n",
				"show Profile1", "click Delete1", "wait 0.3", "click DeleteYes", "wait 0.3", "show Profile"), save);
			Assert.Contains("text \"Arjun\"", second.After("show Profile1"));
			Assert.Contains("Profile1 (0.0, 200.0, -1000.0) text \"Empty Slot\"", second.After("show Profile"));
		}

		// the keys move between the slots (not to the main menu's buttons behind them): a later start with three
		// profiles, the first of them current; the keys walk down to the third and Return picks it
		[Fact]
		public void TheKeysReachTheThirdProfile()
		{
			string save = HostRun.NewSaveFolder();
			// Three profiles, with the first current.
			System.IO.File.WriteAllText(System.IO.Path.Combine(save, "GameData.sav"),
				"Profile1\tArjun\nProfile2\tBali\nProfile3\tKali\nCurrentProfile\tProfile1\n");
			HostRun run = HostRun.Play(Boot + string.Join("\n", "press DownArrow", "wait 0.2", "press DownArrow", "wait 0.2",
				"press DownArrow", "wait 0.2", "show Selection", "press Return", "wait 1.5", "show ProfileSelect"), save);
			// Three presses end on the third slot, not on a main menu button.
			Assert.Contains("ProfileSelect/Profile3/Selection (", run.After("show Selection"));
			Assert.DoesNotContain("ProfileSelect (", run.After("show ProfileSelect"));
			// Picking the third profile writes it as the current one.
			Assert.Contains("CurrentProfile\tProfile3", System.IO.File.ReadAllText(System.IO.Path.Combine(save, "GameData.sav")));
		}

		// the keys move between the buttons and confirm, tabs and windows open and close, a link opens its
		// address and Quit ends the program
		[Fact]
		public void TheMainMenuOpensItsTabsAndQuits()
		{
			HostRun run = HostRun.Play(Boot + string.Join("\n",
				"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
				"press DownArrow", "wait 0.2", "press DownArrow", "wait 0.2", "press DownArrow", "wait 0.2", "press Return", "wait 0.5",
				"show VedaBack", "press Escape", "wait 0.5", "show Lore",
				"click Credits", "wait 0.5", "show Names", "press Escape", "wait 0.5", "show Roll",
				"click Aukaad", "wait 0.5", "show MainMenuButtons", "press Escape", "wait 0.5",
				"mouse 600 0", "hold DownArrow 0.5", "show PatchScroll",
				"click Website", "click Quit", "wait 1", "show"));

			Assert.Contains("Veda/VedaBack (", run.After("show VedaBack"));
			Assert.DoesNotContain("Lore", run.After("show Lore"));
			Assert.Contains("Credits/Names (", run.After("show Names"));
			Assert.DoesNotContain("Roll", run.After("show Roll"));
			Assert.DoesNotContain("MainMenu/MainMenuButtons (", run.After("show MainMenuButtons"));
			Assert.Contains("value 1.00", run.After("show PatchScroll"));
			Assert.Contains("Application.OpenURL https://www.ogreheadstudio.com", run.Output);
			Assert.Contains("Application.Quit", run.Output);
			// The last "show" never runs, since Quit has ended the program.
			Assert.DoesNotContain("> show\n", run.Output);
			// Quit ends the program with exit code 0.
			Assert.Equal(0, run.ExitCode);
		}
	}
}
