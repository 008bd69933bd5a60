using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the Vanara and the rat: each creature, out of the pool beside the hero and readied as its room readies
	// it, goes at him with its own moves until his health falls, then dies of a blow
	[Collection("Game")]
	public class MonkeyTests
	{
		/// <summary>
		/// the hero's start on the floor, at the height he stands at (the floor tests find him at
		/// (0, 0.6, 0))
		/// </summary>
		static readonly Vector3 start = new Vector3(0f, 0.6f, 0f);

		// the hero whole (no longer burning), back at the start; the creature so far ahead of him, readied as its room
		// readies it
		static Enemy Beside(string name, float ahead)
		{
			return Beside(name, start, start + Vector3.forward * ahead);
		}

		static Enemy Beside(string name, Vector3 hero, Vector3 at)
		{
			PlayerEffects effects = Player.player.GetPlayerEffects();
			// up to 6 seconds for a burn or poison left by the last creature to end, so that the
			// next fall in health is the new creature's doing
			for (float t = 0f; t < 6f && (effects.IsBurning() || effects.IsPoisonned()); t += 0.1f) Game.Frames(0.1f);
			Player.player.BloodHeal(100);
			Player.player.transform.position = hero;
			// a second for the hero to settle at his place before the creature comes out beside
			// him
			Game.Frames(1f);
			Enemy e = EnemyPoolManager.poolManager.LoadUnitReturn(name, at, null);
			e.MarkReady();
			return e;
		}

		// frames until the hero's health falls (at most so many seconds)
		static bool Hurts(float seconds, Action step = null)
		{
			float hp = Player.player.GetHP();
			// stops at the first fall; the step, if given, runs after each tenth of a second
			for (float t = 0f; t < seconds && Player.player.GetHP() >= hp; t += 0.1f)
			{
				Game.Frames(0.1f);
				if (step != null) step();
			}
			// only a fall below the health at the start counts; a heal in between does not
			return Player.player.GetHP() < hp;
		}

		// blows until it lies dead (a monkey may evade one)
		static void StrikeDead(Enemy e)
		{
			// at most four blows of 100, so one that is evaded leaves the next to kill
			for (int blow = 0; blow < 4 && !e.IsDead(); blow++)
			{
				e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 100f);
				Game.Frames(0.3f);
			}
			Assert.True(e.IsDead(), e.name + " died");
		}

		static GameObject Active(string name)
		{
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		// the cheat panel's spawn list (three demon monkeys) fills the first room; walking in wakes its demon
		// monkeys, who run at the hero, step out through a portal, come in at a flee point and their fire balls hurt him
		[Fact]
		public void TheDemonMonkeysOfTheRoomPortInAndBurnTheHero()
		{
			// ten looks half a second apart after the walk in, to catch the portal moves as they
			// play
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Enemies\nwait 0.1\nclick Vanara\nwait 0.1\nclick MonkeyDemon\nwait 0.1\nclick MonkeyDemon\n"
				+ "wait 0.1\nclick MonkeyDemon\nwait 0.1\nclick Play\nwait 0.5\nclick Continue\nwait 10\nclick PressToStart\nwait 3\n"
				+ "hold A 0.3\nhold W 8\nshow Monkey\n" + string.Concat(Enumerable.Repeat("wait 0.5\nshow MonkeyDemon\n", 10)) + "show HP\n", Game.SavedRun());

			Assert.Matches(@"EnemyPoolManager/MonkeyDemon\(Clone\) \(.*\) walking to .*; playing Run", run.After("show Monkey"));
			string later = run.Output.Substring(run.Output.IndexOf("> show MonkeyDemon"));
			Assert.Contains("playing PortalExit", later);
			Assert.Contains("playing PortalEntry", later);
			Assert.Matches("HP .* text \"[1-9]/10\"", run.After("show HP"));
		}

		[Fact]
		public void EachVanaraGoesAtTheHeroHurtsHimAndDies()
		{
			Game.NewRun();
			// up close: claws (and their champion's jump-in) that charge in, the basher who waits for the hero, the
			// baller's roll; the ranged monkeys' arrows and bolas; the fire monkey's burning claws
			foreach (string name in new[] { "MonkeyClaw", "MonkeyClawChamp", "MonkeyBasher", "MonkeyBaller", "MonkeyRange", "MonkeyEliteRange", "MonkeyFire" })
			{
				// the basher waits for the hero and the baller rolls from close, so they start 1.5
				// ahead, the others 5
				Enemy e = Beside(name, name == "MonkeyBasher" || name == "MonkeyBaller" ? 1.5f : 5f);
				Assert.True(Hurts(8f), name + " hurt the hero");
				// the claws' blow lands as their attack charges them in
				if (name.StartsWith("MonkeyClaw")) Assert.Equal(Enemy.EnemyState.Charge, e.GetEnemyState());
				StrikeDead(e);
			}

			// the trapper lays a trap and runs off; the hero who walks into it is hurt and held
			Enemy trapper = Beside("MonkeyTrapper", 5f);
			GameObject trap = null;
			Assert.True(Hurts(6f, () =>
			{
				// kept once found, since the trap goes inactive as it springs and Active would no
				// longer find it
				trap = trap ?? Active("Trap");
				if (trap != null) Player.player.transform.position = new Vector3(trap.transform.position.x, 0.6f, trap.transform.position.z);
			}), "the trap hurt the hero");
			Assert.False(trap.activeInHierarchy);
			StrikeDead(trapper);

			// the spearman throws his spears up into the sky, and they fall on the hero
			Enemy spear = Beside("MonkeySpear", 5f);
			for (float t = 0f; t < 4f && Active("SpearUp") == null; t += 0.1f) Game.Frames(0.1f);
			Assert.NotNull(Active("SpearUp"));
			Assert.True(Hurts(4f), "a falling spear hurt the hero");
			StrikeDead(spear);

			// the demon monkey, before the first room's door, steps out through a portal, comes in at the flee point
			// nearest the hero and shoots his fire ball at him
			Vector3 flee = GameObject.FindGameObjectsWithTag("FleePoint").Select(g => g.transform.position).OrderBy(p => p.sqrMagnitude).First();
			// the flee point pulled 4 back toward the floor's origin on the ground, e.g. flee (0,
			// 0, 30) gives (0, 0.6, 26); the demon starts 2 from there toward the flee point
			Vector3 door = new Vector3(flee.x, 0.6f, flee.z) - new Vector3(flee.x, 0f, flee.z).normalized * 4f;
			Enemy demon = Beside("MonkeyDemon", door, door + (flee - door).normalized * 2f);
			Assert.True(Hurts(6f), "the demon's fire ball hurt the hero");
			// to one decimal place: he came in at the flee point
			Assert.Equal(flee.z, demon.transform.position.z, 1);
			StrikeDead(demon);

			// a rat summoned for a creature runs at the hero (away from the traps left behind) and bursts on him
			Vector3 aside = new Vector3(-15f, 0.6f, -20f);
			// far from the traps the earlier creatures left
			Player.player.transform.position = aside;
			Game.Frames(1f);
			Enemy rat = EnemyPoolManager.poolManager.LoadUnitReturn("Rat", aside + Vector3.forward * 5f, null);
			rat.SetParentBoss(spear);
			Assert.True(Hurts(3f), "the rat hurt the hero");
			Assert.True(rat.IsHidden(), "the rat burst");
		}
	}
}
