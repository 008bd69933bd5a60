using System.Linq;
using Xunit;

namespace Tests
{
	// JOBS #9: the tutorial run from the main menu, each lesson's pop-up as the player does what it asks
	public class TutorialTests
	{
		[Fact]
		public void TheTutorialStartsFromTheMenuAndStepsThroughItsLessons()
		{
			// swings all around, as the first room's two creatures come at the hero
			string swings = string.Concat(Enumerable.Repeat("mouse 960 800\npress Space\nwait 0.6\nmouse 1400 540\npress Space\nwait 0.6\n"
				+ "mouse 960 280\npress Space\nwait 0.6\nmouse 500 540\npress Space\nwait 0.6\n", 10));
			// a widening square walk around the fight, taking (Q) the corpse whose window comes up on the way
			string search = string.Concat(Enumerable.Range(0, 14).Select(i => "down " + "SDWA"[i % 4] + "\n"
				+ string.Concat(Enumerable.Repeat("wait 0.1\npress Q\n", (i / 2 + 1) * 3)) + "up " + "SDWA"[i % 4] + "\n"));
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1",
				"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
				"click Play", "wait 0.5", "click NewGame", "wait 0.5", "click TutorialPromptYes", "wait 12",
				"click PressToStart", "wait 3", "show Lesson",
				"press F", "wait 2", "show Lesson",
				"press F", "wait 2", "show Lesson",
				// past the chest that may land ahead, up the corridor to where the first room's creatures show
				"hold D 0.5", "hold W 4", "wait 2", "show Lesson",
				"press F", "wait 2", "show Lesson",
				"hold W 4", "wait 1", swings + "wait 2", "show Lesson", "show TutorialCounter",
				// the next lesson sends the hero to a corpse: its window (the loot's part) shows the next, absorbing it the next
				"press F", "wait 0.8", "show Lesson", "wait 2", "show Lesson", "press Q", "wait 2", "show Lesson",
				// the other corpse absorbed too, the hero levels up; the shastra screen's lesson follows
				"press F", "wait 2", "show Lesson", search + "wait 3", "show Lesson", "show RuneLevel",
				"press F", "wait 2", "show Lesson", ""));

			// each "show Lesson" shows the one lesson up then
			string[] shown = run.Output.Split("> show Lesson\n");
			Assert.True(shown.Length == 13, run.Output);
			string[] lessons = { "Intro1", "Intro2", "Move1", "RangeEnemies", "MeleeAttack", "Stamina", "Investigate",
				"Corpse", "Absorb1", "Absorb2", "LevelUp", "ShastraScreen" };
			string[] texts = { "Welcome, Asura.", "Each floor is a maze", "Walk with W A S D", "Creatures ahead.", "Attack with Space",
				"Attacks tire you", "The fallen", "A corpse can be absorbed", "Absorb the corpse", "Absorb the other one",
				"You levelled up!", "The shastra screen" };
			for (int i = 0; i < lessons.Length; i++)
			{
				string screen = shown[i + 1].Split("\n> ")[0];
				Assert.Contains("UI Root/Tutorial/" + lessons[i] + "/Lesson (0.0, -300.0, 0.0) text \"" + texts[i], screen);
				Assert.Single(screen.Split('\n'), l => l.Contains("/Lesson "));
			}
			// both creatures beaten: none left to beat
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", run.After("show TutorialCounter"));
			// both corpses absorbed: a level up
			Assert.Contains("HUD/RuneLevel (700.0, 450.0, 0.0) text \"1\"", run.After("show RuneLevel"));
		}
	}
}
