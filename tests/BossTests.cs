using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// played through the host on a run saved from a known seed (floor 1 of seed 4: the boss's room lies due
	// east of the first room, three rooms on), its rooms on the way cleared, with the boss the test names
	[Collection("Game")]
	public class BossTests
	{
		// a copy of the saved run, its boss the one named
		public static string SavedRun(string boss)
		{
			// Seed 4 fixes the floor's layout that the walk in ToTheBoss depends on; ClearRooms
			// runs on that floor before the run is saved.
			string folder = Game.SavedRun("4", ClearRooms);
			foreach (string file in Directory.GetFiles(folder))
				File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "^SavedBossName\t.*$", "SavedBossName\t" + boss, RegexOptions.Multiline));
			return folder;
		}

		// the floor's creatures' rooms marked cleared
		static void ClearRooms()
		{
			// uniqueID is private, so it is read by reflection; if the field is renamed, GetField
			// returns null and GetValue throws.
			FieldInfo id = typeof(PathNode).GetField("uniqueID", BindingFlags.Instance | BindingFlags.NonPublic);
			// Objects without a PathNode are skipped, and only used Enemy rooms are cleared, so
			// the walk meets no fight before the boss.
			foreach (PathNode room in Engine.SceneObjects().Select(g => g.GetComponent<PathNode>()).Where(p => p != null && p.IsUsed()
				&& p.GetRoomType() == RoomEnums.RoomType.Enemy))
				FloorManager.fManager.SetFloorData((int)id.GetValue(room), GameSave.DataType.RoomsCleared);
		}

		// the main menu with hack mode on (the cheat panel's button), Continue, and the walk: up to the first room, then
		// east through the cleared rooms into the boss's room
		const string ToTheBoss = HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Play\nwait 0.5\nclick Continue\nwait 10\nclick PressToStart\nwait 3\n"
			+ "hold A 0.3\nhold W 11.66\nhold D 48\nwait 1\nshow Boss\n";
		// the intro: the boss's line typed out, a key finishes it, the next key brings the hero's answer, finished and
		// passed on in turn
		const string Intro = "wait 3\nshow Dialog\nshow Health\npress F\nwait 0.5\npress F\nwait 3\nshow Hero\npress F\nwait 1\nshow Dialogues\n";
		// then the portal opens and the hero walks into it (the boss's death leaves the camera at its fixed point,
		// which looks back along the room: S walks on into the room)
		const string ToThePortal = "show Exit\nhold S 7\nshow LevelPopUp\n";

		// swings at the boss, toward the mouse at that point of the screen (the boss comes from the right, east)
		static string Swings(int count, string aim) { return "mouse " + aim + "\n" + string.Concat(Enumerable.Repeat("press Space\nwait 0.6\n", count)); }

		// the bosses who meet the hero up close (the Deva's Mahabala, the Hathira's Heramba and Ganza, the
		// Naga's Jagdamba; the saved run names the boss, as the cheat panel's boss hack would): the hero enters, the
		// boss's name shows and the hero's bars give way to the dialogue; the boss's line and the hero's answer; the
		// fight (F2: the cheat's max power, and F1: god mode, as Dhanvira's chained shots stun the hero) until the boss
		// dies; his death's cut-scene ends on the open portal, which leads to the next floor, and the kill is saved for
		// the run; the boss's experience lifts the hero a level, and the
		// rune web that opens is closed before the walk (the Hathira's Ghorayak and the Vanara's Zelnad, met at range,
		// come up to the hero too: Ghorayak's first shot stuns the hero at his side, who steps back west to swing; the
		// Deva's Dhanvira, who shoots and backs off, is met with more swings; the Vanara's RokLar falls to a blow that
		// would have woken his demon form; the Naga's Badra, who keeps away north of the hero, is met there); the floor's
		// first boss, Mahabala, killed the first time unlocks the next: Dhanvira's pop-up
		[Theory]
		[InlineData("InfantryBoss", "Mahabala")]
		[InlineData("ElephantInfantryBoss", "Heramba")]
		[InlineData("NagaBoss", "Jagdamba")]
		[InlineData("ElephantBoss", "Ganza")]
		[InlineData("ElephantRangedBoss", "Ghorayak", 6, "1400 540", true)]
		[InlineData("MonkeyRangeBoss", "Zelnad")]
		[InlineData("ArcherBoss", "Dhanvira", 10)]
		[InlineData("MonkeyBoss", "RokLar")]
		[InlineData("NagaSupportBoss", "Badra", 6, "960 800")]
		public void TheBossIntroducesHimselfFightsDiesAndOpensThePortal(string boss, string name, int swings = 6, string aim = "1400 540", bool stepBack = false)
		{
			string save = SavedRun(boss);
			// The step back is 0.3 s of A and then a 0.7 s wait, 1.0 s in all, the same as the
			// plain "wait 1", so the fight starts at the same time either way.
			HostRun run = HostRun.Play(ToTheBoss + Intro + (stepBack ? "hold A 0.3\nwait 0.7\n" : "wait 1\n")
				+ "show Boss\npress F1\nwait 0.1\npress F2\nwait 0.1\n" + Swings(swings, aim)
				+ "wait 1\nshow Boss\nwait 12\nshow Unlock\nclick CloseRuneWeb\nwait 2\n" + ToThePortal, save);

			// After returns the first "show Boss", the one at the end of ToTheBoss, as the hero
			// enters the room.
			string entry = run.After("show Boss");
			Assert.Contains("UI Root/BossIntro (0.0, 300.0, 0.0) text \"" + name + "\"", entry);
			Assert.Contains("UI Root/HUD/BossBar (0.0, 420.0, 0.0) value 1.00", entry);
			Assert.Contains("EnemyPoolManager/" + boss + "(Clone) (", entry);
			string said = run.After("show Dialog");
			Assert.Contains("UI Root/DialogueBars (", said);
			Assert.Matches("Dialogues/" + boss + "Dialog .* text \"" + name + ".+[.!]\"", said);
			Assert.DoesNotContain("UI Root/HUD/Health (", run.After("show Health"));
			Assert.Contains("Dialogues/HeroDialog (0.0, 49.2, 0.0) text \"Nothing stands between Asura and his vengeance.\"", run.After("show Hero"));
			Assert.DoesNotContain("Dialog (", run.After("show Dialogues"));
			// The last "> show Boss" is the look taken after the swings; lines of the host's
			// output start with "> ".
			string fought = run.Output.Substring(run.Output.LastIndexOf("> show Boss"));
			Assert.DoesNotContain("HUD/BossBar (", fought);
			Assert.Contains("EnemyPoolManager/" + boss + "(Clone) (310.0, 0.0, 70.0)", fought);
			Assert.Contains("Floor1Boss/ExitPortal (327.0, 0.0, 70.0)", run.After("show Exit"));
			Assert.Contains("LevelPopUp/LevelPopUpText (0.0, 100.0, 0.0) text \"Descend to the next floor?\"", run.After("show LevelPopUp"));
			// The run's kill is written to Profile1.sav in the save folder as
			// "CurrentBossKilledList\t:" followed by the boss.
			Assert.Contains("CurrentBossKilledList\t:" + boss, File.ReadAllText(Path.Combine(save, "Profile1.sav")));
			string unlocked = run.After("show Unlock");
			// Only Mahabala's kill unlocks another boss; every other boss must show no unlock
			// pop-up.
			if (boss == "InfantryBoss")
			{
				Assert.Contains("BossUnlockPopUp/UnlockHeader (0.0, 100.0, 0.0) text \"New Boss Unlocked!\"", unlocked);
				Assert.Contains("BossUnlockPopUp/UnlockName (0.0, -100.0, 0.0) text \"Dhanvira\"", unlocked);
			}
			else
				Assert.DoesNotContain("BossUnlockPopUp", unlocked);
		}

		// the Vanara twins (the saved run's MonkeyMeleeBoss): both enter under one name with a bar each, Yodimba
		// speaks; the fight (F2, and F1: the cheat's god mode, as the two press the hero hard) swings at the nearer twin
		// each time: Yodimba, who stands on the hero, falls first, then Kodimba, who falls last; his death's cut-scene
		// ends on the open portal and the twins' kill is saved for the run
		[Fact]
		public void TheTwinsEnterTogetherAndFallOneAfterTheOther()
		{
			string save = SavedRun("MonkeyMeleeBoss");
			// There are ten aim points, and each swing is followed by a look at the bars.
			string swings = string.Concat(new[] { "960 540", "960 540", "960 290", "960 290", "960 790", "960 290", "1112 341", "1063 312",
				"1070 315", "1076 318" }.Select(at => "mouse " + at + "\npress Space\nwait 0.6\nshow BossBar\n"));
			HostRun run = HostRun.Play(ToTheBoss + Intro + "wait 1\nshow Boss\npress F2\nwait 0.1\npress F1\nwait 0.1\n" + swings
				+ "wait 1\nshow Boss\nwait 12\nclick CloseRuneWeb\nwait 2\n" + ToThePortal, save);

			string entry = run.After("show Boss");
			Assert.Contains("UI Root/BossIntro (0.0, 300.0, 0.0) text \"Yodimba & Kodimba\"", entry);
			Assert.Contains("UI Root/HUD/BossBar (0.0, 420.0, 0.0) value 1.00", entry);
			Assert.Contains("UI Root/HUD/BossBar2 (0.0, 390.0, 0.0) value 1.00", entry);
			Assert.Contains("EnemyPoolManager/MonkeyMeleeBossGreen(Clone) (", entry);
			Assert.Contains("EnemyPoolManager/MonkeyMeleeBossRed(Clone) (", entry);
			Assert.Contains("Dialogues/MonkeyMeleeBossRedDialog (197.9, 50.1, 0.0) text \"Yodimba and Kodimba fight as one!\"", run.After("show Dialog"));
			Assert.DoesNotContain("Dialog (", run.After("show Dialogues"));
			// Some look must list BossBar2 as its first line after the scene heading, with BossBar
			// not ahead of it: one twin's bar is gone while the other's stays.
			Assert.Matches("> show BossBar\n-- scene Asura, [\\d.]+ s\nUI Root/HUD/BossBar2 \\(", run.Output);
			// The newline keeps the "> show BossBar" looks from matching, so this is the look
			// taken after the fight.
			string fought = run.Output.Substring(run.Output.LastIndexOf("> show Boss\n"));
			// Without " (" this also covers BossBar2: neither bar may remain.
			Assert.DoesNotContain("HUD/BossBar", fought);
			Assert.Contains("EnemyPoolManager/MonkeyMeleeBossGreen(Clone) (310.0, 0.0, 70.0)", fought);
			Assert.Contains("Floor1Boss/ExitPortal (327.0, 0.0, 70.0)", run.After("show Exit"));
			Assert.Contains("LevelPopUp/LevelPopUpText (0.0, 100.0, 0.0) text \"Descend to the next floor?\"", run.After("show LevelPopUp"));
			Assert.Contains("CurrentBossKilledList\t:MonkeyMeleeBoss", File.ReadAllText(Path.Combine(save, "Profile1.sav")));
		}

		// RokLar (the Vanara's MonkeyBoss) fought without max power (F1: god mode), swings to the west and east of
		// the hero in turn: at 60% health he changes form, his demon body thumps the ground for his reinforcements and then
		// attacks again, until he falls; before god mode, the boulder of his first shower falls from high over
		// the hero's spot and strikes him there (his HP drops)
		[Fact]
		public void RokLarChangesFormSummonsAndFightsOnToHisDeath()
		{
			// Each of the 52 rounds swings west and then east at 0.5 s a swing: 104 swings over 52
			// s.
			string swings = string.Concat(Enumerable.Repeat("mouse 500 505\npress Space\nwait 0.5\nmouse 1400 505\npress Space\nwait 0.5\nshow Monkey\n", 52));
			// The rain is looked at 0.9, 1.8 and 1.9 s after the intro, and then the HP, all
			// before F1 turns on god mode.
			string rain = "wait 0.9\nshow BolderRain\nwait 0.9\nshow BolderRain\nwait 0.1\nshow BolderRain\nshow HP\nshow FireGroundHit\n";
			HostRun run = HostRun.Play(ToTheBoss + Intro + "wait 1\n" + rain + "press F1\nwait 0.1\n" + swings + "wait 5\nshow Boss\n", BossTests.SavedRun("MonkeyBoss"));

			Assert.Contains("ObjectPooler/BolderRain (310.1, 14.1, 70.0)", run.After("show BolderRain"));
			// The lower boulder (y 2.2) is searched for only after the first sighting at y 14.1,
			// so the boulder must be seen falling in that order.
			Assert.Contains("ObjectPooler/BolderRain (310.1, 2.2, 70.0)", run.Output.Substring(run.Output.IndexOf("(310.1, 14.1, 70.0)")));
			Assert.DoesNotContain("BolderRain (", run.Last("show BolderRain"));
			// The boulder's hit leaves the hero at 7 of his 10 HP.
			Assert.Contains("HUD/Health/HP (-700.0, 420.0, 0.0) text \"7/10\"", run.After("show HP"));
			Assert.Contains("ParticlePooler/MonkeyBossFireGroundHit (310.1, 0.6, 70.0)", run.After("show FireGroundHit"));

			// Group 1 is the form (Normal or Demon) and group 2 is the move played, for example
			// "Demon Thump".
			string body = "MonkeyBoss\\(Clone\\)/Monkey(Normal|Demon) \\([^)]*\\) playing ";
			string[] moves = Regex.Matches(run.Output, body + "(.*)").Cast<Match>().Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();
			int transform = Array.FindIndex(moves, m => m.StartsWith("Normal") && m.Contains("Transform"));
			int thump = Array.FindIndex(moves, m => m == "Demon Thump");
			// On failure the message lists every move seen, in order.
			Assert.True(transform >= 0 && thump > transform, string.Join("\n", moves));
			// Only moves after the thump count, so the demon must attack again after summoning.
			Assert.Contains(moves.Skip(thump + 1), m => m.StartsWith("Demon") && Regex.IsMatch(m, "Attack[12]"));
			Assert.Contains("Demon DemonDeath", moves.Skip(thump));
			Assert.DoesNotContain("HUD/BossBar (", run.Last("show Boss"));
		}

		// Lomash (the Deva's GrandMagi), who casts from afar behind a shield that five blows break, summons Deva
		// to his side and blinks about the room: the fight (F2 and F1) walks the hero after him, breaks the shield and
		// strikes him in his shatter stun; his death's cut-scene ends on the open portal and the kill is saved for the run
		// (the moves, a command each, semicolons for new lines, were found by playing the host step by step: each step
		// walks toward him or swings at him where he stands on the screen)
		[Fact]
		public void LomashFallsInHisShatterStunAndOpensThePortal()
		{
			string save = SavedRun("Lomash");
			// Semicolons stand for new lines. "down D … up D" keeps D held while W or S is held
			// for 0.3 s.
			string fight = string.Concat(new[] {
				"hold D 0.3;hold D 0.3;hold D 0.3;hold D 0.3;hold D 0.3;hold D 0.3;down D;hold W 0.3;up D;down D;hold W 0.3;up D;",
				"mouse 1018 588;press Space;wait 0.6;mouse 1018 588;press Space;wait 0.6;mouse 1017 587;press Space;wait 0.6;",
				"mouse 1020 583;press Space;wait 0.6;down D;hold W 0.3;up D;down D;hold W 0.3;up D;down D;hold W 0.3;up D;down D;",
				"hold W 0.3;up D;hold W 0.3;hold W 0.3;mouse 956 600;press Space;wait 0.6;mouse 954 578;press Space;wait 0.6;",
				"down D;hold S 0.3;up D;down D;hold S 0.3;up D;down D;hold S 0.3;up D;down D;hold S 0.3;up D;down D;hold S 0.3;",
				"up D;down D;hold S 0.3;up D;down D;hold S 0.3;up D;hold S 0.3;hold S 0.3;mouse 936 439;press Space;wait 0.6;",
				"mouse 934 464;press Space;wait 0.6;mouse 938 463;press Space;wait 0.6;mouse 936 467;press Space;wait 0.6;",
				"mouse 936 467;press Space;wait 0.6;mouse 936 467;press Space;wait 0.6;mouse 936 467;press Space;wait 0.6;",
				"mouse 937 464;press Space;wait 0.6;down A;hold S 0.3;up A;down A;hold S 0.3;up A;down A;hold S 0.3;up A;down A;",
				"hold S 0.3;up A;down A;hold S 0.3;up A;down A;hold S 0.3;up A;down A;hold S 0.3;up A;hold S 0.3;hold S 0.3;",
				"hold S 0.3;hold S 0.3;hold S 0.3;hold S 0.3;hold S 0.3;hold S 0.3;down A;hold S 0.3;up A;down A;hold S 0.3;up A;",
				"hold S 0.3;mouse 923 475;press Space;wait 0.6;mouse 902 473;press Space;wait 0.6;" }).Replace(';', '\n');
			HostRun run = HostRun.Play(ToTheBoss + Intro + "wait 1\nshow Boss\npress F2\nwait 0.1\npress F1\nwait 0.1\n" + fight
				+ "wait 1\nshow Boss\nwait 12\nclick CloseRuneWeb\nwait 2\n" + ToThePortal, save);

			string entry = run.After("show Boss");
			Assert.Contains("UI Root/BossIntro (0.0, 300.0, 0.0) text \"Lomash\"", entry);
			Assert.Contains("UI Root/HUD/BossBar (0.0, 420.0, 0.0) value 1.00", entry);
			string fought = run.Output.Substring(run.Output.LastIndexOf("> show Boss"));
			Assert.DoesNotContain("HUD/BossBar (", fought);
			Assert.Contains("Floor1Boss/ExitPortal (327.0, 0.0, 70.0)", run.After("show Exit"));
			Assert.Contains("LevelPopUp/LevelPopUpText (0.0, 100.0, 0.0) text \"Descend to the next floor?\"", run.After("show LevelPopUp"));
			Assert.Contains("CurrentBossKilledList\t:Lomash", File.ReadAllText(Path.Combine(save, "Profile1.sav")));
		}

		// Dhanvira (the Deva's ArcherBoss), struck below half health (F1, no max power: each swing aimed where
		// he stood on the screen, found by playing the host step by step; +: another swing at the same point), casts his
		// arrow rain: the arrows drop from high over his summon points and each lands as an arrow; the marker he sends
		// out as he casts locks onto the hero and ends his rain's loop, and he runs on and shoots again
		[Fact]
		public void DhanvirasArrowRainLandsAsArrowsAndEnds()
		{
			// A "+" swings again without moving the mouse.
			string swings = string.Concat(("1260 540;1260 540;1260 540;1258 515;1256 501;1252 483;+;661 560;+;1220 415;+;816 759;828 764;"
				+ "805 754;+;691 651;+;793 748;+;1030 297;1019 295;1018 294;1018 294;684 440;667 483").Split(';')
				.Select(at => (at == "+" ? "" : "mouse " + at + "\n") + "press Space\nwait 0.6\n"));
			HostRun run = HostRun.Play(ToTheBoss + Intro + "wait 1\npress F1\nwait 0.1\n" + swings + "show ArcherBoss(Clone)\nwait 1.2\n"
				+ "show ArcherBoss\nshow Arrowrain\nwait 1.2\nshow ArrowGround\nshow GroundHitFire\nwait 2\nshow ArcherBoss(Clone)\n",
				SavedRun("ArcherBoss"));

			// $ requires the first look to end on ArrowRainStart.
			Assert.Matches("ArcherBoss\\(Clone\\) \\(.*playing .*ArrowRainStart$", run.After("show ArcherBoss(Clone)"));
			Assert.Matches("ArcherBoss\\(Clone\\) \\(.*playing ArrowRainEnd$", run.After("show ArcherBoss"));
			Assert.DoesNotContain("ArrowRainSummon (", run.After("show ArcherBoss"));
			Assert.Matches("ObjectPooler/Arrowrain \\([\\d.]+, 1[45]\\.\\d, [\\d.]+\\)", run.After("show Arrowrain"));
			Assert.Matches("ParticlePooler/ArrowGround \\([\\d.]+, 0.6, [\\d.]+\\) particles playing", run.After("show ArrowGround"));
			Assert.DoesNotContain("GroundHitFire", run.After("show GroundHitFire"));
			Assert.Matches("ArcherBoss\\(Clone\\) \\(.*playing .*(Run|ChargeAttack)", run.Last("show ArcherBoss(Clone)"));
		}
	}
}
