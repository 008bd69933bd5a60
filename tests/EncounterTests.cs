using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the Deva infantry (floor 1's first creature), played through the host on a run saved
	// from a known seed: a new run takes its seed from the clock, so the room ahead of a new run's start differs
	[Collection("Game")]
	public class EncounterTests
	{
		/// <summary>
		/// Continue plays the saved run; the waits give its floor and start prompt time before the
		/// hero moves
		/// </summary>
		const string Continue = "click Continue\nwait 10\nclick PressToStart\nwait 3\n";
		// round the chest before the start and up the corridor into the room
		const string IntoTheRoom = "hold A 0.3\nhold W 8\n";

		static HostRun Play(string script)
		{
			// each play runs on a copy of the saved run
			return HostRun.Play(HostRun.ToTheMenu + "click Play\nwait 0.5\n" + Continue + script, Game.SavedRun());
		}

		// walking in locks the room; its infantry run at the hero and strike him; struck down (the hero
		// swings all around) they lie dead, and the room opens
		[Fact]
		public void TheFirstRoomLocksItsInfantryFightAndItOpensWhenTheyDie()
		{
			// the portals are shown twice: on walking in (the room locked) and after the swings
			HostRun run = Play(IntoTheRoom + "show Portals\nshow DevaInfantry\nwait 4\nshow HP\n" + HostRun.Swings(3) + "wait 2\nshow Portals\nshow Static\n");

			Assert.Contains("/Floor1Medium/Portals (", run.After("show Portals"));
			// all three infantry are running at the hero when he enters
			Assert.Equal(3, Regex.Matches(run.After("show DevaInfantry"), @"DevaInfantry\(Clone\) \([^)]*\) walking to \([^)]*\); playing Run").Count);
			int hp = int.Parse(Regex.Match(run.After("show HP"), "HP .* text \"(\\d+)/10\"").Groups[1].Value);
			// hurt but alive: between 1 and 9 of his 10
			Assert.InRange(hp, 1, 9);
			// the second "show Portals", after the fight, is found as the last one in the output
			string end = run.Output.Substring(run.Output.LastIndexOf("> show Portals"));
			Assert.DoesNotContain("/Floor1Medium/Portals (", end);
			Assert.Equal(3, Regex.Matches(end, "text \"Dead Deva Infantry\"").Count);
			// clearing the room also unlocks its achievement
			Assert.Contains("Achievement 'CLEAR_A_ROOM' unlocked!", run.Output);
		}

		// seed 25's arena, west of the first room: the hero in its middle locks it, and its first wave comes
		// under the title "Arena" / "Wave 1"; each wave struck down brings the next under its title, and the third
		// struck down opens the room (in the game's scene: the scripted hero's swings can't reach the bowmen and
		// javelin men, who keep away)
		[Fact]
		public void AnArenaBringsThreeWavesUnderTheirTitlesAndOpensAfterTheLast()
		{
			Game.NewRun("25", 1f);
			PathNode arena = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.GetRoomType() == RoomEnums.RoomType.Arena);
			// the hero is set in the arena's middle, not walked there, and that alone locks it
			Player.player.transform.position = arena.GetMidPoint().position + new Vector3(0f, 0.6f, 0f);
			UILabel title = GameObject.Find("EntryText1").GetComponent<UILabel>(), wave = GameObject.Find("EntryText2").GetComponent<UILabel>();
			GameObject portals = arena.transform.Find("Portals").gameObject;
			for (int n = 1; n <= 3; n++)
			{
				// 1.5 s for the first wave to come, then 3 s after each wave is struck down for
				// the next title
				Game.Frames(n == 1 ? 1.5f : 3f);
				Assert.Equal("Arena", title.text);
				Assert.Equal("Wave " + n, wave.text);
				// the wave's title fully shown, the room still locked, and its creatures there
				Assert.Equal(1f, wave.alpha);
				Assert.True(portals.activeInHierarchy);
				Assert.NotEmpty(arena.FilteredEnemies());
				foreach (Enemy foe in arena.FilteredEnemies())
					foe.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 100f, false);
			}
			// after the third wave the room opens, and the title stays at "Wave 3"
			Game.Frames(3f);
			Assert.False(portals.activeInHierarchy);
			Assert.Equal("Wave 3", wave.text);
		}

		// the hero who stands among them dies; the notice counts his lives down and the end screen names his
		// killer; continued, he dies again, the run is over and the killer stands in the portrait
		[Fact]
		public void TheHeroDiesTheEndScreenNamesTheKillerAndTheLastDeathEndsTheRun()
		{
			// the hero stands still among the infantry and dies within 16 s; after the end screen
			// he continues, walks in again and dies a second time within 14 s
			HostRun run = Play(IntoTheRoom + "wait 16\nshow Lives\nshow Killer\n"
				+ "click EndScreenMenu\nwait 2\n" + Continue + IntoTheRoom + "wait 14\nshow RunOver\nshow Killer\nshow DevaInfantry\n");

			string lives = run.After("show Lives");
			// two lives before the death, one left after it
			Assert.Contains("LivesLeft/LivesBefore (-60.0, 20.0, 0.0) text \"2\"", lives);
			Assert.Contains("LivesLeft/Lives (60.0, 20.0, 0.0) text \"1\"", lives);
			string killer = run.After("show Killer");
			Assert.Matches("LivesLeft/Killer .* text \".*\\(Deva Infantry\\)\"", killer);
			Assert.Matches("EndScreen/Killer .* text \".*\\(Deva Infantry\\)\"", killer);
			Assert.Contains("UI Root/RunOver (", run.After("show RunOver"));
			// the second death's killer, read from the last "show Killer"
			Assert.Matches("RunOver/Killer .* text \".*\\(Deva Infantry\\)\"", run.Output.Substring(run.Output.LastIndexOf("> show Killer")));
			Assert.Contains("EnemyCam/EnemyCamera/Models/DevaInfantry (", run.After("show DevaInfantry"));
		}
	}
}

namespace Tests
{
	// the rules of a blow, in the game's own scene: what armour takes off, when the hero is hurt, what a blow leaves
	// on him, and the way back from death
	[Collection("Game")]
	public class EncounterRuleTests
	{
		// a creature of that name out of the pool, beside the hero
		static Enemy Unit(string name)
		{
			return EnemyPoolManager.poolManager.LoadUnitReturn(name, Player.player.transform.position + Vector3.forward * 2f, null);
		}

		// armour takes its share off the kind of blow it stands against (plate a swing, a shield a shot, a
		// mage's ward a spell); another kind of blow passes whole
		[Fact]
		public void ArmourTakesItsShareOffTheBlowItStandsAgainst()
		{
			Game.Asura();
			Enemy hammer = Unit("DevaHammerInfantry"), shield = Unit("ElephantShieldInfantry"), pyro = Unit("DevaPyro");

			// plate takes 1 of 5 off a swing and lets a shot through whole; a shield takes 2 off a
			// shot; a ward takes 1 off a spell and lets a swing through
			Assert.Equal(4f, hammer.ResistanceReduction(5f, false, false));
			Assert.Equal(5f, hammer.ResistanceReduction(5f, true, false));
			Assert.Equal(3f, shield.ResistanceReduction(5f, true, false));
			Assert.Equal(4f, pyro.ResistanceReduction(5f, false, true));
			Assert.Equal(5f, pyro.ResistanceReduction(5f, false, false));
		}

		// a blow takes its damage off the hero's health, shown on the HUD, and leaves him untouchable a
		// moment; a blow he dodges does nothing, but a shot can't be dodged
		[Fact]
		public void ABlowHurtsUnlessTheHeroWasJustHitOrDodgesIt()
		{
			Game.NewRun("4", 1f);
			Enemy infantry = Unit("DevaInfantry"), archer = Unit("DevaArcher");

			Player.player.HPLoss(infantry, 2f, Enemy.SpecialAttack.None, Vector3.forward);
			// the second blow comes while he is untouchable, so only one counts: 10 less 2 is 8
			Player.player.HPLoss(infantry, 2f, Enemy.SpecialAttack.None, Vector3.forward);
			Assert.Equal(8f, Player.player.GetHP());
			Assert.Equal("8/10", GameObject.Find("HP").GetComponent<UILabel>().text);

			// a second later he can be hurt again; an evasion of 1 makes him dodge the swing, but
			// the archer's shot still takes him from 8 to 6
			Game.Frames(1f);
			Player.player.GetAttribute().InitEvasion(1, 1);
			Player.player.HPLoss(infantry, 2f, Enemy.SpecialAttack.None, Vector3.forward);
			Assert.Equal(8f, Player.player.GetHP());
			Player.player.HPLoss(archer, 2f, Enemy.SpecialAttack.None, Vector3.forward);
			Assert.Equal(6f, Player.player.GetHP());
		}

		// a venom blow poisons the hero and a flame blow sets him burning, each for its unit's time
		[Fact]
		public void AVenomBlowPoisonsAndAFlameBlowBurnsForAWhile()
		{
			Game.NewRun("4", 1f);
			PlayerEffects effects = Player.player.GetPlayerEffects();

			Unit("DevaInfantry").StatusEffectCheck();
			Assert.False(effects.IsPoisonned() || effects.IsBurning());
			Unit("DevaInfantryPoison").StatusEffectCheck();
			Unit("DevaFlameInfantry").StatusEffectCheck();
			// both effects are on after 2 s and over after 4
			Game.Frames(2f);
			Assert.True(effects.IsPoisonned());
			Assert.True(effects.IsBurning());
			Game.Frames(2f);
			Assert.False(effects.IsPoisonned());
			Assert.False(effects.IsBurning());
		}

		// a deadly blow with a Nakshatra in the bag costs the Nakshatra instead of a life: the hero falls,
		// rises whole, and no end screen comes
		[Fact]
		public void ANakshatraInTheBagBringsTheHeroBack()
		{
			Game.NewRun("4", 1f);
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.Nakshatra, 1);

			// 20 takes his 10 health to 0
			Player.player.HPLoss(Unit("DevaInfantry"), 20f, Enemy.SpecialAttack.None, Vector3.forward);
			Assert.Equal(0f, Player.player.GetHP());
			Game.Frames(3f);

			// three seconds later he is whole at 10, the Nakshatra is spent, and both lives are
			// left
			Assert.Equal(10f, Player.player.GetHP());
			Assert.False(Player.player.IsDead());
			Assert.False(PlayerInventory.inventory.CanReincarnate());
			Assert.Equal(2, GameSave.LoadIntData(GameSave.DataType.Lives));
			Assert.Null(GameObject.Find("EndScreen"));
		}
	}
}
