using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	// the tutorial run from the main menu, each lesson's pop-up as the player does what it asks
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
			{ "Recharge", "Spells recharge with time." }, { "Move3", "Go on to the next room." }, { "SwitchWeapons", "Press R" },
			{ "RangeAttack", "Shoot the two creatures." }, { "Inspect", "Look at what they left" }, { "Scavenge1", "Scavenge the corpse" },
			{ "Scavenge2", "Pick up what it dropped." }, { "LowHP", "You are hurt." }, { "Repleninsh", "Open your inventory." },
			{ "Inventory", "Your items are kept here." }, { "EatMeat", "Eat the meat" }, { "RefillQuiver", "Refill your quiver" },
			{ "Destiny", "Your destiny" }, { "Quest", "Find the floor's master" },
		};

		// a small square spiral around the hero, E (scavenge) pressed at each turn
		static readonly string scavenge = string.Concat(Enumerable.Range(0, 16).Select(i => "hold " + "WDSA"[i % 4] + " 0." + (5 * (i / 2 + 1)).ToString("00") + "\npress E\n"));

		// from the hero in the second room at Move3: to its back left corner, across to the middle and north into the third
		// room, where its two creatures wait; the bow (R) shoots on the far one's way, north west, and the near one walks into
		// the shots; to the near corpse and about it, E at each turn; then from the room's back left corner to where the far
		// one fell and about it; its drops picked up, the hero is hurt (F); I opens the inventory (F), its second slot's meat
		// is eaten and its first slot's arrows fill the quiver; F, F and the tutorial ends (CloseInventory's pop-up never
		// shows: the manager closes the inventory itself, which moves on to Destiny; the end shows its note instead)
		static readonly string toTheEnd = string.Join("\n",
			"wait 1", "show Lesson", "hold A 10", "hold S 10", "hold D 4.85", "hold W 18", "wait 1", "show Lesson",
			"press R", "wait 1", "show Lesson", string.Concat(Enumerable.Repeat("mouse 768 770\npress Space\nwait 0.6\n", 30)) + "show Lesson",
			"show TutorialCounter", "hold W 0.6", "hold A 0.52", "wait 1.5", "show Lesson", scavenge + "wait 1", "show Lesson",
			"hold A 6", "hold S 2", "hold D 2.52", "hold W 4.69", scavenge + "wait 1.5", "show Lesson",
			"press F", "wait 0.1", "show Flash", "wait 1.5", "show Lesson", "press I", "wait 1.5", "show Lesson", "show Icon",
			"press F", "wait 1.5", "show Lesson", "show HP", "mouse 760 440", "wait 0.3", "press F", "wait 1.5", "show Lesson", "show HP",
			"mouse 660 440", "wait 0.3", "press F", "wait 1.5", "show Lesson", "press F", "wait 1.5", "show Lesson",
			"press F", "wait 1.5", "show TutorialComplete", "show Portals", "");

		[Fact]
		public void TheTutorialStartsFromTheMenuAndStepsThroughItsLessons()
		{
			// swings all around, as the first room's two creatures come at the hero
			string swings = string.Concat(Enumerable.Repeat("mouse 960 800\npress Space\nwait 0.6\nmouse 1400 540\npress Space\nwait 0.6\n"
				+ "mouse 960 280\npress Space\nwait 0.6\nmouse 500 540\npress Space\nwait 0.6\n", 10));
			// a widening square walk around the fight, its rings closer than twice the 2 units at which a corpse's window
			// comes up (wider ones missed a corpse inside the first ring for some seeds): Q absorbs it, F passes the lessons
			// that wait for it; the lesson up is shown at each step
			string search = string.Concat(Enumerable.Range(0, 24).Select(i => "down " + "SDWA"[i % 4] + "\n"
				+ string.Concat(Enumerable.Repeat("wait 0.1\npress Q\npress F\nshow Lesson\n", (i / 2 + 1) * 2)) + "up " + "SDWA"[i % 4] + "\n"));
			// A fresh folder, so no earlier run or tutorial flag changes which prompts come up.
			// The last check reads its Profile1.sav.
			string save = HostRun.NewSaveFolder();
			HostRun run = HostRun.Play(HostRun.NewGame + string.Join("\n", "click TutorialPromptYes", "wait 12",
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
				"wait 5", "show Lesson", "press F", "wait 2", toTheEnd), save);

			// the lessons that "show Lesson" showed, one after the other: each in its turn, none left out
			var seen = Regex.Matches(run.Output, @"UI Root/Tutorial/(\w+)/Lesson \(0\.0, -300\.0, 0\.0\) text ""([^""]*)""")
				.Select(m => new[] { m.Groups[1].Value, m.Groups[2].Value }).ToList();
			// (a lesson's text as far as it had typed in: the furthest)
			var order = seen.Where((s, i) => i == seen.Count - 1 || s[0] != seen[i + 1][0]).Select(s => s[0] + ": " + s[1]).ToList();
			// Repeated shows of one lesson collapse into one entry, so a lesson that came back
			// later, or one that was skipped, changes the count. The message lists the order seen.
			Assert.True(order.Count == lessons.GetLength(0), string.Join("\n", order));
			// StartsWith, because the table holds only the start of each text and a pop-up may not
			// have typed all of it in. For example, "Intro1: Welcome, Asura." must begin the first
			// entry.
			for (int i = 0; i < order.Count; i++)
				Assert.StartsWith(lessons[i, 0] + ": " + lessons[i, 1], order[i]);
			// both creatures beaten: none left to beat
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", run.After("show TutorialCounter"));
			// both corpses absorbed: a level up
			Assert.Contains("HUD/RuneLevel (700.0, 450.0, 0.0) text \"1\"", run.After("show RuneLevel"));
			// the web open on its lessons, closed once Vidyut is taken
			Assert.Contains("UI Root/StatsScreen/RuneScreen (", run.After("show RuneScreen"));
			// The second "show RuneScreen" comes after Vidyut is taken, so from there on the web
			// must not be listed at all.
			Assert.DoesNotContain("StatsScreen/RuneScreen", run.Output.Substring(run.Output.LastIndexOf("> show RuneScreen")));
			// three rolls: none left to do
			string rolls = run.Output.Substring(run.Output.LastIndexOf("> show TutorialCounter"));
			// Cut at the next echoed command, so only that show's own output is searched.
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", rolls.Split("\n> ")[0]);
			// the spell taken charged; the bolt came down on the creature that the reticle was steered to, which it shocks
			Assert.Contains("HUD/Spells/Spell0/ChakraCount (-135.0, -440.0, 0.0) text \"\"", run.After("show ChakraCount"));
			// Groups 1 and 2 take the x and z of the position; the y between them is skipped.
			Match foe = Regex.Match(run.After("show DevaMilitia"), @"DevaMilitia\(Clone\) \((\S+), \S+, (\S+)\) playing Electrocute");
			Match bolt = Regex.Match(run.After("show AsuraVidyut"), @"ObjectPooler/AsuraVidyut \((\S+), \S+, (\S+)\)");
			// Checked before parsing, since a failed match has no number in its groups.
			Assert.True(foe.Success && bolt.Success, run.After("show DevaMilitia") + run.After("show AsuraVidyut"));
			// From 1, as group 0 is the whole match. The bolt must land within 0.5 units of the
			// shocked creature on both ground axes.
			for (int i = 1; i <= 2; i++)
				Assert.InRange(float.Parse(bolt.Groups[i].Value) - float.Parse(foe.Groups[i].Value), -0.5f, 0.5f);
			// both creatures shot; the inventory's button flashes; the corpses' arrows and meat in the first two slots; the
			// meat heals
			Assert.Contains("TutorialCounter (700.0, 300.0, 0.0) text \"0\"", run.Last("show TutorialCounter"));
			// The pattern takes alpha from 0.1 up to just under 1, so a fully faded or fully
			// opaque button fails.
			Assert.Matches(@"HotKeys/Inventory/Flash \(680\.0, -440\.0, 0\.0\) alpha 0\.[1-9]", run.After("show Flash"));
			// The icons at x -300 and -200, y -100 are the screen points 660,440 and 760,440 that
			// toTheEnd moves the mouse to, with the middle at 960,540.
			Assert.Contains("InventoryScreen/Slot0/Icon (-300.0, -100.0, 0.0) sprite Arrows5Tex", run.After("show Icon"));
			Assert.Contains("InventoryScreen/Slot1/Icon (-200.0, -100.0, 0.0) sprite SmallMeatTex", run.After("show Icon"));
			// This reads the current HP before the slash. Without an HP line it throws rather than
			// failing the assertion.
			Func<string, int> health = shown => int.Parse(Regex.Match(shown, @"HUD/Health/HP \(-700\.0, 420\.0, 0\.0\) text ""(\d+)/").Groups[1].Value);
			// The first "show HP" comes before the meat is clicked and the last comes after it, so
			// health must have risen between them.
			Assert.True(health(run.Last("show HP")) > health(run.After("show HP")), run.After("show HP") + run.Last("show HP"));
			// the end: its note shows, the last gate is open, the tutorial is saved as done
			Assert.Contains("UI Root/TutorialComplete (0.0, 200.0, 0.0) text \"Tutorial complete\"", run.After("show TutorialComplete"));
			// The open gate shows as no Portals line under TutorialRoom3.
			Assert.DoesNotContain("TutorialRoom3/Portals", run.After("show Portals"));
			Assert.Contains("Achievement 'COMPLETE_TUTORIAL' unlocked!", run.Output);
			// The profile keeps a tab between key and value, so "Tutorial\t1" marks the tutorial
			// as done.
			Assert.Contains("Tutorial\t1", File.ReadAllText(Path.Combine(save, "Profile1.sav")));
		}

		// the menu's ways into the tutorial: Start's prompt declined, then "Sure?" answered yes (ids 21, 26, 25); the
		// tutorial button with no run saved (22); Start again goes straight to the difficulty, the prompt offered once; with
		// a run saved, the tutorial button asks first (72). A normal run has no lessons
		[Fact]
		public void TheMenuOffersTheTutorialOnStartAndOnItsButton()
		{
			// Pause, quit to the menu and confirm, leaving the menu ready for the next click.
			string quit = "press Escape\nwait 0.5\nclick PauseQuitToMenu\nwait 0.5\nclick QuitPromptYes\nwait 2\n";
			string start = "wait 12\nclick PressToStart\nwait 3\nshow Lesson\n";
			HostRun run = HostRun.Play(HostRun.NewGame + string.Join("\n", "click TutorialPromptNo", "wait 0.5",
				"click TutorialConfirmPromptYes", start + quit + "click Tutorial", start + quit + "click NewGame", "wait 0.5",
				"show Prompt", "click NoobLike", "wait 0.5", "click StartRun", start + "press Escape", "wait 0.5", "click PauseSaveQuit",
				"wait 0.5", "click SaveQuitPromptYes", "wait 2", "click Tutorial", "wait 0.5", "show Prompt",
				"click TutorialStartPromptYes", start));

			// Skip(1) drops the output before the first show. Each piece is then cut at the next
			// echoed command.
			string[] shown = run.Output.Split("> show Lesson\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
			// Four starts: the tutorial after the declined prompt, the tutorial button, the normal
			// run, and the tutorial after the saved-run prompt.
			Assert.True(shown.Length == 4, run.Output);
			foreach (int i in new[] { 0, 1, 3 })
				Assert.Contains("UI Root/Tutorial/Intro1/Lesson (0.0, -300.0, 0.0) text \"Welcome, Asura.", shown[i]);
			// The third start is the normal run, which has no lessons.
			Assert.DoesNotContain("/Lesson ", shown[2]);
			// After the prompt has been offered once, New Game goes straight to the difficulty
			// with no prompt.
			Assert.DoesNotContain("Prompt (", run.After("show Prompt"));
			// The last "show Prompt" follows the tutorial button with a run saved, which asks
			// first.
			Assert.Contains("MainMenu/TutorialStartPrompt (", run.Output.Substring(run.Output.LastIndexOf("> show Prompt")));
		}
	}
}
