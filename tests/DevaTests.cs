using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// the Deva: each type, readied beside the hero as its room readies it, sees him and strikes him with its
	// own move (a blow through its clip's events, a shot, a falling javelin, a spell), and dies under blows
	[Collection("Game")]
	public class DevaTests
	{
		// a creature of that name out of the pool, a few steps before the hero, readied (in its room: PathNode.StartRoom)
		static Enemy Ready(string name, PathNode room = null, float ahead = 5f)
		{
			Enemy e = EnemyPoolManager.poolManager.LoadUnitReturn(name, Player.player.transform.position + Vector3.forward * ahead, room);
			// marked ready at once, so it acts without the hero entering its room
			e.MarkReady();
			return e;
		}

		// the frames run until the hero's health falls (at most 15 s)
		static bool Hurts()
		{
			float hp = Player.player.GetHP();
			for (int i = 0; i < 60 && Player.player.GetHP() == hp; i++) Game.Frames(0.25f);
			return Player.player.GetHP() < hp;
		}

		// blows until it falls; its body then lies as a corpse to scavenge (a champion's sinks: it drops its loot)
		static void StrikeDead(Enemy e)
		{
			for (int i = 0; i < 30 && !e.IsDead(); i++)
			{
				// 3 physical damage a blow, each followed by half a second: at most 30 blows over
				// 15 s
				e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 3f);
				Run(0.5f);
			}
			// up to 5 s more for the body to be labelled a corpse or looted
			Run(5f, () => e.IsDeathLabelAssigned() || e.IsLooted());
			Assert.True(e.IsDead() && (e.IsDeathLabelAssigned() || e.IsLooted()), e.name + " lies dead");
			// the kills' xp may bring a level up: its rune web opens once no creature is left (and holds the game), and
			// is closed as its button closes it
			Run(2.5f, () => GameManager.gManager.GetGameState() == GameStates.GameState.InGameMenu);
			// the rune web is opened only if the level-up menu came; otherwise the next creature
			// is readied with the game running
			if (GameManager.gManager.GetGameState() == GameStates.GameState.InGameMenu)
			{
				StatsScreen.stats.OpenRuneWeb();
				Run(2f);
			}
		}

		// melee (blows through the clips' events: the infantry and its flame variant, the hammer, mace and spear men,
		// Gabbar the champion, the infantry hero), shots (archers, crossbows, javelins falling on the marked spot, their
		// champions and the archer hero), spells (the pyros' balls, the flying pyro's charge, the spreading pyro, the
		// frost wraith, the electric mage's falling ball, the mage hero)
		[Theory]
		[InlineData("DevaInfantry DevaFlameInfantry DevaHammerInfantry DevaMace DevaSpearmen DevaGabbarChamp DevaInfantryHero")]
		[InlineData("DevaArcher DevaArcherChamp DevaCrossBow DevaJavelin DevaJavelinChamp DevaArcherHero")]
		[InlineData("DevaPyro DevaFlyPyro DevaSpreadPyro DevaFrostWraith DevaElectric DevaMageHero")]
		public void EachStrikesTheHeroAndDiesUnderBlows(string names)
		{
			Game.NewRun("4", 2f);
			foreach (string name in names.Split(' '))
			{
				// healed and set back on the same spot before each creature, so one fight's wounds
				// and place don't carry into the next
				Player.player.BloodHeal(20f);
				Player.player.transform.position = new Vector3(0f, 0.6f, 0f);
				Game.Frames(0.5f);
				Enemy e = Ready(name);
				Assert.True(Hurts(), name + " hurt the hero");
				StrikeDead(e);
			}
		}

		// an archer tires once its shots reach its stamina (drawn between its class's bounds, a fraction): it stops
		// and catches its breath (Exhausted, which an archer plays as its taunt)
		[Fact]
		public void AnArcherTiresAfterAFewShots()
		{
			Game.NewRun("4", 2f);
			Player.player.transform.position = new Vector3(0f, 0.6f, 0f);
			Game.Frames(0.5f);
			Enemy archer = Ready("DevaArcher");
			Animation clips = archer.GetComponent<Animation>();
			// up to 60 s of frames for the archer to tire; the heal in Run keeps the hero alive
			// through its shots
			Run(60f, () => clips.IsPlaying("Taunt"));
			Assert.True(clips.IsPlaying("Taunt"), "the archer tired");
		}

		// the frames of that many seconds, the hero kept standing (as the cheat panel's heal would)
		static void Run(float seconds, Func<bool> until = null)
		{
			// the condition is checked before each quarter second, so a condition already met runs
			// no frames
			for (float t = 0f; t < seconds && (until == null || !until()); t += 0.25f)
			{
				Game.Frames(0.25f);
				Player.player.BloodHeal(20f);
			}
		}

		// a room's hero (given its buff as the floor readies its rooms) lends the room its buff (HeroUnit) while it lives;
		// the stone mage marks where the hero stands and raises a wall there; the healer sends its ball to a wounded
		// creature of the hero's room and heals it
		[Fact]
		public void AHeroBuffsItsRoomTheStoneMageRaisesAWallAndTheHealerHeals()
		{
			Game.NewRun("4", 2f);
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.FilteredEnemies().Count > 0 && !p.IsEnemySpecialRoom());
			Enemy hero = EnemyPoolManager.poolManager.LoadUnitReturn("DevaArcherHero", room.GetMidPoint().position + Vector3.forward * 4f, room);
			// SetHero hands back the buff it drew, which must be one of these two
			Assert.Contains(hero.SetHero(), new[] { EnemyEnums.HeroBuff.Inspire, EnemyEnums.HeroBuff.Protector });
			Player.player.transform.position = room.GetMidPoint().position + new Vector3(0f, 0.6f, 0f);
			Run(2f);
			Assert.Contains(Player.player.GetHeroStats().buffType, new[] { "Inspiring", "Protector" });
			StrikeDead(hero);
			// the buff leaves with the hero: once it is dead, the player carries no hero stats
			Assert.Null(Player.player.GetHeroStats());
			// the spot is taken before the mage comes, and the hero is not moved after, so the
			// wall should rise here
			Vector3 at = Player.player.transform.position;

			// five steps behind the hero rather than before him
			Enemy mage = Ready("DevaStoneMage", null, -5f);
			Run(5f);
			GameObject wall = GameObject.Find("MageWall");
			Assert.True(wall != null && wall.activeInHierarchy, "a wall rose");
			// only x and z are compared, so the wall's height doesn't count; it must stand within
			// 1.5 of the spot
			Assert.True(Vector3.Distance(new Vector3(wall.transform.position.x, 0f, wall.transform.position.z), new Vector3(at.x, 0f, at.z)) < 1.5f);
			StrikeDead(mage);

			Enemy ally = Ready("DevaInfantry", room, 3f);
			Enemy healer = Ready("DevaHealer", room, -6f);
			Run(0.5f);
			// small blows until the ally can be healed, at most 5, so it isn't killed before the
			// healer acts
			for (int i = 0; i < 5 && !ally.CanBeHealed(); i++)
			{
				ally.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Physical, 1f);
				Run(0.5f);
			}
			float wounded = ally.GetHp();
			// up to 15 s for any rise in its health
			Run(15f, () => ally.GetHp() > wounded);
			Assert.True(ally.GetHp() > wounded, "the healer healed the " + ally.name);
			StrikeDead(healer);
		}
	}

	// through the host: the cheat panel names the Deva spawns (the mace, hammer and spear men), so the first
	// room of the run saved from seed 4 holds them; they spawn as the hero walks in, strike him, and fall to his
	// swings (F3, the panel's heal, keeps him standing)
	[Collection("Game")]
	public class DevaHostTests
	{
		[Fact]
		public void TheRoomsDevaSpawnStrikeTheHeroAndFall()
		{
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Enemies\nwait 0.1\nclick DevaMace\nclick DevaHammerInfantry\nclick DevaSpearmen\nwait 0.1\n"
				+ "click Play\nwait 0.5\nclick Continue\nwait 10\nclick PressToStart\nwait 3\nhold A 0.3\nhold W 8\n"
				+ "show Deva\nwait 4\nshow HP\n" + string.Concat(Enumerable.Repeat(HostRun.Swings(1) + "press F3\n", 4))
				+ "wait 2\nshow Static\nshow Deva\n", Game.SavedRun());

			string spawned = run.After("show Deva");
			// each of the three names spawned once: three clones in the listing
			Assert.Equal(3, Regex.Matches(spawned, @"Deva(Mace|HammerInfantry|Spearmen)\(Clone\) \(").Count);
			int hp = int.Parse(Regex.Match(run.After("show HP"), "HP .* text \"(\\d+)/10\"").Groups[1].Value);
			// 10 is full health, so at most 9 means he was hit; 0 is allowed
			Assert.InRange(hp, 0, 9);
			Assert.Equal(3, Regex.Matches(run.After("show Static"), "text \"Dead Deva (Maceman|Hammer Infantry|Spearmen)\"").Count);
		}
	}
}
