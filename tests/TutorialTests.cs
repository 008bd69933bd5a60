using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	// JOBS #9: the tutorial run from the main menu, each lesson's pop-up as the player does what it asks
	public class TutorialTests
	{
		// the lessons in the order they come, each with the start of its text
		static readonly string[,] lessons =
		{
			{ "Intro1", "Welcome, Asura." }, { "Intro2", "Each floor is a maze" }, { "Move1", "Walk with W A S D" },
			{ "RangeEnemies", "Creatures ahead." }, { "MeleeAttack", "Attack with Space" }, { "Stamina", "Attacks tire you" },
			{ "Investigate", "The fallen" }, { "Corpse", "A corpse can be absorbed" }, { "Absorb1", "Absorb the corpse" },
			{ "Absorb2", "Absorb the other one" }, { "LevelUp", "You levelled up!" }, { "ShastraScreen", "The shastra screen" },
			{ "ShastraTypes", "Runes come in four schools" }, { "Yodha", "Yodha:" }, { "Chalak", "Chalak:" }, { "Bal", "Bal:" },
			{ "Mantra", "Mantra:" }, { "ActivePassive", "Some runes are spells" }, { "Unlock", "Runes unlock" },
			{ "Death", "When you die" }, { "SelectVidyut", "Take Vidyut" }, { "VidyutSelected", "Vidyut is yours." },
			{ "Move2", "Hold M to see the map" }, { "Evasion", "Roll with Left Shift" }, { "EvadeThrice", "Dodge three times." },
			{ "CastVidyut", "Cast Vidyut" }, { "CastingVidyut", "Aim, and let it strike." },
			{ "Recharge", "Spells recharge with time." }, { "Move3", "Go on to the next room." },
		};

		[Fact]
		public void TheTutorialStartsFromTheMenuAndStepsThroughItsLessons()
		{
			// swings all around, as the first room's two creatures come at the hero
			string swings = string.Concat(Enumerable.Repeat("mouse 960 800\npress Space\nwait 0.6\nmouse 1400 540\npress Space\nwait 0.6\n"
				+ "mouse 960 280\npress Space\nwait 0.6\nmouse 500 540\npress Space\nwait 0.6\n", 10));
			// a widening square walk around the fight: the window of a corpse on the way comes up, Q absorbs it, F passes
			// the lessons that wait for it; the lesson up is shown at each step
			string search = string.Concat(Enumerable.Range(0, 20).Select(i => "down " + "SDWA"[i % 4] + "\n"
				+ string.Concat(Enumerable.Repeat("wait 0.1\npress Q\npress F\nshow Lesson\n", (i / 2 + 1) * 3)) + "up " + "SDWA"[i % 4] + "\n"));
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
				// both corpses absorbed, the hero levels up; then the shastra screen's lesson
				"press F", "wait 0.8", "show Lesson", search + "wait 1", "show Lesson", "show RuneLevel",
				// the rune key opens the web; the lessons on it, each passed by confirm; the Mage's first node takes Vidyut,
				// and the web closes
				"press Tab", "wait 2", "show Lesson", "show RuneScreen",
				string.Concat(Enumerable.Repeat("press F\nwait 2\nshow Lesson\n", 8)) + "click MageRune1", "wait 0.5", "show Lesson",
				"wait 2", "show Lesson", "show RuneScreen",
				// the map, then to the room's back left corner, across to the middle and north to the next room
				"hold M 1", "wait 1", "show Lesson", "hold A 10", "hold S 10", "hold D 4.85", "hold W 18", "wait 1", "show Lesson",
				"press F", "wait 2", "show Lesson",
				"press LeftShift", "wait 1", "press LeftShift", "wait 1", "press LeftShift", "wait 1", "show TutorialCounter",
				"wait 1", "show Lesson",
				// Vidyut comes charged: a click on its HUD slot casts it (the keyboard has no hot keys, and the dial waits for
				// a later lesson). Once its lesson is typed, the reticle follows the mouse over the ground and the camera
				// follows the reticle (the mouse off the middle steers it that way): right of the middle it goes up to the
				// line where the creature came down at the hero from its spawn, then a little above the middle it goes up
				// that line, and confirm pressed again and again picks the creature as the reticle gets there (it stopped
				// nearer or further as it taunted on the way). The bolt kills it; confirm passes the recharge lesson and,
				// on the keyboard, the pad's hot key lessons
				"show ChakraCount", "click Spell0", "mouse 1020 540", "wait 1.48", "mouse 960 550",
				string.Concat(Enumerable.Repeat("press F\nwait 0.02\n", 60)) + "show Lesson", "show DevaMilitia", "show AsuraVidyut",
				"wait 5", "show Lesson", "press F", "wait 2", "show Lesson", ""));

			// the lessons that "show Lesson" showed, one after the other: each in its turn, none left out
			var seen = Regex.Matches(run.Output, @"UI Root/Tutorial/(\w+)/Lesson \(0\.0, -300\.0, 0\.0\) text ""([^""]*)""")
				.Select(m => new[] { m.Groups[1].Value, m.Groups[2].Value }).ToList();
			// (a lesson's text as far as it had typed in: the furthest)
			var order = seen.Where((s, i) => i == seen.Count - 1 || s[0] != seen[i + 1][0]).Select(s => s[0] + ": " + s[1]).ToList();
			Assert.True(order.Count == lessons.GetLength(0), string.Join("\n", order));
			for (int i = 0; i < order.Count; i++)
				Assert.StartsWith(lessons[i, 0] + ": " + lessons[i, 1], order[i]);
			// both creatures beaten: none left to beat
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", run.After("show TutorialCounter"));
			// both corpses absorbed: a level up
			Assert.Contains("HUD/RuneLevel (700.0, 450.0, 0.0) text \"1\"", run.After("show RuneLevel"));
			// the web open on its lessons, closed once Vidyut is taken
			Assert.Contains("UI Root/StatsScreen/RuneScreen (", run.After("show RuneScreen"));
			Assert.DoesNotContain("StatsScreen/RuneScreen", run.Output.Substring(run.Output.LastIndexOf("> show RuneScreen")));
			// three rolls: none left to do
			string rolls = run.Output.Substring(run.Output.LastIndexOf("> show TutorialCounter"));
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", rolls.Split("\n> ")[0]);
			// the spell taken charged; the bolt came down on the creature that the reticle was steered to, which it shocks
			Assert.Contains("HUD/Spells/Spell0/ChakraCount (-135.0, -440.0, 0.0) text \"\"", run.After("show ChakraCount"));
			Match foe = Regex.Match(run.After("show DevaMilitia"), @"DevaMilitia\(Clone\) \((\S+), \S+, (\S+)\) playing Electrocute");
			Match bolt = Regex.Match(run.After("show AsuraVidyut"), @"ObjectPooler/AsuraVidyut \((\S+), \S+, (\S+)\)");
			Assert.True(foe.Success && bolt.Success, run.After("show DevaMilitia") + run.After("show AsuraVidyut"));
			for (int i = 1; i <= 2; i++)
				Assert.InRange(float.Parse(bolt.Groups[i].Value) - float.Parse(foe.Groups[i].Value), -0.5f, 0.5f);
		}

		// the menu's ways into the tutorial: Start's prompt declined, then "Sure?" answered yes (ids 21, 26, 25); the
		// tutorial button with no run saved (22); Start again goes straight to the difficulty, the prompt offered once; with
		// a run saved, the tutorial button asks first (72). A normal run has no lessons
		[Fact]
		public void TheMenuOffersTheTutorialOnStartAndOnItsButton()
		{
			string quit = "press Escape\nwait 0.5\nclick PauseQuitToMenu\nwait 0.5\nclick QuitPromptYes\nwait 2\n";
			string start = "wait 12\nclick PressToStart\nwait 3\nshow Lesson\n";
			HostRun run = HostRun.Play(string.Join("\n",
				"wait 0.5", "press Space", "wait 1.2", "press Space", "wait 1",
				"press Return", "wait 0.3", "type Arjun", "wait 0.1", "press Return", "wait 0.5", "press Return", "wait 1.5",
				"click Play", "wait 0.5", "click NewGame", "wait 0.5", "click TutorialPromptNo", "wait 0.5",
				"click TutorialConfirmPromptYes", start + quit + "click Tutorial", start + quit + "click NewGame", "wait 0.5",
				"show Prompt", "click NoobLike", "wait 0.5", "click StartRun", start + "press Escape", "wait 0.5", "click PauseSaveQuit",
				"wait 0.5", "click SaveQuitPromptYes", "wait 2", "click Tutorial", "wait 0.5", "show Prompt",
				"click TutorialStartPromptYes", start));

			string[] shown = run.Output.Split("> show Lesson\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
			Assert.True(shown.Length == 4, run.Output);
			foreach (int i in new[] { 0, 1, 3 })
				Assert.Contains("UI Root/Tutorial/Intro1/Lesson (0.0, -300.0, 0.0) text \"Welcome, Asura.", shown[i]);
			Assert.DoesNotContain("/Lesson ", shown[2]);
			Assert.DoesNotContain("Prompt (", run.After("show Prompt"));
			Assert.Contains("MainMenu/TutorialStartPrompt (", run.Output.Substring(run.Output.LastIndexOf("> show Prompt")));
		}
	}
}
