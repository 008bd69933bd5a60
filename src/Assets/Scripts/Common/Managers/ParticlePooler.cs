/*
 * Pools particle effects by the name of a ParticlePooler.PrefabName value, keeping instances with
 * a ParticleSystem on their root apart from plain GameObjects. Awake publishes the instance
 * through the static poolManager. Both lists are serialized, so entries set in the inspector take
 * part in pooling too. PlayParticle and LoadParticleGo go through FetchPooledGo, which reuses an
 * idle instance or falls back to ForceLoad. ForceLoad instantiates from Resources, files the
 * result into one of the two lists and leaves it inactive. Prefetch calls ForceLoad ahead of time
 * from a per-level table, and ResetAllParticles deactivates every pooled instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParticlePrefetch
{
	/// <summary>
	/// The effect to preload. Its name is the Resources path that ForceLoad loads.
	/// </summary>
	public ParticlePooler.PrefabName prefetch;
	
	/// <summary>
	/// How many instances to create. Entries that do not set it get 5.
	/// </summary>
	public int quantity = 5;
}
[Serializable]
public class LevelParticlesPrefetch
{
	public List<ParticlePrefetch> prefetchList;
	/// <summary>
	/// True while this level's prefetch is still pending. Prefetch clears it on the first run.
	/// </summary>
	public bool prefetchStatus;
}

public class ParticlePooler : OgreBehaviour
{
	public static ParticlePooler poolManager;
	[SerializeField]
	private List<ParticleSystem> particles;
	[SerializeField]
	private List<GameObject> particlesGo;
	[SerializeField]
	private List<LevelParticlesPrefetch> levelPrefetch;
	public enum PrefabName
	{
		None,
		GroundHitParticleLarge,
		NagaFireHitParticle,
		ArrowGround,
		Bhukampa,
		GroundHitFire,
		GabarTeleportIn,
		ArrowHitParticle,
		MageBlueHitParticle,
		frostground,
		kamehamehaHit,
		MageLightningStrike,
		StoneIndicator,
		FearAOE,
		GroundHitFireLarge,
		HammerSlam,
		Summoning,
		HealHit,
		shockImpact,
		Vidyut,
		shocklaga,
		HammerBreak,
		FloorFireBlast,
		PotBreak,
		ElephantFreezeMineGroundHit,
		MeteorHit,
		Miss,
		DeathParticle,
		NagaBossHeal,
		NagaBossHealTrigger,
		BloodLustTrigger,
		IceLustTrigger,
		GlaiveHitParticle,
		NagaPyroTeleport,
		NagaFrostTeleport,
		NagaPyroTeleportOut,
		NagaFrostTeleportOut,
		RangeLockLocked,
		HasiramaGroundHit,
		HasiramaFireRainGroundHit,
		HasiramaExplode,
		MaceSmash,
		AgniraksaHitParticle,
		TusharakaHitParticle,
		VayuRaksaHitParticle,
		VidhyutvanHitParticle,
		NirdayaHitParticle,
		GustrakaHitParticle,
		ChoukanaHitParticle,
		GolmandaHitParticle,
		UndadarayaHitParticle,
		NaraksurHitParticle,
		VinashakHitParticle,
		BhariHitParticle,
		DhrohinakaHitParticle,
		BhalaHitParticle,
		VeeshBhalaHitParticle,
		TotemDamageBuff,
		TotemHealthBuff,
		DevaEnemyHeal,
		HathiraEnemyHeal,
		NagaEnemyHeal,
		VanaraEnemyHeal,
		FireHitParticle,
		ColdHitParticle,
		TotemColdHitParticle,
		TotemFireHitParticle,
		Blood2,
		ScavengeBlood,
		Blood3,
		FaslaShoot,
		AbhizittaActivate,
		AgniPranaFireHitParticle,
		Akrozati,
		NirdayaBuff,
		NirdayaHit,
		Critical,
		Execute,
		PoisonHit,
		PoisonBuffed,
		BleedBuff,
		BleedHit,
		JumpDeath,
		DeathBlood,
		DeathBlood2,
		DeathBlood3,
		DeathJump,
		ScavengeParticle,
		BloodSplatter,
		ChestParticle,
		JavelinGroundHitParticle,
		DeathLightning,
		SpellHitParticle,
		LomashFireHitParticle,
		LomashColdHitParticle,
		MageUltiBlast,
		LomashTeleportIn,
		LomashTeleportOut,
		LomashShieldHit,
		LomashShieldBreak,
		ArrowHitGreenParticle,
		MonkeyBossGroundHit,
		GroundHitRock,
		MonkeyBossFireGroundHit,
		MonkeyDemonFireHit,
		BossEnterance,
		GroundHitDemonMonkey,
		FearHitParticle,
		ElephantFireMineGroundHit,
		ElephantFreezeMineHitParticle,
		ElephantFireMineHitParticle,
		FireMineExplode,
		FreezeMineExplode,
		ExplosionGround,
		FearAsuraHitParticle,
		ElephantInfantryBossHammerSlam,
		ElephantInfantryBossFireHitParticle,
		ElephantInfantryBossTremorStart,
		ElephantInfantryBossJumpLand,
		ElephantBossHammerSlam,
		ElephantBossJumpLand,
		ElephantBossJumpUp,
		ElephantInfantryBossEntrance,
		FearElephantBossAsuraHitParticle,
		NagaBossGlaiveHitParticle,
		NagaSupportBossTeleportIn,
		NagaSupportBossTeleportOut,
		NagaSupportBossFireHitParticle,
		NagaSupportBossFloorFireBlast,
		NagaBossMeleeHitParticle,
		NagaBossEnemyHeal,
		NagaBossHealHit,
		HasiramaTeleportIn,
		HasiramaTeleportOut,
		BlackBloodGround,
		OrbExplosion,
		AsuraHit,
		BloodHitTest,
		AsuraLightning,
		AnyaayHit,
		ElephantBossUltiHit,
		LomashUltiHit,
		MonkeyBossUltiHit,
		NagaBossUltiHit,
		AsuraGreenLightning,
		AsuraYellowLightning,
		ShrapitRekhaHit,
		PortalEntryParticle,
		DamageStealHit,
		JwalaHitParticle,
		Burn,
		GoldPopOut,
		ArrowYellowHitParticle,
		InfantryBossHammerHitParticle,
		JavelinHitGreenParticle,
		JavelinYellowGroundHitParticle,
		DemonMonkeyFireHitParticle,
		GabarTeleportOut,
		HammerStunGroundEffect,
		ElephantShieldBreak,
		EnemyPoisonHitParticle,
		BahadurEnemy,
		IceExplosion,
		IceHit,
		KhalbaliHitParticle,
		AgniraksaShoot,
		ArrowTrigger,
		BhalaShootParticle,
		BhariDhanushTrigger,
		BhariShootParticle,
		BoomerangShootParticle,
		ChoukanaShootParticle,
		DhrohinakaShootParticle,
		GolmandaShootParticle,
		GustrakaShootParticle,
		JwalaShoot,
		KhalbaliShoot,
		NaraksurShootParticle,
		NirdayaShootParticle,
		PenteratingTrigger,
		SanvegDhanushTrigger,
		SpearShootParticle,
		TivrDhanushTrigger,
		TusharakaShoot,
		UdadarayaShootParticle,
		VayuraksaShoot,
		VeeshBhalaShootParticle,
		VeeshDhanushTrigger,
		VidhyutvanShoot,
		VinashakShootParticle
	}
	
	private void Awake()
	{
		poolManager = this;
	}
	
	public void ResetAllParticles()
	{
		foreach (GameObject current in particlesGo)
		{
			current.SetActive(false);
		}
		foreach (ParticleSystem current2 in particles)
		{
			current2.gameObject.SetActive(false);
		}
	}
	
	public GameObject LoadParticleGo(PrefabName particleName)
	{
		GameObject gameObject = FetchPooledGo(particleName);
		gameObject.name = particleName.ToString();
		gameObject.transform.parent = transform;
		// Turning the object off and back on makes it go through enable again, even when it was
		// already active, as with a finished particle system that was never deactivated. Play
		// below then restarts emission.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		ParticleSystem component = gameObject.GetComponent<ParticleSystem>();
		if (component != null)
		{
			component.Play();
		}
		return gameObject;
	}
	
	/// <summary>
	/// Particle systems are checked first. They count as idle once they stop playing, even if their
	/// object is still active, and a fresh prefetched instance matches because it is inactive and
	/// not playing. Plain GameObjects count as idle only while inactive. With no match, a new
	/// instance is created.
	/// </summary>
	private GameObject FetchPooledGo(PrefabName name)
	{
		foreach (ParticleSystem current in particles)
		{
			if (!current.isPlaying && current.name == name.ToString())
			{
				return current.gameObject;
			}
		}
		foreach (GameObject current2 in particlesGo)
		{
			if (!current2.activeInHierarchy && current2.name == name.ToString())
			{
				return current2;
			}
		}
		return ForceLoad(name.ToString(), false);
	}
	
	public void Prefetch(int levelNumber)
	{
		// Prefetch(1) reads levelPrefetch[0]. Clearing the flag before the loops means a second
		// call for the same level creates nothing. Two entries with quantities 5 and 3 create
		// eight inactive instances.
		levelNumber--;
		if (levelPrefetch[levelNumber].prefetchStatus)
		{
			levelPrefetch[levelNumber].prefetchStatus = false;
			for (int i = 0; i < levelPrefetch[levelNumber].prefetchList.Count; i++)
			{
				for (int j = 0; j < levelPrefetch[levelNumber].prefetchList[i].quantity; j++)
				{
					ForceLoad(levelPrefetch[levelNumber].prefetchList[i].prefetch.ToString(), true);
				}
			}
		}
	}
	
	private GameObject ForceLoad(string name, bool preload)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(name.ToString())) as GameObject;
		// Removes the "(Clone)" suffix that Instantiate adds, so the name comparisons in
		// FetchPooledGo match.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		gameObject.transform.parent = transform;
		// The list an instance joins decides how FetchPooledGo later judges whether it is idle.
		ParticleSystem component = gameObject.GetComponent<ParticleSystem>();
		if (component != null)
		{
			particles.Add(component);
		}
		else
		{
			particlesGo.Add(gameObject);
		}
		gameObject.SetActive(false);
		return gameObject;
	}
	
	public void PlayParticle(PrefabName _particle, Transform _transform)
	{
		GameObject gameObject = LoadParticleGo(_particle).gameObject;
		// Orientation and position are copied in world space from _transform. The effect stays
		// parented under the pooler, so it does not follow _transform afterwards.
		gameObject.transform.forward = _transform.forward;
		gameObject.transform.position = _transform.position;
	}
}
