/*
 * Keeps a reusable pool of projectile and effect objects and finds them by the name of a
 * PrefabName value. Awake publishes the instance through the static poolManager and creates the
 * empty list, so the other methods rely on Awake having run first. LoadObject and LoadProjecticle
 * both go through FetchPooled, which hands back an idle pooled object or instantiates a new one
 * from Resources. Prefetch fills the pool ahead of time through ForceLoad, and ResetAllProjectiles
 * deactivates every pooled object so it can be handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : OgreBehaviour
{
	/// <summary>
	/// Static access point; it holds whichever instance ran Awake last.
	/// </summary>
	public static ObjectPooler poolManager;
	/// <summary>
	/// Every instance this pooler has created. Nothing in this class removes entries, so the list
	/// only grows.
	/// </summary>
	private List<GameObject> projectiles;
	[SerializeField]
	private List<LevelPrefetch> levelPrefetch;
	/// <summary>
	/// A value's ToString() serves as both the Resources path that gets loaded and the object name
	/// used to match pool entries, so each value must spell its prefab's name exactly.
	/// </summary>
	public enum PrefabName
	{
		None,
		Arrow,
		Bola,
		ColdBall,
		Orb,
		BossChest,
		BossArrow,
		CrossBowArrow,
		DropRing,
		PyroBall,
		AsuraArrow,
		MahabalaShockwave,
		SpearUp,
		SpearDown,
		Arrowrain,
		LomashUltimate,
		HealBall,
		Spotter,
		ColdCannonShot,
		CannonShot,
		RapidCannonShot,
		ChampColdCannonShot,
		Mine,
		Pyronade,
		frostnade,
		Glaive,
		HasiramaFirerain,
		HasiramaFireBall,
		HasiramaFireBallSwirl,
		HasiramaFireBallSwirl2,
		HasiramaFireBallSwirl3,
		HammerProjectile,
		BossCannonShot,
		MageWall,
		InfantryHammer,
		Boomerang,
		ElectricBall,
		Rock,
		DemonPyroBall,
		MonkeyBossArrow,
		MonkeyBossSpearUp,
		MonkeyBossSpearDown,
		BossGlaive,
		AsuraRotRang,
		Ricochet,
		Atatayin,
		AsuraVidyut,
		AgniVarzha,
		Anyaay,
		BossHammer,
		FlameShockwave,
		Anathema,
		MageShock,
		VayuKavach,
		Vayugulma,
		DeflectProjectile,
		Trap,
		IceMineUp,
		IceMineDown,
		FireMineUp,
		FireMineDown,
		BolderRain,
		FearMissile,
		MonkeyFiretrail,
		NagaBossSuckHealthOrb,
		BloodBall,
		AgniPrana,
		TrapArrow,
		FireTotemBall,
		ColdTotemBall,
		Abhizitta,
		Vidyuanaka,
		MeteorSpread,
		AgniShastra,
		Tusharakashastra,
		AsuraSpear,
		IceBall,
		ChampGlaive,
		HasiramaFireRainIndicator,
		NormalChest,
		Vayushastra,
		Vidhyushastra,
		SelectionRing,
		DevaGibs,
		BossBola,
		DropRingGreen,
		SpotterGreen,
		MonkeyRedSpotter,
		GroundHit,
		MokeyDemonBossRangeTracker,
		ElephantFireMineTracker,
		ElephantMineFreezeTracker,
		NagaBossSupportSuckHealthOrb,
		NagaBossSpotter,
		NagaSupportBossSpotter,
		NagaSupportBossPyroNade,
		Minimap,
		Minimap2,
		AsuraLeftFoot,
		AsuraRightFoot,
		DeathMinimap,
		DeathMinimap2,
		IceArmor,
		BossRockBreak,
		ElephantBossUlti,
		LomashUlti,
		MonkeyBossUlti,
		NagaBossUlti,
		DevaSoul,
		HathiraSoul,
		VanaraSoul,
		NagaSoul,
		ChampArrow,
		NarakKavachParticle,
		StunMeteor,
		MageLightningStrike,
		AsuraHammerThrow,
		ShrapitHealOrb,
		AsuraDamageStealDaggerThrow,
		DamageStealOrb,
		StaminaStealOrb,
		ThunderClap,
		Jwala,
		ArcherBossSpotter,
		BossDropRing,
		RandAgniVarzha,
		RandVayugulma,
		SpellHighlight,
		Khalbali
	}
	
	private void Awake()
	{
		poolManager = this;
		projectiles = new List<GameObject>();
	}
	
	/// <summary>
	/// levelNumber counts from 1, so Prefetch(3) reads levelPrefetch[2]. Clearing prefetchStatus
	/// before the loops makes the work one-shot, and a second call for the same level adds nothing.
	/// An entry with quantity 5 adds five inactive copies of its prefab.
	/// </summary>
	public void Prefetch(int levelNumber)
	{
		levelNumber--;
		if (levelPrefetch[levelNumber].prefetchStatus)
		{
			levelPrefetch[levelNumber].prefetchStatus = false;
			for (int i = 0; i < levelPrefetch[levelNumber].prefetchList.Count; i++)
			{
				for (int j = 0; j < levelPrefetch[levelNumber].prefetchList[i].quantity; j++)
				{
					ForceLoad(levelPrefetch[levelNumber].prefetchList[i].prefetch.ToString());
				}
			}
		}
	}
	
	public void ResetAllProjectiles()
	{
		foreach (GameObject current in projectiles)
		{
			current.SetActive(false);
		}
	}
	
	public GameObject LoadObject(PrefabName projectileName, bool openChilds = false)
	{
		GameObject gameObject = FetchPooled(projectileName);
		// Only direct children are switched back on, which restores children that were turned off
		// during an earlier use; grandchildren keep their state.
		if (openChilds)
		{
			int childCount = gameObject.transform.childCount;
			if (childCount > 0)
			{
				for (int i = 0; i < childCount; i++)
				{
					gameObject.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
		gameObject.name = projectileName.ToString();
		gameObject.transform.parent = transform;
		gameObject.SetActive(true);
		return gameObject;
	}
	
	public GameObject LoadProjecticle(PrefabName projectileName, Vector3 pos)
	{
		GameObject gameObject = FetchPooled(projectileName);
		gameObject.name = projectileName.ToString();
		gameObject.transform.parent = transform;
		// pos is local to the pooler, because the object was just parented under it. It matches
		// world space only when the pooler sits at the origin with no rotation or scale.
		gameObject.transform.localPosition = pos;
		gameObject.SetActive(true);
		return gameObject;
	}
	
	/// <summary>
	/// Linear search. The first inactive entry whose name equals the enum name is reused, unless it
	/// carries a PoolingWait that reports not ready, in which case it is skipped. With no match, a
	/// new instance is created from Resources and recorded in projectiles.
	/// </summary>
	private GameObject FetchPooled(PrefabName name)
	{
		foreach (GameObject current in projectiles)
		{
			if (!current.activeInHierarchy && current.name.Equals(name.ToString()))
			{
				PoolingWait component = current.GetComponent<PoolingWait>();
				if (component != null && !component.IsReady())
				{
					continue;
				}
				current.gameObject.SetActive(true);
				return current;
			}
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(name.ToString())) as GameObject;
		// Instantiate appends "(Clone)" to the name. Stripping it lets later name comparisons in
		// FetchPooled find this instance.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		gameObject.transform.parent = transform;
		projectiles.Add(gameObject);
		return gameObject;
	}
	
	private void ForceLoad(string name)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(name.ToString())) as GameObject;
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		gameObject.transform.parent = transform;
		// Stored inactive so that FetchPooled treats it as idle.
		gameObject.SetActive(false);
		projectiles.Add(gameObject);
	}
}
