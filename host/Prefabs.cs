// Scene "Asura"'s creatures, as the project's prefabs hold them: every unit that a floor spawns by its EnemyEnum
// name (the floors' lists, champions and their reinforcements, bosses and theirs, heroes, chest enemies, the Naga
// wraiths and the rats that bosses summon), and the parts a creature loads for itself (selection rings, auras, hit
// particles). A creature is one object carrying its class (the units table says which), its stats, the parts that
// Enemy reads (body, colliders, agent, the serializable helpers), and the clips its class plays, with the animation
// events that call what only animation events call (a blow lands, an attack ends, a reaction ends, a body lands, a
// corpse is ready to loot). The art is blank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Race = EnemyEnums.Race;
using Tier = CharStats.Tier;

namespace Host
{
	static partial class Scenes
	{
		// how a unit fights: up close, with a bow or gun, or with spells
		enum Role { Melee, Ranged, Magic }

		/// <summary>
		/// One row of the units table: plain data that U fills, that Hero or Boss may mark, and
		/// that Creature reads once for each prefab it builds.
		/// </summary>
		sealed class Unit
		{
			/// <summary>
			/// Used three ways: as the builder key in Prefabs.builders, as the GameObject's name,
			/// and as the text Creature hands to Enum.Parse for EnemyEnums.EnemyEnum. A name with
			/// no matching enum member therefore throws the first time its builder runs.
			/// </summary>
			internal string name;
			/// <summary>
			/// The Enemy subclass that Creature adds with AddComponent. ClipOwner also uses it to
			/// find the clip list, and Stats and BaseStats compare it directly
			/// (ElephantShieldInfantry, GrandMagi, MonkeyBasher, HammerInfantry).
			/// </summary>
			internal Type type;
			/// <summary>
			/// Sets the stats' race. It also decides armour (every Hathira), voice pitch, hero
			/// buffs, the relic drop ("AnkhOf" + race) and the event that the JumpIn and SpawnTaunt
			/// clips call.
			/// </summary>
			internal Race race;
			/// <summary>
			/// Goes straight into CharStats.enemyTier. It also picks the xp string, and together
			/// with Melee it switches on evasion for Tier2.
			/// </summary>
			internal Tier tier;
			/// <summary>
			/// Sets isRangeUnit and isMagicUnit. It also chooses attack ranges, flee cooldown, dash
			/// speed, projectile speeds and magic armour.
			/// </summary>
			internal Role role;
			/// <summary>
			/// hp and damage are first-floor values that FloorStats grows into five per-floor
			/// numbers. moveSpeed goes unchanged to both the NavMeshAgent and CharStats.
			/// </summary>
			internal float hp, damage, moveSpeed;
			/// <summary>
			/// Copied to Enemy.sAttack. Pyro and Poison also add the matching resistance in Stats;
			/// Cold, Electric and Earth add none.
			/// </summary>
			internal Enemy.SpecialAttack attack = Enemy.SpecialAttack.None;
			// fields of the class or its stats switched on for this unit (isThar, isTornado, canTp, ...)
			internal string[] flags = new string[0];
			/// <summary>
			/// Set only through Hero and Boss. boss decides which pair of stat components the
			/// creature gets and which xp and armour it has; hero sets isHeroUnit and gives the
			/// race's hero buffs.
			/// </summary>
			internal bool hero, boss;
		}

		/// <summary>
		/// Splits flags on single spaces and drops empty entries, so "" gives an empty array and "a
		/// b" gives two flags. Each flag must later match a bool field on one of the root's
		/// components, or Flag throws when the prefab is built.
		/// </summary>
		static Unit U(string name, Type type, Race race, Tier tier, Role role, float hp, float damage, float moveSpeed, string flags = "", Enemy.SpecialAttack attack = Enemy.SpecialAttack.None)
		{
			// Every argument lands in the field of the same name; only flags is transformed first.
			return new Unit
			{
				name = name, type = type, race = race, tier = tier, role = role, hp = hp, damage = damage, moveSpeed = moveSpeed, attack = attack,
				flags = flags.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
			};
		}

		/// <summary>
		/// Hero and Boss change the Unit they are given and return that same object, so they can
		/// wrap a U call inside the array initializer.
		/// </summary>
		static Unit Hero(Unit u) { u.hero = true; return u; }
		/// <summary>
		/// A boss row gets BossCharStats and BossStats in Creature instead of CharStats and
		/// BaseStats.
		/// </summary>
		static Unit Boss(Unit u) { u.boss = true; return u; }

		/// <summary>
		/// Short aliases that keep the table rows readable. As consts they are compile-time values
		/// and add no fields.
		/// </summary>
		const Race Deva = Race.Deva, Vanara = Race.Vanara, Hathira = Race.Hathira, Naga = Race.Naga;
		/// <summary>
		/// Role aliases used by the units table.
		/// </summary>
		const Role Melee = Role.Melee, Ranged = Role.Ranged, Magic = Role.Magic;
		/// <summary>
		/// Earth has no alias, so the one row that uses it spells out the full enum member.
		/// </summary>
		const Enemy.SpecialAttack Pyro = Enemy.SpecialAttack.Pyro, Cold = Enemy.SpecialAttack.Cold,
			Poison = Enemy.SpecialAttack.Poison, Electric = Enemy.SpecialAttack.Electric;

		// every unit by the name it is loaded by, and its class. A name that a class checks for itself runs on that
		// class (Infantry: the flame and blaze infantry; Magi: the pyro, flying and spreading pyros; ElephantRanged:
		// the pyro and frost shooters; MonkeyRange: the elite and poison ranged; ElephantInfantry: the tornado);
		// a name that names a class runs on it (NagaGlaiver, ElephantWarrior, MonkeyBasher, ...); the champions on
		// their champion classes; Lomash is GrandMagi (his shield and spells) and Hasirama MageBoss (his beam,
		// flares and fire rain); the others by their family: spearmen on SpearMen, maces on MaceMen,
		// crossbows on CrossBow, claws on MonkeyMelee, the demon monkey on MonkeyMage. Health and damage are the
		// first floor's; later floors scale them (FloorStats). Heroes fight as their race's plain class.
		static readonly Unit[] units =
		{
			// Deva
			U("DevaMilitia", typeof(Infantry), Deva, Tier.Tier1, Melee, 3, 1, 3.5f),
			U("DevaInfantry", typeof(Infantry), Deva, Tier.Tier1, Melee, 4, 1, 3.5f),
			U("DevaInfantryPoison", typeof(Infantry), Deva, Tier.Tier1, Melee, 4, 1, 3.5f, "", Poison),
			U("DevaFlameInfantry", typeof(Infantry), Deva, Tier.Tier2, Melee, 6, 1, 3.5f, "", Pyro),
			U("DevaBlazeInfantry", typeof(Infantry), Deva, Tier.Tier2, Melee, 6, 1, 3.5f, "", Pyro),
			U("DevaHammerInfantry", typeof(HammerInfantry), Deva, Tier.Tier2, Melee, 7, 2, 3f),
			U("DevaMace", typeof(MaceMen), Deva, Tier.Tier2, Melee, 6, 2, 3f),
			U("DevaSpearmen", typeof(SpearMen), Deva, Tier.Tier1, Melee, 4, 1, 3.5f),
			U("DevaEliteSpearmen", typeof(SpearMen), Deva, Tier.Tier2, Melee, 7, 2, 4f),
			U("DevaGabbarChamp", typeof(InfantryChamp), Deva, Tier.Champ, Melee, 30, 2, 4f, "canTp"),
			U("DevaArcher", typeof(Archer), Deva, Tier.Tier2, Ranged, 4, 1, 3.5f),
			U("DevaForestBowman", typeof(Archer), Deva, Tier.Tier1, Ranged, 3, 1, 3.5f),
			U("DevaArcherPoison", typeof(Archer), Deva, Tier.Tier1, Ranged, 4, 1, 3.5f, "", Poison),
			U("DevaArcherChamp", typeof(ArcherChamp), Deva, Tier.Champ, Ranged, 25, 2, 4f),
			U("DevaCrossBow", typeof(CrossBow), Deva, Tier.Tier1, Ranged, 4, 1, 3f),
			U("DevaEliteCrossBow", typeof(CrossBow), Deva, Tier.Tier2, Ranged, 6, 2, 3f, "crossBowElite"),
			U("DevaJavelin", typeof(Javelin), Deva, Tier.Tier1, Ranged, 4, 1, 3.5f),
			U("DevaEliteJavelin", typeof(Javelin), Deva, Tier.Tier2, Ranged, 6, 2, 3.5f),
			U("DevaJavelinChamp", typeof(JavelinChamp), Deva, Tier.Champ, Ranged, 25, 2, 4f),
			U("DevaHealer", typeof(Healer), Deva, Tier.Tier1, Magic, 4, 1, 3.5f),
			U("DevaPyro", typeof(Magi), Deva, Tier.Tier1, Magic, 4, 1, 3f, "", Pyro),
			U("DevaFlyPyro", typeof(Magi), Deva, Tier.Tier2, Magic, 5, 2, 3f, "", Pyro),
			U("DevaSpreadPyro", typeof(Magi), Deva, Tier.Tier2, Magic, 5, 1, 3f, "isSpreadShooter", Pyro),
			U("DevaFrostWraith", typeof(Magi), Deva, Tier.Tier2, Magic, 5, 1, 3f, "", Cold),
			U("DevaElectric", typeof(ElectricMagi), Deva, Tier.Tier2, Magic, 5, 2, 3f, "", Electric),
			U("DevaStoneMage", typeof(StoneMage), Deva, Tier.Tier2, Magic, 6, 2, 3f, "", Enemy.SpecialAttack.Earth),
			// Hathira
			U("ElephantInfantry", typeof(ElephantInfantry), Hathira, Tier.Tier1, Melee, 8, 2, 3f),
			U("ElephantInfantryChamp", typeof(ElephantInfantryChamp), Hathira, Tier.Champ, Melee, 40, 3, 3.5f),
			U("ElephantTornadoInfantry", typeof(ElephantInfantry), Hathira, Tier.Champ, Melee, 40, 3, 3.5f, "isTornado"),
			U("ElephantWarrior", typeof(ElephantWarrior), Hathira, Tier.Tier1, Melee, 8, 2, 3f),
			U("ElephantEliteWarrior", typeof(ElephantWarrior), Hathira, Tier.Tier2, Melee, 12, 3, 3f),
			U("ElephantShieldInfantry", typeof(ElephantShieldInfantry), Hathira, Tier.Tier2, Melee, 10, 2, 2.5f),
			U("ElephantBeamRanged", typeof(ElephantBeamer), Hathira, Tier.Tier2, Ranged, 10, 3, 2.5f),
			U("ElephantRangedFrost", typeof(ElephantRanged), Hathira, Tier.Tier1, Ranged, 8, 2, 2.5f, "", Cold),
			U("ElephantRangedPyro", typeof(ElephantRanged), Hathira, Tier.Tier1, Ranged, 8, 2, 2.5f, "", Pyro),
			U("ElephantRangedChamp", typeof(ElephantRangedChamp), Hathira, Tier.Champ, Ranged, 40, 3, 3f, "", Cold),
			U("ElephantRapidRanged", typeof(ElephantRapidRanged), Hathira, Tier.Tier1, Ranged, 8, 2, 2.5f),
			// Naga
			U("NagaInfantry", typeof(NagaInfantry), Naga, Tier.Tier1, Melee, 8, 2, 4f),
			U("NagaPoisonInfantry", typeof(NagaInfantry), Naga, Tier.Tier1, Melee, 8, 2, 4f, "", Poison),
			U("NagaInfantryChamp", typeof(NagaInfantryChamp), Naga, Tier.Champ, Melee, 45, 3, 4.5f),
			U("NagaWraith", typeof(NagaInfantry), Naga, Tier.Tier1, Melee, 3, 1, 4.5f),
			U("NagaGlaiver", typeof(NagaGlaiver), Naga, Tier.Tier1, Ranged, 8, 2, 3.5f),
			U("NagaGlaiverChamp", typeof(NagaGlaiverChamp), Naga, Tier.Champ, Ranged, 45, 3, 4f),
			U("NagaFrostSupport", typeof(NagaSupport), Naga, Tier.Tier2, Magic, 8, 2, 3.5f, "", Cold),
			U("NagaPyroSupport", typeof(NagaSupport), Naga, Tier.Tier2, Magic, 8, 2, 3.5f, "", Pyro),
			// Vanara
			U("MonkeyClaw", typeof(MonkeyMelee), Vanara, Tier.Tier1, Melee, 5, 1, 4.5f),
			U("MonkeyClawPoison", typeof(MonkeyMelee), Vanara, Tier.Tier1, Melee, 5, 1, 4.5f, "", Poison),
			U("MonkeyClawElite", typeof(MonkeyMelee), Vanara, Tier.Tier2, Melee, 8, 2, 4.5f),
			U("MonkeyClawChamp", typeof(MonkeyMeleeChamp), Vanara, Tier.Champ, Melee, 6, 2, 5f),
			U("MonkeyBasher", typeof(MonkeyBasher), Vanara, Tier.Tier2, Melee, 8, 2, 4f),
			U("MonkeyBaller", typeof(MonkeyBaller), Vanara, Tier.Tier1, Melee, 6, 1, 4f),
			U("MonkeySpear", typeof(MonkeySpear), Vanara, Tier.Tier1, Ranged, 5, 1, 4f),
			U("MonkeyTrapper", typeof(MonkeyTrapper), Vanara, Tier.Tier1, Ranged, 5, 1, 4f),
			U("MonkeyFire", typeof(MonkeyFire), Vanara, Tier.Tier2, Melee, 7, 2, 4.5f, "", Pyro),
			U("MonkeyDemon", typeof(MonkeyMage), Vanara, Tier.Tier2, Magic, 8, 2, 4f, "", Pyro),
			U("MonkeyRange", typeof(MonkeyRange), Vanara, Tier.Tier1, Ranged, 5, 1, 4f),
			U("MonkeyEliteRange", typeof(MonkeyRange), Vanara, Tier.Tier2, Ranged, 7, 2, 4f),
			U("MonkeyPoisonRange", typeof(MonkeyRange), Vanara, Tier.Tier1, Ranged, 5, 1, 4f, "", Poison),
			U("Rat", typeof(Rat), Vanara, Tier.Tier1, Melee, 1, 1, 5f),
			// heroes: a race's plain fighter that buffs the room
			Hero(U("DevaInfantryHero", typeof(Infantry), Deva, Tier.Tier2, Melee, 12, 2, 3.5f)),
			Hero(U("DevaArcherHero", typeof(Archer), Deva, Tier.Tier2, Ranged, 10, 2, 3.5f)),
			Hero(U("DevaMageHero", typeof(Magi), Deva, Tier.Tier2, Magic, 10, 2, 3f, "", Pyro)),
			Hero(U("ElephantHero", typeof(ElephantWarrior), Hathira, Tier.Tier2, Melee, 16, 3, 3f)),
			Hero(U("NagaHero", typeof(NagaGlaiver), Naga, Tier.Tier2, Ranged, 14, 3, 3.5f)),
			Hero(U("MonkeyHero", typeof(MonkeyMelee), Vanara, Tier.Tier2, Melee, 12, 2, 4.5f)),
			// bosses
			Boss(U("InfantryBoss", typeof(InfantryBoss), Deva, Tier.Boss, Melee, 80, 2, 4f)),
			Boss(U("ArcherBoss", typeof(ArcherBoss), Deva, Tier.Boss, Ranged, 70, 2, 4f)),
			Boss(U("Lomash", typeof(GrandMagi), Deva, Tier.Boss, Magic, 70, 2, 3.5f)),
			Boss(U("Hasirama", typeof(MageBoss), Deva, Tier.Boss, Magic, 150, 4, 4f)),
			Boss(U("MonkeyBoss", typeof(MonkeyBoss), Vanara, Tier.Boss, Melee, 110, 3, 4f)),
			Boss(U("MonkeyRangeBoss", typeof(MonkeyRangeBoss), Vanara, Tier.Boss, Ranged, 100, 3, 4.5f)),
			Boss(U("MonkeyMeleeBossGreen", typeof(MonkeyMeleeBossGreen), Vanara, Tier.Boss, Ranged, 60, 3, 4.5f)),
			Boss(U("MonkeyMeleeBossRed", typeof(MonkeyMeleeBoss), Vanara, Tier.Boss, Melee, 60, 3, 4.5f)),
			Boss(U("ElephantBoss", typeof(ElephantBoss), Hathira, Tier.Boss, Melee, 130, 4, 3.5f)),
			Boss(U("ElephantRangedBoss", typeof(ElephantRangedBoss), Hathira, Tier.Boss, Ranged, 120, 4, 3f)),
			Boss(U("ElephantInfantryBoss", typeof(ElephantInfantryBoss), Hathira, Tier.Boss, Melee, 130, 4, 3.5f)),
			Boss(U("NagaBoss", typeof(NagaBoss), Naga, Tier.Boss, Melee, 140, 4, 4.5f)),
			Boss(U("NagaSupportBoss", typeof(NagaSupportBoss), Naga, Tier.Boss, Magic, 130, 4, 4f)),
		};

		// the clips each class plays: "Name length [loop][: time Method, ...]" (a "_" in a name stands for a space).
		// Clips every creature shares (idle, run, reactions, stuns, deaths) come from CommonClip unless a class
		// gives its own. Times are seconds into the clip at speed 1.
		static readonly Dictionary<Type, string[]> clipsOf = new Dictionary<Type, string[]>
		{
			{ typeof(Infantry), new[] {
				"Attack1 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"Attack2 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"Crit 1.2: .1 LeapAttack, .5 PlayAttackSound, .6 Stop, 1.15 AttackFinished",
				"Shockwave 1.4: .2 ChargeOn, .8 Shockwave, 1.35 AttackFinished",
				"Throw 1.2: .2 InfantrySpell, .6 Hammer, 1.15 AttackFinished",
				"ThrowLoop 1 loop", "ThrowEnd 0.8: .75 AttackFinished",
				"JumpIn 1.2: .55 Land, .6 ReachedGround", "Taunt 1.5", "Absorb 1.5", "IdleLook 2.5" } },
			{ typeof(HammerInfantry), new[] {
				"Attack1 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"Attack2 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"Throw 1.4: .2 InfantrySpell, .7 Hammer, 1.35 AttackFinished",
				"ThrowEnd 0.8: .75 AttackFinished", "Crit 1.2", "Shockwave 1.4",
				"JumpIn 1.2: .55 Land, .6 ReachedGround", "Taunt 1.5", "Absorb 1.5", "IdleLook 2.5" } },
			{ typeof(MaceMen), new[] {
				"Attack1 1.4: .05 AttackStarted, .15 FreezeSight, .2 MoveAhead, .6 Stop, .65 PlayAttackSound, .7 Land, 1.35 AttackFinished",
				"Crit 1.2", "JumpIn 1.2: .6 ReachedGround", "Taunt 1.5", "IdleLook 2.5" } },
			{ typeof(SpearMen), new[] {
				"SpearStart 0.6: .1 SpearTrailOn, .55 Slide", "SpearRun 0.6 loop", "SpearEnd 0.8: .75 AttackFinished",
				"Taunt 1.5: 1.45 TauntEnd", "JumpIn 1.2: .6 ReachedGround", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(Archer), new[] {
				"RangeAttack 1.0: .1 Draw, .25 AttackFreeze, .3 Pull, .5 PlayAttackSound, .95 AttackEnd",
				"RangeAttack2 1.2: .1 Draw, .3 Pull, .6 PlayAttackSound, 1.15 AttackEnd",
				"RangeAttack_1 0.8: .1 Draw, .4 PlayAttackSound", "RangeAttack_2 0.8: .1 Draw, .4 PlayAttackSound, .75 AttackEnd",
				"RapidAttack 0.6: .3 PlayAttackSound, .55 QMulti",
				"JumpIn 1.2: .6 ReachedGround", "Taunt 1.5", "IdleLook 2.5" } },
			{ typeof(CrossBow), new[] {
				"RangeAttackStart 0.6: .5 InitMarker", "RangeAttackLoop 1 loop",
				"RangeAttackEnd 1.0: .2 PlayAttackSound, .6 ReloadDone, .95 AttackEnd",
				"RapidAttackEnd 1.0: .2 PlayAttackSound, .6 ReloadDone, .95 AttackEnd",
				"JumpIn 1.2: .6 ReachedGround", "Taunt 1.5", "IdleLook 2.5" } },
			{ typeof(Javelin), new[] {
				"SpearAttackStart 0.8: .4 InitMarker, .75 LoopEvent", "SpearAttackLoop 1 loop",
				"SpearAttackEnd 0.9: .3 SpearThrow, .85 AttackEnd", "SpearMultiAttack 1.2: .3 SpearThrow, 1.15 AttackEnd",
				"Attack2 1.0", "JumpIn 1.2: .6 ReachedGround", "Taunt 1.5", "IdleLook 2.5" } },
			{ typeof(JavelinChamp), new[] {
				"SpearAttackStart 0.8: .4 InitMarker, .75 LoopEvent", "SpearAttackLoop 1 loop",
				"SpearAttackEnd 0.9: .3 SpearThrow, .85 AttackEnd",
				"SpearMultiAttack 1.2: .3 SpearThrow, .5 MoveBehind, 1.15 AttackEnd",
				"Attack2 1.0", "Death 2.0", "JumpIn 1.2: .6 ReachedGround", "Taunt 1.5" } },
			{ typeof(Healer), new[] {
				"HealStart 1.0: .6 PlayAttackSound", "HealEnd 0.6: .55 AttackEnd",
				"JumpIn 1.2: .6 ReachedGround", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(Magi), new[] {
				"MageCast1 1.0: .2 ChargeParticles, .55 PlayAttackSound, .95 AttackEnd",
				"MageCast2 1.0: .2 ChargeParticles, .55 PlayAttackSound, .95 AttackEnd",
				"Spread 1.2: .2 ChargeParticles, .6 Spread, 1.15 AttackEnd",
				"ElectrocuteAttack 1.2: .6 PlayAttackSound, 1.15 AttackEnd",
				"FlyAttack 0.8: .2 ChargeFlyParticles, .5 Fly, .75 FlyLoop", "FlyAttackLoop 1 loop", "FlyAttackEnd 0.8: .75 AttackEnd",
				"JumpIn 1.2: .6 ReachedGround", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElectricMagi), new[] {
				"ElectrocuteAttack 1.6: .2 ChargeParticles, .5 ShockParticle, .8 LaunchShock, 1.1 CastShock, 1.55 AttackEnd",
				"FlyAttackLoop 1 loop", "JumpIn 1.2: .6 ReachedGround", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(StoneMage), new[] {
				"RaiseWallStart 0.8: .2 ChargeParticles, .6 DetermineWallPos, .75 DelayEnd", "RaiseWallLoop 1 loop",
				"RaiseWallEnd 0.8: .3 RaiseWall, .75 AttackEnd", "MageCast1 1.0", "MageCast2 1.0",
				"JumpIn 1.2: .6 ReachedGround", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElephantWarrior), new[] {
				"Attack1 1.3: .1 Anti, .15 AttackStarted, .55 PlayAttackSound, 1.25 AttackFinished",
				"Attack2 1.3: .1 Anti, .15 AttackStarted, .55 PlayAttackSound, 1.25 AttackFinished",
				"Stumble 1.0: .95 StumbleEnd", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElephantShieldInfantry), new[] {
				"Attack1 1.3: .15 AttackStarted, .55 PlayAttackSound, .6 GroundHit, 1.25 AttackFinished",
				"ShieldIdle 2 loop", "ShieldRun 0.9 loop", "Stumble 1.0: .95 StumbleEnd", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElephantInfantry), new[] {
				"Attack1 1.3: .55 PlayAttackSound, 1.25 AttackFinished",
				"Attack3 1.3: .1 MoveAhead, .55 HighAttack, 1.25 AttackFinished",
				"Attack4 1.6: .3 HammerSmashOn, .8 HammerSmash, .85 HammerShockwave, 1.55 AttackFinished",
				"TornadoStart 0.8: .3 SpinCharge, .7 TornadoLoop, .75 Tornado", "TornadoLoop 0.5 loop: .25 SpinHit",
				"TornadoEnd 0.8: .75 AttackFinished", "RatSummon 1.5: .6 RatSummon, 1.45 ShoutEnd",
				"Fear 1.5: .6 Fear, 1.45 ShoutEnd", "Jump 1.5", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElephantBeamer), new[] {
				"BeamAttackStart 1.0: .3 ChargePrep, .95 Kamehamehaaaaa", "BeamAttackLoop 1 loop", "BeamAttackEnd 0.8: .75 AttackEnd",
				"Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" } },
			{ typeof(ElephantRanged), RangedElephantClips },
			{ typeof(ElephantRapidRanged), RangedElephantClips },
			{ typeof(NagaInfantry), new[] {
				"Attack1 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"Attack2 1.0: .05 AttackStarted, .45 PlayAttackSound, .95 AttackFinished",
				"FuryStart 0.8: .3 SpinSound, .75 FuryLoop", "FuryLoop 0.5 loop", "FuryEnd 0.8: .75 AttackFinished",
				"SpawnTaunt 2.0: .1 SpawnParticle", "SpawnTaunt2 2.0: .1 SpawnParticle",
				"Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5", "IdleLook 2.5" } },
			{ typeof(NagaGlaiver), new[] {
				"Attack1 1.0: .3 LeftGlaive, .5 PlayAttackSound, .55 LeftShoot, .95 AttackEnd",
				"Attack2 1.0: .3 RightGlaive, .5 PlayAttackSound, .55 RightShoot, .95 AttackEnd",
				"Attack3 1.2: .3 LeftGlaive, .35 RightGlaive, .6 PlayAttackSound, 1.15 AttackEnd",
				"SpawnTaunt2 2.0: .1 SpawnParticle", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5", "IdleLook 2.5" } },
			{ typeof(NagaSupport), new[] {
				"Attack 1.0: .5 PlayAttackSound, .95 AttackEnd", "BloodLust 1.2: .6 BloodLustOnOne, 1.15 AttackEnd",
				"IceLust 1.2: .6 IceAmorOnOne, 1.15 AttackEnd", "Heal 1.0: .5 HealEveryone", "HealEnd 0.6: .55 AttackEnd",
				"Reaction 0.6: .55 NagaReact", "TP 1.0: .5 Teleport, .95 ReactionEnd", "SpawnTaunt 2.0", "Taunt 1.5", "Absorb 1.5", "IdleLook 2.5" } },
			{ typeof(MonkeyMelee), new[] {
				"Attack 1.0: .05 AttackStarted, .1 ActivateTailTrail, .2 Charge, .45 PlayAttackSound, .5 TailParticle, .8 DeactivateTailTrail, .95 AttackEnd",
				"Attack2 1.0: .05 AttackStarted, .1 ActivateTailTrail, .45 PlayAttackSound, .5 SwordParticle, .8 DeactivateTailTrail, .95 AttackEnd",
				"BackFlip 0.8: .75 FlipFinished", "Thump 1.2: .3 BodyThud, .6 Cry", "RollEnd 0.6: .55 AttackEnd",
				"JumpIn 1.2: .6 MonkeyReachedGround, .65 Thud", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyBasher), new[] {
				"Attack 1.2: .05 AttackStarted, .1 Anti, .3 ActivateTailTrail, .5 AttackSFX, .55 PlayAttackSound, .6 TailParticle, 1.15 AttackEnd",
				"Attack2 1.2: .05 AttackStarted, .1 Anti, .3 ActivateTailTrail, .5 AttackSFX, .55 PlayAttackSound, .6 SwordParticle, 1.15 AttackEnd",
				"Thump 1.2", "SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyBaller), new[] {
				"RollStart 0.6: .05 AttackStarted, .1 RollCD, .55 Charge", "RollLoop 0.5 loop: .25 PlayAttackSound", "RollEnd 0.6: .55 AttackEnd",
				"Reaction 0.6: .55 ReactionEnd", "Thump 1.2", "SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround", "Taunt1 1.5", "Taunt2 1.5",
				"Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeySpear), new[] {
				"SpearAttackStart 0.8: .4 InitMarker", "SpearAttackLoop 1 loop", "SpearAttackEnd 0.9: .3 SpearThrow, .85 AttackEnd",
				"Attack2 1.0: .45 PlayAttackSound, .95 AttackEnd", "Reaction 0.6: .55 ReactionEnd", "Death 1.5: 1.45 AssignDeathLabel",
				"SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyTrapper), new[] {
				"LayTrap 1.2: .6 Trap, 1.15 AttackEnd", "Attack2 1.0: .95 AttackEnd", "Death 1.5: 1.45 AssignDeathLabel",
				"SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyFire), new[] {
				"Attack 1.0: .05 AttackStarted, .1 ActivateTailTrail, .45 PlayAttackSound, .5 SwordParticle, .8 DeactivateTailTrail, .95 AttackEnd",
				"Attack2 1.0: .05 AttackStarted, .1 ActivateTailTrail, .45 PlayAttackSound, .5 SwordParticle2, .8 DeactivateTailTrail, .95 AttackEnd",
				"BackFlip 0.8: .75 FlipFinished", "Thump 1.2", "RollEnd 0.6: .55 AttackEnd",
				"JumpIn 1.2: .6 MonkeyReachedGround", "Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyMage), new[] {
				"PortalExit 1.0: .1 InvulOn, .3 XRayOff, .9 TPOut", "PortalEntry 1.0: .1 InvulOff, .2 XRayOn, .5 PlayAttackSound, .95 AttackEnd",
				"Reaction 0.6: .55 ReactionEnd", "SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround", "Absorb 1.5",
				"IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(MonkeyRange), new[] {
				"RangeAttack 1.0: .2 ActivateAttack, .5 PlayAttackSound, .95 AttackEnd",
				"RangeAttack2 1.2: .2 BolaThrowParticle, .4 BolaRotation, .6 PlayAttackSound, 1.15 AttackEnd",
				"RangeAttack_1 0.8: .4 PlayAttackSound", "RangeAttack_2 0.8: .4 PlayAttackSound, .75 AttackEnd",
				"BackFlip 0.8: .7 Thud, .75 FlipFinished", "SpawnTaunt 2.0", "JumpIn 1.2: .6 MonkeyReachedGround",
				"Taunt1 1.5", "Taunt2 1.5", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5", "IdleLook3 2.5", "IdleLook4 2.5" } },
			{ typeof(Rat), new[] { "Run 0.5 loop: .1 RunSound" } },
			// bosses: an entry, their attacks, and a death that charges up and blasts out the experience
			{ typeof(InfantryBoss), new[] {
				"SpawnTaunt 2.5", "Cheer 2.0", "Shout 1.5",
				"Attack 1.2: .05 AttackStarted, .2 AttackGlowParticle1, .3 BoostSpeed, .55 PlayAttackSound, .7 SlowAnimSpeed, 1.15 AttackFinished",
				"Attack2 1.2: .05 AttackStarted, .2 AttackGlowParticle2, .3 BoostSpeed, .55 PlayAttackSound, .7 SlowAnimSpeed, 1.15 AttackFinished",
				"Attack4 1.4: .2 MoveForward, .3 BoostSpeed, .6 PlaySwordSound, .7 StopMove, 1.35 AttackFinished",
				"SwordDash 1.4: .2 ChargeDash, .5 SwordDashTrigger, .6 DashForward, .9 SlowDashAnimSpeed, 1.35 AttackFinished",
				"HammerStart 0.8: .3 HammerChargeOn, .7 InitMarker", "HammerLoop 1 loop", "HammerEnd 1.0: .3 HammerThrow, .95 AttackFinished",
				"Shockwave 1.4: .7 Land, 1.35 AttackFinished",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "Death 3.0: 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(ArcherBoss), new[] {
				"SpawnTaunt 2.5: 2.4 OffFogOfWar",
				"ChargeAttack 1.2: .1 Draw, .3 Pull, .6 PlayAttackSound, 1.15 AttackEnd",
				"ChargeAttack2 1.2: .1 SwitchOnCharge, .3 MoveBehind, .6 PlayAttackSound, .8 DisableController, 1.15 MutliAttack",
				"FocusIdle 1.0: .2 InitMarker", "FocusLoop 0.5", "FocusEnd 1.0: .3 PlayAttackSound, .95 AttackEnd",
				"ArrowRainStart 1.0: .6 ArrowRain, .7 InitMarker", "ArrowRainLoop 1 loop", "ArrowRainEnd 0.8: .75 AttackEnd",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "Death 3.0: 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(GrandMagi), new[] {
				"SpawnTaunt 2.5", "HoverIdle 2 loop", "ShieldCast 1.2",
				"MageCast1 1.0: .2 ChargeParticles, .3 InitMarker, .55 PyroAttack, .95 TiredEnd",
				"MageCast2 1.0: .2 ChargeParticles, .3 IceShotParticle, .55 FrostAttack, .95 TiredEnd",
				"FastCast1 0.6: .3 PyroAttack", "FastCast2 0.6: .3 FrostAttack", "FastCast3 0.6: .3 PyroAttack",
				"SuperCastStart 1.0: .3 ChargeOn", "SuperCastLoop 1 loop", "SuperCast 1.5: .8 UltiCast", "SuperCastEnd 1.0: .95 TiredEnd",
				"ShieldShatter 2.5: 2.45 TiredEnd",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "Death 3.0: 2.0 DeathSFX, 2.5 DeathBlast", "DeathFall 3.0: 2.5 DeathBlast" } },
			{ typeof(MageBoss), new[] {
				"SpawnTaunt 2.5: 1.5 Land", "Point 1.5", "KneelLoop 2 loop", "GetBackUp 1.5",
				"Melee1 1.2: .2 SlowSlash, .5 NormalSlash, .55 PlayAttackSound, 1.15 AttackEnd",
				"Melee2 1.2: .2 SlowSlash, .5 NormalSlash, .55 PlayAttackSound, 1.15 AttackEnd",
				"MageAttack 1.2: .2 SlowCharge, .25 ChargeShot, .6 NormalCharge, .65 PlayAttackSound, 1.15 AttackEnd",
				"MageAttack2 1.2: .2 SlowCharge, .25 ChargeShot, .6 NormalCharge, .65 PlayAttackSound, 1.15 AttackEnd",
				"MageAttack1 1.2", "MageAttack3 1.2", "BlinkStrike 1.2: .5 PlayAttackSound, 1.15 AttackEnd", "Back 0.8: .2 MoveAhead",
				"FireRain 1.5: .7 FireRain, 1.45 AttackEnd", "Meteor 1.5: .7 MeteorRain, 1.45 AttackEnd",
				"TwinFlareStart 1.0: .2 LeftCharge, .4 RightCharge", "TwinFlareLoop 1 loop", "TwinFlareEnd 1.0: .95 AttackEnd",
				"BeamCannonStart 1.0: .95 Kamehamehaaaaa", "BeamCannonLoop 1 loop", "BeamCannonEnd 1.0: .95 AttackEnd",
				"Death 3.0: 1.0 DeathSFX, 2.0 DeathParticle, 2.8 Deactivate" } },
			{ typeof(MonkeyRangeBoss), new[] {
				"SpawnTaunt 2.5: .5 MonkeyReachedGround, 1.0 BodyThud, 1.5 Cry",
				"Attack 1.2: .05 AttackStarted, .1 Anti, .3 ActivateTailTrail, .5 AttackSFX, .55 PlayAttackSound, 1.15 AttackFinished",
				"RangeAttack 1.0: .5 BowShootParticle, .55 PlayAttackSound, .95 AttackFinished",
				"RangeAttack2 1.2: .3 BoomerangThrow, .5 BoomerangShootParticle, .55 PlayAttackSound, .7 BoomerangFast, 1.15 AttackFinished",
				"RangeAttackStart 0.8: .4 InitMarker", "RangeAttackLoop 1 loop",
				"RangeAttackEnd1 0.8: .3 PlayAttackSound, .75 AttackFinished", "RangeAttackEnd2 0.8: .3 PlayAttackSound, .75 AttackFinished",
				"BackFlip 0.8: .1 MoveBehind, .6 StopMove", "Thump 1.2: .3 BodyThud, .6 Cry, .9 Reinforcements",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "DeathFall 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(MonkeyMeleeBossGreen), new[] {
				"SpawnTaunt 2.5: .5 MonkeyReachedGround",
				"SpearAttackStart 0.8: .4 InitMarker", "SpearAttackLoop 1 loop", "SpearAttackThrow 0.8: .3 SpearThrow",
				"SpearAttackEnd 0.9: .3 SpearThrow, .85 AttackEnd", "SpearAttack 1.2: .2 SlowAnim, .3 MoveForward, .55 PlayAttackSound, .7 StopMove, 1.15 AttackEnd",
				"RangeAttack2 1.2: .3 BolaRotation, .55 BossReleaseParticle, .6 PlayAttackSound, 1.15 AttackEnd",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "DeathFall 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(MonkeyMeleeBoss), new[] {
				"Spawn 2.0: 1.5 MonkeyReachedGround", "SpawnTaunt 2.5",
				"Attack 1.2: .2 SlowAnim, .3 MoveForward, .55 PlayAttackSound, .7 StopMove, 1.15 AttackEnd",
				"LeapAttack 1.4: .2 ChargeParticlesOn, .6 ChargeForward, 1.1 DisableDashDamage, 1.35 ResumeChase",
				"JumpStart 0.5: .45 InitMarker", "JumpUp 0.6", "JumpLoop 1 loop", "JumpDown 0.8: .4 JumpImpact, .75 ResumeChase",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "DeathFall 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(ElephantBoss), new[] {
				"BossEntry 3.0: .5 HathiraEntranceSFX, 2.0 EntryParticle", "BossWalk 1.0 loop",
				"Attack1 1.3: .05 AttackStarted, .3 EnableAxeCollider, .6 PlayAttackSound, .65 HammerSmash, 1.2 CD, 1.25 AttackFinished",
				"Attack2 1.3: .05 AttackStarted, .3 EnableAxeCollider, .6 PlayAttackSound, .65 HammerSmash, 1.2 CD, 1.25 AttackFinished",
				"Attack3 1.5: .05 AttackStarted, .3 EnableDash, 1.0 DisableDash, 1.1 StopMove, 1.4 CD, 1.45 AttackFinished",
				"BossAttackAnticipation 0.8: .1 ChargeParticleGlow", "Shout 1.5: .6 ShoutParticle, 1.45 ShoutEnd",
				"RatSummon 1.5: .6 RatSummon, 1.45 ShoutEnd", "BossJumpUp 1.0", "BossJumpDown 1.0: .8 Land, .95 AttackFinished", "Stop 0.6: .1 StopMove",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "Death 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(ElephantRangedBoss), new[] {
				"SpawnTaunt 2.5", "RangeAttack2 1.2: .2 ActivateGunCharge, .6 PlayAttackSound, 1.15 AttackFinished",
				"ChampAttack1 0.8: .2 ActivateGunCharge, .6 PlayAttackSound", "ChampAttack2 0.8: .4 PlayAttackSound",
				"ChampAttack3 0.8: .4 PlayAttackSound, .5 RapidShotCD, .75 AttackFinished",
				"IceShotStart 0.8: .6 FreezeLaunch", "IceShotLoop 1 loop", "IceShotEnd 0.8: .75 AttackFinished",
				"Shout 1.5: .6 ShoutParticle, 1.45 ShoutEnd",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "Death 3.0: .3 DropWeapon, .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(ElephantInfantryBoss), new[] {
				"SpawnTaunt 2.5: .3 SpawnMove, 1.5 StopMove, 2.0 ShoutSFX",
				"Attack1 1.3: .1 BoostSpeed, .55 PlayAttackSound, .6 GroundHit, 1.2 ResetStun, 1.25 MoveAhead, 1.25 AttackFinished",
				"Attack2 1.3: .1 BoostSpeed, .55 PlayAttackSound, .6 GroundHit, 1.25 MoveAhead, 1.25 AttackFinished",
				"Attack3 1.3: .5 HighAttack, .55 StunPlayer, 1.25 AttackFinished", "Attack4 1.5: .6 CritSlam, 1.45 AttackFinished",
				"BossJump 1.8: .2 JumpParticle, .5 MoveForward, 1.2 GroundSlam, 1.75 JumpFinished",
				"HammerTime 1.6: .2 MoveForward, .3 GroundHitStart, .8 GroundHit, .85 HighAttack, 1.55 JumpFinished",
				"Tremour 1.6: .3 TremorChargeOn, .9 TremorChargeOff, 1.0 Shockwave, 1.55 AttackFinished",
				"DeathReaction 1.0: .2 DeathAnticipationSFX", "DeathLoop 1 loop", "Death 3.0: .3 DropWeapon, .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(NagaBoss), new[] {
				"SpawnTaunt2 2.5: .2 SpawnParticle",
				"Attack1 1.0: .2 SlowAnim, .5 PlayAttackSound, .95 AttackFinished", "Attack2 1.0: .2 SlowAnim, .5 PlayAttackSound, .95 AttackFinished",
				"Attack3 1.0: .2 SlowAnim, .5 PlayAttackSound, .95 AttackFinished",
				"ChakraAttack 1.4: .2 DiscOn, .6 PauseDisc, .9 ShootDisc, 1.35 AttackFinished",
				"FuryStart 0.8: .3 SpinSound, .4 MoveAhead", "FuryLoop 0.5 loop", "FuryEnd 0.8: .2 StopMove, .75 AttackFinished",
				"LifeLeechStart 1.0: .3 HealCharge, .6 StartLeech", "LifeLeechLoop 1 loop", "LifeLeechEnd 0.8: .75 AttackFinished",
				"Death 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			{ typeof(NagaSupportBoss), new[] {
				"Spawn 2.0: .2 SpawnParticle, 1.5 PortalOff", "SpawnTaunt 2.0",
				"Attack 1.0: .5 PlayAttackSound, .95 TPEnd", "BloodLust 1.2: .6 BloodLustOnOne, 1.15 TPEnd",
				"IceLust 1.2: 1.15 TPEnd", "Summon 1.5: 1.45 TPEnd", "TP 1.0: .95 TPEnd", "UltiTP 1.0: .5 UltiTeleport, .95 LifeLeechBegin",
				"LifeLeechStart 1.0: .3 HealCharge, .6 StartLeech", "LifeLeechLoop 1 loop", "LifeLeechEnd 0.8: .75 TPEnd",
				"Reaction 0.6: .55 NagaReact", "Death 3.0: .5 DeathCharge, 2.0 DeathSFX, 2.5 DeathBlast" } },
			// the demon monkey's two bodies carry his clips (see MonkeyBossParts)
			{ typeof(MonkeyBoss), new string[0] },
		};

		/// <summary>
		/// A property rather than a static field, because static field initializers run in textual
		/// order. A field declared here would still be null when clipsOf, declared above, reads it.
		/// Each get also builds a fresh array, so the ElephantRanged and ElephantRapidRanged
		/// entries hold separate arrays with equal contents.
		/// </summary>
		static string[] RangedElephantClips
		{
			// Runs twice during clipsOf's initializer, once for each ranged elephant class.
			get
			{
				// ChampAttack1 to 3 and RapidShot1 to 3 chain their shots through LeftShot and
				// RightShot events. Only the last clip of each chain calls AttackFinished.
				return new[] {
					"RangeAttack2 1.2: .2 ActivateGunCharge, .6 PlayAttackSound, 1.15 AttackFinished",
					"ChampAttack1 0.8: .2 ActivateGunCharge, .6 LeftShot", "ChampAttack2 0.8: .4 RightShot",
					"ChampAttack3 0.8: .4 PlayAttackSound, .75 AttackFinished",
					"RapidShot1 0.5: .2 ActivateGunCharge", "RapidShot2 0.4: .1 LeftShot, .3 RightShot", "RapidShot3 0.8: .2 Smoked, .75 AttackFinished",
					"Shout 1.5: .5 ShoutParticle, 1.45 ShoutEnd", "Death 1.5: 1.45 AssignDeathLabel", "Absorb 1.5", "IdleLook1 2.5", "IdleLook2 2.5" };
			}
		}

		// the clips of the demon monkey's normal and demon bodies; their events go to MonkeyBossAnimationEvents on
		// each body, which hands them on to the boss, and to the boss's own methods where the body calls them
		static readonly string[] monkeyBossClips =
		{
			"SpawnTaunt 3.0: .8 Land, 1.5 Reinforce, 2.8 Collision", "Throw 1.4: .3 ThrowPrepare, .8 Throw, 1.35 AttackFinished",
			"BolderShower 2.0: .3 BolderRainStart, .8 BolderRain, 1.9 BolderRainEnd", "Thump 1.2: .5 Reinforce, 1.15 AttackFinished",
			"Transform 2.5: .1 FogOfWar, .8 ScaleUP, 1.6 TransformHit, 1.6 HitTrans, 2.4 OverGrowth", "DemonIdle 2 loop", "DemonRun 0.8 loop",
			"DemonDeath 3.0: .5 DeathCharge, 2.5 DeathBlast", "Stun 0.6", "StunLoop 1 loop", "StunEnd 0.6: .55 Reaction",
		};

		// each body's own swings: the normal body's blows; the demon's meteor slam (Attack1) and two-handed smash
		static readonly string[] monkeyNormalAttacks =
		{
			"Attack1 1.2: .05 AttackStarted, .55 Attack, 1.15 AttackFinished", "Attack2 1.2: .05 AttackStarted, .55 Attack, 1.15 AttackFinished",
		};
		/// <summary>
		/// Attack1 has two events at 0.6 (DemonAttack and Slam). AddClip adds them separately, so
		/// both fire at that moment.
		/// </summary>
		static readonly string[] monkeyDemonAttacks =
		{
			"Attack1 1.6: .05 AttackStarted, .6 DemonAttack, .6 Slam, 1.55 AttackFinished",
			"Attack2 1.4: .05 AttackStarted, .5 LeftSlam, .55 DemonAttack, .8 RightSlam, 1.35 AttackFinished",
		};

		/// <summary>
		/// Instance fields of every access level. Callers add DeclaredOnly and walk BaseType
		/// themselves, because GetFields on a derived type does not return a base class's private
		/// fields.
		/// </summary>
		const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Fills Prefabs.builders with factories and builds nothing itself. Each builder makes a
		/// new object every time it is called. Keys are set through the indexer, so a later entry
		/// with an existing key replaces the earlier one.
		/// </summary>
		internal static void RegisterPrefabs()
		{
			// One builder for every row of units, keyed by the row's name.
			foreach (Unit unit in units)
			{
				// The per-iteration local gives each lambda its own Unit, whatever the compiler's
				// scoping of the foreach variable.
				Unit u = unit;
				// The lambda captures the row, so stats and clips are rebuilt from the table each
				// time the builder runs.
				Prefabs.builders[u.name] = () => Creature(u);
			}
			// the cheat panel's and the floor data's older name of the claw monkey (no EnemyEnum of its own)
			Prefabs.builders["MonkeyMelee"] = () =>
			{
				// Builds the claw monkey's row. Creature has already parsed "MonkeyClaw" into
				// attributes.enemyName, so only the object's name changes below. If that row were
				// missing, Array.Find would return null and Creature would throw.
				GameObject go = Creature(Array.Find(units, x => x.name == "MonkeyClaw"));
				// Renamed after Creature returns, so any code looking the object up by name sees
				// "MonkeyMelee".
				go.name = "MonkeyMelee";
				// Returns the renamed claw monkey as this key's prefab.
				return go;
			};
			// Bare objects with only a Transform; nothing is added to them here.
			Prefabs.builders["SelectionRing"] = () => new GameObject("SelectionRing");
			// Another bare object, like the selection ring above.
			Prefabs.builders["SpellSelectionRing"] = () => new GameObject("SpellSelectionRing");
			// Both aura keys build the same structure and differ only in the root's name.
			Prefabs.builders["Auras"] = () => Auras("Auras");
			// Same build as "Auras", named "HeroAuras".
			Prefabs.builders["HeroAuras"] = () => Auras("HeroAuras");
			// A method group: MeleeHitParticle takes no argument, so it fits the builder delegate
			// directly.
			Prefabs.builders["MeleeHitParticle"] = MeleeHitParticle;
			// A single non-looping half-second particle with no child strokes.
			Prefabs.builders["ResolveHitParticle"] = () => Particle("ResolveHitParticle", 0.5f);
			// Runs last, after every builder above is in place.
			RegisterPools();
		}

		// the ring under a creature that shows a hero's buff: one aura object for each buff, all off
		static GameObject Auras(string name)
		{
			// The root carries HeroAuras; each aura is a child object.
			GameObject go = new GameObject(name);
			// Set writes each child into the HeroAuras field whose name matches the aura string,
			// so the six names must match those fields exactly.
			HeroAuras auras = go.AddComponent<HeroAuras>();
			// The third argument to Make is false for every aura, so all six start switched off.
			foreach (string aura in new[] { "inspire", "might", "venomancer", "pyromancer", "protector", "dancer" })
				Set(auras, aura, Make(aura, go.transform, false));
			// "e" is passed to Placeholders.Empty, which is the same call Creature uses on stat
			// fields a creature does not use.
			Placeholders.Empty(auras, "e");
			// The root itself stays active; only its six children are off.
			return go;
		}

		// the slash a blow leaves on a creature: two strokes that take the colour of the blow
		static GameObject MeleeHitParticle()
		{
			// The parent and both child strokes are built by Particle, so all three last 0.5 s and
			// do not loop.
			GameObject go = Particle("MeleeHitParticle", 0.5f);
			foreach (string stroke in new[] { "slash", "slash2" })
				Particle(stroke, 0.5f).transform.parent = go.transform;
			// Returns the parent, with both strokes parented under it.
			return go;
		}

		/// <summary>
		/// Internal so other builders can reuse it. It sets only duration and loop and leaves every
		/// other ParticleSystem setting at its default.
		/// </summary>
		internal static GameObject Particle(string name, float duration)
		{
			GameObject go = new GameObject(name);
			ParticleSystem ps = go.AddComponent<ParticleSystem>();
			// Seconds the system runs once it is played.
			ps.duration = duration;
			// Off, so the particle plays once and stops.
			ps.loop = false;
			// The returned object carries only the Transform and this ParticleSystem.
			return go;
		}

		// a creature: its parts first (so that they wake before it), then its class
		static GameObject Creature(Unit u)
		{
			// The object is named after the row, so an instance's name shows which table entry
			// made it.
			GameObject go = new GameObject(u.name);
			// The tag is the enum member's name, so a tag comparison elsewhere must use the same
			// spelling.
			go.tag = Tags.Tag.Enemy.ToString();
			// The enum value is cast to the layer index.
			go.layer = (int)Layers.Layer.Enemy;
			// Height 2 centred at y 1 puts the capsule's bottom at the object's origin (1 - 2/2 =
			// 0) and its top at 2.
			CharacterController cc = go.AddComponent<CharacterController>();
			// Centre y 1, so the capsule rests on the ground at the object's origin.
			cc.center = new Vector3(0f, 1f, 0f);
			// A 0.4 radius makes the capsule 0.8 across, the same width as the box below. Rats
			// shrink it to 0.2 in ClassParts.
			cc.radius = 0.4f;
			// Two units tall, matching the box below.
			cc.height = 2f;
			// The agent's speed and CharStats.moveSpeed both come from the row's moveSpeed.
			NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
			// Same value that Stats writes into CharStats.moveSpeed.
			agent.speed = u.moveSpeed;
			// A full turn per second.
			agent.angularSpeed = 360f;
			// The box has the same footprint and height as the controller: 0.8 across, from 0 to 2
			// in height.
			BoxCollider box = go.AddComponent<BoxCollider>();
			// Same centre as the controller's capsule.
			box.center = new Vector3(0f, 1f, 0f);
			// 0.8 across and deep, matching the capsule's diameter.
			box.size = new Vector3(0.8f, 2f, 0.8f);
			// what the Asura's shots meet (RangeAttack takes a creature's trigger)
			box.isTrigger = true;
			// The Animation stays empty here. The creature's clips are added later by Clips, and
			// for the demon monkey, whose clips sit on its two bodies, this root Animation gets
			// none.
			Animation anim = go.AddComponent<Animation>();
			// Both branches give a CharStats, so Stats fills either kind. The cast at the boss
			// branch below works only because the boss branch created a BossCharStats.
			CharStats stats = u.boss ? go.AddComponent<BossCharStats>() : go.AddComponent<CharStats>();
			// Fills the stats before the Enemy class is added below, so the values are in place
			// when the class wakes.
			Stats(stats, u);
			// Loot components are added before the class too.
			Drops(go, u);
			// Added after the controller, agent, collider, Animation, stats and drops, so anything
			// the class looks up on its own object when it wakes already exists. A table type that
			// is not an Enemy subclass throws InvalidCastException here.
			Enemy e = (Enemy)go.AddComponent(u.type);
			// Each branch fills one pair of stat references and names the other pair to
			// Placeholders.Empty, so the class holds only the pair that matches its kind.
			if (u.boss)
			{
				// A boss's second stats component is BossStats instead of BaseStats.
				BossStats b = go.AddComponent<BossStats>();
				BossStats(b, u);
				// Safe only because the boss branch of the stats line above created a
				// BossCharStats.
				e.bossStats = (BossCharStats)stats;
				// The boss holds its BossStats in bStats.
				e.bStats = b;
				// The non-boss pair is named to Placeholders.Empty.
				Placeholders.Empty(e, "stats", "eStats");
			}
			else
			{
				// A non-boss's second stats component is BaseStats.
				BaseStats b = go.AddComponent<BaseStats>();
				BaseStats(b, u);
				// The non-boss holds CharStats in stats and BaseStats in eStats.
				e.stats = stats;
				// eStats holds the BaseStats just filled.
				e.eStats = b;
				// The boss pair is named to Placeholders.Empty.
				Placeholders.Empty(e, "bossStats", "bStats");
			}
			// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
			// EnemyEnum member. The renamed claw monkey still parses here as "MonkeyClaw".
			e.attributes = new EnemyAttributes { enemyName = (EnemyEnums.EnemyEnum)Enum.Parse(typeof(EnemyEnums.EnemyEnum), u.name) };
			// The row's special attack, None unless the row gives one.
			e.sAttack = u.attack;
			// The same controller added at the top, so the class does not look it up itself.
			e.controller = cc;
			// An empty child named "Body" carrying the Renderer the class reads as its body.
			e.body = Make("Body", go.transform).AddComponent<Renderer>();
			// Each position is a child made by Spot. Heights run from the ground (heal trigger,
			// teleport) through 1–1.2 (ice armour, chest, blood lust) to 2.2 above the head
			// (heal), all with nothing ahead.
			e.particlePostions = new ParticlePositions
			{
				chestPos = Spot("Chest", go.transform, 1.2f, 0f),
				healParticleTriggerPos = Spot("HealTrigger", go.transform, 0f, 0f),
				healParticlePos = Spot("Heal", go.transform, 2.2f, 0f),
				teleportParticlePos = Spot("Teleport", go.transform, 0f, 0f),
				bloodLustParticle = Spot("BloodLust", go.transform, 1.2f, 0f),
				iceArmorParticle = Spot("IceArmor", go.transform, 1f, 0f),
			};
			// The lock-on marker starts at ground level, 0.6 in front of the creature.
			e.enemyLockOn = new EnemyLockon { markerStartPos = Spot("MarkerStart", go.transform, 0f, 0.6f) };
			// the GUI offsets, particles, sounds and shader lists come as the prefab's defaults (FillPrefab)
			Placeholders.Empty(e, "buffType", "heroAura");
			// Flags run only after every root component exists. Flag searches the root's
			// components, including the Enemy class and the stats, so a flag naming a field on the
			// class could not be found any earlier.
			foreach (string flag in u.flags) Flag(go, flag);
			// Runs before Points, which fills only Transform fields still null, so any point set
			// up in ClassParts is kept.
			ClassParts(e);
			// Receives the class's own clip list when ClipOwner finds one.
			string[] own;
			// The demon monkey's clips go on his two child bodies. Other classes get their own
			// list merged over the common clips, or no clips at all when no class in their chain
			// up to Enemy has an entry.
			if (e is MonkeyBoss) MonkeyBossParts((MonkeyBoss)e);
			else if (clipsOf.TryGetValue(ClipOwner(u.type), out own)) Clips(anim, own, u);
			// Runs after ClassParts and the demon monkey's bodies have added their children.
			Points(e);
			// Runs after every child script exists (hitboxes, beam, HUD bars, the demon monkey's
			// bodies), so each of them is wired to this creature before defaults are filled.
			OwnEnemy(go, e);
			// Runs last, so it sees every field that the steps above have set or named to
			// Placeholders.Empty.
			Placeholders.FillPrefab(go);
			return go;
		}

		// what some classes hold beyond the common parts: the bar a class puts on the HUD (Lomash's shield, the
		// rapid shooters' reload), the seconds a summoned rat lives
		static void ClassParts(Enemy e)
		{
			// The checks are not exclusive: a class matching several conditions gets each part.
			// Every part is written with Set, so the field names must match the class's fields
			// exactly.
			if (e is GrandMagi) Set(e, "shieldPrefab", HudBar("ShieldBar", e.transform));
			// Both ranged elephant classes get the reload bar, stored in rapidPrefab.
			if (e is ElephantRanged || e is ElephantRapidRanged) Set(e, "rapidPrefab", HudBar("RapidBar", e.transform));
			// Only the Rat class is made smaller and given a lifetime.
			if (e is Rat)
			{
				// The rat's lifetime, in seconds.
				Set(e, "lifeTime", 8f);
				// a rat is small: it meets the Asura close enough to bite before it bursts
				e.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.5f, 0.4f);
				// Half the controller's usual radius, 0.2 instead of 0.4.
				e.controller.radius = 0.2f;
			}
			// Called for every class. It adds points only for the two summoners and nothing for
			// any other class.
			RatSpawns(e);
			// MonkeyBasher's damageRange is set to 2.5.
			if (e is MonkeyBasher) Set(e, "damageRange", 2.5f);
			// what hurts the Asura that a charge runs into: the spearman's spear, the flying pyro's body, a boss's dash
			if (e is SpearMen) Set(e, "spearCollider", Hitbox("Spear", e, typeof(DashDamage), true).GetComponent<BoxCollider>());
			// Same arrangement as the spear: the object is active, the collider is disabled, and
			// the field holds the collider.
			if (e is Magi) Set(e, "flyTrigger", Hitbox("FlyTrigger", e, typeof(FlyDamage), true).GetComponent<BoxCollider>());
			// colliderOff is false, so the dash object starts inactive with its collider enabled.
			// The field here holds the GameObject itself.
			if (e is ElephantBoss || e is MonkeyMeleeBoss) Set(e, "dash", Hitbox("Dash", e, typeof(DashDamage), false));
			// a beam: a long trigger in front that burns the Asura once and ends the beam
			if (e is ElephantBeamer) Set(e, "specialBeamCannon", new List<GameObject> { Beam(e) });
			// Hasirama gets a single beam plus the two meteor patterns.
			if (e is MageBoss)
			{
				// MageBoss's field takes one beam object, not a list.
				Set(e, "specialBeamCannon", Beam(e));
				// Hasirama's meteor shower: the ways its two waves spread from the boss's spawn point, farther each round
				// (the first along the room's axes, the second across them)
				Set(e, "pattern1", new List<Vector3> { new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, -1f), new Vector3(-1f, 0f, 0f) });
				// The four diagonals. Each has length √(0.7² + 0.7²) ≈ 0.99, so both waves step
				// outward at almost the same rate.
				Set(e, "pattern2", new List<Vector3> { new Vector3(0.7f, 0f, 0.7f), new Vector3(0.7f, 0f, -0.7f), new Vector3(-0.7f, 0f, -0.7f), new Vector3(-0.7f, 0f, 0.7f) });
			}
			// The field holds the parent object of the 25 points.
			if (e is ArcherBoss) Set(e, "arrowRainSummon", ArrowRainSpots(e));
		}

		// where Dhanvira's arrow rain falls (ArrowRain: every active point tagged ArrowSummon), switched on while he
		// calls it: a field of points before him, 1.5 apart, five across and five deep
		static GameObject ArrowRainSpots(Enemy e)
		{
			// The parent starts inactive while each point is active in itself, so the points count
			// as active only once the parent is switched on.
			GameObject summon = Make("ArrowRainSummon", e.transform, false);
			// across runs -2 to 2 and deep runs 1 to 5: 25 points.
			for (int across = -2; across <= 2; across++)
				for (int deep = 1; deep <= 5; deep++)
				{
					// Each point is a child of the summon parent.
					GameObject point = Make("ArrowSummon", summon.transform);
					// Every point gets the ArrowSummon tag.
					point.tag = Tags.Tag.ArrowSummon.ToString();
					// x = across × 1.5 gives -3, -1.5, 0, 1.5, 3; z = deep × 1.5 gives 1.5 up to
					// 7.5 in front.
					point.transform.localPosition = new Vector3(across * 1.5f, 0f, deep * 1.5f);
				}
			// Returned for ArcherBoss's arrowRainSummon field.
			return summon;
		}

		// where the rats that a summoner calls come out (SummonRats: every active point tagged RatSpawn): around
		// him, as many as he summons (Ganza four, the Hathira champion two)
		static void RatSpawns(Enemy e)
		{
			// ElephantBoss is tested first. Any class that is neither summoner gets 0, and the
			// loop below does not run.
			int count = e is ElephantBoss ? 4 : e is ElephantInfantryChamp ? 2 : 0;
			// One point for each rat summoned.
			for (int i = 0; i < count; i++)
			{
				// Each point is a direct child of the creature.
				GameObject point = Make("RatSpawn", e.transform);
				// Every point gets the RatSpawn tag.
				point.tag = Tags.Tag.RatSpawn.ToString();
				// Evenly spaced on a 2.5 ring, starting at 90°. With four points the angles are
				// 90, 180, 270 and 360, giving (2.5,0,0), (0,0,-2.5), (-2.5,0,0) and (0,0,2.5).
				// With two points they are 90 and 270: right and left.
				point.transform.localPosition = Quaternion.Euler(0f, 90f + 360f * i / count, 0f) * new Vector3(0f, 0f, 2.5f);
			}
		}

		// a trigger in front of the creature that carries the damage script; off (the collider, or the object)
		// until the creature's attack switches it on
		static GameObject Hitbox(string name, Enemy e, Type damage, bool colliderOff)
		{
			// Make's third argument is colliderOff. When colliderOff is true the object is active
			// and the collider below is disabled; when it is false the object starts inactive and
			// the collider is enabled.
			GameObject go = Make(name, e.transform, colliderOff);
			// The hitbox is a trigger box on its own child object.
			BoxCollider box = go.AddComponent<BoxCollider>();
			// A trigger, so it reports contacts without blocking movement.
			box.isTrigger = true;
			// Centred 0.6 ahead, so the box covers 0 to 1.2 in front of the creature and heights 0
			// to 2.
			box.center = new Vector3(0f, 1f, 0.6f);
			// 1 wide, 2 tall and 1.2 deep.
			box.size = new Vector3(1f, 2f, 1.2f);
			// The opposite of colliderOff.
			box.enabled = !colliderOff;
			((DashDamage)go.AddComponent(damage)).e = e;
			// Returned so callers can store either the object or its BoxCollider.
			return go;
		}

		/// <summary>
		/// The beam is a child object built inactive, like the dash hitbox.
		/// </summary>
		static GameObject Beam(Enemy e)
		{
			// Starts inactive.
			GameObject go = Make("Beam", e.transform, false);
			// A trigger box for the beam's reach.
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// Centred 10 ahead with depth 20, so the trigger reaches from the creature out to 20
			// in front. It is 0.8 wide and covers heights 0.5 to 1.5.
			box.center = new Vector3(0f, 1f, 10f);
			// 0.8 wide, 1 tall, 20 long.
			box.size = new Vector3(0.8f, 1f, 20f);
			// Kamehameha's parent field is set by name to the owning creature.
			Set(go.AddComponent<Kamehameha>(), "parent", e);
			// The LineRenderer is added to the same object and handed straight to LineBeam.
			go.AddComponent<LineBeam>().beamLine = go.AddComponent<LineRenderer>();
			// Returned for a single field (MageBoss) or wrapped in a list (ElephantBeamer).
			return go;
		}

		// every script of a creature that points at "its" enemy points at this one; another enemy (a healer's
		// target) is found in play
		static void OwnEnemy(GameObject root, Enemy e)
		{
			// Collects every MonoBehaviour on the root and all its children, the Enemy class
			// included.
			var parts = new List<MonoBehaviour>();
			// Depth-first, starting at the root.
			Gather(root.transform, parts);
			// For each part, walks its class chain down to MonoBehaviour.
			foreach (MonoBehaviour mb in parts)
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(AnyField | BindingFlags.DeclaredOnly))
					{
						// Skips fields that Copier.Serialized rejects, fields whose type is not
						// Enemy or a subclass, and fields that already hold something (Unity's
						// Object-to-bool conversion is false for null). Fields already wired, such
						// as the relay's boss or a hitbox's e, are therefore left alone.
						if (!Copier.Serialized(f) || !typeof(Enemy).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(mb)) continue;
						// A field on another part is pointed at this creature only if its declared
						// type accepts it. Fields on the Enemy class itself, and fields typed to a
						// different subclass, are named to Placeholders.Empty instead.
						if (mb != e && f.FieldType.IsInstanceOfType(e)) f.SetValue(mb, e);
						else Placeholders.Empty(mb, f.Name);
					}
		}

		/// <summary>
		/// Adds each MonoBehaviour on a transform, then recurses into its children, so parents are
		/// listed before children.
		/// </summary>
		static void Gather(Transform t, List<MonoBehaviour> parts)
		{
			// Non-MonoBehaviour components such as Transform or colliders are left out.
			foreach (Component c in t.gameObject.components)
				if (c is MonoBehaviour) parts.Add((MonoBehaviour)c);
			// Recurses into every child.
			foreach (Transform child in t.children) Gather(child, parts);
		}

		// a small bar that the creature's script copies onto the HUD and keeps over its head
		static GameObject HudBar(string name, Transform parent)
		{
			// The bar starts inactive, with a UISlider and an HPUI on it.
			GameObject bar = Make(name, parent, false);
			// The slider the bar shows.
			bar.AddComponent<UISlider>();
			// HPUI sits on the same object.
			bar.AddComponent<HPUI>();
			// Returned for the caller to store by field name.
			return bar;
		}

		// a champion class plays the clips of the class it extends
		static Type ClipOwner(Type t)
		{
			while (!clipsOf.ContainsKey(t) && t.BaseType != typeof(Enemy)) t = t.BaseType;
			// Walks up until a class with an entry is found or the next base would be Enemy, and
			// returns that class either way. If no class in the chain has an entry, TryGetValue in
			// Creature then fails and the creature gets no clips at all, not even the common ones.
			return t;
		}

		// the class's points where shots leave and particles show (cannonPos, spearPos, shotPos, ...): at chest
		// height in front of the creature
		static void Points(Enemy e)
		{
			// Walks from the concrete class up to, but not including, Enemy, so Transform fields
			// declared on Enemy itself are not filled here.
			for (Type t = e.GetType(); t != typeof(Enemy); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyField | BindingFlags.DeclaredOnly))
				{
					// Skips fields that are not Transform, fields that Copier.Serialized rejects,
					// and fields already set by an earlier step.
					if (f.FieldType != typeof(Transform) || !Copier.Serialized(f) || f.GetValue(e) != null) continue;
					// Each unset point becomes a child named after its field, 0.8 high and 0.6 in
					// front.
					f.SetValue(e, Spot(f.Name, e.transform, 0.8f, 0.6f));
				}
		}

		// a point of the creature: so high, so far in front
		static Transform Spot(string name, Transform parent, float height, float ahead)
		{
			// A child made by Make with its default active state.
			GameObject go = Make(name, parent);
			// x is always 0, so every point sits on the creature's centre line.
			go.transform.localPosition = new Vector3(0f, height, ahead);
			// Returns the Transform that the caller's field holds.
			return go.transform;
		}

		// a unit's switch: a bool field on one of its scripts
		static void Flag(GameObject go, string flag)
		{
			// Only the root's components are searched, not its children. The first class in any
			// component's chain that declares a bool field of that name gets set, and the search
			// stops there.
			foreach (Component c in go.components)
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					// DeclaredOnly plus the walk up the chain finds private fields declared on
					// base classes too.
					FieldInfo f = t.GetField(flag, AnyField | BindingFlags.DeclaredOnly);
					// A field of that name with a non-bool type is passed over, and the search
					// goes on.
					if (f == null || f.FieldType != typeof(bool)) continue;
					// Sets the field to true on that component.
					f.SetValue(c, true);
					// Only the first match is set.
					return;
				}
			// Reached when no component declares such a bool. The row's flag is then misspelled or
			// belongs to another class, and building the prefab fails.
			throw new ArgumentException(go.name + " has no switch " + flag);
		}

		// ---- stats

		// health and damage by floor (one "a:b:c:d:e" entry for each of the five floors)
		static string FloorStats(float first, float growth)
		{
			// Five entries, one for each floor.
			var values = new string[5];
			for (int i = 0; i < 5; i++)
				values[i] = Math.Round(first * (1f + growth * i)).ToString(CultureInfo.InvariantCulture);
			// Joined with ":", e.g. "4:7:10:13:16".
			return string.Join(":", values);
		}

		/// <summary>
		/// Fills every CharStats field from the row. For bosses it continues into the BossCharStats
		/// fields; for everyone else it returns early.
		/// </summary>
		static void Stats(CharStats s, Unit u)
		{
			// The row's tier is copied straight in.
			s.enemyTier = u.tier;
			s.enemyRace = u.race;
			// isRangeUnit and isMagicUnit come straight from the row's role; melee units get
			// neither.
			s.isRangeUnit = u.role == Role.Ranged;
			s.isMagicUnit = u.role == Role.Magic;
			// Armoured: every Hathira unit, every unit whose name contains "Hammer" or "Mace"
			// (DevaHammerInfantry, DevaMace), and every boss.
			s.isArmoredUnit = u.race == Hathira || u.name.Contains("Hammer") || u.name.Contains("Mace") || u.boss;
			s.isHeroUnit = u.hero;
			// Pitch 0.8 for Hathira, 1.1 for Vanara, and 1 for Deva and Naga.
			s.minPitchLevel = u.race == Hathira ? 0.8f : u.race == Vanara ? 1.1f : 1f;
			// A new list for every creature, so no two prefabs share one.
			s.resistance = new List<EnemyEnums.ResistanceType>();
			// Pyro rows gain a fire resistance.
			if (u.attack == Pyro) s.resistance.Add(EnemyEnums.ResistanceType.Fire);
			// Poison rows gain a poison resistance.
			if (u.attack == Poison) s.resistance.Add(EnemyEnums.ResistanceType.Poison);
			// Health grows 75% of the first floor's value per floor.
			s.health = FloorStats(u.hp, 0.75f);
			// health2 holds the same string as health.
			s.health2 = s.health;
			// Damage grows 50% of the first floor's value per floor.
			s.enemyDamage = FloorStats(u.damage, 0.5f);
			// enemyDamage2 holds the same string as enemyDamage.
			s.enemyDamage2 = s.enemyDamage;
			// Checked in order: boss, then Champ, then Tier2 or hero, then everyone else. A Tier1
			// hero would still get the Tier2 values.
			s.xp = u.boss ? "20:25:30:35:40" : u.tier == Tier.Champ ? "10:12:14:16:18" : u.tier == Tier.Tier2 || u.hero ? "3:4:5:6:7" : "2:3:4:5:6";
			// Written by name into heroBuffs. Non-heroes get an empty list, not null.
			Set(s, "heroBuffs", u.hero ? HeroBuffs(u.race) : new List<EnemyEnums.HeroBuff>());
			// Only Tier2 melee units get evasion 1 to 5, which includes the Tier2 melee heroes;
			// everyone else keeps the stats' defaults.
			if (u.tier == Tier.Tier2 && u.role == Role.Melee) { s.evasionMin = 1; s.evasionMax = 5; }
			// what part of a blow, a shot or a spell its armour takes off, in percent
			s.heavyArmor = s.isArmoredUnit ? 20f : 0f;
			// 40% for the shield bearer only.
			s.lightArmor = u.type == typeof(ElephantShieldInfantry) ? 40f : 0f;
			// the blows a shield bearer's (or Lomash's) shield takes before it shatters
			s.shieldValue = u.type == typeof(ElephantShieldInfantry) ? 3 : u.type == typeof(GrandMagi) ? 5 : 0;
			// 20% for every Magic role.
			s.magicArmor = u.role == Role.Magic ? 20f : 0f;
			// The same speed that the NavMeshAgent was given.
			s.moveSpeed = u.moveSpeed;
			// Every unit shares these two tired values.
			s.tiredFrequency = 3f;
			// Fixed for every unit.
			s.tiredDuration = 1.5f;
			// Melee units get 3, ranged and magic units 2.
			s.dashSpeed = u.role == Role.Melee ? 3f : 2f;
			// Melee units get -1 for both projectile speeds; ranged and magic units get 12, and 16
			// for the ultimate.
			s.projectileSpeed = u.role == Role.Melee ? -1f : 12f;
			s.projectileUltiSpeed = u.role == Role.Melee ? -1f : 16f;
			// Every speed multiplier starts at 1.
			s.runAnimSpeed1 = s.runAnimSpeed2 = 1f;
			s.attackAnimSpeed1 = s.attackAnimSpeed2 = 1f;
			// Null for non-bosses, which end here.
			var b = s as BossCharStats;
			if (b == null) return;
			// Five more attack speeds at 1.
			b.attackAnimSpeed3 = b.attackAnimSpeed4 = b.attackAnimSpeed5 = b.attackAnimSpeed6 = b.attackAnimSpeed7 = 1f;
			// A 1.3 boost on each of four attacks.
			b.attack1SpeedBoost = b.attack2SpeedBoost = b.attack3SpeedBoost = b.attack4SpeedBoost = 1.3f;
			// Boss timing values.
			b.lockDelay = 1f;
			b.dropDelay = 0.5f;
			// Damage ranges 2.5, 3.5 and 5.
			b.damageRange1 = 2.5f;
			b.damageRange2 = 3.5f;
			// The third and widest damage range.
			b.damageRange3 = 5f;
			b.chargeDuration = 2f;
			// Whole numbers, 15 to 30.
			b.minSummonTime = 15;
			// The end of the boss-only values.
			b.maxSummonTime = 30;
		}

		// the buffs a race's heroes give their room
		static List<EnemyEnums.HeroBuff> HeroBuffs(Race race)
		{
			// Two buffs for each race. Naga, and any race value not listed, falls to the default.
			switch (race)
			{
				// Deva heroes give Inspire and Protector.
				case Race.Deva: return new List<EnemyEnums.HeroBuff> { EnemyEnums.HeroBuff.Inspire, EnemyEnums.HeroBuff.Protector };
				// Vanara heroes give Dancer and Venomancer.
				case Race.Vanara: return new List<EnemyEnums.HeroBuff> { EnemyEnums.HeroBuff.Dancer, EnemyEnums.HeroBuff.Venomancer };
				// Hathira heroes give Might and Protector.
				case Race.Hathira: return new List<EnemyEnums.HeroBuff> { EnemyEnums.HeroBuff.Might, EnemyEnums.HeroBuff.Protector };
				// Naga heroes give Pyromancer and Venomancer.
				default: return new List<EnemyEnums.HeroBuff> { EnemyEnums.HeroBuff.Pyromancer, EnemyEnums.HeroBuff.Venomancer };
			}
		}

		/// <summary>
		/// Used only for non-bosses; bosses get BossStats instead.
		/// </summary>
		static void BaseStats(BaseStats b, Unit u)
		{
			// Melee is tested once and reused below.
			bool melee = u.role == Role.Melee;
			// Melee 1.8, Ranged 8, Magic 7.
			b.attackRange = melee ? 1.8f : u.role == Role.Ranged ? 8f : 7f;
			// Melee 2.2, everyone else 3.
			b.asuraAttackRange = melee ? 2.2f : 3f;
			// Melee 2, everyone else 3.
			b.randAttackDelay = melee ? 2f : 3f;
			// Every unit shares these timing values.
			b.delayBeforeAttack = 0.25f;
			// Stamina starts at 3 of a 6 maximum.
			b.stamina = 3f;
			b.staminaMax = 6f;
			// Lock-on speed 3.5.
			b.lockOnSpeed = 3.5f;
			// Only MonkeyBasher and HammerInfantry get a 20% stun chance.
			b.stunChance = u.type == typeof(MonkeyBasher) || u.type == typeof(HammerInfantry) ? 20f : 0f;
			// Melee units get -1, others a 4 second cooldown.
			b.fleeCD = melee ? -1f : 4f;
			// Each non-boss creature gets its own list holding the same three strings.
			b.champList = new List<string> { "Frost enchanted", "Berserker", "Swift" };
		}

		/// <summary>
		/// The boss counterpart of BaseStats.
		/// </summary>
		static void BossStats(BossStats b, Unit u)
		{
			// Melee bosses 2.5 and 3; ranged and magic bosses 9 and 4.
			b.attackRange = u.role == Role.Melee ? 2.5f : 9f;
			// The second range, 3 for melee and 4 otherwise.
			b.asuraAttackRange = u.role == Role.Melee ? 3f : 4f;
			// Boss timing values.
			b.delayBeforeAttack = 0.3f;
			// Lock speed 4.5.
			b.lockSpeed = 4.5f;
			// Leap wait delay 1.
			b.leapWaitDelay = 1f;
			// Every boss gets a 5 second flee cooldown.
			b.fleeCD = 5f;
			// 10% for every boss, half the non-boss value given to MonkeyBasher and
			// HammerInfantry.
			b.stunChance = 10f;
		}

		// what a corpse gives when scavenged: meat, arrows, the race's relics, the floor's gold, and an item now and
		// then (champions and bosses always)
		static void Drops(GameObject go, Unit u)
		{
			// The loot table is the same for every unit except the relic and the race's weapons
			// below.
			CharDrops d = go.AddComponent<CharDrops>();
			// An empty list, so nothing is listed as a sure drop.
			d.sureDrops = new List<ItemEnums.Potions>();
			// Two gold entries.
			d.goldDrops = new List<ItemEnums.Gold> { ItemEnums.Gold.Gold1, ItemEnums.Gold.Gold2 };
			// The only potion listed is small meat.
			d.potionDrops = new List<ItemEnums.Potions> { ItemEnums.Potions.SmallMeat };
			// "AnkhOf" + race, e.g. "AnkhOfNaga". Enum.Parse throws if ItemEnums.MiscDrops has no
			// such member.
			d.miscDrops = new List<ItemEnums.MiscDrops> { (ItemEnums.MiscDrops)Enum.Parse(typeof(ItemEnums.MiscDrops), "AnkhOf" + u.race) };
			// Arrows come in a bundle of five.
			d.arrowDrops = new List<ItemEnums.Arrows> { ItemEnums.Arrows.Arrows5 };
			// The six ranges tile 1 to 20 without a gap or overlap: widths 8, 4, 2, 3, 2 and 1,
			// summing to 20.
			d.noDropRange = "1-8";
			d.potionRange = "9-12";
			// Misc takes 13 to 14.
			d.miscRange = "13-14";
			d.arrowRange = "15-17";
			// Gold takes 18 to 19.
			d.goldRange = "18-19";
			// The item range is the single value 20.
			d.itemRange = "20-20";
			// The weapon list goes on a second component, CharItemDrops.
			CharItemDrops items = go.AddComponent<CharItemDrops>();
			// A new list for each creature.
			var list = new ItemList();
			// Three weapons for each race. Naga, and any race value not listed, uses the default.
			switch (u.race)
			{
				// Deva: sword, bow and javelin.
				case Race.Deva:
					list.swords.Add(ArmoryEnums.Swords.W_IronTalvar);
					list.bows.Add(ArmoryEnums.Bows.RW_SaralDhanush);
					list.javelins.Add(ArmoryEnums.Javelins.JW_Bhala);
					break;
				// Vanara: claws, bow and boomerang.
				case Race.Vanara:
					list.claws.Add(ArmoryEnums.Claws.W_VanarPanja);
					list.bows.Add(ArmoryEnums.Bows.RW_VanarDhanush);
					list.boomerangs.Add(ArmoryEnums.Boomerangs.BW_Gustraka);
					break;
				// Hathira: sword, hammer and bow.
				case Race.Hathira:
					list.swords.Add(ArmoryEnums.Swords.W_MahaKulhaad);
					list.hammers.Add(ArmoryEnums.Hammers.W_Rakshasan);
					list.bows.Add(ArmoryEnums.Bows.RW_BhariDhanush);
					break;
				// Naga: sword, bow and boomerang.
				default:
					list.swords.Add(ArmoryEnums.Swords.W_ScytheOfNagin);
					list.bows.Add(ArmoryEnums.Bows.RW_VeeshDhanush);
					list.boomerangs.Add(ArmoryEnums.Boomerangs.BW_Nagagaami);
					break;
			}
			// Handed to CharItemDrops.
			items.itemDropList = list;
		}

		// ---- clips

		// the clips every creature may play, and how long they last; a reaction ends by its event, a death readies
		// the corpse, a jump into the room lands by the race's own landing
		static string CommonClip(string name, Unit u)
		{
			// The checks run in order. "Reaction", "Reaction1" and "Reaction2" match the prefix,
			// and StunReaction does not (it falls to the switch below).
			if (name.StartsWith("Reaction") || name == "StunEnd" || name == "ShieldShatter") return name + " 0.6: .55 ReactionEnd";
			if (name.StartsWith("Death") || name == "Incinerate" || name == "Electrocute")
				return u.boss ? name + " 1.5" : name + " 1.5: 1.45 AssignDeathLabel";
			// Vanara land with MonkeyReachedGround, Hathira with ElephantReachedGround, and Deva
			// and Naga with ReachedGround, all at 0.6.
			if (name == "JumpIn") return "JumpIn 1.2: .6 " + (u.race == Vanara ? "MonkeyReachedGround" : u.race == Hathira ? "ElephantReachedGround" : "ReachedGround");
			// Only Hathira SpawnTaunts get an event: "SpawnTaunt1 2.0: 1.9 ElephantReachedGround".
			// For every other race the clip has none.
			if (name.StartsWith("SpawnTaunt")) return name + " 2.0" + (u.race == Hathira ? ": 1.9 ElephantReachedGround" : "");
			// The fixed lengths of the remaining common clips.
			switch (name)
			{
				// Idle is the only common clip that loops for 2 seconds.
				case "Idle": return "Idle 2 loop";
				// Run loops at 0.8 seconds.
				case "Run": return "Run 0.8 loop";
				// StunLoop loops for 1 second.
				case "StunLoop": return "StunLoop 1 loop";
				// StunReaction lasts 0.4 seconds.
				case "StunReaction": return "StunReaction 0.4";
				// Stun lasts 0.6 seconds.
				case "Stun": return "Stun 0.6";
				// Any other name gets a 1 second clip with no events, e.g. IdleLook becomes
				// "IdleLook 1.0".
				default: return name + " 1.0";
			}
		}

		/// <summary>
		/// 22 names. These are the common clips every class gets before its own list is laid over
		/// them.
		/// </summary>
		static readonly string[] commonNames =
		{
			"Idle", "Run", "Reaction", "Reaction1", "Reaction2", "StunReaction", "Stun", "StunLoop", "StunEnd",
			"Death1", "Death2", "Death3", "Death4", "Death5", "Incinerate", "Electrocute", "JumpIn", "SpawnTaunt1",
			"SpawnTaunt2", "SpawnTaunt3", "ShieldShatter", "IdleLook",
		};

		// the class's own clips over the common ones; an own clip given only a length keeps the common events
		static void Clips(Animation anim, string[] own, Unit u)
		{
			// Starts from all 22 common specs for this unit, then lays each own spec over them by
			// name.
			var specs = new Dictionary<string, string>();
			// Each common spec depends on the unit (boss, race), so it is built again for every
			// creature.
			foreach (string name in commonNames) specs[name] = CommonClip(name, u);
			// Later own specs with the same name replace earlier ones.
			foreach (string spec in own)
			{
				// The key is the text before the first space. Underscores are still in it, so
				// "RangeAttack_1" never collides with a common name.
				string name = spec.Split(' ')[0], common;
				// Only an own spec with no colon, whose name is common and whose common version
				// has events, keeps those events. For example, "SpawnTaunt1 2.5" on a Hathira
				// class becomes "SpawnTaunt1 2.5: 1.9 ElephantReachedGround".
				if (!spec.Contains(":") && specs.TryGetValue(name, out common) && common.Contains(":"))
					specs[name] = spec + common.Substring(common.IndexOf(':'));
				else
					specs[name] = spec;
			}
			// Each surviving spec becomes one clip.
			foreach (string spec in specs.Values) AddClip(anim, spec);
		}

		// "Name length [loop][: time Method[(Argument)], ...]"
		internal static void AddClip(Animation anim, string spec)
		{
			// Without a colon, the whole spec is the head and there are no events.
			string head = spec, tail = null;
			// Only the first colon splits, so the tail may contain anything after it.
			int colon = spec.IndexOf(':');
			// A colon separates the head from the event list.
			if (colon >= 0)
			{
				// Head: name, length, optional "loop".
				head = spec.Substring(0, colon);
				// Tail: the comma-separated events.
				tail = spec.Substring(colon + 1);
			}
			// A spec with no length after the name throws IndexOutOfRangeException at words[1].
			string[] words = head.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Example: "TornadoLoop 0.5 loop: .25 SpinHit" gives the clip "TornadoLoop", 0.5
			// seconds long, looping. "RangeAttack_2" is added as "RangeAttack 2". Lengths parse
			// with the invariant culture, so "0.8" reads the same in every locale.
			AnimationState state = anim.AddClip(words[0].Replace('_', ' '), float.Parse(words[1], CultureInfo.InvariantCulture), words.Length > 2 && words[2] == "loop");
			// A spec without events ends here.
			if (tail == null) return;
			// Events are split on commas.
			foreach (string ev in tail.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// "time Method" or "time Method(Argument)"
				string[] pair = ev.Trim().Split(' ', '(', ')');
				// ".6 Foo(3)" splits into ".6", "Foo", "3" and a trailing empty entry, so Foo gets
				// argument "3". ".05 AttackStarted" gives two parts and a null argument. Two
				// events at the same time are added separately.
				state.AddEvent(float.Parse(pair[0], CultureInfo.InvariantCulture), pair[1], pair.Length > 2 ? pair[2] : null);
			}
		}

		// the demon monkey: his normal body and his demon body, each with its own clips and event relay
		static void MonkeyBossParts(MonkeyBoss boss)
		{
			// The loop strings double as the MonkeyBoss field names that Set writes below.
			foreach (string body in new[] { "monkeyNormal", "monkeyDemon" })
			{
				// The normal body starts active and the demon body starts inactive.
				GameObject go = Make(body == "monkeyNormal" ? "MonkeyNormal" : "MonkeyDemon", boss.transform, body == "monkeyNormal");
				// Each body carries its own Animation.
				Animation anim = go.AddComponent<Animation>();
				// Both bodies share Idle, Run and the boss clips.
				AddClip(anim, "Idle 2 loop");
				AddClip(anim, "Run 0.8 loop");
				// The shared clips come first.
				foreach (string spec in monkeyBossClips) AddClip(anim, spec);
				// Attack1 and Attack2 exist on both bodies, but on separate Animation components,
				// so the names do not clash.
				foreach (string spec in body == "monkeyNormal" ? monkeyNormalAttacks : monkeyDemonAttacks) AddClip(anim, spec);
				// The relay is added to each body so that the body's animation events reach the
				// boss.
				MonkeyBossAnimationEvents relay = go.AddComponent<MonkeyBossAnimationEvents>();
				// Set here, so OwnEnemy later finds the field filled and leaves it as it is.
				relay.boss = boss;
				// Stores the body in the MonkeyBoss field named by the loop string.
				Set(boss, body, go);
			}
		}
	}
}
