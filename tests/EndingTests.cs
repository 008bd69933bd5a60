using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	// the run's end: the final boss, Hasirama, on floor 5 (after four bosses), fought on a run saved from a
	// known seed as a developer sets it up: the save names him and counts four bosses killed, and the cheat panel (hack
	// mode on, "Level 5") plays the fifth floor; "Boss Room" takes the hero to him; F1 and F2 (god mode, max power)
	[Collection("Game")]
	public class EndingTests
	{
		// a copy of the saved run of seed 4 at the final boss; with the profile's own lines added
		static string SavedRun(string profile = "")
		{
			string folder = Game.SavedRun("4");
			string file = Path.Combine(folder, "Profile1.sav");
			// the profile holds one key, a tab and its value per line; Multiline lets ^ and $
			// match at each line, so only that entry's value is replaced
			string save = Regex.Replace(File.ReadAllText(file), "^SavedBossName\t.*$", "SavedBossName\tHasirama", RegexOptions.Multiline);
			// the profile's extra lines go after the last entry, past both rewrites
			File.WriteAllText(file, Regex.Replace(save, "^BossKilled\t.*$", "BossKilled\t4", RegexOptions.Multiline) + profile);
			return folder;
		}

		// the main menu, hack mode and floor 5 on the cheat panel, Continue, the teleport into the boss's room, his
		// entry and intro passed on, and the fight: one round of swings all around the hero kills him
		const string ToTheFight = HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Level 5\nwait 0.1\nclick Play\nwait 0.5\nclick Continue\nwait 10\n"
			+ "click PressToStart\nwait 3\nclick Boss Room\nwait 1\nshow Boss\nwait 3\npress F\nwait 0.5\npress F\nwait 3\npress F\nwait 1\n"
			+ "press F1\nwait 0.1\npress F2\nwait 0.1\n";

		// one dialogue box typed out and passed on, and two
		const string OneBox = "wait 3\npress F\nwait 0.3\npress F\nwait 0.5\n";
		const string TwoBoxes = OneBox + OneBox;

		// the first completion: Hasirama falls, kneels and talks (the end dialogue, his lines on their background and the
		// hero's without: at the third box he gets up and the four bosses the hero beat rise in his room, at the fifth he
		// points), then the camera turns to the room's finish point and the risen bosses cast their ultimates, whose hits
		// fell the hero; the "game finished" page comes up, its Continue leads to the "game won" page and that back to the
		// menu; the profile saves the completion, the mode finished and the true ending opened, and the run is over
		[Fact]
		public void TheFinalBossFallsAndTheFirstCompletionIsSaved()
		{
			string save = SavedRun();
			// each "show" between the boxes catches the scene at one step of the talk, and the
			// checks below read them in the same order
			HostRun run = HostRun.Play(ToTheFight + HostRun.Swings(1) + "wait 4\nshow Hasirama\n" + OneBox + "show EndDialog\n" + OneBox
				+ "show Hasiram\nwait 0.5\nshow ElephantBoss\n" + TwoBoxes + "show Hasira\n" + TwoBoxes
				+ "wait 3\nshow Game\nshow Ulti\nshow Asura\nwait 5.5\nshow GameFinished\n" + "click VictoryContinue\nwait 1\nshow GameWon\nclick EndScreenMenu\nwait 3\nshow PlayModeButtons\n", save);

			string entry = run.After("show Boss");
			Assert.Contains("UI Root/BossIntro (0.0, 300.0, 0.0) text \"Hasirama\"", entry);
			Assert.Contains("Floor5Boss/BossSpawnPoint (215.0, 0.0, 70.0)", entry);
			string fallen = run.After("show Hasirama");
			// he kneels at (210, 0, 70), ten short on x of the finish point at (220, 0, 70) that
			// the camera later turns to
			Assert.Contains("EnemyPoolManager/Hasirama(Clone) (210.0, 0.0, 70.0) playing KneelLoop", fallen);
			Assert.Contains("UI Root/EndDialogues/HasiramaEndDialog0 (-0.0, -187.1, 0.0) text \"Enough... the demon has won.\"", fallen);
			Assert.Contains("UI Root/EndDialogues/HasiramaEndDialogBackground (-0.0, -187.1, 0.0)", fallen);
			string answer = run.After("show EndDialog");
			Assert.Contains("UI Root/EndDialogues/HeroEndDialog1 (", answer);
			// the hero's line comes alone: Hasirama's box and its background are gone
			Assert.DoesNotContain("HasiramaEndDialog", answer);
			string up = run.After("show Hasiram");
			Assert.Contains("HasiramaEndDialog2 (-0.0, -187.1, 0.0) text \"Gone? Rise, fallen ones. Rise and end him.\"", up);
			Assert.Contains("HasiramaEndDialogBackground (-0.0, -187.1, 0.0)", up);
			Assert.Contains("Hasirama(Clone) (210.0, 0.0, 70.0) playing GetBackUp", up);
			// a risen boss at (220, 0, 85), the spot where its ultimate is later cast
			Assert.Contains("FirstEnding/ElephantBoss (220.0, 0.0, 85.0) playing SpawnTaunt", run.After("show ElephantBoss"));
			Assert.Contains("Hasirama(Clone) (210.0, 0.0, 70.0) playing Point", run.After("show Hasira"));
			Assert.Contains("GameCam (220.0, 0.0, 70.0)", run.After("show Game"));
			Assert.Contains("Floor5Boss/GameFinishPoint (220.0, 0.0, 70.0)", run.After("show Game"));
			string ultis = run.After("show Ulti");
			Assert.Contains("ObjectPooler/ElephantBossUlti (220.0, 0.0, 85.0)", ultis);
			Assert.Contains("ObjectPooler/NagaBossUlti (220.0, 0.0, 55.0)", ultis);
			Assert.Contains("Asura (190.0, 0.6, 70.0) playing FirstDeath", run.After("show Asura"));
			Assert.Contains("UI Root/EndScreen/GameFinished (0.0, 0.0, 0.0)", run.After("show GameFinished"));
			Assert.Contains("UI Root/EndScreen/GameWon (0.0, 0.0, 0.0)", run.After("show GameWon"));
			Assert.Contains("UI Root/MainMenu/PlayModeButtons (0.0, 0.0, 0.0)", run.After("show PlayModeButtons"));
			// read after the host run ends, so the file holds what the ending saved
			string profile = File.ReadAllText(Path.Combine(save, "Profile1.sav"));
			Assert.Contains("Stats_Completions\t1", profile);
			Assert.Contains("ModeProgress\tNoobLike", profile);
			Assert.Contains("TrueEnding\t1", profile);
			Assert.Contains("Lives\t0", profile);
			// no lives left and no saved boss name: the run is over
			Assert.DoesNotContain("SavedBossName", profile);
		}

		// the rule where the ending branches: a profile with the true ending open (a completion before) sees no kneeling
		// and no talk: the screen fades white and the ending movie plays its 77 s, then the end screen's "game won"
		// page, whose button leads back to the main menu; the completions count on
		[Fact]
		public void WithTheTrueEndingOpenTheMoviePlaysThenTheGameIsWon()
		{
			string save = SavedRun("TrueEnding\t1\nStats_Completions\t1\n");
			// about 9 s after the fight (4 + 5) the movie plays, and at about 75 s (9 + 66) it
			// still plays; 8 s later, past its 77 s, the "game won" page shows and the movie is
			// gone
			HostRun run = HostRun.Play(ToTheFight + HostRun.Swings(1) + "wait 4\nshow Ending\nshow Dialog\nwait 5\nshow Movie\n"
				+ "wait 66\nshow Movie\nwait 8\nshow GameWon\nshow EndingMovie\nclick EndScreenMenu\nwait 3\nshow PlayModeButtons\n", save);

			Assert.Contains("UI Root/EndingMovie (0.0, 0.0, 0.0) playing Ending; texture Ending (playing)", run.After("show Ending"));
			// no end dialogue: the kneeling and the talk are skipped
			Assert.DoesNotContain("EndDialog0", run.After("show Dialog"));
			Assert.Contains("UI Root/EndingMovie (0.0, 0.0, 0.0) playing Ending", run.After("show Movie"));
			Assert.Contains("UI Root/EndingMovie (0.0, 0.0, 0.0) playing Ending", run.Last("show Movie"));
			Assert.Contains("UI Root/EndScreen/GameWon (0.0, 0.0, 0.0)", run.After("show GameWon"));
			Assert.DoesNotContain("EndingMovie (", run.After("show EndingMovie"));
			Assert.Contains("UI Root/MainMenu/PlayModeButtons (0.0, 0.0, 0.0)", run.After("show PlayModeButtons"));
			Assert.Contains("Achievement 'TRUE_ENDING' unlocked!", run.Output);
			string profile = File.ReadAllText(Path.Combine(save, "Profile1.sav"));
			// one completion before, two now
			Assert.Contains("Stats_Completions\t2", profile);
			Assert.Contains("ModeProgress\tNoobLike", profile);
		}
	}
}
