using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class CampaignTests
	{
		// Start → no tutorial → NoobLike → the Warrior → the loading screen → press to start, and the hero
		// stands at the floor's start with the HUD up and the floor's rooms built around
		[Fact]
		public void ANewCampaignStartsOnFloorOne()
		{
			// NewGame is the host's script up to the new game's prompts; each wait lets the menu's
			// transition finish before the next click.
			HostRun run = HostRun.Play(HostRun.NewGame + string.Join("\n", "click TutorialPromptNo", "wait 0.5",
				"click TutorialConfirmPromptNo", "wait 0.5", "click NoobLike", "wait 0.5", "show WarriorState",
				"click StartRun", "wait 2", "show LoadingText", "wait 10", "show PressToStart",
				"click PressToStart", "wait 2", "show Asura", "show Stamina", "show Floor1"));

			Assert.Contains("text \"Start\"", run.After("show WarriorState"));
			Assert.Contains("LoadingScreen/LoadingText (", run.After("show LoadingText"));
			Assert.Contains("LoadingScreen/PressToStart (", run.After("show PressToStart"));
			// The hero starts at (0.0, 0.6, 0.0).
			Assert.Contains("\nAsura (0.0, 0.6, 0.0)", run.After("show Asura"));
			Assert.Contains("HUD/Stamina (", run.After("show Stamina"));
			string floor = run.After("show Floor1");
			Assert.Contains("/Floor1Boss (", floor);
			Assert.Contains("/Floor1CorridorStraight (", floor);
		}

		// a profile with the classes unlocked and an old Mage save starts a campaign as the Paladin: his
		// own health and his hammer, not the Warrior's mace; saved and quit, the menu's Continue panel names him and the
		// save's time; the run's seed set to 10, continued as the Paladin: up the corridor, where Deva come at him, his
		// hammer's blow lands
		[Fact]
		public void AClassStartsWithHisOwnWeaponsAndHisBlowLands()
		{
			string save = HostRun.NewSaveFolder();
			// The save files are written before the game starts, so the profile named here is the
			// current one from the menu onward.
			File.WriteAllText(Path.Combine(save, "GameData.sav"), "Profile1\tArjun\nCurrentProfile\tProfile1\n");
			File.WriteAllText(Path.Combine(save, "Profile1.sav"), "UnlockedSkins\tWarrior:Mage:Ranger:Paladin\nSkin\tMage\nTime\t03:07\n");
			HostRun run = HostRun.Play(HostRun.ToTheMenu + string.Join("\n", "click Play", "wait 0.5", "show Character", "click NewGame",
				"wait 0.5", "click TutorialPromptNo", "wait 0.5", "click TutorialConfirmPromptNo", "wait 0.5", "click NoobLike", "wait 0.5",
				"click NextCharacter", "wait 0.5", "click NextCharacter", "wait 0.5", "show PaladinState", "click StartRun", "wait 12",
				"click PressToStart", "wait 2", "show HP", "press Escape", "wait 0.5", "click PauseSaveQuit", "wait 0.5",
				"click SaveQuitPromptYes", "wait 2", "show Character", "show Time", ""), save);
			string profile = Path.Combine(save, "Profile1.sav");
			string saved = File.ReadAllText(profile);

			Assert.Contains("text \"Character: Rakshasa Of Mantra\"", run.After("show Character"));
			Assert.Contains("PaladinState (0.0, -250.0, 0.0) text \"Start\"", run.After("show PaladinState"));
			Assert.Contains("ContinueInfo/Character (300.0, 80.0, 0.0) text \"Character: Rakshasa Of Bal\"", run.Last("show Character"));
			// Time is taken from the file the game wrote on quitting, not fixed, since the game
			// sets it at save.
			Assert.Contains("text \"Time: " + Regex.Match(saved, "\nTime\t([^\n]*)").Groups[1].Value + "\"", run.After("show Time"));
			Assert.Contains("Health/HP (-700.0, 420.0, 0.0) text \"14/14\"", run.After("show HP"));
			Assert.Contains("curWeapon\tW_PaladinHammer\n", saved);
			Assert.Contains("curRangedWeapon\tRW_Dhanush\n", saved);
			// The weapons are the class's defaults, so no pick is recorded.
			Assert.DoesNotContain("NonDefaultWeaponPicked", saved);

			File.WriteAllText(profile, Regex.Replace(saved, "\nSeed\t[^\n]*", "\nSeed\t10"));
			// The second run reuses the same save folder, so it continues the game just saved.
			run = HostRun.Play(HostRun.ToTheMenu + "click Play\nwait 0.5\nshow Character\nclick Continue\nwait 12\nclick PressToStart\nwait 2\n"
				+ "show HP\nwait 1.5\nhold W 9\nmouse 960 800\npress Space\nwait 0.3\nshow Asura\nwait 0.3\nshow Damage\n", save);

			Assert.Contains("text \"Character: Rakshasa Of Bal\"", run.After("show Character"));
			Assert.Contains("text \"14/14\"", run.After("show HP"));
			Assert.Matches("\nAsura \\(.*\\) playing HammerAttack\n", run.After("show Asura"));
			Assert.Matches("Labels/EnemyDamage\\d+ \\(.*\\) text \"\\d+\"", run.After("show Damage"));
		}
	}
}
