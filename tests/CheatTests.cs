using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class CheatTests
	{
		/// <summary>
		/// The keys pass the intro screens, type the profile name Arjun and confirm it to reach the
		/// main menu; each wait covers a screen's transition.
		/// </summary>
		const string ToMainMenu = "wait 0.5\npress Space\nwait 1.2\npress Space\nwait 1\n"
			+ "press Return\nwait 0.3\ntype Arjun\nwait 0.1\npress Return\nwait 0.5\npress Return\nwait 1.5\n";
		const string ToCharacterScreen = "click Play\nwait 0.5\nclick NewGame\nwait 0.5\nclick TutorialPromptNo\nwait 0.5\n"
			+ "click TutorialConfirmPromptNo\nwait 0.5\nclick NoobLike\nwait 0.5\n";

		// hack mode is off and its keys do nothing until the debug panel's button switches it on; then the
		// panel forces the floor's boss, F3 heals the hero in the run, and the panel drops the picked item's chest
		// before the hero (and hides)
		[Fact]
		public void HackModeForcesABossHealsAndDropsAnItem()
		{
			HostRun run = HostRun.Play(ToMainMenu
				+ "show GUILayout\npress F3\nwait 0.1\nshow PlayerLabel\n"
				+ "click Off\nwait 0.1\nshow HackMode\nclick Boss & Champ\nwait 0.1\nclick MonkeyBoss\nwait 0.1\n"
				+ ToCharacterScreen + "click StartRun\nwait 12\nclick PressToStart\nwait 2\nshow GUILayout\n"
				+ "press F3\nwait 0.1\nshow Label\n"
				+ "click Item\nwait 0.1\nclick Iron Talvar\nwait 0.2\nshow Chest\nshow AsuraHack\n");

			// The first look comes before "click Off", while hack mode is still off.
			string off = run.After("show GUILayout");
			Assert.Contains("GUILayout button Off", off);
			Assert.DoesNotContain("Boss:", off);
			// F3 before hack mode must not heal, so no "Tasty" shows.
			Assert.DoesNotContain("Tasty", run.After("show PlayerLabel"));
			Assert.Contains("UI Root/HackMode (", run.After("show HackMode"));
			// Only output after entering the run counts, so the panel's earlier lines are not
			// counted.
			string inGame = run.Output.Substring(run.Output.IndexOf("> click PressToStart"));
			Assert.Contains("GUILayout label Boss: MonkeyBoss", inGame);
			Assert.Contains("GUILayout button Heal", inGame);
			Assert.Contains("text \"Tasty!\"", run.After("show Label"));
			Assert.Contains("ObjectPooler/BossChest/Reward_Chest2 (0.0, 0.6, 1.0)", run.After("show Chest"));
			Assert.DoesNotContain("HackPanel", run.After("show AsuraHack"));
		}

		// the diagnostics log the CPU and frame rate, a key plays the test particle, the mouse starts and
		// stops the logging coroutine, the menu-shot camera flies on; on the character screen Q turns the model (its
		// shadow stays put) and circles the screen's camera; Space then D moves the level camera
		[Fact]
		public void TheSceneHelpersAct()
		{
			HostRun run = HostRun.Play(ToMainMenu
				+ "press Alpha6\nshow TestParticle\npress Mouse0\nwait 0.5\npress Mouse1\nwait 3\nshow MenuShot\nwait 1\nshow Shot\n"
				+ ToCharacterScreen + "hold Q 1\nshow Model\nshow CharacterCamera\n"
				+ "press Space\nhold D 1\nshow LevelCamera\n");

			Assert.Contains("Good CPU", run.Output);
			Assert.Contains("Result: 62.5", run.Output);
			Assert.Contains("TestParticle (0.0, 0.0, 0.0) particles playing", run.After("show TestParticle"));
			// The whole line "Hiii" must appear exactly twice: once before Mouse1 stops the
			// coroutine, never after.
			Assert.Equal(2, Regex.Matches(run.Output, "^Hiii$", RegexOptions.Multiline).Count);
			// Over the one-second wait the menu-shot camera's z must grow by 30, to one decimal
			// place.
			Assert.Equal(MenuShotZ(run.After("show MenuShot")) + 30f, MenuShotZ(run.After("show Shot")), 1);
			string model = run.After("show Model");
			Assert.Contains("CharacterModel/ModelFront (1.0, 0.0, 0.3)", model);
			Assert.Contains("CharacterModel/ModelShadow (0.0, 0.0, -1.0)", model);
			Assert.Contains("CharacterCam/CharacterCamera (5.9, 2.0, 1.0)", run.After("show CharacterCamera"));
			Assert.Contains("LevelCam/LevelCamera (5.0, 30.0, -30.0)", run.After("show LevelCamera"));
		}

		static float MenuShotZ(string shown)
		{
			// InvariantCulture reads "." as the decimal point whatever the machine's locale.
			return float.Parse(Regex.Match(shown, @"MenuShot \(0\.0, 0\.0, ([\d.]+)\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
