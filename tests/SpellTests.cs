// the spells. Through the host: a script takes a spell's rune on the rune web (the developers' panel sets the
// rune its Mage nodes offer and levels the hero up) and casts it from the dial on a room's creatures. Then in the game's
// own scene, one spell of each kind: a run starts as "press to start" starts it; the rune that grants the
// spell is taken in-process through the rune screen's own code (StatsScreen.RuneSelected), as picking it does. Then
// the hero stands in a room of the floor among creatures of that room and casts as a player does: the spell key
// opens the dial and confirm casts its picked slot, or a pad's hot key casts its slot and the pad's confirm picks a
// seeker's target.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("Game")]
	public class SpellTests
	{
		/// <summary>
		/// set by Fight and read by Foe and the stomp's count, so Foe works only after Fight has
		/// picked the room
		/// </summary>
		static PathNode room;

		// the panel's Mage rune is Bhukampa; the saved run continues, a level up opens the web and the Mage's first node
		// is taken; the hero walks into the room, his chakras are filled (the panel's Cooldown Refresh), the spell key
		// opens the dial and confirm casts: the room's infantry stand stunned. A second cast at once is refused; filled
		// again, the slot casts again
		[Fact]
		public void AScriptTakesTheStompOnTheRuneWebAndCastsItFromTheDial()
		{
			// the script walks the hero into the room with the A and W holds, so the room the
			// infantry stand in is the one ahead of the saved run's start
			HostRun run = HostRun.Play(HostRun.ToTheMenu + string.Join("\n", "click Off", "wait 0.1", "click Runes", "wait 0.1", "click Mage", "wait 0.1", "click Bhukampa", "wait 0.1",
				"click Play", "wait 0.5", "click Continue", "wait 10", "click PressToStart", "wait 3",
				"click Level Up", "wait 3", "click MageRune1", "wait 1", "click CloseRuneWeb", "wait 2", "hold A 0.3", "hold W 8",
				"click Cooldown Refresh", "wait 0.2", "show Spell0", "press C", "wait 0.3", "show SpellDial", "press F", "wait 1.5",
				"show DevaInfantry", "wait 1", "press C", "wait 0.3", "press F", "wait 0.3", "show PlayerLabel",
				"click Cooldown Refresh", "wait 0.2", "press C", "wait 0.3", "press F", "wait 0.3", "show Asura", ""), Game.SavedRun());

			Assert.Contains("HUD/Spells/Spell0 (-135.0, -440.0, 0.0) sprite GroundStompTex", run.After("show Spell0"));
			Assert.Matches(@"UI Root/HUD/SpellDial \(0\.0, 0\.0, 0\.0\)(\n|$)", run.After("show SpellDial"));
			// three stunned infantry is the count of that room on the saved run; another save
			// would change it
			Assert.Equal(3, Regex.Matches(run.After("show DevaInfantry"), @"DevaInfantry\(Clone\) \(.* playing Stun").Count);
			Assert.Contains("text \"Spell not ready!\"", run.After("show PlayerLabel"));
			// only after the second Cooldown Refresh does the Asura play Spell3 again
			Assert.Matches(@"\nAsura \(.* playing Spell3", run.After("show Asura"));
		}

		// a new run with the rune taken; the hero stands in the middle of a room of creatures (two or more), facing north:
		// the mouse on the ground there, as he turns to the mouse each frame (else where an earlier test left it)
		static void Fight(RuneManager.RuneType rune)
		{
			Game.NewRun();
			// the first used node with more than one creature, no special room and no healer;
			// Foe's indices 0 and 1 rely on the count above one
			room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.FilteredEnemies().Count > 1 && !p.IsEnemySpecialRoom()
					&& !p.FilteredEnemies().Any(e => e is Healer)); // a healer would heal the struck back up
			Vector3 mid = room.GetMidPoint().position;
			Player.player.transform.position = new Vector3(mid.x, 0.6f, mid.z);
			Player.player.LookAt(mid + Vector3.forward);
			// the camera is readied and a frame passes before the mouse is put through it, so the
			// screen point lands where it looks
			GameCam.cam.ReadyCam();
			Game.Frames(0.02f);
			// a step north of the middle at ground height, so turning to the mouse keeps the hero
			// facing north
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(mid.x, -0.5f, mid.z + 1f));
			Game.Frames(1f);
			// the rune is taken only once the hero stands and faces, and the half second after
			// lets its slot fill
			StatsScreen.stats.RuneSelected(rune, false, true);
			Game.Frames(0.5f);
		}

		// the room's creature of that index, brought that far before the hero and to his right
		static Enemy Foe(int index, float ahead, float right = 0f)
		{
			Enemy foe = room.FilteredEnemies()[index];
			Transform hero = Player.player.transform;
			// right may be negative, which puts the creature to the hero's left
			foe.MoveEnemy(hero.position + hero.forward * ahead + hero.right * right);
			return foe;
		}

		// a creature out of the pool, not of the room's count, slain far from the hero (a kill fills a chakra of each
		// spell slot)
		static void Kill()
		{
			// thirty steps behind the hero, so the kill stirs nothing in the room
			EnemyPoolManager.poolManager.LoadUnitReturn("DevaInfantry", Player.player.transform.position + new Vector3(0f, 0f, -30f), null)
				.DeathTrigger(RuneManager.RuneType.None, true, false, false);
		}

		// the spell key opens the dial, confirm casts its picked slot (the first)
		static void CastFromDial(float seconds = 0.5f)
		{
			// the dial needs the 0.3 seconds to open before confirm reaches it
			Game.Press(KeyCode.C, 0.3f);
			Game.Press(KeyCode.F, seconds);
		}

		// a pad plugged in and picked on the settings' scheme: the spell slots take its shoulder buttons as hot keys
		static void TakeUpPad()
		{
			Input.Plug("Xbox 360 Controller");
			InputManager.input.SchemeSelect(InputSources.InputSource.X360, true);
			Game.Frames(0.5f);
		}

		// the first slot's hot key, then (for a spell that seeks) the pad's confirm, which picks the creature nearest
		// the reticle: it starts three steps before the hero, and the stick is left alone
		static void CastFromHotKey(bool pick)
		{
			// the key the first slot holds once the pad is taken up, a shoulder button rather than
			// the keyboard's
			Game.Press(Player.player.GetSkills().GetKey(0), 0.5f);
			if (pick) Game.Press(KeyCode.JoystickButton0, 0.1f);
		}

		static AsuraMove.CharacterState State()
		{
			return Player.player.GetAsuraMove().GetCharState();
		}

		// what the host's "show" prints for the objects whose names hold the text
		static string Show(string text)
		{
			var shown = new StringWriter();
			TextWriter console = System.Console.Out;
			System.Console.SetOut(shown);
			// the host's private static Show, reached by name; renaming it there breaks every Show
			// here
			typeof(Host.Program).GetMethod("Show", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { text });
			System.Console.SetOut(console);
			return shown.ToString();
		}

		// area: Bhukampa from the dial. Taken into an empty slot, it comes charged: the stomp stuns the room's creatures
		// and empties the slot, so that a second cast is refused until kills (a chakra each) fill its five again; the
		// chakras it still waits for are saved with the run
		[Fact]
		public void TheDialCastsTheStompWhenItsChakrasAreFullAndKillsRefillThem()
		{
			Fight(RuneManager.RuneType.GroundStomp);
			Assert.Contains("HUD/Spells/Spell0 (-135.0, -440.0, 0.0) sprite GroundStompTex", Show("Spell0"));
			// an empty count means the slot is charged
			Assert.Contains("Spell0/ChakraCount (-135.0, -440.0, 0.0) text \"\"", Show("ChakraCount"));

			Game.Press(KeyCode.C, 0.3f);
			Assert.Contains("HUD/SpellDial (0.0, 0.0, 0.0)\n", Show("SpellDial"));
			// the foes are brought in after the dial opens and before confirm, two steps ahead,
			// one on each side
			Foe(0, 2f, -2f);
			Foe(1, 2f, 2f);
			Game.Press(KeyCode.F, 0.2f);
			Assert.Equal(AsuraMove.CharacterState.Spell3, State());
			Game.Frames(1.5f);
			// every pooled clone in the scene, so the count below must match the room's creatures
			// exactly; the output is the failure message
			string creatures = Show("(Clone)");
			Assert.True(room.FilteredEnemies().Count == Regex.Matches(creatures, @"^EnemyPoolManager/\w+\(Clone\) .* playing Stun", RegexOptions.Multiline).Count, creatures);

			// the stomp's cast runs out in these three seconds before the second try
			Game.Frames(3f);
			CastFromDial(0.3f);
			Assert.NotEqual(AsuraMove.CharacterState.Spell3, State());
			Assert.Contains("Spell not ready!", Show("PlayerLabel"));
			Assert.Contains("Spell0/ChakraCount (-135.0, -440.0, 0.0) text \"5\"", Show("ChakraCount"));
			for (int i = 0; i < 3; i++) Kill();
			Game.Frames(0.2f);
			// three kills took five to two, a chakra a kill
			Assert.Contains("Spell0/ChakraCount (-135.0, -440.0, 0.0) text \"2\"", Show("ChakraCount"));
			CastFromDial(0.3f);
			// two still short, the cast is refused again
			Assert.NotEqual(AsuraMove.CharacterState.Spell3, State());
			GameSave.SaveProgress(false);
			// the waiting count is saved as text under the slot's index
			Assert.Equal("2", GameSave.LoadStrData("ActiveSlotCD0"));

			for (int i = 0; i < 2; i++) Kill();
			Game.Frames(0.2f);
			CastFromDial(0.2f);
			// the last two kills fill the slot and the dial casts
			Assert.Equal(AsuraMove.CharacterState.Spell3, State());
		}

		// seeker: Vidyut from its slot's hot key on a pad. The world holds still while the reticle seeks (the spell
		// pause: the creatures stand paused); confirm picks the creature under it, the bolt strikes it and the world
		// goes on
		[Fact]
		public void APadsHotKeyCastsVidyutTheSeekerHoldsTheWorldAndTheBoltStrikesThePick()
		{
			Fight(RuneManager.RuneType.Vidyut);
			TakeUpPad();
			// a hundred chakras charge the slot at once, with no kills
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
			// the foe stands where the reticle starts; the other, six steps to the right, must
			// stay out of the pick
			Enemy foe = Foe(0, 3f), other = Foe(1, 3f, 6f);
			CastFromHotKey(false);
			Assert.Equal(AsuraMove.CharacterState.Spell1, State());
			Assert.True(foe.IsPaused() && other.IsPaused());
			Assert.Contains("TargetSeeker (", Show("TargetSeeker"));
			Game.Press(KeyCode.JoystickButton0, 3f);
			// HP here is a fraction, full at 1, so below 1 means the bolt struck
			Assert.True(foe.IsDead() || foe.GetHPValue() < 1f, "the bolt struck the " + foe.name);
			// the other is untouched and, once the pick is made, no longer paused
			Assert.Equal(1f, other.GetHPValue());
			Assert.False(other.IsPaused());
		}

		// projectile: Shrapit Rekha's hammer flies at the picked creature and strikes it
		[Fact]
		public void ShrapitRekhasHammerFliesAtThePickedCreature()
		{
			Fight(RuneManager.RuneType.ShrapitRekha);
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
			TakeUpPad();
			Enemy foe = Foe(0, 3f);
			CastFromHotKey(true);
			// the pad's confirm picked the one creature brought before the reticle
			Assert.Equal(foe, Player.player.GetSpell().GetSeekerEnemy());
			Game.Frames(2.5f);
			Assert.True(foe.IsDead() || foe.GetHPValue() < 1f, "the hammer struck the " + foe.name);
		}

		// ward: Vidyuanaka's static ward stands where the reticle picked and shocks the creatures in its ring
		[Fact]
		public void VidyuanakasWardShocksTheCreaturesAroundIt()
		{
			Fight(RuneManager.RuneType.ElectricWard);
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
			TakeUpPad();
			// half a step right and a step and a half left: both stand inside the ward's ring
			Enemy foe = Foe(0, 3f, 0.5f), near = Foe(1, 3f, -1.5f);
			CastFromHotKey(true);
			Game.Frames(2f);
			Assert.Contains("Vidyuanaka (", Show("Vidyuanaka"));
			Assert.Contains("Ring3(Clone) (", Show("Ring3"));
			Game.Frames(2f);
			Assert.True(foe.GetHPValue() < 1f && near.GetHPValue() < 1f, foe.GetHPValue() + " " + near.GetHPValue());
		}

		// buff: Ardhar raises the hero's damage while its time on the slot runs, then lets it go
		[Fact]
		public void ArdharRaisesTheHerosDamageForItsTime()
		{
			Fight(RuneManager.RuneType.DmgBuffSpell);
			HackManager.hack.GodMode(); // the room's creatures would kill the hero before the buff's time is out
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
			CastFromDial(2f);
			Assert.True(Player.player.GetAttribute().Ardhar > 0f);
			Assert.Contains("Spell0/Duration (", Show("Duration"));
			// the whole of the buff's time, after which it must be gone to nothing
			Game.Frames(Player.player.GetAttribute().ArdharDuration);
			Assert.Equal(0f, Player.player.GetAttribute().Ardhar);
		}

		// summon: Twister's whirlwind leaves before the hero, makes for a creature near it and tears at it
		[Fact]
		public void TwistersWhirlwindTearsAtTheCreatures()
		{
			Fight(RuneManager.RuneType.Twister);
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
			Enemy foe = Foe(0, 2f), other = Foe(1, 2.5f, -1f);
			CastFromDial(1.2f);
			Assert.Contains("Vayugulma (", Show("Vayugulma"));
			Game.Frames(2f);
			// the whirlwind makes for one of them, so either being struck passes
			Assert.True(foe.GetHPValue() < 1f || other.GetHPValue() < 1f, foe.GetHPValue() + " " + other.GetHPValue());
		}

		// reincarnation: with Cheat Death taken and the coins it asks for, a deadly blow costs the coins instead of a
		// life: the hero falls and rises whole
		[Fact]
		public void CheatDeathBuysTheHeroBackWithCoins()
		{
			Fight(RuneManager.RuneType.CheatDeath);
			// ten coins, the price the rune asks for is taken from these
			GameSave.SaveData(GameSave.DataType.Coins, "10");
			// fifty damage, a blow the new run's hero would not live through
			Player.player.HPLoss(room.FilteredEnemies()[0], 50f, Enemy.SpecialAttack.None, Vector3.forward);
			Game.Frames(3f);
			Assert.False(Player.player.IsDead());
			Assert.Equal(Player.player.GetAttribute().Health, Player.player.GetHP());
			Assert.Equal(10 - Player.player.GetAttribute().CheatDeath, GameSave.LoadIntData(GameSave.DataType.Coins));
			// the lives are left at two, the coins having paid instead
			Assert.Equal(2, GameSave.LoadIntData(GameSave.DataType.Lives));
		}
	}
}
