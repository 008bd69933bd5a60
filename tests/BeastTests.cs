using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the Hathira and the Naga: each creature out of the pool beside the hero, woken as its room wakes it
	[Collection("Game")]
	public class BeastTests
	{
		/// <summary>
		/// The hero's HP is private, so the tests refill it by reflection between checks.
		/// </summary>
		static readonly FieldInfo heroHP = typeof(Player).GetField("currentHP", BindingFlags.Instance | BindingFlags.NonPublic);

		// the developers' panel puts a glaive thrower, a rapid shooter and a Hathira warrior on the
		// floor's list (the seed draws the list's third for each of the room's three places); the saved run continued,
		// the warriors spawn in the room ahead, run at the hero and hurt him; with the panel's god mode and weapon
		// power his blows kill them, and they lie dead
		[Fact]
		public void PickedHathiraSpawnHurtTheHeroAndDie()
		{
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Off\nclick Enemies\nwait 0.1\nclick Naga\nwait 0.1\nclick NagaGlaiver\nclick Hathira\nwait 0.1\n"
				+ "click ElephantRapidRanged\nclick ElephantWarrior\nclick Play\nwait 0.5\nclick Continue\nwait 10\nclick PressToStart\nwait 3\n"
				+ "hold A 0.3\nhold W 8\nshow Elephant\nhold W 0.8\nwait 5\nshow HP\nclick God Mode\nclick Weapon DPS\nwait 0.1\n" + HostRun.Swings(4)
				+ "wait 2\nshow Static\n", Game.SavedRun());

			// Each of the three warriors, one per place, must be seen running at the hero.
			Assert.Equal(3, Regex.Matches(run.After("show Elephant"), @"ElephantWarrior\(Clone\) \([^)]*\) walking to \([^)]*\); playing Run").Count);
			// HP reads "n/10"; 1 to 9 means hurt but alive, with god mode turned on only after
			// this.
			int hp = int.Parse(Regex.Match(run.After("show HP"), "HP .* text \"(\\d+)/10\"").Groups[1].Value);
			Assert.InRange(hp, 1, 9);
			Assert.Equal(3, Regex.Matches(run.After("show Static"), "text \"Dead Hathira Warrior\"").Count);
		}

		static Enemy Wake(string name, float ahead)
		{
			// Placed ahead along world +z, with no room given.
			Enemy e = EnemyPoolManager.poolManager.LoadUnitReturn(name, Player.player.transform.position + Vector3.forward * ahead, null);
			e.MarkReady();
			return e;
		}

		// each type runs at the hero or keeps its range, strikes him with its own move (a blow, a cannon shot, a
		// beam, a tornado, a glaive, a grenade) and hurts him; struck down in turn, it dies
		[Fact]
		public void EachHathiraAndNagaStrikesTheHeroAndDies()
		{
			Game.NewRun();
			Vector3 start = Player.player.transform.position;
			foreach (string name in new[] { "ElephantWarrior", "ElephantShieldInfantry", "ElephantInfantry", "ElephantInfantryChamp",
				"ElephantTornadoInfantry", "ElephantBeamRanged", "ElephantRangedFrost", "ElephantRangedPyro", "ElephantRangedChamp",
				"ElephantRapidRanged", "NagaInfantry", "NagaInfantryChamp", "NagaGlaiver", "NagaGlaiverChamp", "NagaFrostSupport",
				"NagaPyroSupport" })
			{
				// Full HP and the same spot for each type, so one type's hits don't carry into the
				// next.
				heroHP.SetValue(Player.player, 10f);
				Player.player.transform.position = start;
				Enemy e = Wake(name, 4f);
				// At most 300 steps of 0.05 s, 15 s in all, ending at the first hit.
				for (int i = 0; i < 300 && Player.player.GetHP() == 10f; i++) Game.Frames(0.05f);
				Assert.True(Player.player.GetHP() < 10f, name + " never hurt the hero");

				// the hero, kept on his feet, strikes it down
				for (int i = 0; i < 40 && !e.IsDead(); i++)
				{
					heroHP.SetValue(Player.player, 10f);
					// 5 damage per blow, 0.3 s apart: at most 40 blows, 200 damage over 12 s.
					e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 5f, false);
					Game.Frames(0.3f);
				}
				Assert.True(e.IsDead(), name + " never died");
				Game.Frames(2f);
				// the corpse goes back to the pool, as it does when it has decayed
				e.HideIt();
			}
		}

		static Rat[] ActiveRats()
		{
			return Engine.SceneObjects().Select(g => g.GetComponent<Rat>()).Where(r => r != null && r.gameObject.activeInHierarchy && !r.IsHidden()).ToArray();
		}

		// the Hathira champion, the hero out of his reach, calls out his two rats (when his summon has cooled down
		// first); each runs at the hero and bursts on him
		[Fact]
		public void SummonedRatsRunAtTheHeroAndBurst()
		{
			Game.NewRun();
			Enemy e = Wake("ElephantInfantryChamp", 8f);
			Rat[] rats = new Rat[0];
			// Up to 500 steps of 0.05 s, 25 s in all, for the summon to cool down and come.
			for (int i = 0; i < 500 && rats.Length == 0; i++)
			{
				heroHP.SetValue(Player.player, 10f);
				// the hero steps back whenever the champion comes close
				if ((e.transform.position - Player.player.transform.position).magnitude < 5f) Player.player.transform.position += Vector3.back * 6f;
				Game.Frames(0.05f);
				rats = ActiveRats();
			}
			Assert.Equal(2, rats.Length);
			// Each rat's last seen position, checked against the hero (within 1.5 m) once all have
			// gone.
			var last = rats.ToDictionary(r => r, r => r.transform.position);
			for (int i = 0; i < 60 && ActiveRats().Length > 0; i++)
			{
				foreach (Rat r in ActiveRats()) last[r] = r.transform.position;
				Game.Frames(0.05f);
			}
			Assert.Empty(ActiveRats());
			foreach (Vector3 at in last.Values) Assert.True((at - Player.player.transform.position).magnitude < 1.5f, "a rat burst at " + at);
		}

		// the shield bearer's shield turns a shot back and he takes no harm; blows shatter it (he stumbles), and
		// then they wound him
		[Fact]
		public void TheShieldTurnsShotsBackUntilBlowsShatterIt()
		{
			Game.NewRun();
			Enemy e = Wake("ElephantShieldInfantry", 6f);
			Game.Frames(0.2f);
			float whole = e.GetHp();

			// The last argument true makes the hit a shot: it is turned back, as the
			// DeflectProjectile shows, and HP stays unchanged.
			e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 2f, false, true);
			Assert.Equal(whole, e.GetHp());
			Assert.NotNull(GameObject.Find("DeflectProjectile"));

			// Three blows of 2, 0.1 s apart, shatter the shield without wounding him.
			for (int i = 0; i < 3; i++)
			{
				Game.Frames(0.1f);
				e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 2f, false);
			}
			Assert.False(e.IsShieldActive());
			Assert.True(e.GetComponent<Animation>().IsPlaying("Stumble"));
			Assert.Equal(whole, e.GetHp());
			Game.Frames(1f);
			e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 2f, false);
			Assert.True(e.GetHp() < whole);
		}

		// a Naga support that the hero walks up to in its room teleports away
		[Fact]
		public void ANagaSupportTeleportsAwayFromTheHero()
		{
			// floor 1 from seed 4: the room straight ahead of the start holds Deva infantry and flee points
			Game.NewRun();
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.GetRoomType() == RoomEnums.RoomType.Enemy);
			Player.player.transform.position = new Vector3(room.GetMidPoint().position.x, 0.6f, room.GetMidPoint().position.z);
			Game.Frames(2f);
			// Placed 2 m ahead inside the room; ending more than 4 m away, twice that distance,
			// shows it teleported.
			Enemy e = EnemyPoolManager.poolManager.LoadUnitReturn("NagaFrostSupport", Player.player.transform.position + Vector3.forward * 2f, room);
			e.MarkReady();
			Game.Frames(1.5f);

			Assert.True((e.transform.position - Player.player.transform.position).magnitude > 4f, e.transform.position.ToString());
		}
	}
}
