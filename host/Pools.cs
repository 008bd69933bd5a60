// Scene "Asura"'s pools and the prefabs they hand out: ObjectPooler's shots, markers and drops (each shot with the
// class that flies it: Arrow and its kinds, FireBall, Boomerang, EnemyFireBall, IceRain, ...), ParticlePooler's
// particles, PotPooler's pots, TrapPooler's bonfire; and the managers' scene fields: what each floor prefetches when
// it is generated (its creatures' shots and hits, the minimap marks, the orbs and souls of the dead), the hit colours
// of the weapon families. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using P = ObjectPooler.PrefabName;
using F = ParticlePooler.PrefabName;

namespace Host
{
	static partial class Scenes
	{
		// the class that flies each of ObjectPooler's shots (the ones its users take a component of); the others are
		// marks and drops that only show (blank)
		static readonly Dictionary<Type, P[]> shotClasses = new Dictionary<Type, P[]>
		{
			{ typeof(Arrow), new[] { P.Arrow, P.BossArrow, P.CrossBowArrow, P.ColdCannonShot, P.CannonShot, P.ChampColdCannonShot,
				P.HasiramaFireBall, P.HasiramaFireBallSwirl, P.HasiramaFireBallSwirl2, P.HasiramaFireBallSwirl3, P.InfantryHammer,
				P.MonkeyBossArrow, P.BossHammer, P.TrapArrow, P.ChampArrow, P.FearMissile } },
			{ typeof(FireBall), new[] { P.ColdBall, P.PyroBall, P.MahabalaShockwave, P.HealBall, P.RapidCannonShot, P.HammerProjectile,
				P.BossCannonShot, P.DemonPyroBall, P.FlameShockwave, P.BloodBall, P.MeteorSpread, P.IceBall } },
			{ typeof(Boomerang), new[] { P.LomashUltimate, P.Glaive, P.Boomerang, P.BossGlaive, P.ChampGlaive } },
			{ typeof(EnemyFireBall), new[] { P.Mine, P.Pyronade, P.frostnade, P.Rock, P.NagaSupportBossPyroNade } },
			{ typeof(IceShells), new[] { P.SpearUp, P.MonkeyBossSpearUp } },
			{ typeof(IceRain), new[] { P.SpearDown, P.MonkeyBossSpearDown, P.IceMineDown, P.FireMineDown } },
			{ typeof(FireRain), new[] { P.Arrowrain, P.HasiramaFirerain, P.ElectricBall, P.BolderRain } },
			{ typeof(RangeAttack), new[] { P.AsuraArrow, P.AsuraSpear, P.Ricochet, P.AsuraRotRang, P.AgniShastra, P.Jwala,
				P.Tusharakashastra, P.Vayushastra, P.Vidhyushastra, P.Khalbali, P.Anathema } },
			{ typeof(Bola), new[] { P.Bola, P.BossBola } },
			{ typeof(DeflectProjectile), new[] { P.DeflectProjectile } },
			{ typeof(Trap), new[] { P.Trap } },
			{ typeof(Shout), new[] { P.FearMissile } },
			{ typeof(SuckHealthOrb), new[] { P.NagaBossSuckHealthOrb, P.NagaBossSupportSuckHealthOrb } },
			{ typeof(HomingShot), new[] { P.AgniPrana } },
			{ typeof(LevelTrapBall), new[] { P.FireTotemBall, P.ColdTotemBall } },
			{ typeof(FrostWard), new[] { P.Abhizitta } },
			{ typeof(StunMeteor), new[] { P.StunMeteor } },
			{ typeof(ShrapitHealOrb), new[] { P.ShrapitHealOrb } },
			{ typeof(DamageStealOrb), new[] { P.DamageStealOrb } },
		};

		// what each shot carries, where its class reads a kind of its own
		static readonly Dictionary<P, EnemyFireBall.projectTile> grenades = new Dictionary<P, EnemyFireBall.projectTile>
		{
			{ P.Mine, EnemyFireBall.projectTile.Mine }, { P.Pyronade, EnemyFireBall.projectTile.FireBall },
			{ P.frostnade, EnemyFireBall.projectTile.Frost }, { P.Rock, EnemyFireBall.projectTile.Stun },
			{ P.NagaSupportBossPyroNade, EnemyFireBall.projectTile.FireBall },
		};

		// the Asura's boomerangs, and the element of each mage weapon's bolt (and of the blazing balls a kill releases
		// with the Anathema rune: the dark arts)
		static readonly P[] boomerangs = { P.Ricochet, P.AsuraRotRang };
		static readonly Dictionary<P, RangeAttack.AttackType> mageBolts = new Dictionary<P, RangeAttack.AttackType>
		{
			{ P.AgniShastra, RangeAttack.AttackType.Fire }, { P.Jwala, RangeAttack.AttackType.Fire },
			{ P.Tusharakashastra, RangeAttack.AttackType.Cold }, { P.Vayushastra, RangeAttack.AttackType.Wind },
			{ P.Vidhyushastra, RangeAttack.AttackType.Electric }, { P.Khalbali, RangeAttack.AttackType.Electric },
			{ P.Anathema, RangeAttack.AttackType.Fire },
		};

		// the ground markers an aiming enemy slides towards the Asura: the marker with its Indicator
		static readonly P[] spotters = { P.Spotter, P.SpotterGreen, P.MonkeyRedSpotter, P.NagaBossSpotter, P.NagaSupportBossSpotter, P.ArcherBossSpotter };

		static void RegisterPools()
		{
			var shots = new Dictionary<P, List<Type>>();
			foreach (var kind in shotClasses)
				foreach (P name in kind.Value)
				{
					List<Type> types;
					if (!shots.TryGetValue(name, out types)) shots[name] = types = new List<Type>();
					types.Add(kind.Key);
				}
			foreach (var shot in shots)
			{
				P name = shot.Key;
				Type[] types = shot.Value.ToArray();
				Prefabs.builders[name.ToString()] = () => Shot(name, types);
			}
			foreach (P name in spotters)
			{
				P n = name;
				Prefabs.builders[n.ToString()] = () => SpotterMark(n.ToString());
			}
			foreach (F name in Enum.GetValues(typeof(F)))
			{
				if (name == F.None) continue;
				string n = name.ToString();
				Prefabs.builders[n] = () => Particle(n, 1f);
			}
			// the particles that do something: a burning floor that spreads the blast's fire, and the fear wave
			// that a Hathira shooter sends flying
			foreach (F name in new[] { F.FloorFireBlast, F.NagaSupportBossFloorFireBlast })
			{
				string n = name.ToString();
				Prefabs.builders[n] = () =>
				{
					GameObject go = Particle(n, 2f);
					go.AddComponent<FireImpactSpread>();
					return go;
				};
			}
			Prefabs.builders[F.FearAOE.ToString()] = () =>
			{
				GameObject go = Particle(F.FearAOE.ToString(), 1f);
				BoxCollider box = go.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(2f, 1f, 1f);
				Rigidbody body = go.AddComponent<Rigidbody>();
				body.isKinematic = true;
				body.useGravity = false;
				go.AddComponent<Arrow>();
				return go;
			};
			foreach (PotPooler.PotName name in Enum.GetValues(typeof(PotPooler.PotName)))
			{
				if (name == PotPooler.PotName.None) continue;
				string n = name.ToString();
				Prefabs.builders[n] = () => Pot(n);
			}
			Prefabs.builders[TrapPooler.TrapName.BonFireTrap.ToString()] = BonFireTrap;
		}

		// a shot: its flying class on a small trigger box that meets the Asura, the walls and the creatures
		static GameObject Shot(P name, Type[] types)
		{
			GameObject go = new GameObject(name.ToString());
			go.tag = Tags.Tag.Magic.ToString();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.4f, 0.4f, 0.8f);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			foreach (Type t in types)
			{
				Component c = go.AddComponent(t);
				if (c is EnemyFireBall) Set(c, "pType", grenades[name]);
				if (c is LevelTrapBall) ((LevelTrapBall)c).damage = 1f;
				if (c is RangeAttack && Array.IndexOf(boomerangs, name) >= 0) Set(c, "isBoomerang", true);
				if (c is RangeAttack && mageBolts.ContainsKey(name))
				{
					Set(c, name == P.Anathema ? "darkArts" : "isMageBall", true);
					Set(c, "attackProjectile", mageBolts[name]);
				}
				if (c is IceRain)
				{
					Set(c, "pType", name == P.IceMineDown || name == P.FireMineDown ? IceRain.ProjectileType.Mine : IceRain.ProjectileType.Spear);
					Placeholders.Empty((UnityEngine.Object)c, "parent");
					// a mine carries no javelin; the fire mine burns, the ice mine freezes
					if (name == P.IceMineDown || name == P.FireMineDown) Placeholders.Empty((UnityEngine.Object)c, "defaultObj", "poisonObj", "bossObj");
					((IceRain)c).isFreeze = name != P.FireMineDown;
					body.useGravity = true;
				}
				// a rain is a rigid body that falls, its top turned to the ground, the way its FireRain pushes it; Dhanvira's
				// Arrowrain lands as an arrow
				if (c is FireRain)
				{
					body.isKinematic = false;
					body.useGravity = true;
					go.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
					((FireRain)c).isArrow = name == P.Arrowrain;
				}
			}
			DevaShot(name, go);
			if (name == P.Arrow || name == P.ChampArrow || name == P.BossArrow || name == P.MonkeyBossArrow || name == P.TrapArrow)
				go.tag = Tags.Tag.Arrow.ToString();
			if (Array.IndexOf(shotClasses[typeof(RangeAttack)], name) >= 0)
				go.tag = Tags.Tag.PlayerArrow.ToString();
			Placeholders.FillPrefab(go);
			return go;
		}

		static GameObject SpotterMark(string name)
		{
			GameObject go = new GameObject(name);
			GameObject indicator = Make("Indicator", go.transform);
			BoxCollider box = indicator.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.6f, 1f, 0.6f);
			indicator.AddComponent<Spotter>();
			return go;
		}

		// a pot that the Asura's blows and shots break
		static GameObject Pot(string name)
		{
			GameObject go = new GameObject(name);
			go.tag = Tags.Tag.InteractiveObstacle.ToString();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0.5f, 0f);
			go.AddComponent<InteractiveObstacle>();
			return go;
		}

		// the bonfire: three blows put it out; it burns the Asura who walks into it
		static GameObject BonFireTrap()
		{
			GameObject go = new GameObject("BonFireTrap");
			go.tag = Tags.Tag.Trap.ToString();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 0.5f, 0f);
			box.size = new Vector3(1.2f, 1f, 1.2f);
			go.AddComponent<NavMeshObstacle>();
			HitFlash flash = go.AddComponent<HitFlash>();
			BonFire fire = go.AddComponent<BonFire>();
			fire.trapHP = 3f;
			fire.obType = TrapBase.ObstacleType.BonFire;
			fire.trapName = "Bonfire";
			fire.bCollider = box;
			fire.navObstacle = go.GetComponent<NavMeshObstacle>();
			fire.offObjects = new List<GameObject> { Make("Fire", go.transform) };
			Set(fire, "trapTrans", go.transform);
			Set(fire, "flash", flash);
			GameObject burst = Particle("BreakParticle", 1f), sparks = Particle("HitParticle", 0.5f);
			burst.transform.parent = go.transform;
			sparks.transform.parent = go.transform;
			Set(fire, "breakParticle", burst.GetComponent<ParticleSystem>());
			Set(fire, "hitParticle", sparks.GetComponent<ParticleSystem>());
			Placeholders.Empty(fire, "room", "spikeAnim");
			Placeholders.FillPrefab(go);
			return go;
		}

		// ---- the managers' scene fields

		static readonly P[] marks = { P.Minimap, P.Minimap2, P.DeathMinimap, P.DeathMinimap2 };

		// each floor's prefetch: its creatures' shots and markers, then what every floor needs (the minimap marks of
		// the creatures, the xp orbs, the gibs of a scavenged corpse)
		static readonly P[][] floorShots =
		{
			new[] { P.Arrow, P.Arrow, P.Arrow, P.SpearUp, P.SpearDown, P.Spotter, P.DropRing, P.PyroBall, P.HealBall, P.InfantryHammer, P.DevaSoul, P.DevaSoul },
			new[] { P.Arrow, P.Arrow, P.Arrow, P.Bola, P.Trap, P.Trap, P.SpearUp, P.SpearDown, P.Spotter, P.DropRingGreen, P.DemonPyroBall, P.MonkeyFiretrail, P.MonkeyFiretrail, P.VanaraSoul, P.VanaraSoul },
			new[] { P.CannonShot, P.CannonShot, P.ColdCannonShot, P.ColdCannonShot, P.RapidCannonShot, P.RapidCannonShot, P.RapidCannonShot, P.MahabalaShockwave, P.HathiraSoul, P.HathiraSoul },
			new[] { P.Glaive, P.Glaive, P.Glaive, P.BloodBall, P.IceBall, P.Pyronade, P.frostnade, P.NagaSoul, P.NagaSoul },
			new[] { P.PyroBall, P.PyroBall, P.ColdBall, P.Arrow, P.CannonShot, P.Glaive, P.MageWall, P.DevaSoul, P.HathiraSoul, P.VanaraSoul, P.NagaSoul },
		};

		static readonly F[] commonHits =
		{
			F.ArrowHitParticle, F.ArrowHitParticle, F.GroundHitParticleLarge, F.DeathParticle, F.DeathParticle, F.Blood2, F.Blood3,
			F.DeathBlood, F.Miss, F.Critical, F.PotBreak, F.ScavengeBlood, F.BossEnterance, F.Summoning, F.RangeLockLocked,
		};

		static readonly F[][] floorHits =
		{
			new[] { F.GroundHitFire, F.MaceSmash, F.GabarTeleportIn, F.GabarTeleportOut, F.DevaEnemyHeal, F.HealHit, F.JavelinGroundHitParticle },
			new[] { F.GroundHitRock, F.DemonMonkeyFireHitParticle, F.VanaraEnemyHeal },
			new[] { F.HammerSlam, F.ElephantShieldBreak, F.HathiraEnemyHeal, F.FireHitParticle, F.ColdHitParticle },
			new[] { F.GlaiveHitParticle, F.NagaPyroTeleport, F.NagaFrostTeleport, F.BloodLustTrigger, F.IceLustTrigger, F.NagaEnemyHeal },
			new[] { F.HasiramaGroundHit, F.FireHitParticle, F.ColdHitParticle, F.GlaiveHitParticle, F.HammerSlam },
		};

		static void Pools(Dictionary<Type, Component> made)
		{
			var objects = new List<LevelPrefetch>();
			var particles = new List<LevelParticlesPrefetch>();
			for (int floor = 0; floor < 5; floor++)
			{
				var shots = new List<ProjectilePrefetch>();
				foreach (var g in Count(floorShots[floor]))
					shots.Add(new ProjectilePrefetch { prefetch = g.Key, quantity = g.Value * 2 });
				foreach (P mark in marks) shots.Add(new ProjectilePrefetch { prefetch = mark, quantity = 6 });
				shots.Add(new ProjectilePrefetch { prefetch = P.Orb, quantity = 8 });
				shots.Add(new ProjectilePrefetch { prefetch = P.DevaGibs, quantity = 2 });
				objects.Add(new LevelPrefetch { prefetchList = shots, prefetchStatus = true });
				var hits = new List<ParticlePrefetch>();
				foreach (var g in Count(commonHits)) hits.Add(new ParticlePrefetch { prefetch = g.Key, quantity = g.Value * 2 });
				foreach (var g in Count(floorHits[floor])) hits.Add(new ParticlePrefetch { prefetch = g.Key, quantity = g.Value * 2 });
				particles.Add(new LevelParticlesPrefetch { prefetchList = hits, prefetchStatus = true });
			}
			Set(made[typeof(ObjectPooler)], "levelPrefetch", objects);
			ParticlePooler particlePooler = (ParticlePooler)made[typeof(ParticlePooler)];
			Set(particlePooler, "particles", new List<ParticleSystem>());
			Set(particlePooler, "particlesGo", new List<GameObject>());
			Set(particlePooler, "levelPrefetch", particles);
			// the level's ambient particles: this scene has none to prefetch
			Set(made[typeof(LevelParticlePooling)], "levelPrefetch", new List<LevelParticlesPrefetcher>());
			Set(made[typeof(LevelParticlePooling)], "particlePool", new List<GameObject>());
			HitColours((HitParticleManager)made[typeof(HitParticleManager)]);
		}

		static Dictionary<T, int> Count<T>(T[] names)
		{
			var counts = new Dictionary<T, int>();
			foreach (T n in names) counts[n] = counts.ContainsKey(n) ? counts[n] + 1 : 1;
			return counts;
		}

		// the colour of a hit by each family of weapons: venom green, storm purple, lightning yellow, fire red, frost blue
		static void HitColours(HitParticleManager hits)
		{
			hits.greenList = new List<ArmoryEnums.WeaponType> { ArmoryEnums.WeaponType.RW_VeeshDhanush, ArmoryEnums.WeaponType.JW_VeeshBhala, ArmoryEnums.WeaponType.W_Nagin, ArmoryEnums.WeaponType.BW_Nagagaami };
			hits.purpleList = new List<ArmoryEnums.WeaponType> { ArmoryEnums.WeaponType.MW_VayuRaksa, ArmoryEnums.WeaponType.W_Vayrakh };
			hits.yellowList = new List<ArmoryEnums.WeaponType> { ArmoryEnums.WeaponType.MW_Vidhyutvan, ArmoryEnums.WeaponType.W_UlkaHathoda };
			hits.redList = new List<ArmoryEnums.WeaponType> { ArmoryEnums.WeaponType.MW_Agniraksa, ArmoryEnums.WeaponType.MW_Jwala, ArmoryEnums.WeaponType.W_AgniMaul };
			hits.blueList = new List<ArmoryEnums.WeaponType> { ArmoryEnums.WeaponType.MW_Tusharaka };
			hits.greenColor = new Color(0.2f, 0.9f, 0.3f, 1f);
			hits.purpleColor = new Color(0.7f, 0.2f, 0.9f, 1f);
			hits.yellowColor = new Color(1f, 0.9f, 0.2f, 1f);
			hits.redColor = new Color(1f, 0.25f, 0.1f, 1f);
			hits.blueColor = new Color(0.3f, 0.6f, 1f, 1f);
			hits.whiteColor = Color.white;
		}
	}
}
