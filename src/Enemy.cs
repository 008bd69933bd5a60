/*
 * Base component shared by the hostile units: it builds its helper objects in Awake, is reset for
 * reuse by Init, becomes active through MarkReady, and is driven each physics step by FixedUpdate,
 * which syncs HP modifiers, counts down corpse decay, updates lock-on highlighting and runs sight
 * checks. Behaviour is a state machine kept in eState, with sState and the status rune list
 * layered on top for stun and freeze; many timed steps are coroutines that wait, then re-check
 * eState before changing it, so a later state change cancels the pending step. Damage is shaped by
 * ResistanceReduction and the buff getters but applied through the virtual DepleteHP. Death runs
 * DeathTrigger, then PoolIt, then SinkChar and SinkDelay, ending in HideIt, which parks the unit
 * for reuse. Many virtual members are empty hooks for derived units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Behaviour state held in eState. Coroutines such as Exhausted, InitDelay and RunAround
	/// compare eState after their wait and only move on if it still holds the value they set, so
	/// any other state change made meanwhile takes priority.
	/// </summary>
	public enum EnemyState
	{
		Dead,
		Chase,
		Attacking,
		Charge,
		ChargePrep,
		Stunned,
		Run,
		Wait,
		Ulti1,
		Ulti1Wait,
		Ulti2,
		Ulti3,
		Dash,
		Tired,
		CutScene,
		Wait2,
		Back,
		Frenzy,
		BossEntry,
		Reaction,
		Taunt,
		Idle,
		InitDelay
	}

	public enum SpecialForm
	{
		OverGrowth,
		None
	}

	/// <summary>
	/// Crowd-control layer kept apart from eState. While it is Stunned or Frozen, GetMS returns 0,
	/// ValidAttack fails, HitEnable and Slam do nothing when Frozen, and ChaseCheck and the
	/// pausable cooldown waits stop counting.
	/// </summary>
	public enum SpecialState
	{
		Stunned,
		Frozen,
		None
	}

	/// <summary>
	/// Stored in sAttack. CanPoison and CanBurn read Poison and Pyro to decide which effects
	/// StatusEffectCheck passes to the player.
	/// </summary>
	public enum SpecialAttack
	{
		Poison,
		Cold,
		Earth,
		None,
		Pyro,
		Electric,
		Heal,
		Blood,
		IceArmor
	}

	[Header("Enemy Components")]
	public EnemyAttributes attributes;

	public ParticlePositions particlePostions;

	public EnemyLockon enemyLockOn;

	public EnemyGUI enemyGUI;

	public EnemyParticles enemyParticles;

	public EnemySound enemySound;

	public EnemyShader enemyShader;

	[SerializeField]
	[Header("Aura")]
	private HeroAuras heroAura;

	protected Transform playerTrans;

	protected Transform enemyTrans;

	protected Animation enemyAnim;

	protected bool enemyHitRange;

	public EnemyState eState = EnemyState.Chase;

	/// <summary>
	/// Rune effects active on this unit. Status refuses to add a type already present,
	/// IsStunnedOrFrozen reads it, GetDamage checks it for DecreaseDamageOnHit, and PoolIt clears
	/// it.
	/// </summary>
	protected List<RuneManager.RuneType> status;

	/// <summary>
	/// Movement multiplier used by GetMS. RunAround and PoolIt reset it to 1.
	/// </summary>
	protected float dashMS = 1f;

	protected GameObject selection;

	protected GameObject spellSelection;

	protected bool evadeCD;

	[Header("Others")]
	public SpecialForm sForm = SpecialForm.None;

	public SpecialState sState = SpecialState.None;

	public SpecialAttack sAttack = SpecialAttack.None;

	protected float speed;

	/// <summary>
	/// Set to 1.2 by GiveBloodLust and back to 1 by RemoveBloodLust; each change is followed by a
	/// SetAnims call.
	/// </summary>
	protected float bloodLustAS = 1f;

	/// <summary>
	/// Second multiplier in GetMS: 1.5 while blood lust is active, 1 otherwise.
	/// </summary>
	protected float bloodLustMS = 1f;

	protected float reloadDelay = 20f;

	protected List<Vector3> directions;

	protected Vector3 randPoint;

	public float hitDelay = 0.3f;

	protected bool knockBacked;

	protected int attackCounter;

	public float attackDelay = 0.6f;

	/// <summary>
	/// Full vision cone in degrees. LineOfSight accepts the player within half of it, 70 degrees
	/// either side of forward, and the default search in GetNewFleePoint keeps only flee points
	/// outside that half-angle.
	/// </summary>
	private float fieldOfViewAngle = 140f;

	/// <summary>
	/// Local offset at which StunEffect places the stun particle the first time it creates it.
	/// </summary>
	public Vector3 stunEffectPos = new Vector3(0.1345221f, 1.285654f, 0f);

	/// <summary>
	/// Acts as the blood lust flag. 0 means inactive, which IsBloodLust and GiveBloodLust test; it
	/// is 1 while the buff runs.
	/// </summary>
	protected float bloodLustASDelay;

	/// <summary>
	/// Starts true so a freshly spawned unit counts as hidden until MarkReady or Init clears it.
	/// TempOff and HideIt set it, and EnemyOff only turns off a dead unit when it is hidden.
	/// </summary>
	private bool hidden = true;

	/// <summary>
	/// Length in seconds of a knockback push; KnockBack scales the push speed linearly down to zero
	/// over this time.
	/// </summary>
	private float smoothTime = 0.5f;

	protected Enemy randEnemy;

	protected GameObject burnEffect;

	protected ParticleSystem slashEffect;

	protected ParticleSystem resolveHitParticle;

	protected GameObject stunEffect;

	/// <summary>
	/// Destination used while eState is Run, read each frame by StuckChecker. The flee point
	/// pickers set it, and they use prevFleePoint to avoid choosing the same point twice in a row.
	/// </summary>
	protected Transform fleePoint;

	protected Transform prevFleePoint;

	public CharStats stats;

	public BossCharStats bossStats;

	public BaseStats eStats;

	public BossStats bStats;

	/// <summary>
	/// Number of hits the shield can still absorb. DestroyShield takes 1 per hit, ShieldRegen adds
	/// 0.1 per second, and ResetShieldValue refills it from the stats shieldValue.
	/// </summary>
	protected float shieldHealth;

	protected float rapidShooter;

	protected GameObject shield;

	protected bool fleeCD;

	protected bool isPaused;

	protected bool isSpell;

	protected Shader rimShader;

	protected Shader propShader;

	protected Shader defShader;

	protected bool successHit;

	protected GameObject fogOfWar;

	public MeleeWeaponTrail meleeTrail;

	public MeleeWeaponTrail meleeTrail2;

	public TrailRenderer meleeTrail3;

	public TrailRenderer meleeTrail4;

	protected bool hitBySpell;

	public GameObject frostBuff;

	protected string champName;

	protected GameObject iceBlastEffect;

	public Transform weapon1;

	public Transform weapon2;

	/// <summary>
	/// When true, EnemyRotation does not turn the unit. StopRotation sets it; ResumeRotation and
	/// the wait coroutines clear it.
	/// </summary>
	protected bool stopRotation;

	[Header("Shaders")]
	public Renderer body;

	/// <summary>
	/// renderList and textureList are parallel lists. Whenever materials are rebuilt (Freeze,
	/// DeathBlack, DefaultColor), textureList[i] becomes the main texture of renderList[i], so the
	/// lists must have the same length or indexing fails. bodyRenderList and bodyTextureList follow
	/// the same rule.
	/// </summary>
	public List<Renderer> renderList;

	public List<Texture> textureList;

	public List<Renderer> bodyRenderList;

	public List<Texture> bodyTextureList;

	/// <summary>
	/// Set to Unity's white texture in Awake. Flash colours are applied over it, so ColorChange
	/// shows the tint as a flat colour instead of a tinted skin.
	/// </summary>
	protected Texture freezeTexture;

	public Texture bodyTexture;

	[HideInInspector]
	public Vector3 targetVector = Vector3.zero;

	protected bool rangeAttack;

	/// <summary>
	/// Desired speed, copied into navMesh.speed by StuckChecker. Pause, stun and the wait
	/// coroutines set it to 0; ResumeGame and RunAround set it back from GetMS.
	/// </summary>
	protected float movementSpeed;

	protected float knockBackSpeed;

	public ParticleSystem attackGlowParticle;

	public ParticleSystem attackGlowParticle2;

	public CharacterController controller;

	protected BoxCollider eBox;

	/// <summary>
	/// rimColor and charColor are read from the body material in Awake, before any material is
	/// replaced. DefaultColor and the highlight methods write rimColor back to restore the original
	/// rim.
	/// </summary>
	private Color rimColor;

	private Color charColor;

	public Vector3 attackParticlePos;

	protected int hitCounter;

	/// <summary>
	/// Seconds spent in Chase. ChaseExhaust starts Exhausted once the value passes stats stamina; a
	/// negative value turns the check off.
	/// </summary>
	protected float chaseTimer;

	/// <summary>
	/// Seconds since the last swing attempt. SwingAttack fires AttepmtAttack when it passes
	/// randAttackDelay; a negative value turns the check off.
	/// </summary>
	protected float attackTimer;

	protected bool summonReady;

	public List<GameObject> bloodLustParticles;

	/// <summary>
	/// True between MarkReady (or TauntReady) and PoolIt. FixedUpdate only runs the lock-on and
	/// sight logic while it is set, and the spell and boss-spell handlers ignore units that are not
	/// ready.
	/// </summary>
	private bool isReady;

	protected NavMeshAgent navMesh;

	private GameObject darkSouls;

	private GameObject spellRing;

	private GameObject reduceHealth;

	private GameObject doomStrike;

	public TrapBase buffType;

	private bool spellDeath;

	protected bool targetInSight;

	protected float tiredFrequency;

	protected bool targetSpotted;

	protected bool sink;

	/// <summary>
	/// Seconds the unit has kept chasing after spotting the player. MarkReady starts it at -1, so
	/// the first chase lasts one second longer than stats chaseTimer; ChaseCheck resets it to 0
	/// afterwards.
	/// </summary>
	private float followTimer;

	/// <summary>
	/// The player's room at the moment of a counted death, stored only when DeathTrigger decreases
	/// the creature count.
	/// </summary>
	private PathNode deathRoom;

	/// <summary>
	/// Set once the corpse has been processed by SinkChar or SinkDelay. It stops the decay timer, a
	/// second sink and the dead label.
	/// </summary>
	private bool looted;

	/// <summary>
	/// Seconds the corpse has decayed. FixedUpdate starts the sink at 30; GetDecayTime and
	/// GetDecayTimeSpent report against the same 30.
	/// </summary>
	private float decayTime;

	protected GameObject enemyObject;

	private List<string> randNames;

	private string nickName;

	private bool poisoned;

	protected bool isDead;

	/// <summary>
	/// Count of hits taken while the weapon's Marked buff is active. ResistanceReduction adds
	/// Marked times this count, capped at MarkedMax, before raising it. PoolIt resets it to 0.
	/// </summary>
	private int marked;

	/// <summary>
	/// Optional child named _HitCollider, switched on and off together with the other colliders in
	/// Collisions.
	/// </summary>
	private GameObject hitCollider;

	[Header("Skeletons")]
	[SerializeField]
	protected GameObject skeleton1;

	[SerializeField]
	protected GameObject skeleton2;

	[SerializeField]
	protected GameObject skeleton3;

	[SerializeField]
	protected GameObject skeleton4;

	[SerializeField]
	protected GameObject skeleton5;

	/// <summary>
	/// The skeleton that matches the chosen death animation. DeathRandAnim picks it from skeleton1
	/// to skeleton5, and Skeleton detaches it when the corpse sinks.
	/// </summary>
	protected GameObject skeleton;

	[SerializeField]
	[Header("Death Particle")]
	private ParticleSystem armorParticle;

	[SerializeField]
	private List<GameObject> deathObjects;

	/// <summary>
	/// Local scale captured in Awake. Init restores it so any scaling done during a previous life
	/// does not carry over to a reused unit.
	/// </summary>
	private Vector3 saveScale;

	/// <summary>
	/// The boss that summoned this unit, set by SummonRats through SetParentBoss.
	/// </summary>
	protected Enemy parentBoss;

	/// <summary>
	/// Handle to the running Burn coroutine, kept so BurnOff can stop that one coroutine without
	/// stopping the others.
	/// </summary>
	private IEnumerator burnOvertime;

	/// <summary>
	/// True during a hit flash. HightLight returns early while it is set, so the lock-on rim cannot
	/// overwrite the flash material.
	/// </summary>
	private bool hitEffectOn;

	private bool fatalCD;

	/// <summary>
	/// Empty in this class. Every damage path shown here (Burn, Poison, Bleed, DelayStrike,
	/// DamageOverTime, ClearEnemy) goes through this call, so an override decides what damage
	/// actually does.
	/// </summary>
	public virtual void DepleteHP(RuneManager.RuneType rType, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
	}

	public virtual bool CanDamagePlayer()
	{
		return false;
	}

	public virtual void PlayAnimation(string animName, bool spellHit = false)
	{
	}

	public virtual void SetAnims()
	{
	}

	public virtual void BreakStrangle()
	{
	}

	/// <summary>
	/// Builds the per-instance helpers once: rings, aura, hit particles and shader references. It
	/// leaves the nav agent and trails off so the unit stays inert until MarkReady. It reads
	/// body.material and GetEStats, so body and at least one of the stats objects must be assigned
	/// before it runs.
	/// </summary>
	public void Awake()
	{
		enemyObject = base.gameObject;
		// Floor of 0.3 seconds between attacks; for example, an inspector value of 0.1 becomes
		// 0.3.
		if (attackDelay < 0.3f)
		{
			attackDelay = 0.3f;
		}
		navMesh = GetComponent<NavMeshAgent>();
		// Captured before any material swap, because Freeze, ColorChange and DefaultColor later
		// replace body.material with new materials.
		rimColor = body.material.GetColor("_RimColor");
		charColor = body.material.GetColor("_Color");
		directions = new List<Vector3>();
		status = new List<RuneManager.RuneType>();
		sState = SpecialState.None;
		freezeTexture = Texture2D.whiteTexture;
		enemyTrans = base.transform;
		saveScale = enemyTrans.localScale;
		enemyParticles.SetParent(this);
		enemySound.Reset();
		// The hit collider child is optional; without it hitCollider stays null, and every later
		// use checks for null.
		Transform transform = enemyTrans.FindChild("_HitCollider");
		if (transform != null)
		{
			hitCollider = transform.gameObject;
		}
		// Lock-on ring, kept as a hidden child until SetLockOn or DelayRingOff shows it.
		selection = UnityEngine.Object.Instantiate(Resources.Load("SelectionRing")) as GameObject;
		selection.transform.parent = enemyTrans;
		selection.transform.localPosition = new Vector3(0f, 0.033f, 0f);
		selection.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
		selection.SetActive(false);
		// Spell targeting ring. While it is active, HightLight returns early and SetLockOn leaves
		// the purple spell rim in place.
		spellSelection = UnityEngine.Object.Instantiate(Resources.Load("SpellSelectionRing")) as GameObject;
		spellSelection.transform.parent = enemyTrans;
		spellSelection.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		spellSelection.SetActive(false);
		GameObject gameObject = null;
		// Hero units get the HeroAuras prefab and others get Auras; both prefabs must carry a
		// HeroAuras component, because GetComponent is used on whichever one loads.
		if (GetEStats().isHeroUnit)
		{
			gameObject = UnityEngine.Object.Instantiate(Resources.Load("HeroAuras")) as GameObject;
		}
		else
		{
			gameObject = UnityEngine.Object.Instantiate(Resources.Load("Auras")) as GameObject;
		}
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.05f, 0f);
		heroAura = gameObject.GetComponent<HeroAuras>();
		heroAura.SetParent(this);
		GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("MeleeHitParticle")) as GameObject;
		gameObject2.transform.parent = enemyTrans;
		gameObject2.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
		slashEffect = gameObject2.GetComponent<ParticleSystem>();
		// Only replaces a zero inspector value, so a position set per prefab is kept.
		if (attackParticlePos == Vector3.zero)
		{
			attackParticlePos = new Vector3(0f, 0.18094233f, 0f);
		}
		GameObject gameObject3 = UnityEngine.Object.Instantiate(Resources.Load("ResolveHitParticle")) as GameObject;
		gameObject3.transform.parent = enemyTrans;
		gameObject3.transform.localPosition = new Vector3(0f, 0.77f, 0f);
		gameObject3.transform.localRotation = Quaternion.Euler(272.6f, 0f, 0f);
		resolveHitParticle = gameObject3.GetComponent<ParticleSystem>();
		if (attackParticlePos == Vector3.zero)
		{
			attackParticlePos = new Vector3(0f, 0.18f, 0f);
		}
		// Shaders are found by name, and defShader starts equal to rimShader. Body and body-list
		// materials are rebuilt with rimShader, prop renderers with propShader.
		rimShader = Shader.Find("MiteToShader/Enemy");
		defShader = rimShader;
		propShader = Shader.Find("MiteToShader/EnemyProp");
		SetEnemyBuffs();
		// Only bosses and champs take a fog object, which FogOff hides when they die.
		if (IsBoss() || IsChamp())
		{
			fogOfWar = EnemyManager.eManager.GetFogOfWar();
		}
		HightLight(false);
		controller = GetComponent<CharacterController>();
		// Zero step offset and slope limit keep the character controller from climbing anything
		// while it is used for knockback and animation moves.
		controller.stepOffset = 0f;
		controller.slopeLimit = 0f;
		eBox = GetComponent<BoxCollider>();
		// Agent defaults: no braking, no automatic repath, zero stopping distance and the highest
		// avoidance priority (0). StuckChecker sets a destination every frame instead.
		navMesh.autoBraking = false;
		navMesh.autoRepath = false;
		navMesh.stoppingDistance = 0f;
		navMesh.avoidancePriority = 0;
		NavMesh(false);
		EnableTrails(false);
	}

	private void DeathObjects(bool enable)
	{
		foreach (GameObject deathObject in deathObjects)
		{
			deathObject.SetActive(enable);
		}
	}

	public ParticlePositions GetEnemyPositions()
	{
		return particlePostions;
	}

	public EnemyParticles GetEnemyParticles()
	{
		return enemyParticles;
	}

	public EnemyShader GetEnemyShader()
	{
		return enemyShader;
	}

	public EnemySound GetSound()
	{
		return enemySound;
	}

	public bool IsReady()
	{
		return isReady;
	}

	/// <summary>
	/// Landing callback for a spawned unit: it turns collisions back on and plays the entrance
	/// sound for reinforcement waves, arena waves and champs. Champs also get the entrance particle
	/// on the ground at height 0.6 and a camera shake. MonkeyReachedGround and
	/// ElephantReachedGround follow the same steps with a different entrance sound.
	/// </summary>
	public virtual void ReachedGround()
	{
		Collisions(true);
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena() || IsChamp())
		{
			EnemySFX.sfx.DevaEntrance(enemyTrans);
		}
		if (IsChamp())
		{
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
			gameObject.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
			ScreenShake();
		}
	}

	public virtual void MonkeyReachedGround()
	{
		Collisions(true);
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena() || IsChamp())
		{
			EnemySFX.sfx.VanaraEntrance(enemyTrans);
		}
		if (IsChamp())
		{
			ScreenShake();
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
			gameObject.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
		}
	}

	public virtual void ElephantReachedGround()
	{
		Collisions(true);
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena() || IsChamp())
		{
			EnemySFX.sfx.HathiraEntrance(enemyTrans);
		}
		if (IsChamp())
		{
			ScreenShake();
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
			gameObject.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
		}
	}

	public virtual void InstaReady()
	{
		VisibleBody(true);
	}

	/// <summary>
	/// Uses the character controller as the flag: once DisableController, Collisions(false), HideIt
	/// or the sink path turns it off, the unit ignores damage and SlerpTowards stops turning it.
	/// </summary>
	public bool IgnoreDamage()
	{
		if (controller.enabled)
		{
			return false;
		}
		return true;
	}

	protected virtual void DisableController()
	{
		controller.enabled = false;
	}

	private void EnableTrails(bool enable)
	{
		if ((bool)meleeTrail)
		{
			meleeTrail.enabled = enable;
		}
		if ((bool)meleeTrail2)
		{
			meleeTrail2.enabled = enable;
		}
	}

	/// <summary>
	/// Activates a unit that Init has prepared. It initialises stats, picks the display name,
	/// starts the champ and boss summon loops, then sets up max health with the totem and hero
	/// bonuses before turning on the minimap and death objects.
	/// </summary>
	public virtual void MarkReady()
	{
		enemyAnim.cullingType = AnimationCullingType.AlwaysAnimate;
		GetEStats().Init();
		EnableTrails(true);
		if (IsBoss() || IsChamp() || IsHero())
		{
			// The two coloured monkey boss variants read different name keys from the
			// MonkeyMeleeBoss entry; heroes get a generated nickname; other bosses and champs use
			// their own entry.
			if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyMeleeBossRed)
			{
				nickName = EnemyManager.eManager.FetchEnemyData("MonkeyMeleeBoss", "name");
			}
			else if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen)
			{
				nickName = EnemyManager.eManager.FetchEnemyData("MonkeyMeleeBoss", "name2");
			}
			else if (IsHero())
			{
				nickName = NameCollection.collection.GenerateHeroNickname(GetUnitName());
			}
			else
			{
				nickName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
			}
		}
		else
		{
			nickName = NameCollection.collection.GenerateNickname(GetUnitName());
		}
		SetHidden(false);
		isReady = true;
		NavMesh(true);
		enemyObject.SetActive(true);
		enemyAnim.Stop();
		if (IsChamp())
		{
			StartCoroutine(SpawnCounter());
		}
		if (IsBoss())
		{
			StartCoroutine(BossCounter(bossStats.RandomSummon()));
		}
		// Whatever health holds at this point becomes the base maximum. The totem health buff then
		// doubles both values; for example, 100 becomes 200 of 200.
		attributes.maxHealth = attributes.health;
		if (buffType != null && buffType.GetBuffType() == TrapBase.BuffType.HealthBuff)
		{
			attributes.hpTotemHpBuff = true;
			attributes.health *= 2f;
			attributes.maxHealth = attributes.health;
		}
		// The hero HP bonus is added to the maximum only once per life, guarded by hpHeroHpBuff,
		// and the unit is refilled. For example, 200 max with a hero HP of 50 gives 250 of 250.
		// Hero units themselves never get it.
		if (Player.player.GetHeroStats() != null && !attributes.hpHeroHpBuff && !GetEStats().isHeroUnit)
		{
			float num = Player.player.GetHeroStats().HP();
			if (num > 0f)
			{
				attributes.hpHeroHpBuff = true;
				attributes.maxHealth += num;
				attributes.health = attributes.maxHealth;
			}
		}
		// Starting at -1 makes the first ChaseCheck cycle one second longer than stats chaseTimer.
		followTimer = -1f;
		enemyParticles.LoadMinimap(true);
		DeathObjects(true);
	}

	public virtual void StateChanger(EnemyState newState)
	{
		eState = newState;
	}

	/// <summary>
	/// Lighter activation used after a taunt: only the ready flag and the nav agent are turned on.
	/// </summary>
	public virtual void TauntReady()
	{
		isReady = true;
		NavMesh(true);
	}

	/// <summary>
	/// Stores the totem buff that GetBuffDamage and HpStatus read later. Only the double-damage and
	/// health buffs have a particle.
	/// </summary>
	public void AssignTotemBuff(TrapBase totemBuff)
	{
		buffType = totemBuff;
		if (totemBuff.GetBuffType() == TrapBase.BuffType.DoubleDamageBuff)
		{
			enemyParticles.LoadDamageBuff();
		}
		else if (totemBuff.GetBuffType() == TrapBase.BuffType.HealthBuff)
		{
			enemyParticles.LoadHealthBuff();
		}
	}

	/// <summary>
	/// Damage multiplier applied in the GetDamage methods: 2 under the double-damage totem,
	/// otherwise 1.
	/// </summary>
	public float GetBuffDamage()
	{
		if (buffType != null && buffType.GetBuffType() == TrapBase.BuffType.DoubleDamageBuff)
		{
			return 2f;
		}
		return 1f;
	}

	/// <summary>
	/// Flat damage added to non-hero units while the player has hero stats; 0 otherwise.
	/// </summary>
	public float GetDamageBonus()
	{
		if (Player.player.GetHeroStats() != null && !GetEStats().isHeroUnit)
		{
			return Player.player.GetHeroStats().Damage();
		}
		return 0f;
	}

	public void EnableNavMesh()
	{
		NavMesh(true);
		Collisions(true);
	}

	public void DisableNavMesh()
	{
		NavMesh(false);
	}

	public virtual GameObject ParticlePool(string fetchParticle)
	{
		return null;
	}

	/// <summary>
	/// Resets a pooled unit for another spawn: scale, visibility, attributes, tag, layer,
	/// colliders, animation speeds, weapons, move speed and materials. Reinforcement and arena
	/// units start with renderers off, and InstaReady or a later VisibleBody(true) shows them.
	/// </summary>
	public virtual void Init()
	{
		enemyTrans.localScale = saveScale;
		enemyObject.SetActive(true);
		GetGUI().ResetIndex();
		if (burnEffect != null)
		{
			burnEffect.SetActive(false);
		}
		if (body.gameObject.GetComponent<TweenColor>() != null)
		{
			UnityEngine.Object.Destroy(body.gameObject.GetComponent<TweenAlpha>());
		}
		for (int i = 0; i < renderList.Count; i++)
		{
			if (renderList[i].gameObject.GetComponent<TweenColor>() != null)
			{
				UnityEngine.Object.Destroy(renderList[i].gameObject.GetComponent<TweenAlpha>());
			}
		}
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
		{
			VisibleBody(false);
		}
		else
		{
			VisibleBody(true);
		}
		attributes.Reset();
		spellDeath = false;
		poisoned = false;
		looted = false;
		SetHidden(false);
		targetSpotted = false;
		NavMesh(false);
		sink = false;
		// Re-enabled here because PoolIt and HideIt leave the controller off, and IgnoreDamage
		// treats a disabled controller as untouchable.
		controller.enabled = true;
		enemyObject.tag = Tags.Tag.Enemy.ToString();
		isDead = false;
		HightLight(false);
		EnableXray(true);
		HitEnable(false, false);
		ChangeLayer(Layers.Layer.Enemy);
		eBox.enabled = true;
		navMesh.speed = 0f;
		if (enemyAnim != null)
		{
			foreach (AnimationState item in enemyAnim)
			{
				item.speed = 1f;
			}
			SetAnims();
		}
		if (weapon1 != null)
		{
			weapon1.gameObject.SetActive(true);
		}
		if (weapon2 != null)
		{
			weapon2.gameObject.SetActive(true);
		}
		// bossStats takes priority over stats for move speed, the same order GetEStats uses.
		if (bossStats != null)
		{
			speed = bossStats.moveSpeed;
		}
		else if (stats != null)
		{
			speed = stats.moveSpeed;
		}
		deathRoom = null;
		DefaultColor();
		if (hitCollider != null)
		{
			hitCollider.SetActive(false);
		}
		EnableTrails(false);
		DeathObjects(true);
	}

	/// <summary>
	/// Blocks evasion for 3 seconds of running or cutscene time; pauses do not count.
	/// </summary>
	public IEnumerator EvadeCD()
	{
		evadeCD = true;
		yield return StartCoroutine(WaitForSecondsPausable(3f));
		evadeCD = false;
	}

	/// <summary>
	/// Tears the unit down after death or when it is removed early. It stops all coroutines, clears
	/// every buff, timer and effect object, and leaves isDead true with the colliders off. For
	/// reinforcement waves, tutorial sinking, bosses and champs it goes straight to SinkChar
	/// without XP.
	/// </summary>
	public virtual void PoolIt()
	{
		if (enemyLockOn != null)
		{
			enemyLockOn.HideLockOn();
		}
		GetEStats().RemoveEvasion();
		CancelInvoke();
		GetGUI().ResetIndex();
		Shine(false);
		EnableTrails(false);
		DisableAllParticles();
		if (heroAura != null)
		{
			heroAura.SetHeroBuff(EnemyEnums.HeroBuff.None);
		}
		enemySound.Reset();
		if (weapon1 != null)
		{
			weapon1.gameObject.SetActive(false);
		}
		if (weapon2 != null)
		{
			weapon2.gameObject.SetActive(false);
		}
		marked = 0;
		enemyAnim.cullingType = AnimationCullingType.AlwaysAnimate;
		decayTime = 0f;
		// All running coroutines stop here, including burn, poison, summon loops and waits. The
		// white flicker below starts afterwards, so it is not cancelled.
		StopAllCoroutines();
		// Coroutines cannot start on an inactive object, so the flicker is skipped for disabled
		// units. Bosses, champs and spell deaths keep their own death look.
		if (!IsBoss() && !IsChamp() && !spellDeath && enemyObject.activeInHierarchy)
		{
			StartCoroutine(ColorFlicker(Color.white, 0.1f));
		}
		isDead = true;
		status.Clear();
		selection.SetActive(false);
		spellSelection.SetActive(false);
		tiredFrequency = 0f;
		buffType = null;
		NavMesh(true);
		isReady = false;
		sForm = SpecialForm.None;
		enemyHitRange = false;
		sState = SpecialState.None;
		knockBacked = false;
		attackCounter = 0;
		dashMS = 1f;
		bloodLustAS = 1f;
		bloodLustASDelay = 0f;
		bloodLustMS = 1f;
		controller.enabled = true;
		shieldHealth = 0f;
		rapidShooter = 0f;
		fleeCD = false;
		isPaused = false;
		isSpell = false;
		successHit = false;
		hitBySpell = false;
		stopRotation = false;
		knockBackSpeed = 0f;
		hitCounter = 0;
		chaseTimer = 0f;
		attackTimer = 0f;
		summonReady = false;
		if (stunEffect != null)
		{
			stunEffect.SetActive(false);
		}
		if (shield != null)
		{
			shield.SetActive(false);
		}
		if (frostBuff != null)
		{
			frostBuff.SetActive(false);
		}
		if (iceBlastEffect != null)
		{
			iceBlastEffect.SetActive(false);
		}
		if (darkSouls != null)
		{
			// The curse particle comes from the pool, so the reference is dropped after disabling
			// it; ShowCurse loads a new one next time.
			darkSouls.SetActive(false);
			darkSouls = null;
		}
		if (spellRing != null)
		{
			spellRing.SetActive(false);
		}
		if (reduceHealth != null)
		{
			reduceHealth.SetActive(false);
		}
		if (attackGlowParticle != null)
		{
			attackGlowParticle.Stop();
		}
		if (attackGlowParticle2 != null)
		{
			attackGlowParticle2.Stop();
		}
		slashEffect.Stop();
		WeaponTrailOff();
		WeaponTrail2Off();
		foreach (GameObject bloodLustParticle in bloodLustParticles)
		{
			bloodLustParticle.SetActive(false);
		}
		HightLight(false);
		DisableController();
		NavMesh(false);
		DeathObjects(false);
		// These cases sink the body at once without giving XP, since the xp argument is false.
		if (EnemyManager.eManager.IsReinforcement() || TutorialManager.tManager.CanEnemySink() || IsBoss() || IsChamp())
		{
			SinkChar(false);
		}
	}

	public bool IsLooted()
	{
		return looted;
	}

	/// <summary>
	/// Corpse processing, run at most once because looted is set. Tutorial stages up to Absorb2
	/// always drop the skeleton and orbs. Outside reinforcements and the tutorial, it drops the
	/// skeleton, optionally XP, and sinks after 6 seconds for spell deaths, 3 for champs and 1
	/// otherwise. Reinforcement and tutorial units sink after the default 6 seconds.
	/// </summary>
	public virtual void SinkChar(bool xp = true)
	{
		if (!looted)
		{
			if (enemyObject.activeInHierarchy)
			{
				if (TutorialManager.tManager.IsStateLessThanEqualTo(TutorialManager.TutorialState.Absorb2))
				{
					Skeleton();
					SinkOrbDrop();
				}
				if (!EnemyManager.eManager.IsReinforcement() && !TutorialManager.tManager.IsTutorial())
				{
					Skeleton();
					if (xp)
					{
						SinkOrbDrop();
					}
					looted = true;
					if (spellDeath)
					{
						StartCoroutine(SinkDelay(6f));
					}
					else if (IsChamp())
					{
						StartCoroutine(SinkDelay(3f));
					}
					else
					{
						StartCoroutine(SinkDelay(1f));
					}
				}
				else
				{
					StartCoroutine(SinkDelay());
				}
			}
		}
	}

	/// <summary>
	/// Turns the corpse into gibs: non-bosses flash red and then hide their body, because
	/// deathFlicker is true. The gibs and blood are placed at the chest when a chest point exists,
	/// or at the unit's own position otherwise, at fixed heights.
	/// </summary>
	public void Scavenge()
	{
		if (!IsBoss())
		{
			StartCoroutine(ColorFlicker(Color.red, 0.1f, true));
		}
		GameObject gameObject = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DevaGibs);
		if (GetEnemyPositions().chestPos != null)
		{
			gameObject.transform.position = new Vector3(GetEnemyPositions().chestPos.position.x, 0.5f, GetEnemyPositions().chestPos.position.z);
		}
		else
		{
			gameObject.transform.position = new Vector3(enemyTrans.position.x, 0.5f, enemyTrans.position.z);
		}
		if (SteamManager.Instance != null)
		{
			SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Scavenge, 1);
		}
		ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ScavengeBlood).transform.position = new Vector3(enemyTrans.position.x, 0.92f, enemyTrans.position.z);
	}

	/// <summary>
	/// Detaches the death skeleton chosen by DeathRandAnim, adding the Skeleton component on first
	/// use and giving it the skeleton's current parent before Disconnect. Champs keep their
	/// skeleton, but the death shine is always turned off.
	/// </summary>
	private void Skeleton()
	{
		if (skeleton != null && !IsChamp())
		{
			Skeleton skeleton = this.skeleton.GetComponent<Skeleton>();
			if (skeleton == null)
			{
				this.skeleton.AddComponent<Skeleton>();
				skeleton = this.skeleton.GetComponent<Skeleton>();
				skeleton.Parent(this.skeleton.transform.parent);
			}
			skeleton.Disconnect();
		}
		Shine(false);
	}

	/// <summary>
	/// Finishes the corpse. It marks it looted and removes its GUI at once, waits the delay, sets
	/// sink for 2 seconds, then ForceOff parks it. The renderers are turned back on at the end so
	/// the next reuse starts visible. The decay path passes 0, which becomes 5 seconds in
	/// reinforcement waves and no wait otherwise.
	/// </summary>
	public virtual IEnumerator SinkDelay(float delay = 6f)
	{
		BurnOff();
		enemySound.Reset();
		Shine(false);
		looted = true;
		DisableController();
		enemyParticles.LoadDeathMinimap(false);
		GUIManager.gui.RemoveGUI(this);
		EnemyManager.eManager.NearestEnemyLooted();
		if (EnemyManager.eManager.IsReinforcement() && delay == 0f)
		{
			delay = 5f;
		}
		yield return new WaitForSeconds(delay);
		EnableXray(false);
		GetSound().Reset();
		sink = true;
		DisableController();
		NavMesh(false);
		yield return new WaitForSeconds(2f);
		sink = false;
		ForceOff();
		VisibleBody(true);
	}

	/// <summary>
	/// Toggles every renderer the unit owns: body, body list and prop list.
	/// </summary>
	private void VisibleBody(bool enable)
	{
		for (int i = 0; i < bodyRenderList.Count; i++)
		{
			bodyRenderList[i].enabled = enable;
		}
		body.enabled = enable;
		for (int j = 0; j < renderList.Count; j++)
		{
			renderList[j].enabled = enable;
		}
	}

	/// <summary>
	/// Parks a living unit in place: it stops the agent, marks it hidden and idles it. Dead units
	/// are left alone.
	/// </summary>
	public void TempOff()
	{
		if (!IsDead())
		{
			navMesh.speed = 0f;
			SetHidden(true);
			PlayAnimation("Idle");
		}
	}

	public void ForcePool()
	{
		PoolIt();
		ForceOff();
	}

	/// <summary>
	/// Clears both minimap markers and resets eState to Chase, so a reused unit starts chasing,
	/// then moves it out of play through HideIt.
	/// </summary>
	public void ForceOff()
	{
		enemyParticles.LoadMinimap(false);
		enemyParticles.LoadDeathMinimap(false);
		StateChanger(EnemyState.Chase);
		HideIt();
	}

	public void ScreenShake()
	{
		GameCam.cam.ShakeCam();
	}

	public virtual void Reinforcements()
	{
	}

	/// <summary>
	/// Boss summon loop. It waits a random delay counted only while this boss is the last creature;
	/// if that is still true, it calls reinforcements and restarts with a new random delay. Only
	/// StopAllCoroutines (in PoolIt and DeathTrigger) ends it.
	/// </summary>
	public virtual IEnumerator BossCounter(int delay)
	{
		yield return StartCoroutine(WaitForReinforcement(delay));
		if (EnemyManager.eManager.GetCreatureCount() == 1)
		{
			EnemyManager.eManager.BossReinforcement();
		}
		StartCoroutine(BossCounter(bossStats.RandomSummon()));
	}

	/// <summary>
	/// Counts scaled time, and only while the game runs, the unit is alive and free of crowd
	/// control, and it is the only creature left. Any other creature existing freezes the countdown
	/// without resetting it.
	/// </summary>
	public virtual IEnumerator WaitForReinforcement(float numberOfSeconds)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && GetEnemyState() != EnemyState.Dead && EnemyManager.eManager.GetCreatureCount() == 1 && sState == SpecialState.None)
			{
				timer += Time.deltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Champ version of the summon loop with a fixed 15 second delay.
	/// </summary>
	public IEnumerator SpawnCounter()
	{
		yield return StartCoroutine(WaitForReinforcement(15f));
		if (EnemyManager.eManager.GetCreatureCount() == 1)
		{
			EnemyManager.eManager.Reinforcement();
		}
		StartCoroutine(SpawnCounter());
	}

	public void HitEffect(bool isRange)
	{
		StartCoroutine(HitEffectPlay(isRange));
	}

	public void HitEffectDeathRange()
	{
	}

	/// <summary>
	/// A dash hit resets a champ's tiredFrequency to 0.
	/// </summary>
	public virtual void DashColliderHit()
	{
		if (IsChamp())
		{
			tiredFrequency = 0f;
		}
	}

	/// <summary>
	/// Meant to be called every frame while chasing. For example, with stamina 4, four seconds of
	/// uninterrupted Chase start Exhausted. Exhausted switches the state to Wait on its first step,
	/// so the counter stops straight away.
	/// </summary>
	public virtual void ChaseExhaust()
	{
		if (chaseTimer >= 0f && GetEnemyState() == EnemyState.Chase && sState == SpecialState.None)
		{
			chaseTimer += Time.deltaTime;
			if (chaseTimer > eStats.stamina)
			{
				StartCoroutine(Exhausted());
			}
		}
	}

	/// <summary>
	/// Stands the unit still for 2 pausable seconds, then returns it to Chase only if nothing else
	/// changed its state meanwhile.
	/// </summary>
	public virtual IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		movementSpeed = 0f;
		chaseTimer = 0f;
		StopRotation();
		yield return StartCoroutine(WaitForSecondsPausable(2f));
		if (GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}

	/// <summary>
	/// Frame-driven attack clock. When attackTimer passes randAttackDelay while chasing, it resets
	/// and calls the AttepmtAttack hook.
	/// </summary>
	public virtual void SwingAttack()
	{
		if (attackTimer >= 0f && GetEnemyState() == EnemyState.Chase)
		{
			attackTimer += Time.deltaTime;
			if (attackTimer > eStats.randAttackDelay)
			{
				attackTimer = 0f;
				AttepmtAttack();
			}
		}
	}

	public virtual void AttepmtAttack()
	{
	}

	/// <summary>
	/// Swaps every renderer to new materials. Freezing uses the white texture with a light blue
	/// tint on the body parts, and the props keep their own textures but get the same tint.
	/// Unfreezing rebuilds the original textures and then restores the rim through
	/// HightLight(false).
	/// </summary>
	public void Freeze(bool freeze)
	{
		if (freeze)
		{
			EnemySFX.sfx.ColdImpact(base.transform);
			Material material = new Material(rimShader);
			material.mainTexture = freezeTexture;
			material.SetColor("_Color", new Color(0.39f, 0.88f, 0.98f, 1f));
			body.material = material;
			body.material.SetFloat("_Outline", 0f);
			for (int i = 0; i < bodyRenderList.Count; i++)
			{
				Material material2 = new Material(rimShader);
				material2.mainTexture = freezeTexture;
				bodyRenderList[i].material = material2;
				bodyRenderList[i].material.SetColor("_Color", new Color(0.39f, 0.88f, 0.98f, 1f));
				bodyRenderList[i].material.SetFloat("_Outline", 0f);
			}
			for (int j = 0; j < renderList.Count; j++)
			{
				Material material3 = new Material(propShader);
				material3.mainTexture = textureList[j];
				renderList[j].material = material3;
				renderList[j].material.SetColor("_Color", new Color(0.39f, 0.88f, 0.98f, 1f));
				renderList[j].material.SetFloat("_Outline", 0f);
			}
			GUIManager.gui.SetLabel(Statuses.Status.EnemyFreeze, enemyTrans);
		}
		else
		{
			Material material4 = new Material(rimShader);
			material4.mainTexture = bodyTexture;
			body.material = material4;
			for (int k = 0; k < bodyRenderList.Count; k++)
			{
				Material material5 = new Material(rimShader);
				material5.mainTexture = bodyTextureList[k];
				bodyRenderList[k].material = material5;
			}
			for (int l = 0; l < renderList.Count; l++)
			{
				Material material6 = new Material(propShader);
				material6.mainTexture = textureList[l];
				renderList[l].material = material6;
			}
			HightLight(false);
		}
	}

	/// <summary>
	/// Death look for spell kills. It moves the unit to the Charger layer and rebuilds all
	/// materials with a black colour, grey rim and thin outline, then removes the x-ray colour.
	/// </summary>
	public void DeathBlack()
	{
		ChangeLayer(Layers.Layer.Charger);
		Material material = new Material(rimShader);
		material.mainTexture = bodyTexture;
		body.material = material;
		body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 255f));
		body.material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(118f, 118f, 118f, 0f));
		body.material.SetFloat("_Outline", 0.001f);
		for (int i = 0; i < bodyRenderList.Count; i++)
		{
			Material material2 = new Material(rimShader);
			material2.mainTexture = bodyTextureList[i];
			bodyRenderList[i].material = material2;
			bodyRenderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 255f));
			bodyRenderList[i].material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(118f, 118f, 118f, 0f));
			bodyRenderList[i].material.SetFloat("_Outline", 0.001f);
		}
		for (int j = 0; j < renderList.Count; j++)
		{
			Material material3 = new Material(propShader);
			material3.mainTexture = textureList[j];
			renderList[j].material = material3;
			renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 255f));
			renderList[j].material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(118f, 118f, 118f, 0f));
			renderList[j].material.SetFloat("_Outline", 0.001f);
		}
		EnableXray(false);
	}

	/// <summary>
	/// Lock-on rim. It does nothing while dead, while the spell ring owns the rim, when the rim
	/// already has the highlight value, during a hit flash or while frozen, so it never overwrites
	/// those looks. When the burn effect is active it writes the grey tint again, so burning units
	/// stay tinted. Only body and renderList are touched; bodyRenderList keeps its colour.
	/// </summary>
	public virtual void HightLight(bool enable)
	{
		if (isDead || spellSelection.activeInHierarchy)
		{
			return;
		}
		if (enable && body.material.GetColor("_RimColor") == MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f))
		{
			return;
		}
		if (hitEffectOn || sState == SpecialState.Frozen)
		{
			return;
		}
		if (enable)
		{
			body.material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
			body.material.SetFloat("_Outline", 0.001f);
			if ((bool)burnEffect && burnEffect.activeInHierarchy)
			{
				body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
			}
			for (int i = 0; i < renderList.Count; i++)
			{
				renderList[i].material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
				renderList[i].material.SetFloat("_Outline", 0.001f);
				if ((bool)burnEffect && burnEffect.activeInHierarchy)
				{
					renderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
				}
			}
			return;
		}
		body.material.SetColor("_RimColor", rimColor);
		body.material.SetFloat("_Outline", 0f);
		if ((bool)burnEffect && burnEffect.activeInHierarchy)
		{
			body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
		}
		for (int j = 0; j < renderList.Count; j++)
		{
			renderList[j].material.SetColor("_RimColor", rimColor);
			renderList[j].material.SetFloat("_Outline", 0f);
			if ((bool)burnEffect && burnEffect.activeInHierarchy)
			{
				renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
			}
		}
	}

	/// <summary>
	/// Same structure as HightLight but with the spell highlight colour. It lacks the hit-flash and
	/// frozen guards, so it applies over those looks.
	/// </summary>
	public virtual void SpellHightLight(bool enable)
	{
		if (isDead)
		{
			return;
		}
		if (enable && body.material.GetColor("_RimColor") == MiteToStudio.OgreUltis.OgreColor(186f, 23f, 221f, 255f))
		{
			return;
		}
		if (enable)
		{
			body.material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(186f, 23f, 221f, 255f));
			body.material.SetFloat("_Outline", 0.001f);
			if ((bool)burnEffect && burnEffect.activeInHierarchy)
			{
				body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
			}
			for (int i = 0; i < renderList.Count; i++)
			{
				renderList[i].material.SetColor("_RimColor", MiteToStudio.OgreUltis.OgreColor(186f, 23f, 221f, 255f));
				renderList[i].material.SetFloat("_Outline", 0.001f);
				if ((bool)burnEffect && burnEffect.activeInHierarchy)
				{
					renderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
				}
			}
			return;
		}
		body.material.SetColor("_RimColor", rimColor);
		body.material.SetFloat("_Outline", 0f);
		if ((bool)burnEffect && burnEffect.activeInHierarchy)
		{
			body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
		}
		for (int j = 0; j < renderList.Count; j++)
		{
			renderList[j].material.SetColor("_RimColor", rimColor);
			renderList[j].material.SetFloat("_Outline", 0f);
			if ((bool)burnEffect && burnEffect.activeInHierarchy)
			{
				renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
			}
		}
	}

	/// <summary>
	/// Sets the x-ray colour property on all three renderer groups; turning it off writes an
	/// all-zero colour.
	/// </summary>
	public void EnableXray(bool enable)
	{
		if (enable)
		{
			body.material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
			for (int i = 0; i < renderList.Count; i++)
			{
				renderList[i].material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
			}
			for (int j = 0; j < bodyRenderList.Count; j++)
			{
				bodyRenderList[j].material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
			}
			return;
		}
		body.material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 0f));
		for (int k = 0; k < renderList.Count; k++)
		{
			renderList[k].material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 0f));
		}
		for (int l = 0; l < bodyRenderList.Count; l++)
		{
			bodyRenderList[l].material.SetColor("_RayCol", MiteToStudio.OgreUltis.OgreColor(0f, 0f, 0f, 0f));
		}
	}

	private void SetHidden(bool enable)
	{
		hidden = enable;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	/// <summary>
	/// Parks the unit far outside the level with nav, controller and trails off. This is the final
	/// step of ForceOff and the sink sequence.
	/// </summary>
	public void HideIt()
	{
		if (enemyAnim != null)
		{
			enemyAnim.Stop();
		}
		SetHidden(true);
		NavMesh(false);
		DisableController();
		enemyTrans.position = new Vector3(1000f, 1000f, 1000f);
		EnableTrails(false);
	}

	/// <summary>
	/// Starts or ends a hit flash. The flash is green when poisoned, red while bleeding and white
	/// otherwise. Frozen units are skipped so their ice material stays, and ending the flash on a
	/// dead unit also clears x-ray.
	/// </summary>
	public void HitEnable(bool enable, bool isRange)
	{
		if (sState == SpecialState.Frozen)
		{
			return;
		}
		Color white = Color.white;
		if (poisoned)
		{
			white = Color.green;
		}
		else if (attributes.isRakthor)
		{
			white = Color.red;
		}
		hitEffectOn = enable;
		if (enable)
		{
			ColorChange(freezeTexture, white);
		}
		else
		{
			DefaultColor();
		}
		if (IsDead())
		{
			EnableXray(false);
		}
	}

	/// <summary>
	/// Replaces every renderer with a new material textured by tex and tinted c. Invulnerable units
	/// lose their x-ray colour.
	/// </summary>
	private void ColorChange(Texture tex, Color c)
	{
		Material material = new Material(rimShader);
		material.mainTexture = tex;
		body.material = material;
		body.material.SetColor("_Color", c);
		body.material.SetFloat("_Outline", 0f);
		for (int i = 0; i < bodyRenderList.Count; i++)
		{
			Material material2 = new Material(rimShader);
			material2.mainTexture = tex;
			bodyRenderList[i].material = material2;
			bodyRenderList[i].material.SetColor("_Color", c);
			bodyRenderList[i].material.SetFloat("_Outline", 0f);
		}
		for (int j = 0; j < renderList.Count; j++)
		{
			Material material3 = new Material(propShader);
			material3.mainTexture = tex;
			renderList[j].material = material3;
			renderList[j].material.SetColor("_Color", c);
			renderList[j].material.SetFloat("_Outline", 0f);
		}
		EnableXray(!attributes.invul);
	}

	/// <summary>
	/// Rebuilds the original materials. For living units, burn, poison and curse tints are applied
	/// in that order, and each later one overwrites the earlier; a burning and poisoned unit ends
	/// up poison green. Dead units get no tint.
	/// </summary>
	private void DefaultColor()
	{
		Material material = new Material(rimShader);
		material.mainTexture = bodyTexture;
		body.material = material;
		body.material.SetColor("_RimColor", rimColor);
		body.material.SetFloat("_Outline", 0f);
		if (!IsDead())
		{
			if ((bool)burnEffect && burnEffect.activeInHierarchy)
			{
				body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
			}
			if (poisoned)
			{
				body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(21f, 255f, 61f, 255f));
			}
			if ((bool)darkSouls && darkSouls.activeInHierarchy)
			{
				body.material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(225f, 10f, 192f, 255f));
			}
		}
		for (int i = 0; i < bodyRenderList.Count; i++)
		{
			Material material2 = new Material(rimShader);
			material2.mainTexture = bodyTextureList[i];
			bodyRenderList[i].material = material2;
			// Body-list materials start with rimColor as their base colour before any tint is
			// applied.
			bodyRenderList[i].material.SetColor("_Color", rimColor);
			if (!IsDead())
			{
				if ((bool)burnEffect && burnEffect.activeInHierarchy)
				{
					bodyRenderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
				}
				if (poisoned)
				{
					bodyRenderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(21f, 255f, 61f, 255f));
				}
				if ((bool)darkSouls && darkSouls.activeInHierarchy)
				{
					bodyRenderList[i].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(225f, 10f, 192f, 255f));
				}
			}
			bodyRenderList[i].material.SetFloat("_Outline", 0f);
		}
		for (int j = 0; j < renderList.Count; j++)
		{
			Material material3 = new Material(propShader);
			material3.mainTexture = textureList[j];
			renderList[j].material = material3;
			renderList[j].material.SetColor("_RimColor", rimColor);
			renderList[j].material.SetFloat("_Outline", 0f);
			if (!IsDead())
			{
				if ((bool)burnEffect && burnEffect.activeInHierarchy)
				{
					renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f));
				}
				if (poisoned)
				{
					renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(21f, 255f, 61f, 255f));
				}
				if ((bool)darkSouls && darkSouls.activeInHierarchy)
				{
					renderList[j].material.SetColor("_Color", MiteToStudio.OgreUltis.OgreColor(225f, 10f, 192f, 255f));
				}
			}
		}
		EnableXray(!attributes.invul);
	}

	/// <summary>
	/// Holds the unit in InitDelay for the JumpIn animation length, or for delay if that animation
	/// is not playing. Collisions and Chase only start if the state was not changed in the
	/// meantime.
	/// </summary>
	public virtual IEnumerator InitDelay(float delay = 0.1f)
	{
		StateChanger(EnemyState.InitDelay);
		if (enemyAnim.IsPlaying("JumpIn"))
		{
			yield return new WaitForSeconds(enemyAnim["JumpIn"].length);
		}
		else
		{
			yield return new WaitForSeconds(delay);
		}
		if (GetEnemyState() == EnemyState.InitDelay)
		{
			Collisions(true);
			StateChanger(EnemyState.Chase);
		}
	}

	public virtual void TutorialFocus()
	{
	}

	/// <summary>
	/// A hit flash lasts 0.25 seconds of scaled time.
	/// </summary>
	private IEnumerator HitEffectPlay(bool isRange)
	{
		HitEnable(true, isRange);
		yield return new WaitForSeconds(0.25f);
		HitEnable(false, isRange);
	}

	/// <summary>
	/// Short colour flash that returns to DefaultColor. With deathFlicker set, it then hides the
	/// body and x-ray, which Scavenge and XP use to make the corpse vanish.
	/// </summary>
	public IEnumerator ColorFlicker(Color c, float duration = 0.25f, bool deathFlicker = false)
	{
		ColorChange(freezeTexture, c);
		yield return new WaitForSeconds(duration);
		DefaultColor();
		if (deathFlicker)
		{
			VisibleBody(false);
			EnableXray(false);
		}
	}

	public void WallCollision()
	{
		knockBacked = false;
	}

	public virtual void PlayerHitDetected()
	{
		successHit = true;
		if (IsChamp() || IsBoss())
		{
			tiredFrequency = 0f;
		}
	}

	/// <summary>
	/// 90 degree frontal cone, so the player must be within 45 degrees of forward: a player at 30
	/// degrees is in the arc, one at 50 degrees is not.
	/// </summary>
	public bool IsInArc()
	{
		Vector3 to = playerTrans.position - enemyTrans.position;
		float num = Vector3.Angle(to, enemyTrans.forward);
		float num2 = 90f;
		if (num < num2 * 0.5f)
		{
			return true;
		}
		return false;
	}

	public void ResetAnimSpeed()
	{
		SetAnims();
	}

	public void StopRotation()
	{
		stopRotation = true;
	}

	public void ResumeRotation()
	{
		navMesh.updateRotation = true;
		stopRotation = false;
	}

	/// <summary>
	/// Idle look loop for units waiting to be activated. Every 1 to 2 seconds it plays IdleLook and
	/// reschedules itself, until the player is spotted, the unit is ready, a tutorial runs or the
	/// unit is a champ.
	/// </summary>
	public IEnumerator LookChecker()
	{
		yield return new WaitForSeconds(MiteToStudio.OgreUltis.SystemRandValue(1f, 2f));
		if (!targetSpotted && !isReady && !TutorialManager.tManager.IsTutorial() && !IsChamp())
		{
			IdleLook();
			StartCoroutine(LookChecker());
		}
	}

	/// <summary>
	/// Picks a death animation from the free space behind the unit. The ray starts 0.2 up and one
	/// unit back along world z, and looks 10 units behind the unit. Distances are measured to the
	/// hit object's position. Beyond 4 units gives Death3; 3 to 4 units gives Death1 or Death2 at
	/// random; closer gives Death4 against a wall or Death5 otherwise. A miss, or no creatures
	/// left, gives Death5 at default speed. The matching skeleton is stored for Skeleton.
	/// </summary>
	public void DeathRandAnim()
	{
		int layerMask = 8388608 | 536870912 | 2097152;
		Vector3 origin = enemyTrans.position + new Vector3(0f, 0.2f, -1f);
		RaycastHit hitInfo;
		if (Physics.Raycast(origin, -enemyTrans.forward, out hitInfo, 10f, layerMask) && EnemyManager.eManager.GetCreatureCount() > 0)
		{
			Vector3 vector = hitInfo.transform.position - enemyTrans.position;
			float sqrMagnitude = vector.sqrMagnitude;
			// Squared distances: 16 means 4 units and 9 means 3 units. For example, a hit 3.5
			// units away gives 12.25, so Death1 or Death2 plays.
			if (sqrMagnitude > 16f)
			{
				enemyAnim["Death3"].speed = 1.5f;
				enemyAnim.CrossFade("Death3");
				skeleton = skeleton3;
				return;
			}
			if (sqrMagnitude > 9f)
			{
				enemyAnim["Death1"].speed = 1.5f;
				enemyAnim["Death2"].speed = 1.5f;
				int num = MiteToStudio.OgreUltis.SystemRandValueMaxInclusive(1, 2);
				enemyAnim.CrossFade("Death" + num);
				skeleton = ((num != 1) ? skeleton2 : skeleton1);
				return;
			}
			knockBacked = false;
			if (hitInfo.transform.gameObject.CompareTag(Tags.Tag.Wall.ToString()))
			{
				enemyAnim["Death4"].speed = 1.5f;
				enemyAnim.CrossFade("Death4");
				skeleton = skeleton4;
			}
			else
			{
				enemyAnim["Death5"].speed = 1.5f;
				enemyAnim.CrossFade("Death5");
				skeleton = skeleton5;
			}
		}
		else
		{
			enemyAnim.CrossFade("Death5");
			skeleton = skeleton5;
		}
	}

	/// <summary>
	/// True when no object in results is closer than value. For example, with value 2, anything
	/// within a squared distance of 4 gives false. An empty list gives true.
	/// </summary>
	private bool DistanceCheck(float value, List<GameObject> results)
	{
		foreach (GameObject result in results)
		{
			Vector3 vector = result.transform.position - enemyTrans.position;
			float sqrMagnitude = vector.sqrMagnitude;
			if (sqrMagnitude < value * value)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// bossStats wins when present; otherwise stats must be assigned.
	/// </summary>
	public bool IsRangeUnit()
	{
		if (bossStats != null)
		{
			return bossStats.isRangeUnit;
		}
		return stats.isRangeUnit;
	}

	public bool IsMeleeUnit()
	{
		return !IsRangeUnit();
	}

	public bool IsMageUnit()
	{
		if (bossStats != null)
		{
			return bossStats.isMagicUnit;
		}
		return stats.isMagicUnit;
	}

	/// <summary>
	/// Returns the single stats object the rest of the class reads, with bossStats taking priority
	/// over stats.
	/// </summary>
	public CharStats GetEStats()
	{
		if (bossStats != null)
		{
			return bossStats;
		}
		return stats;
	}

	public virtual void IdleLook()
	{
		if (!enemyAnim.IsPlaying("IdleLook"))
		{
			PlayAnimation("IdleLook");
		}
	}

	/// <summary>
	/// Returns to Idle after a look animation, unless the player was spotted meanwhile.
	/// </summary>
	public void LookEnd()
	{
		if (!targetSpotted)
		{
			enemyAnim.CrossFade("Idle", 0.3f, PlayMode.StopAll);
		}
	}

	/// <summary>
	/// Creates the ice ground particle the first time it is needed, then only toggles it.
	/// </summary>
	private void IceBlastEffect(bool enable)
	{
		if (iceBlastEffect == null && enable)
		{
			iceBlastEffect = UnityEngine.Object.Instantiate(Resources.Load("IceGroundParticle")) as GameObject;
			iceBlastEffect.transform.parent = enemyTrans;
			iceBlastEffect.transform.localPosition = new Vector3(0f, 0.2f, 0f);
		}
		if (iceBlastEffect != null)
		{
			iceBlastEffect.SetActive(enable);
		}
	}

	private void PoisonEffect(bool enable)
	{
		poisoned = enable;
	}

	/// <summary>
	/// Creates the stun particle the first time a stun is shown. Each enable also shows the stun
	/// label.
	/// </summary>
	public void StunEffect(bool enable)
	{
		if (stunEffect == null && enable)
		{
			stunEffect = UnityEngine.Object.Instantiate(Resources.Load("bash")) as GameObject;
			stunEffect.transform.parent = enemyTrans;
			stunEffect.transform.localPosition = stunEffectPos;
		}
		if (enable)
		{
			GUIManager.gui.SetLabel(Statuses.Status.EnemyStun, enemyTrans);
		}
		if (stunEffect != null)
		{
			stunEffect.SetActive(enable);
		}
	}

	public virtual void Thump()
	{
	}

	/// <summary>
	/// Trails only start when ValidAttack passes, so a reacting, stunned, dying or cutscene unit
	/// shows no swing trail. WeaponTrail2On does the same for the second weapon.
	/// </summary>
	public void WeaponTrailOn()
	{
		if (ValidAttack())
		{
			if ((bool)meleeTrail)
			{
				meleeTrail.Emit = true;
			}
			if ((bool)meleeTrail3)
			{
				meleeTrail3.enabled = true;
			}
		}
	}

	public void WeaponTrail2On()
	{
		if (ValidAttack())
		{
			if ((bool)meleeTrail2)
			{
				meleeTrail2.Emit = true;
			}
			if ((bool)meleeTrail4)
			{
				meleeTrail4.enabled = true;
			}
		}
	}

	public EnemyState GetEnemyState()
	{
		return eState;
	}

	/// <summary>
	/// Does nothing once isDead is set, so trails must be stopped before death. DeathTrigger calls
	/// it before it sets isDead.
	/// </summary>
	public void WeaponTrailOff()
	{
		if (!IsDead())
		{
			if ((bool)meleeTrail)
			{
				meleeTrail.Emit = false;
			}
			if ((bool)meleeTrail3)
			{
				meleeTrail3.enabled = false;
			}
		}
	}

	public void WeaponTrail2Off()
	{
		if (!IsDead())
		{
			if ((bool)meleeTrail2)
			{
				meleeTrail2.Emit = false;
			}
			if ((bool)meleeTrail4)
			{
				meleeTrail4.enabled = false;
			}
		}
	}

	/// <summary>
	/// Frozen or stunned units do not move. Otherwise the result is base speed times the dash and
	/// blood lust multipliers; for example, 3 times 1 times 1.5 gives 4.5.
	/// </summary>
	public float GetMS()
	{
		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned)
		{
			return 0f;
		}
		return speed * dashMS * bloodLustMS;
	}

	/// <summary>
	/// Stats damage plus the hero bonus, less the player's DecreaseDamageOnHit while that status is
	/// on this unit, then times the totem multiplier, clamped to 1 to 99. For example, 10 + 2 - 3 =
	/// 9, doubled to 18; a result of 0.5 becomes 1.
	/// </summary>
	public float GetDamage()
	{
		float buffDamage = GetBuffDamage();
		float num = GetEStats().GetDamage() + GetDamageBonus();
		if (status.Contains(RuneManager.RuneType.DecreaseDamageOnHit))
		{
			num -= Player.player.GetAttribute().DecreaseDamageOnHit;
		}
		return Mathf.Clamp(num * buffDamage, 1f, 99f);
	}

	/// <summary>
	/// Same formula as GetDamage.
	/// </summary>
	public float GetDamage2()
	{
		float buffDamage = GetBuffDamage();
		float num = GetEStats().GetDamage() + GetDamageBonus();
		if (status.Contains(RuneManager.RuneType.DecreaseDamageOnHit))
		{
			num -= Player.player.GetAttribute().DecreaseDamageOnHit;
		}
		return Mathf.Clamp(num * buffDamage, 1f, 99f);
	}

	public float GetDamage3()
	{
		float buffDamage = GetBuffDamage();
		float num = GetEStats().GetDamage() + GetDamageBonus();
		if (status.Contains(RuneManager.RuneType.DecreaseDamageOnHit))
		{
			num -= Player.player.GetAttribute().DecreaseDamageOnHit;
		}
		return Mathf.Clamp(num * buffDamage, 1f, 99f);
	}

	public float GetDamage4()
	{
		float buffDamage = GetBuffDamage();
		float num = GetEStats().GetDamage() + GetDamageBonus();
		if (status.Contains(RuneManager.RuneType.DecreaseDamageOnHit))
		{
			num -= Player.player.GetAttribute().DecreaseDamageOnHit;
		}
		return Mathf.Clamp(num * buffDamage, 1f, 99f);
	}

	/// <summary>
	/// Caps an attack-speed value at 2.
	/// </summary>
	public float CapAS(float curAS)
	{
		if (curAS > 2f)
		{
			return 2f;
		}
		return curAS;
	}

	/// <summary>
	/// Unlike most getters here, stats is checked before bossStats.
	/// </summary>
	public float GetProjectileSpeed(bool utli = false)
	{
		if (utli)
		{
			if (stats != null)
			{
				return stats.projectileUltiSpeed;
			}
			return bossStats.projectileUltiSpeed;
		}
		if (stats != null)
		{
			return stats.projectileSpeed;
		}
		return bossStats.projectileSpeed;
	}

	public void GreenBar()
	{
		EnemyManager.eManager.BarColor(MiteToStudio.OgreUltis.OgreColor(0f, 255f, 0f, 255f));
	}

	public void RedBar()
	{
		EnemyManager.eManager.BarColor(MiteToStudio.OgreUltis.OgreColor(255f, 0f, 0f, 255f));
	}

	/// <summary>
	/// Sets the manager's bar colour green, then red after 0.3 pausable seconds.
	/// </summary>
	public IEnumerator DelayBar()
	{
		GreenBar();
		yield return StartCoroutine(WaitForSecondsPausable(0.3f));
		RedBar();
	}

	/// <summary>
	/// Champs take a random name from the champ list. The Mouse Summoner name also sets the
	/// mouseSummoner flag on the shared stats.
	/// </summary>
	public void SetEnemyBuffs()
	{
		if (IsChamp())
		{
			int index = MiteToStudio.OgreUltis.SystemRandValue(eStats.champList.Count);
			champName = eStats.champList[index];
			if (champName == "Mouse Summoner")
			{
				eStats.mouseSummoner = true;
			}
		}
	}

	public void RemoveEnemyBuffs()
	{
		if (IsChamp() && champName == "Frost enchanted")
		{
			frostBuff.SetActive(false);
		}
	}

	public string GetChampName()
	{
		return champName;
	}

	/// <summary>
	/// Kills a non-boss unit outright. It zeroes health and runs DeathTrigger with the creature
	/// count decreased. Under the player's OneShotOneKill attribute it skips the death particle and
	/// plays the resolve particle instead of a slash.
	/// </summary>
	public void Sucide(bool execute = false, RuneManager.RuneType rType = RuneManager.RuneType.None, bool playDeath = true, bool disapper = true)
	{
		if (IsDead() || IsBoss())
		{
			return;
		}
		bool decreaseCreatureCount = true;
		if (execute)
		{
			enemyParticles.ShowExecute();
		}
		if (rType == RuneManager.RuneType.DeathJump)
		{
			enemyParticles.ShowDeathJump();
		}
		attributes.health = 0f;
		if (Player.player.GetAttribute().OneShotOneKill >= 1)
		{
			DeathTrigger(rType, disapper, false, decreaseCreatureCount, playDeath, true, false);
			resolveHitParticle.Play();
			slashEffect.Stop();
		}
		else
		{
			DeathTrigger(rType, disapper, false, decreaseCreatureCount, playDeath);
		}
	}

	/// <summary>
	/// Rats take 1 damage through DepleteHP without knockback. Other ready non-boss units die
	/// without lowering the creature count.
	/// </summary>
	public void ClearEnemy()
	{
		if (GetUnitName() == EnemyEnums.EnemyEnum.Rat)
		{
			DepleteHP(RuneManager.RuneType.None, Player.DamageType.None, 1f, false);
		}
		else if (IsReady() && !IsBoss())
		{
			attributes.health = 0f;
			DeathTrigger(RuneManager.RuneType.None, true, false, false, true);
		}
	}

	public bool IsDead()
	{
		return isDead;
	}

	/// <summary>
	/// Electric runes electrocute and fire runes incinerate normal units, and both count as spell
	/// deaths. Bosses, champs and other runes clear the hit flash and play the normal death.
	/// </summary>
	public virtual void DeathAnim(RuneManager.RuneType rune)
	{
		if ((rune == RuneManager.RuneType.LightningStrike || rune == RuneManager.RuneType.Vidyut || rune == RuneManager.RuneType.Electric) && !IsBoss() && !IsChamp())
		{
			ElectrocuteDeath();
		}
		else if ((rune == RuneManager.RuneType.Fire || rune == RuneManager.RuneType.AgniPrana || rune == RuneManager.RuneType.BurnAll) && !IsBoss() && !IsChamp())
		{
			spellDeath = true;
			BurnStart(false);
			DeathBlack();
			PlayAnimation("Incinerate");
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			gameObject.transform.localPosition = new Vector3(enemyTrans.position.x, 0.5f, enemyTrans.position.z);
		}
		else
		{
			HitEnable(false, false);
			PlayAnimation("Death");
		}
	}

	public void ElectrocuteDeath()
	{
		spellDeath = true;
		DeathBlack();
		PlayAnimation("Electrocute");
	}

	public void DoomStrike(bool enable)
	{
		if (enable)
		{
			doomStrike = UnityEngine.Object.Instantiate(Resources.Load("DoomStrike")) as GameObject;
			doomStrike.transform.parent = enemyTrans;
			doomStrike.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		}
		else if ((bool)doomStrike)
		{
			doomStrike.SetActive(false);
		}
	}

	/// <summary>
	/// Marks deaths from these runes as spell deaths. This gives a 6 second sink delay in SinkChar
	/// and skips the white flicker in PoolIt. Init clears the flag.
	/// </summary>
	private void SpellDeathCheck(RuneManager.RuneType r)
	{
		if (r == RuneManager.RuneType.LightningStrike)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.Vidyut)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.Electric)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.RevolvingOrbs)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.ElectricWard)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.MeteorStrike)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.Twister)
		{
			spellDeath = true;
		}
		else if (r == RuneManager.RuneType.BlastShield)
		{
			spellDeath = true;
		}
	}

	public void OnBoxCollider()
	{
		eBox.enabled = true;
	}

	/// <summary>
	/// Nav agent, character controller, box collider and the optional hit collider are always
	/// switched together.
	/// </summary>
	public void Collisions(bool enable)
	{
		navMesh.enabled = enable;
		controller.enabled = enable;
		eBox.enabled = enable;
		if (hitCollider != null)
		{
			hitCollider.SetActive(enable);
		}
	}

	/// <summary>
	/// Non-boss corpses that were not looted get a dead minimap marker, a static label and the
	/// shine; every unit then runs SpecialDrops.
	/// </summary>
	public void AssignDeathLabel()
	{
		enemyParticles.LoadMinimap(false);
		if (!IsBoss() && !looted)
		{
			enemyParticles.LoadDeathMinimap(true);
			attributes.deathLabel = true;
			GUIManager.gui.SetStaticLabel("Dead " + GetName(), this);
			Shine(true);
		}
		SpecialDrops();
	}

	public virtual void DisableAllParticles()
	{
		AttackParticleOff();
		WeaponTrailOff();
		WeaponTrail2Off();
		enemyParticles.Reset();
	}

	/// <summary>
	/// Central death handler. Everything above the isDead guard runs on each call, including kill
	/// notification, sounds, status removal, chakra gain, the kill counter and a boss's KillAll.
	/// Everything below it runs only on the first call. The status removals run before the state
	/// becomes Dead, so the Chase they can set is replaced by Dead later.
	/// </summary>
	public void DeathTrigger(RuneManager.RuneType rune, bool disappear = true, bool explosionDeath = false, bool decreaseCreatureCount = true, bool playDeath = true, bool fogOff = true, bool deathParticle = true, Player.Hand hand = Player.Hand.None)
	{
		GetEnemyParticles().EnemySpellHighlight(false);
		EnemyManager.eManager.EnemyKill(this);
		RemoveCurse();
		if (heroAura != null)
		{
			heroAura.SetHeroBuff(EnemyEnums.HeroBuff.None);
		}
		if (IsBoss() || IsChamp())
		{
			BurnOff();
		}
		if (IsHero() && Player.player.GetRoom() != null && Player.player.GetHeroStats().GetEvasion() != null)
		{
			Player.player.GetRoom().RemoveEvasion();
		}
		if (hitCollider != null)
		{
			hitCollider.SetActive(false);
		}
		if (enemyLockOn != null)
		{
			enemyLockOn.StopMarker();
			enemyLockOn.lockOn = false;
			enemyLockOn.HideLockOn();
		}
		// A frozen unit shatters: an ice explosion appears at the chest, which requires the chest
		// position.
		if (sState == SpecialState.Frozen)
		{
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.IceExplosion);
			gameObject.transform.position = GetEnemyPositions().chestPos.position;
			EnemySFX.sfx.BonFireBreak(enemyTrans);
		}
		if (!IsBoss())
		{
			if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
			{
				EnemySFX.sfx.DevaDeath(enemyTrans, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
			{
				EnemySFX.sfx.HathiraDeath(enemyTrans, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
			{
				EnemySFX.sfx.VanaraDeath(enemyTrans, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
			{
				EnemySFX.sfx.NagaDeath(enemyTrans, GetEStats().minPitchLevel);
			}
		}
		GetSound().Reset();
		WeaponTrailOff();
		WeaponTrail2Off();
		StateRemoval(RuneManager.RuneType.Cold);
		StateRemoval(RuneManager.RuneType.GroundStomp);
		StateRemoval(RuneManager.RuneType.Stone);
		StateRemoval(RuneManager.RuneType.DecreaseDamageOnHit);
		GUIManager.gui.RemoveHPBar(this);
		if (stats != null)
		{
			EnemySFX.sfx.EnemyDeath(enemyTrans, stats.isArmoredUnit);
		}
		else if (bossStats != null)
		{
			EnemySFX.sfx.EnemyDeath(enemyTrans, bossStats.isArmoredUnit);
		}
		// Each call gives the player one chakra, tagged with the killing rune.
		Player.player.GetSpell().ChakraIncrease(1, rune);
		SpellDeathCheck(rune);
		Player.player.GetSpell().DamageGainCheck(false);
		TutorialManager.tManager.IncrementKillCounter();
		navMesh.speed = 0f;
		NavMesh(false);
		foreach (AnimationState item in enemyAnim)
		{
			item.speed = 1f;
		}
		DoomStrike(false);
		SetAnims();
		enemyParticles.DeathBlood();
		if (fogOff)
		{
			FogOff();
		}
		DisableController();
		stopRotation = true;
		// Killing a boss clears the other units, except in the MonkeyMeleeBoss fight.
		if (bStats != null && GameManager.gManager.GetBoss() != GameStates.BossType.MonkeyMeleeBoss)
		{
			EnemyManager.eManager.KillAll(this);
		}
		if (isDead)
		{
			return;
		}
		enemyObject.tag = Tags.Tag.Dead.ToString();
		Player.player.GetPlayerLockOn().ResetLockOn();
		selection.SetActive(false);
		spellSelection.SetActive(false);
		// Stops burn, poison, summon loops and pending state changes before isDead is set.
		StopAllCoroutines();
		isDead = true;
		DisableAllParticles();
		if (frostBuff != null && frostBuff.activeInHierarchy)
		{
			Player.player.GetPlayerEffects().FrostSlow(false);
		}
		if (IsHero())
		{
			EnemyManager.eManager.UpdateBossName();
			EnemyManager.eManager.HUDName(string.Empty, string.Empty);
		}
		if (IsChamp())
		{
			if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyClawChamp)
			{
				// The MonkeyClawChamp only triggers slow motion and the boss name update when it
				// is the last creature.
				if (EnemyManager.eManager.GetCreatureCount() == 1)
				{
					GameManager.gManager.SetSlowMo(0.1f, 1.25f, 0f);
					EnemyManager.eManager.UpdateBossName();
				}
			}
			else
			{
				GameManager.gManager.SetSlowMo(0.1f, 1.25f, 0f);
				EnemyManager.eManager.UpdateBossName();
			}
		}
		if (bStats != null)
		{
			if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen)
			{
				EnemyManager.eManager.UpdateBossName2();
			}
			else
			{
				EnemyManager.eManager.UpdateBossName();
			}
		}
		enemyAnim.Stop();
		attributes.health = 0f;
		StunEffect(false);
		eBox.enabled = false;
		if (playDeath)
		{
			DeathAnim(rune);
		}
		StateChanger(EnemyState.Dead);
		RemoveEnemyBuffs();
		if (disappear)
		{
			PoolIt();
		}
		if (rune == RuneManager.RuneType.AgniPrana || rune == RuneManager.RuneType.BurnAll || rune == RuneManager.RuneType.Fire)
		{
			if (!IsBoss() && !IsChamp())
			{
				GetSound().AddSoundFile(EnemySFX.sfx.MonkeyFire(enemyTrans));
			}
		}
		EnemyManager.eManager.RemoveBossCareTaking(this);
		if (eStats != null)
		{
			GameCam.cam.DeathShakeCam();
		}
		Player.player.GetPlayerAttack().HealAfterEveryKill();
		// The creature count only drops when the body also disappears, and the death room is
		// recorded at the same time.
		if (decreaseCreatureCount && disappear)
		{
			if (Player.player.GetRoom() != null)
			{
				deathRoom = Player.player.GetRoom();
			}
			EnemyManager.eManager.DecreaseCreatureCount();
		}
		if (deathParticle)
		{
			GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DeathParticle);
			gameObject2.transform.position = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
		}
	}

	public void OrbDrop()
	{
	}

	public PathNode GetDeathRoom()
	{
		return deathRoom;
	}

	/// <summary>
	/// Bosses and NagaWraith units give no XP here.
	/// </summary>
	public void SinkOrbDrop()
	{
		if (!IsBoss())
		{
			if (GetUnitName() == EnemyEnums.EnemyEnum.NagaWraith)
			{
				return;
			}
			XP();
		}
	}

	/// <summary>
	/// Fire-resistant units only show the resisted label; others start the burn look and take the
	/// damage through DepleteHP without knockback.
	/// </summary>
	public void DamageOverTime(float damage)
	{
		if (GetEStats().ResistanceCheck(EnemyEnums.ResistanceType.Fire))
		{
			GUIManager.gui.SetLabel(Statuses.Status.EnemyResisted, enemyTrans);
			return;
		}
		BurnStart();
		EnemySFX.sfx.MonkeyFire(enemyTrans);
		DepleteHP(RuneManager.RuneType.BurnAll, Player.DamageType.Fire, damage, false);
	}

	/// <summary>
	/// Counts the absorb achievement, then releases the soul. Champs and bosses flicker yellow and
	/// hide; a MonkeyClawChamp only does so once IsMandhaLastBudhiDead is true. Normal units
	/// outside reinforcement waves vanish at once. Reinforcement units get only the achievement.
	/// </summary>
	private void XP()
	{
		if (SteamManager.Instance != null)
		{
			SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Absorb, 1);
		}
		if (IsChamp())
		{
			if (GetUnitName() != EnemyEnums.EnemyEnum.MonkeyClawChamp || EnemyManager.eManager.IsMandhaLastBudhiDead())
			{
				StartCoroutine(ColorFlicker(Color.yellow, 0.2f, true));
				ReleaseSoul();
			}
		}
		else if (IsBoss())
		{
			StartCoroutine(ColorFlicker(Color.yellow, 0.2f, true));
			ReleaseSoul();
		}
		else if (!EnemyManager.eManager.IsReinforcement())
		{
			VisibleBody(false);
			ReleaseSoul();
		}
	}

	/// <summary>
	/// Champ kills heal the player by BossAndChampKillHeal when it is positive and the player is
	/// not at full HP. The orb explosion, orb drop and race soul all use the chest position at
	/// height 0.55, and the soul copies the unit's scale.
	/// </summary>
	public virtual void ReleaseSoul()
	{
		if (!Player.player.IsHpFull() && Player.player.GetAttribute().BossAndChampKillHeal > 0f && IsChamp())
		{
			Player.player.GetPlayerGUI().SetSpellLabel(Statuses.Status.BossAndChampKillHeal);
			Player.player.BloodHeal(Player.player.GetAttribute().BossAndChampKillHeal, false);
		}
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.OrbExplosion);
		Vector3 position = enemyTrans.position;
		position = GetEnemyPositions().chestPos.position;
		gameObject.transform.position = new Vector3(position.x, 0.55f, position.z);
		PlayerProgression.progress.DropOrbs(this);
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			GameObject gameObject2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DevaSoul);
			gameObject2.transform.localScale = enemyTrans.localScale;
			gameObject2.transform.position = new Vector3(position.x, 0.55f, position.z);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
		{
			GameObject gameObject3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.VanaraSoul);
			gameObject3.transform.localScale = enemyTrans.localScale;
			gameObject3.transform.position = new Vector3(position.x, 0.55f, position.z);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			GameObject gameObject4 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HathiraSoul);
			gameObject4.transform.localScale = enemyTrans.localScale;
			gameObject4.transform.position = new Vector3(position.x, 0.55f, position.z);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
		{
			GameObject gameObject5 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.NagaSoul);
			gameObject5.transform.localScale = enemyTrans.localScale;
			gameObject5.transform.position = new Vector3(position.x, 0.55f, position.z);
		}
	}

	private void Invi()
	{
		VisibleBody(false);
	}

	/// <summary>
	/// Pools the unit after a 0.5 second pausable wait and hides fog at once.
	/// </summary>
	public void FinishHimSooner()
	{
		StartCoroutine(DestroyEnemy(0f));
		FogOff();
	}

	public void SuperFinisher()
	{
		Player.player.FinishHim();
	}

	/// <summary>
	/// Waits delay plus 0.5 pausable seconds, then hides fog and weapons and pools the unit. For
	/// Hasirama it also ends the player's focus camera.
	/// </summary>
	public IEnumerator DestroyEnemy(float delay = 3f)
	{
		yield return StartCoroutine(WaitForSecondsPausable(delay));
		yield return StartCoroutine(WaitForSecondsPausable(0.5f));
		if (GetUnitName() == EnemyEnums.EnemyEnum.Hasirama)
		{
			Player.player.DisableFocusCam();
		}
		FogOff();
		if (weapon1 != null)
		{
			weapon1.gameObject.SetActive(false);
		}
		if (weapon2 != null)
		{
			weapon2.gameObject.SetActive(false);
		}
		PoolIt();
	}

	/// <summary>
	/// Boss defeat sequence on scaled time: drops, 3 seconds, camera to the portal cutscene point,
	/// level defeat, 1 second, manager boss kill, unlock and portal, then pooling through
	/// FinishHimSooner.
	/// </summary>
	public IEnumerator ChangePortal()
	{
		SpecialDrops();
		yield return new WaitForSeconds(3f);
		GameCam.cam.SetCutScenCamEnemy(GameObject.FindGameObjectWithTag(Tags.Tag.PortalCutScene.ToString()).transform, 3f, 2f);
		GameCam.cam.SetTarget(null);
		LevelManager.levelManager.BossDeafeated();
		yield return new WaitForSeconds(1f);
		EnemyManager.eManager.BossKill(this);
		EnemyManager.eManager.BossUnlock();
		EnemyManager.eManager.ActivatePortal();
		FinishHimSooner();
	}

	/// <summary>
	/// Uses a fixed camera at the BossKilled tagged object when one exists; otherwise a cutscene
	/// camera on this unit.
	/// </summary>
	public void BossDeath()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag(Tags.Tag.BossKilled.ToString());
		if (gameObject != null)
		{
			GameCam.cam.FixedCamPos(gameObject.transform);
		}
		else
		{
			GameCam.cam.SetCutScenCamEnemy(enemyTrans, -1f, 6f);
		}
	}

	/// <summary>
	/// Deals GetDamage to the player and adds the same amount to this unit's health, with no cap at
	/// maxHealth.
	/// </summary>
	public void NagaLifeLeech()
	{
		float damage = GetDamage();
		Player.player.HPLoss(this, damage, SpecialAttack.None, enemyTrans.position - Player.player.transform.position);
		attributes.health += damage;
	}

	public virtual void FinishConversation()
	{
		StateChanger(EnemyState.Chase);
	}

	/// <summary>
	/// Holds the unit in InitDelay for the SpawnTaunt length. Without dialogue it returns to Chase;
	/// with dialogue the state stays until FinishConversation sets Chase.
	/// </summary>
	public virtual IEnumerator Entry()
	{
		StateChanger(EnemyState.InitDelay);
		yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["SpawnTaunt"].length));
		if (!DialogueManager.dManager.UseDialogs())
		{
			StateChanger(EnemyState.Chase);
		}
		FadeOut();
	}

	/// <summary>
	/// Starts the dialogue for this unit when dialogue is on; otherwise it closes the entrance
	/// camera.
	/// </summary>
	public void FadeOut()
	{
		if (DialogueManager.dManager.UseDialogs())
		{
			DialogueManager.dManager.DiaglogStart(this);
		}
		else
		{
			CutSceneCamera.cutScene.DeactivateEntranceCam();
		}
	}

	/// <summary>
	/// Casts backwards from 0.5 up against a fixed layer mask; the default reach is 2 units.
	/// </summary>
	private bool IsNearWall(float shootDist = 2f)
	{
		Vector3 origin = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
		RaycastHit hitInfo;
		int layerMask = 8388608 | 536870912 | 2097152 | 262144;
		if (Physics.Raycast(origin, -enemyTrans.forward, out hitInfo, shootDist, layerMask))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pushes the unit straight away from the player for smoothTime seconds, with the speed fading
	/// linearly. For example, slamSpeed 6 halfway through 0.5 seconds moves at 3 units per second.
	/// It stops early if a wall is within 1 unit behind or WallCollision clears knockBacked. Only
	/// one knockback runs at a time, and a unit in Back state is not moved.
	/// </summary>
	private IEnumerator KnockBack(float slamSpeed)
	{
		if (!knockBacked)
		{
			knockBackSpeed = slamSpeed;
			knockBacked = true;
			float slamTime = Time.time;
			if (GetEnemyState() != EnemyState.Back)
			{
				FacePlayer();
				Vector3 dir = enemyTrans.forward.normalized * (0f - knockBackSpeed);
				dir.y = 0f;
				while (slamTime + smoothTime > Time.time && knockBacked && !IsNearWall(1f))
				{
					NavMesh(false);
					float smoothOut = (slamTime + smoothTime - Time.time) / smoothTime;
					// SimpleMove takes a speed per second and applies gravity, so the direction
					// only needs its horizontal part.
					controller.SimpleMove(dir * smoothOut);
					yield return new WaitForSeconds(0f);
				}
			}
			if (!IsDead())
			{
				NavMesh(true);
			}
			knockBacked = false;
		}
	}

	/// <summary>
	/// Frozen units cannot be knocked back.
	/// </summary>
	public void Slam(float dist)
	{
		if (sState != SpecialState.Frozen)
		{
			StartCoroutine(KnockBack(dist));
		}
	}

	/// <summary>
	/// Runes that always cause a reaction animation, whatever the knockback flag says.
	/// </summary>
	private bool AllowReaction(RuneManager.RuneType rType)
	{
		if (rType == RuneManager.RuneType.Vidyut)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.BlinkStrike)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Critical)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.LightningStrike)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Electric)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.MeteorStrike)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.DamageSteal)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.ShrapitRekha)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runes that never cause a champ reaction through the knockback path in Tier2Reaction.
	/// </summary>
	private bool IgnoreBuffReaction(RuneManager.RuneType rType)
	{
		if (rType == RuneManager.RuneType.GroundStomp)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.BurnAll)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Fire)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Poison)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.HealAfterKill)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Cold)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.Stone)
		{
			return true;
		}
		if (rType == RuneManager.RuneType.None)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets health and max health from the level-based HP.
	/// </summary>
	public void SetAttributes()
	{
		float floorBasedHP = GetFloorBasedHP();
		attributes.health = floorBasedHP;
		attributes.maxHealth = attributes.health;
		enemyAnim.cullingType = AnimationCullingType.AlwaysAnimate;
	}

	/// <summary>
	/// Health text is either a single number or colon-separated values indexed by level number. For
	/// example, 100:150:200 at level index 1 gives 150, and a level past the last entry throws. On
	/// DemonLike difficulty, normal units add a flat per-level amount, while bosses and champs add
	/// the base times a per-level factor; for example, 150 with a factor of 0.5 gives 225.
	/// bossStats overrides stats.
	/// </summary>
	private float GetFloorBasedHP()
	{
		string text = string.Empty;
		if (stats != null)
		{
			text = stats.health;
		}
		if (bossStats != null)
		{
			text = bossStats.health;
		}
		int levelNumber = LevelManager.levelManager.GetLevelNumber();
		float num = 0f;
		float num2 = 0f;
		if (text.Contains(":"))
		{
			string[] array = text.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			num2 = float.Parse(array[levelNumber]);
		}
		else
		{
			num2 = float.Parse(text);
		}
		if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.DemonLike)
		{
			num = ((!IsBoss() && !IsChamp()) ? DesignCommander.dCommander.GetHealth(levelNumber) : (num2 * DesignCommander.dCommander.GetBossHealth(levelNumber)));
		}
		return num2 + num;
	}

	/// <summary>
	/// Same parsing rule as GetFloorBasedHP, without the difficulty bonus.
	/// </summary>
	private float GetFloorBasedDamage(string value)
	{
		int levelNumber = LevelManager.levelManager.GetLevelNumber();
		if (value.Contains(":"))
		{
			string[] array = value.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			return float.Parse(array[levelNumber]);
		}
		return float.Parse(value);
	}

	/// <summary>
	/// The sound, particle and red flash play on every call. The buff itself only applies when none
	/// is active: attack speed 1.2, animations capped at speed 2, movement 1.5, and RemoveBloodLust
	/// ends it after 10 pausable seconds.
	/// </summary>
	public void GiveBloodLust()
	{
		EnemySFX.sfx.NagaMageBossBloodLustHit(enemyTrans);
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BloodLustTrigger);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		StartCoroutine(ColorFlicker(Color.red, 0.25f, false));
		if (bloodLustASDelay == 0f)
		{
			foreach (GameObject bloodLustParticle in bloodLustParticles)
			{
				bloodLustParticle.SetActive(true);
			}
			bloodLustAS = 1.2f;
			SetAnims();
			foreach (AnimationState item in enemyAnim)
			{
				if (item.speed >= 2f)
				{
					item.speed = 2f;
				}
			}
			bloodLustASDelay = 1f;
			bloodLustMS = 1.5f;
			StartCoroutine(RemoveBloodLust());
		}
	}

	public virtual void DamagedPlayer()
	{
	}

	/// <summary>
	/// Living units are only stunned and knocked back when the player has StunShield. The stun
	/// lasts StunShield seconds.
	/// </summary>
	public void Stumble()
	{
		if (!(attributes.health <= 0f))
		{
			WeaponTrailOff();
			WeaponTrail2Off();
			bool flag = Player.player.GetAttribute().StunShield > 0f;
			if (flag)
			{
				StatusUpdate(RuneManager.RuneType.Stone, Player.player.GetAttribute().StunShield);
				EnemyKB();
			}
		}
	}

	/// <summary>
	/// Returns to Chase only when the player has no StunShield; otherwise the stun timer ends the
	/// state.
	/// </summary>
	public void StumbleEnd()
	{
		if (Player.player.GetAttribute().StunShield <= 0f)
		{
			StateChanger(EnemyState.Chase);
		}
	}

	/// <summary>
	/// Activates and plays both attack glows; AttackParticle1 and AttackParticle2 do one each.
	/// </summary>
	public void AttackParticle()
	{
		if ((bool)attackGlowParticle)
		{
			attackGlowParticle.gameObject.SetActive(true);
			attackGlowParticle.Play();
		}
		if ((bool)attackGlowParticle2)
		{
			attackGlowParticle2.gameObject.SetActive(true);
			attackGlowParticle2.Play();
		}
	}

	public void AttackParticle1()
	{
		if ((bool)attackGlowParticle)
		{
			attackGlowParticle.gameObject.SetActive(true);
			attackGlowParticle.Play();
		}
	}

	public void AttackParticle2()
	{
		if ((bool)attackGlowParticle2)
		{
			attackGlowParticle2.gameObject.SetActive(true);
			attackGlowParticle2.Play();
		}
	}

	public virtual void AttackParticleOff()
	{
		if ((bool)attackGlowParticle)
		{
			attackGlowParticle.gameObject.SetActive(false);
		}
		if ((bool)attackGlowParticle2)
		{
			attackGlowParticle2.gameObject.SetActive(false);
		}
	}

	private void FrenzyStumble()
	{
	}

	/// <summary>
	/// Tier2 and Tier3 units always return to the chase after a short idle. Others first roll
	/// HitFlee, and only chase if they did not flee.
	/// </summary>
	public virtual void ReactionEnd()
	{
		RemoveStun();
		if (GetTier() == CharStats.Tier.Tier2 || GetTier() == CharStats.Tier.Tier3)
		{
			StartCoroutine(DelayChasePlayer());
		}
		else if (!HitFlee())
		{
			StartCoroutine(DelayChasePlayer());
		}
	}

	/// <summary>
	/// Interrupts whatever the unit is doing and plays Reaction, unless it is frozen or stunned.
	/// ReactAnim does the same with a random Reaction1 or Reaction2.
	/// </summary>
	public virtual void React1Anim()
	{
		GetSound().Reset();
		TargetSpotted();
		if (sState != SpecialState.Frozen && sState != SpecialState.Stunned)
		{
			DisableAllParticles();
			enemyAnim.Stop();
			StateChanger(EnemyState.Reaction);
			StopRotation();
			movementSpeed = 0f;
			navMesh.speed = 0f;
			WeaponTrailOff();
			WeaponTrail2Off();
			enemyAnim["Reaction"].speed = 1f;
			enemyAnim.CrossFade("Reaction");
			AttackParticleOff();
		}
	}

	public virtual void ReactAnim()
	{
		GetSound().Reset();
		TargetSpotted();
		if (sState != SpecialState.Frozen && sState != SpecialState.Stunned)
		{
			DisableAllParticles();
			enemyAnim.Stop();
			StateChanger(EnemyState.Reaction);
			StopRotation();
			movementSpeed = 0f;
			navMesh.speed = 0f;
			WeaponTrailOff();
			WeaponTrail2Off();
			enemyAnim["Reaction1"].speed = 1f;
			enemyAnim["Reaction2"].speed = 1f;
			enemyAnim.CrossFade("Reaction" + MiteToStudio.OgreUltis.SystemRandValueMaxInclusive(1, 2));
			AttackParticleOff();
		}
	}

	public virtual void PrepDeath()
	{
	}

	public void ChangeLayer(Layers.Layer layerName)
	{
		enemyObject.layer = (int)layerName;
	}

	/// <summary>
	/// Lets animation events drive the unit through movementSpeed; AnimMoveBack sets the same speed
	/// negative.
	/// </summary>
	public void AnimMove(float ms)
	{
		controller.enabled = true;
		movementSpeed = ms;
	}

	/// <summary>
	/// The agent is off while the transform is moved, so the position write is not overridden, and
	/// is turned back on at the new spot.
	/// </summary>
	public void MoveEnemy(Vector3 pos)
	{
		NavMesh(false);
		enemyTrans.position = pos;
		NavMesh(true);
	}

	public void AnimMoveBack(float ms)
	{
		controller.enabled = true;
		movementSpeed = 0f - ms;
	}

	public void Halt()
	{
		DisableController();
	}

	/// <summary>
	/// Turns to the player on the horizontal plane only.
	/// </summary>
	public void FacePlayer()
	{
		enemyTrans.LookAt(new Vector3(playerTrans.position.x, enemyTrans.position.y, playerTrans.position.z));
	}

	/// <summary>
	/// Per-frame movement driver. It copies movementSpeed into the agent except during knockback
	/// (unless Run is playing). While running, it heads for the flee point until within 0.8 units
	/// (a squared distance of 0.64), then turns to the player and waits; otherwise it heads for the
	/// player.
	/// </summary>
	public virtual void StuckChecker()
	{
		if (IsDead())
		{
			return;
		}
		if (navMesh != null && (!knockBacked || enemyAnim.IsPlaying("Run")))
		{
			NavMesh(true);
			navMesh.speed = movementSpeed;
		}
		if (GetEnemyState() == EnemyState.Run && fleePoint != null)
		{
			Vector3 vector = fleePoint.position - enemyTrans.position;
			float sqrMagnitude = vector.sqrMagnitude;
			if (sqrMagnitude < 0.64000005f)
			{
				targetVector = playerTrans.position;
				if (enemyAnim.IsPlaying("Run"))
				{
					StartCoroutine(WaitBeforeNextAttack(false));
				}
			}
			else
			{
				targetVector = fleePoint.position;
			}
		}
		else
		{
			targetVector = playerTrans.position;
		}
		if (navMesh != null && navMesh.enabled)
		{
			navMesh.SetDestination(targetVector);
		}
		EnemyRotation();
	}

	/// <summary>
	/// Manual turning only happens while the agent is stopped; a moving agent turns itself.
	/// </summary>
	public virtual void EnemyRotation()
	{
		if (!stopRotation && GetEnemyState() != EnemyState.Dead && !isDead)
		{
			if (navMesh.speed == 0f)
			{
				SlerpTowards(playerTrans.position, 15f);
			}
		}
	}

	public bool IsBloodLust()
	{
		if (bloodLustASDelay == 0f)
		{
			return false;
		}
		return true;
	}

	protected void NavMesh(bool enable = true)
	{
		navMesh.enabled = enable;
	}

	/// <summary>
	/// Clears blood lust after 10 pausable seconds and restores the multipliers and the zero flag.
	/// </summary>
	public IEnumerator RemoveBloodLust()
	{
		yield return StartCoroutine(WaitForSecondsPausable(10f));
		foreach (GameObject bloodLustParticle in bloodLustParticles)
		{
			bloodLustParticle.SetActive(false);
		}
		bloodLustAS = 1f;
		bloodLustASDelay = 0f;
		bloodLustMS = 1f;
		SetAnims();
	}

	public void FleeCoolDown()
	{
		StartCoroutine(FleeCD());
	}

	/// <summary>
	/// eStats supplies the cooldown when present, otherwise bStats.
	/// </summary>
	private IEnumerator FleeCD()
	{
		fleeCD = true;
		yield return (eStats == null) ? StartCoroutine(WaitForSecondsPausable(bStats.fleeCD)) : StartCoroutine(WaitForSecondsPausable(eStats.fleeCD));
		fleeCD = false;
	}

	/// <summary>
	/// Whole seconds of decay left; for example, 12.4 seconds spent gives 17.
	/// </summary>
	public int GetDecayTime()
	{
		return (int)(30f - decayTime);
	}

	/// <summary>
	/// Fraction of decay time remaining, from 1 down to 0; 12.4 seconds spent gives about 0.59.
	/// </summary>
	public float GetDecayTimeSpent()
	{
		return 1f - decayTime / 30f;
	}

	/// <summary>
	/// Runs every physics step. The corpse decays only while the unit is dead and not looted, the
	/// game is running outside the tutorial, and either no creatures remain or decay has already
	/// started. After 30 seconds SinkDelay(0) runs; it sets looted on its first step, so it starts
	/// only once.
	/// </summary>
	public virtual void FixedUpdate()
	{
		HpStatus();
		if (IsDead() && !looted && (EnemyManager.eManager.GetCreatureCount() == 0 || decayTime > 0f) && GameManager.gManager.GetGameState() == GameStates.GameState.Running && !TutorialManager.tManager.IsTutorial())
		{
			decayTime += Time.deltaTime;
			if (decayTime >= 30f)
			{
				StartCoroutine(SinkDelay(0f));
			}
		}
		// Dead units lose their agent, except Hasirama, whose agent is kept on.
		if (GetEnemyState() == EnemyState.Dead && navMesh.enabled && GetUnitName() != EnemyEnums.EnemyEnum.Hasirama)
		{
			NavMesh(false);
		}
		if (GetEnemyState() == EnemyState.Dead && !navMesh.enabled && GetUnitName() == EnemyEnums.EnemyEnum.Hasirama)
		{
			NavMesh(true);
		}
		DeathCheck();
		if (IsReady())
		{
			// While the tutorial highlights enemies, every ready unit stays highlighted and the
			// sight and dash checks are skipped.
			if (TutorialManager.tManager.HighlightEnemies())
			{
				SetLockOn(true);
				return;
			}
			LockOn();
			LineOfSight();
			DashCheck();
		}
		else
		{
			TutorialHighlight();
		}
	}

	private void TutorialHighlight()
	{
		if (TutorialManager.tManager.IsTutorial())
		{
			if (TutorialManager.tManager.HighlightEnemies() && !looted)
			{
				SetLockOn(true);
			}
			else
			{
				SetLockOn(false);
			}
		}
	}

	/// <summary>
	/// Highlights this unit only while it is the player's current lock-on target.
	/// </summary>
	private void LockOn()
	{
		if (Player.player.GetPlayerLockOn().GetLockOn() == enemyTrans)
		{
			SetLockOn(true);
		}
		else
		{
			SetLockOn(false);
		}
	}

	/// <summary>
	/// A dead unit near a wall stops its controller, which ends any knockback slide.
	/// </summary>
	public void DeathCheck()
	{
		if (IsDead() && GetEnemyState() == EnemyState.Dead && IsNearWall())
		{
			DisableController();
		}
	}

	/// <summary>
	/// Disables dashing when a wall or collision object lies within 2 units ahead. Nothing here
	/// sets canDash back to true.
	/// </summary>
	public void DashCheck()
	{
		if (attributes.canDash)
		{
			Vector3 origin = enemyTrans.position + new Vector3(0f, 0.2f, 0f);
			RaycastHit hitInfo;
			if (Physics.Raycast(origin, enemyTrans.forward, out hitInfo, 2f) && hitInfo.transform != base.transform && (hitInfo.transform.tag == Tags.Tag.Wall.ToString() || hitInfo.transform.tag == Tags.Tag.Collision.ToString()))
			{
				attributes.canDash = false;
			}
		}
	}

	/// <summary>
	/// Bosses skip it. The default distance of 10 is replaced by attackRange. The player must be
	/// within 70 degrees of forward and inside attack range; then any of three forward rays (centre
	/// and 0.4 to each side) hitting the Player tag, or being within 2 units (a squared distance of
	/// 4), sets targetInSight. The flag only resets inside this branch.
	/// </summary>
	public virtual void LineOfSight(float distance = 10f, bool force = false)
	{
		if (IsBoss())
		{
			return;
		}
		if (distance == 10f && eStats != null)
		{
			distance = eStats.attackRange;
		}
		if (eState == EnemyState.Chase || force)
		{
			Vector3 vector = playerTrans.position - enemyTrans.position;
			float sqrMagnitude = vector.sqrMagnitude;
			Vector3 to = playerTrans.position - enemyTrans.position;
			float num = Vector3.Angle(to, enemyTrans.forward);
			targetInSight = false;
			if (num < fieldOfViewAngle * 0.5f && !(eStats == null) && sqrMagnitude < eStats.attackRange * eStats.attackRange)
			{
				RaycastHit hitInfo;
				Vector3 origin = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * -0.4f;
				Vector3 origin2 = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * 0.4f;
				Vector3 origin3 = enemyTrans.position + new Vector3(0f, 0.2f, 0f);
				if (Physics.Raycast(origin3, enemyTrans.TransformDirection(Vector3.forward), out hitInfo, distance) && hitInfo.transform != base.transform && hitInfo.transform.tag == Tags.Tag.Player.ToString())
				{
					targetInSight = true;
				}
				if (Physics.Raycast(origin, enemyTrans.TransformDirection(Vector3.forward), out hitInfo, distance) && hitInfo.transform != base.transform && hitInfo.transform.tag == Tags.Tag.Player.ToString())
				{
					targetInSight = true;
				}
				if (Physics.Raycast(origin2, enemyTrans.TransformDirection(Vector3.forward), out hitInfo, distance) && hitInfo.transform != base.transform && hitInfo.transform.tag == Tags.Tag.Player.ToString())
				{
					targetInSight = true;
				}
				if (sqrMagnitude < 4f)
				{
					targetInSight = true;
				}
			}
		}
	}

	/// <summary>
	/// Returns true while the unit should keep idling unaware. The first call with the player
	/// inside visionDistance sets targetSpotted and returns false. A visionDistance of -1 means
	/// always aware. For example, with vision 5 and the player 4 away, the player is spotted.
	/// </summary>
	public virtual bool VisionCheck()
	{
		Vector3 vector = playerTrans.position - enemyTrans.position;
		float sqrMagnitude = vector.sqrMagnitude;
		if (stats.visionDistance != -1f && !targetSpotted && isReady && sqrMagnitude < stats.visionDistance * stats.visionDistance)
		{
			targetSpotted = true;
			return false;
		}
		if (targetSpotted || stats.visionDistance == -1f)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gives up the chase once followTimer passes stats chaseTimer while in Chase. The unit stops,
	/// forgets the target and runs ChaseWait; true is returned for that frame only. A chaseTimer of
	/// -1 turns this off.
	/// </summary>
	public virtual bool ChaseCheck()
	{
		if (stats.chaseTimer != -1f && targetSpotted && sState == SpecialState.None)
		{
			followTimer += Time.deltaTime;
			if (followTimer > stats.chaseTimer && eState == EnemyState.Chase)
			{
				followTimer = 0f;
				navMesh.enabled = false;
				movementSpeed = 0f;
				targetSpotted = false;
				StartCoroutine(ChaseWait());
				return true;
			}
		}
		return false;
	}

	public bool IsTargetSpotted()
	{
		return targetSpotted;
	}

	/// <summary>
	/// Forces awareness, except for units without vision limits, which are always aware anyway.
	/// </summary>
	public void TargetSpotted()
	{
		if (stats != null && stats.visionDistance != -1f)
		{
			targetSpotted = true;
		}
	}

	public bool IsArmoredUnit()
	{
		if (stats != null)
		{
			return stats.isArmoredUnit;
		}
		return bossStats.isArmoredUnit;
	}

	/// <summary>
	/// True only while the shield object exists and is active.
	/// </summary>
	public virtual bool IsShieldActive()
	{
		bool result = false;
		if (shield != null)
		{
			result = shield.activeInHierarchy;
		}
		return result;
	}

	public virtual void ShieldHit()
	{
	}

	/// <summary>
	/// Damage over time (Buff type) makes no voice sound; Hasirama has its own voice, and other
	/// units use their race's.
	/// </summary>
	protected void EnemyVO(Player.DamageType dType)
	{
		if (dType == Player.DamageType.Buff)
		{
			return;
		}
		if (GetUnitName() == EnemyEnums.EnemyEnum.Hasirama)
		{
			EnemySFX.sfx.HasiramaHit(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			EnemySFX.sfx.DevaHit(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraHit(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
		{
			EnemySFX.sfx.VanaraHit(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
		{
			EnemySFX.sfx.NagaHit(enemyTrans, GetEStats().minPitchLevel);
		}
	}

	/// <summary>
	/// Hit feedback: voice, flash, a blood burst at height 1.25, a 50/50 choice of a second blood
	/// effect, and a 0.2 second lock-on ring flash.
	/// </summary>
	public void Blood(float damage, bool isRange, Player.DamageType dType)
	{
		EnemyVO(dType);
		HitEffect(isRange);
		Transform transform = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BloodHitTest).transform;
		transform.localPosition = new Vector3(enemyTrans.position.x, 1.25f, enemyTrans.position.z);
		transform.forward = enemyTrans.forward;
		if (MiteToStudio.OgreUltis.SystemRand(50))
		{
			Transform transform2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Blood2).transform;
			transform2.parent = enemyTrans;
			transform2.localPosition = new Vector3(0f, 1f, 0f);
		}
		else
		{
			Transform transform3 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Blood3).transform;
			transform3.parent = enemyTrans;
			transform3.localPosition = new Vector3(0f, 1f, 0f);
		}
		StartCoroutine(DelayRingOff());
	}

	/// <summary>
	/// Bosses react only to AllowReaction runes. Others react to those too, while champs go through
	/// Tier2Reaction and remaining units react whenever knockback is requested.
	/// </summary>
	protected virtual void Reaction(RuneManager.RuneType rune, bool _knockBack)
	{
		if (IsBoss())
		{
			if (AllowReaction(rune))
			{
				PlayAnimation("Reaction", true);
			}
		}
		else if (AllowReaction(rune))
		{
			PlayAnimation("Reaction", true);
		}
		else if (IsChamp())
		{
			Tier2Reaction(rune, _knockBack);
		}
		else if (_knockBack)
		{
			PlayAnimation("Reaction", true);
		}
	}

	protected virtual void Tier2Reaction(RuneManager.RuneType rune, bool _knockBack)
	{
		if (AllowReaction(rune))
		{
			PlayAnimation("Reaction", true);
		}
		else if (!IgnoreBuffReaction(rune) && _knockBack)
		{
			PlayAnimation("Reaction", true);
		}
	}

	/// <summary>
	/// Shows the lock-on ring for 0.2 seconds of scaled time.
	/// </summary>
	private IEnumerator DelayRingOff()
	{
		selection.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		selection.SetActive(false);
	}

	/// <summary>
	/// Plays the strike particles on the unit; the Vidyut particle is switched off and on to
	/// restart it. Damage follows 0.1 seconds later through DelayStrike.
	/// </summary>
	public void LightningStrike(RuneManager.RuneType r, float damage)
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.shocklaga);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.7352412f, 0f);
		GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.shockImpact);
		gameObject2.transform.parent = enemyTrans;
		gameObject2.transform.localPosition = new Vector3(0f, 0.7f, 0f);
		GameObject gameObject3 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Vidyut);
		gameObject3.SetActive(false);
		gameObject3.SetActive(true);
		gameObject3.transform.parent = enemyTrans;
		gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
		StartCoroutine(DelayStrike(r, damage));
	}

	public EnemyEnums.EnemyEnum GetUnitName()
	{
		return attributes.enemyName;
	}

	/// <summary>
	/// Display name from the manager's name entry for this unit type.
	/// </summary>
	public string GetName()
	{
		return EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
	}

	/// <summary>
	/// Bosses and champs are named by race plus Boss or Champ, for example "Deva Boss"; others use
	/// GetName.
	/// </summary>
	public string GetDeathName()
	{
		string empty = string.Empty;
		string text = GetEStats().GetEnemyRace().ToString();
		if (IsBoss())
		{
			empty = " Boss";
			return text + empty;
		}
		if (IsChamp())
		{
			empty = " Champ";
			return text + empty;
		}
		return GetName();
	}

	public string GetNickName()
	{
		return nickName;
	}

	/// <summary>
	/// With newDist of -1 it picks any flee point at random; otherwise the point nearest the
	/// player. An empty list leaves fleePoint unchanged.
	/// </summary>
	public void RandomPoint(float newDist, GameObject[] fleeList)
	{
		if (newDist == -1f)
		{
			if (fleeList.Count() > 0)
			{
				int num = MiteToStudio.OgreUltis.SystemRandValue(fleeList.Count());
				fleePoint = fleeList[num].transform;
			}
		}
		else
		{
			float num2 = 100000f;
			for (int i = 0; i < fleeList.Length; i++)
			{
				float sqrMagnitude = (fleeList[i].transform.position - playerTrans.position).sqrMagnitude;
				if (sqrMagnitude < num2)
				{
					num2 = sqrMagnitude;
					fleePoint = fleeList[i].transform;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing if the unit is already chasing or attacking. Otherwise it idles for hitDelay
	/// pausable seconds and then chases.
	/// </summary>
	public virtual IEnumerator DelayChasePlayer()
	{
		if (GetEnemyState() == EnemyState.Chase || GetEnemyState() == EnemyState.Attacking)
		{
			yield break;
		}
		StateChanger(EnemyState.Idle);
		StunEffect(false);
		PlayAnimation("Idle");
		yield return StartCoroutine(WaitForSecondsPausable(hitDelay));
		StunEffect(false);
		StateChanger(EnemyState.Chase);
	}

	/// <summary>
	/// Picks the flee point nearest the player that is more than 2 units from the player and is not
	/// the previous one. Only points within a squared distance of 1000 (about 31.6 units) count; if
	/// none qualify, fleePoint is kept.
	/// </summary>
	public void GetNearestFleePointToAsura()
	{
		List<GameObject> list = GameObject.FindGameObjectsWithTag(Tags.Tag.FleePoint.ToString()).ToList();
		float num = 1000f;
		for (int i = 0; i < list.Count; i++)
		{
			float sqrMagnitude = (list[i].transform.position - playerTrans.position).sqrMagnitude;
			if (sqrMagnitude < num && sqrMagnitude > 4f && prevFleePoint != list[i].transform)
			{
				num = sqrMagnitude;
				fleePoint = list[i].transform;
			}
		}
		prevFleePoint = fleePoint;
	}

	/// <summary>
	/// Keeps flee points at least 3 units from this unit and 1 unit from every enemy in the
	/// player's room, then picks one at random. Both checks sit inside the enemy loop, so with no
	/// room enemies every point qualifies.
	/// </summary>
	public void GetADecentTpSpot()
	{
		List<GameObject> list = GameObject.FindGameObjectsWithTag(Tags.Tag.FleePoint.ToString()).ToList();
		List<Enemy> list2 = Player.player.GetRoom().FilteredEnemies();
		List<GameObject> list3 = new List<GameObject>();
		for (int i = 0; i < list.Count; i++)
		{
			bool flag = true;
			foreach (Enemy item in list2)
			{
				Vector3 position = list[i].transform.position;
				position.y = 0.5f;
				if (Vector3.Distance(position, enemyTrans.position) < 3f || Vector3.Distance(position, item.transform.position) < 1f)
				{
					flag = false;
				}
			}
			if (flag)
			{
				list3.Add(list[i]);
			}
		}
		fleePoint = list3[MiteToStudio.OgreUltis.OgreRandValue(list3.Count)].transform;
		prevFleePoint = fleePoint;
	}

	/// <summary>
	/// Two modes. With newDist given, it keeps points whose squared distance to the player is below
	/// newDist and above 2. By default it keeps points more than 2.5 units from this unit (6.25
	/// squared), more than 2 units from the player, and outside the forward half-angle, so the unit
	/// flees sideways or backwards. The previous point is removed before a random pick, and
	/// RandomPoint is the fallback when nothing is left.
	/// </summary>
	public virtual void GetNewFleePoint(float newDist = -1f, float dist = 2.5f)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag(Tags.Tag.FleePoint.ToString());
		IEnumerable<GameObject> values = null;
		dist *= dist;
		if (newDist != -1f)
		{
			dist = newDist;
			values = array.Where((GameObject p) => (p.transform.position - playerTrans.position).sqrMagnitude < dist && (p.transform.position - playerTrans.position).sqrMagnitude > 2f);
		}
		else
		{
			values = array.Where((GameObject p) => (p.transform.position - enemyTrans.position).sqrMagnitude > dist && (p.transform.position - playerTrans.position).sqrMagnitude > 4f && Vector3.Angle(p.transform.position - enemyTrans.position, enemyTrans.forward) > fieldOfViewAngle * 0.5f);
		}
		List<GameObject> list = new List<GameObject>(values.ToList());
		if (prevFleePoint != null && list.Contains(prevFleePoint.gameObject))
		{
			list.Remove(prevFleePoint.gameObject);
		}
		prevFleePoint = fleePoint;
		if (values != null)
		{
			int index = MiteToStudio.OgreUltis.SystemRandValue(list.Count);
			if (list.Count > 0)
			{
				fleePoint = list[index].transform;
			}
		}
		if (list.Count == 0 || values == null)
		{
			RandomPoint(newDist, array);
		}
	}

	/// <summary>
	/// Total damage is the rune damage plus the armory spell bonus; a total of exactly 0 becomes 1,
	/// so a strike always deals something.
	/// </summary>
	private IEnumerator DelayStrike(RuneManager.RuneType r, float damage)
	{
		yield return StartCoroutine(WaitForSecondsPausable(0.1f));
		float totalDmg = damage + ArmoryManager.aManager.SpellBonus();
		if (totalDmg == 0f)
		{
			totalDmg = 1f;
		}
		DepleteHP(r, Player.DamageType.Electrical, totalDmg);
	}

	public SpecialAttack GetSpecial()
	{
		return sAttack;
	}

	/// <summary>
	/// Subscribes to pause, UI, spell-pause and boss-spell events. OnDisable removes the same
	/// handlers, so pooled units that are switched off do not react.
	/// </summary>
	public void OnEnable()
	{
		EventManager.pause += PauseGame;
		EventManager.uiEvent += PauseGame;
		EventManager.resume += ResumeGame;
		EventManager.spellPause += SpellPause;
		EventManager.spellResume += SpellResume;
		EventManager.bossSpell += BossSpellEnable;
		EventManager.bossSpellEnd += BossSpellDisable;
	}

	public void OnDisable()
	{
		EventManager.uiEvent -= PauseGame;
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.spellPause -= SpellPause;
		EventManager.spellResume -= SpellResume;
		EventManager.bossSpell -= BossSpellEnable;
		EventManager.bossSpellEnd -= BossSpellDisable;
	}

	/// <summary>
	/// Freezes animation and movement; ResumeGame restores them.
	/// </summary>
	public void PauseGame()
	{
		isPaused = true;
		foreach (AnimationState item in enemyAnim)
		{
			item.speed = 0f;
		}
		navMesh.speed = 0f;
		movementSpeed = 0f;
	}

	public bool IsPaused()
	{
		if (isSpell)
		{
			return true;
		}
		if (isPaused)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Frozen units keep their animations stopped. Units in a moving state get their speed back
	/// from GetMS.
	/// </summary>
	public void ResumeGame()
	{
		isPaused = false;
		if (sState != SpecialState.Frozen)
		{
			foreach (AnimationState item in enemyAnim)
			{
				item.speed = 1f;
			}
			SetAnims();
		}
		if (GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Chase || GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Dash)
		{
			movementSpeed = GetMS();
		}
	}

	public bool IsSpellSelected()
	{
		return spellSelection.activeInHierarchy;
	}

	/// <summary>
	/// Shows the spell ring and purple rim once; a second call while selected does nothing.
	/// </summary>
	public void SpellUnitSelect(RuneManager.RuneType r)
	{
		if (!spellSelection.activeInHierarchy)
		{
			spellSelection.GetComponent<EnemySpellSelection>().SelectSpell(r);
			spellSelection.SetActive(true);
			SpellHightLight(true);
		}
	}

	/// <summary>
	/// Non-boss ready units idle with their agent off while a boss casts; BossSpellDisable restores
	/// the agent and Chase.
	/// </summary>
	public virtual void BossSpellEnable()
	{
		if (IsReady() && !IsBoss())
		{
			attributes.bossSpell = true;
			PlayAnimation("Idle");
			navMesh.enabled = false;
		}
	}

	public virtual void BossSpellDisable()
	{
		if (IsReady() && !IsBoss())
		{
			attributes.bossSpell = false;
			NavMesh(true);
			StateChanger(EnemyState.Chase);
		}
	}

	/// <summary>
	/// A Cold status keeps animations stopped after the spell pause ends. Moving states regain
	/// speed from GetMS.
	/// </summary>
	public virtual void SpellResume()
	{
		if (!IsReady())
		{
			return;
		}
		spellSelection.SetActive(false);
		isSpell = false;
		if (!isSpell)
		{
			if (!status.Contains(RuneManager.RuneType.Cold))
			{
				foreach (AnimationState item in enemyAnim)
				{
					item.speed = 1f;
				}
				SetAnims();
			}
			if (GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Chase || GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Dash)
			{
				movementSpeed = GetMS();
			}
		}
	}

	/// <summary>
	/// Stops animations and movement for ready units while the player casts.
	/// </summary>
	public virtual void SpellPause()
	{
		if (!IsReady())
		{
			return;
		}
		isSpell = true;
		if (isSpell)
		{
			foreach (AnimationState item in enemyAnim)
			{
				item.speed = 0f;
			}
			movementSpeed = 0f;
			navMesh.speed = 0f;
		}
	}

	public float GetHp()
	{
		return attributes.health;
	}

	/// <summary>
	/// Health as a fraction of max, for example 30 of 120 gives 0.25.
	/// </summary>
	public float GetHPValue()
	{
		return attributes.health / attributes.maxHealth;
	}

	public float GetMaxHp()
	{
		return attributes.maxHealth;
	}

	/// <summary>
	/// Only acts once a burn effect exists. It stops the tracked Burn coroutine, and the white
	/// flicker ends in DefaultColor, which drops the grey burn tint now that the effect is off.
	/// </summary>
	public void BurnOff()
	{
		if (burnEffect != null)
		{
			burnEffect.SetActive(false);
			if (burnOvertime != null)
			{
				StopCoroutine(burnOvertime);
			}
			StartCoroutine(ColorFlicker(Color.white, 0.1f));
		}
	}

	/// <summary>
	/// One tick per loop with an integer counter, so a duration of 2.5 gives three ticks. Each
	/// living tick waits 1 pausable second and then deals the player's burn damage as Buff damage.
	/// Once the unit is dead, the remaining ticks pass without waiting.
	/// </summary>
	private IEnumerator Burn(float duration)
	{
		int timer = 0;
		while (timer < duration)
		{
			if (!IsDead())
			{
				burnEffect.SetActive(true);
				if (!GetSound().IsSoundFilePlaying(SoundLibrary.SFX.Name.MonkeyFireSetFire01))
				{
					GetSound().AddSoundFile(EnemySFX.sfx.MonkeyFire(enemyTrans));
				}
				yield return StartCoroutine(WaitForSecondsPausable(1f));
				float damage = Player.player.GetAttribute().GetBurn().damage;
				EventList.eventList.BurnDamage(this, damage);
				DepleteHP(RuneManager.RuneType.Fire, Player.DamageType.Buff, damage, false);
			}
			timer++;
		}
		if (!IsDead())
		{
			burnEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds eight horizontal unit vectors at 45 degree steps, starting along +x.
	/// </summary>
	private void SetDirections()
	{
		directions.Clear();
		float num = 0f;
		for (int i = 0; i < 8; i++)
		{
			Vector3 item = new Vector3(Mathf.Cos(num * (float)Math.PI / 180f), 0f, Mathf.Sin(num * (float)Math.PI / 180f));
			directions.Add(item);
			num += 45f;
		}
	}

	/// <summary>
	/// Stores a point 100 units along the chosen direction in randPoint and returns the direction.
	/// </summary>
	public Vector3 SelectRandDirection()
	{
		SetDirections();
		int index = MiteToStudio.OgreUltis.SystemRandValue(directions.Count);
		randPoint = directions[index] * 100f;
		return directions[index];
	}

	public void SelectRandAngle()
	{
		enemyTrans.eulerAngles = new Vector3(0f, MiteToStudio.OgreUltis.SystemRandValue(0, 300), 0f);
	}

	/// <summary>
	/// Plays a fire particle and kills the unit through Sucide.
	/// </summary>
	public void SelfDestruct()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle);
		gameObject.transform.position = enemyTrans.position + new Vector3(0f, 0.55f, 0f);
		Sucide(false, RuneManager.RuneType.None, true);
	}

	public void StonedParticle()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.5f, 0f);
	}

	/// <summary>
	/// Physical hits show red, ranged physical hits magenta for mage builds and green otherwise,
	/// and all other damage white. Values are truncated, so 12.9 shows as 12.
	/// </summary>
	public void ShowDamage(float dmg, bool rd, Player.DamageType dType)
	{
		if (!DesignCommander.dCommander.ShowEnemyDmg())
		{
			return;
		}
		if (dType == Player.DamageType.Physical && !rd)
		{
			GUIManager.gui.SetDamageLabel(((int)dmg).ToString(), enemyTrans, Color.red);
		}
		else if (dType == Player.DamageType.Physical && rd)
		{
			if (ArmoryManager.aManager.IsMage())
			{
				GUIManager.gui.SetDamageLabel(((int)dmg).ToString(), enemyTrans, Color.magenta);
			}
			else
			{
				GUIManager.gui.SetDamageLabel(((int)dmg).ToString(), enemyTrans, Color.green);
			}
		}
		else
		{
			GUIManager.gui.SetDamageLabel(((int)dmg).ToString(), enemyTrans, Color.white);
		}
	}

	public virtual void ShowMiss()
	{
		GUIManager.gui.SetLabel(Statuses.Status.EnemyMiss, enemyTrans);
	}

	/// <summary>
	/// Plays the hex particle on the unit with a magenta flash.
	/// </summary>
	public void ShowHex()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Akrozati);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		StartCoroutine(ColorFlicker(Color.magenta, 0.2f));
	}

	/// <summary>
	/// Creates the reduce-health marker the first time it is used, then toggles it.
	/// </summary>
	public void ShowReduceHealth(bool enable)
	{
		if (reduceHealth == null)
		{
			reduceHealth = UnityEngine.Object.Instantiate(Resources.Load("ReduceHealthEnemyBuff")) as GameObject;
			reduceHealth.transform.parent = enemyTrans;
			reduceHealth.transform.localPosition = new Vector3(0f, 0.035f, 0f);
		}
		reduceHealth.SetActive(enable);
	}

	public void RemoveCurse()
	{
		if (darkSouls != null)
		{
			darkSouls.SetActive(false);
		}
		if (spellRing != null)
		{
			spellRing.SetActive(false);
		}
	}

	/// <summary>
	/// Creates the spell ring once and reuses it.
	/// </summary>
	public void ShowCursed()
	{
		if (spellRing != null)
		{
			spellRing.SetActive(true);
			return;
		}
		spellRing = UnityEngine.Object.Instantiate(Resources.Load("SpellRing")) as GameObject;
		spellRing.transform.parent = enemyTrans;
		spellRing.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The curse particle comes from the pool and is attached to the unit. DefaultColor tints the
	/// body while it is active, and PoolIt or RemoveCurse turn it off.
	/// </summary>
	public void ShowCurse()
	{
		StartCoroutine(ColorFlicker(Color.magenta, 0.2f));
		if (darkSouls != null)
		{
			darkSouls.SetActive(true);
			return;
		}
		darkSouls = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NirdayaBuff);
		darkSouls.transform.parent = enemyTrans;
		darkSouls.transform.localPosition = new Vector3(0f, 1.15f, 0f);
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NirdayaHit);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 2f, 0f);
	}

	/// <summary>
	/// StunEffect(true) runs first so the particle exists before it is played.
	/// </summary>
	public void ShowStun()
	{
		StunEffect(true);
		StartCoroutine(ColorFlicker(Color.yellow, 0.1f));
		stunEffect.GetComponent<ParticleSystem>().Play();
		EnemySFX.sfx.Stun(enemyTrans);
	}

	public void ShowShatter()
	{
		GUIManager.gui.SetLabel(Statuses.Status.EnemyShattered, enemyTrans);
	}

	/// <summary>
	/// Poison-resistant units only show the label. Shielded units are unaffected.
	/// </summary>
	public void Poisoned(float pDmg)
	{
		if (GetEStats().ResistanceCheck(EnemyEnums.ResistanceType.Poison))
		{
			GUIManager.gui.SetLabel(Statuses.Status.EnemyResisted, enemyTrans);
		}
		else if (!IsShieldActive())
		{
			StartCoroutine(Poison(pDmg));
			enemyParticles.LoadPoisonBuff();
		}
	}

	/// <summary>
	/// Fire-resistant units only show the label. A burn that is already running is not restarted or
	/// extended, and shielded units are skipped.
	/// </summary>
	public void Burnt(float duration)
	{
		if (GetEStats().ResistanceCheck(EnemyEnums.ResistanceType.Fire))
		{
			GUIManager.gui.SetLabel(Statuses.Status.EnemyResisted, enemyTrans);
		}
		else if ((!(burnEffect != null) || !burnEffect.activeInHierarchy) && !IsShieldActive())
		{
			if (burnEffect == null)
			{
				BurnStart();
			}
			else
			{
				burnEffect.SetActive(true);
			}
			burnOvertime = Burn(duration);
			StartCoroutine(burnOvertime);
		}
	}

	/// <summary>
	/// Creates the burn particle at the chest the first time and shows it; show controls the label.
	/// </summary>
	private void BurnStart(bool show = true)
	{
		if (show)
		{
			GUIManager.gui.SetLabel(Statuses.Status.EnemyBurn, enemyTrans);
		}
		if (burnEffect == null)
		{
			burnEffect = UnityEngine.Object.Instantiate(Resources.Load("Burn")) as GameObject;
			burnEffect.transform.parent = GetEnemyPositions().chestPos;
			burnEffect.transform.localPosition = Vector3.zero;
		}
		burnEffect.SetActive(true);
	}

	private IEnumerator FatalCD()
	{
		fatalCD = true;
		yield return new WaitForSeconds(5f);
		fatalCD = false;
	}

	/// <summary>
	/// Plays the ice lust trigger and label, starts 10 seconds of ice armor and flashes blue.
	/// </summary>
	public void GiveIceLust()
	{
		EnemySFX.sfx.NagaMageBossBloodLustHit(enemyTrans);
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.IceLustTrigger);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		GUIManager.gui.SetLabel(Statuses.Status.IceLust, enemyTrans);
		StartCoroutine(IceArmorEffect());
		StartCoroutine(ColorFlicker(Color.blue, 0.25f, false));
	}

	public void ShowCrit(bool onEnemyHit = false)
	{
	}

	/// <summary>
	/// The heal particle attaches to healParticlePos when set, or to the unit itself otherwise.
	/// </summary>
	public virtual void HealEffect()
	{
		StartCoroutine(ColorFlicker(Color.green, 0.15f));
		Transform transform = enemyParticles.GetHealParticle().transform;
		if (particlePostions.healParticlePos == null)
		{
			transform.parent = enemyTrans;
		}
		else
		{
			transform.parent = particlePostions.healParticlePos;
		}
		transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HealHit);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0f, 1f, 0f);
		GUIManager.gui.SetLabel(Statuses.Status.EnemyHealed, enemyTrans);
	}

	/// <summary>
	/// Only living units heal, capped at max health; for example, 90 of 100 healed by 20 ends at
	/// 100.
	/// </summary>
	public virtual void Heal(float value)
	{
		if (GetEnemyState() != EnemyState.Dead && attributes.health > 0f)
		{
			EnemySFX.sfx.MageCharge(enemyTrans, SpecialAttack.Heal, false, false);
			attributes.health += value;
			if (attributes.health > attributes.maxHealth)
			{
				attributes.health = attributes.maxHealth;
			}
			HealEffect();
		}
	}

	public bool CanBeHealed()
	{
		if (attributes.health < attributes.maxHealth && GetEnemyState() != EnemyState.Dead)
		{
			return true;
		}
		return false;
	}

	public void StunShield()
	{
		StartCoroutine(ColorFlicker(Color.white, 0.1f));
		StatusUpdate(RuneManager.RuneType.Stone, Player.player.GetAttribute().StunShield);
	}

	/// <summary>
	/// Bosses cannot be knocked back; champs are exempt only when eStats is set.
	/// </summary>
	public virtual void EnemyKB(float kbDist = 6f)
	{
		if (!IsBoss() && (eStats == null || !IsChamp()))
		{
			Slam(kbDist);
		}
	}

	/// <summary>
	/// Returns true when no shield absorbs the hit, and false when the shield took it. For example,
	/// a shield value of 3 absorbs three hits. On the hit that empties it, Lomash is stunned and
	/// plays ShieldShatter if it had no special state, ElephantWarrior stumbles, and the shield
	/// turns off.
	/// </summary>
	public bool DestroyShield()
	{
		if (shieldHealth > 0f && shield.activeInHierarchy)
		{
			shieldHealth -= 1f;
			if (GetUnitName() == EnemyEnums.EnemyEnum.Lomash && shieldHealth > 0f)
			{
				GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashShieldHit);
				gameObject.transform.position = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
			}
			if (shieldHealth <= 0f)
			{
				if (GetUnitName() == EnemyEnums.EnemyEnum.Lomash && sState == SpecialState.None)
				{
					if (GetUnitName() == EnemyEnums.EnemyEnum.Lomash)
					{
						EnemySFX.sfx.LomashShieldBreak(enemyTrans);
						GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashShieldBreak);
						gameObject2.transform.position = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
					}
					StateChanger(EnemyState.Reaction);
					navMesh.speed = 0f;
					movementSpeed = 0f;
					StunEffect(true);
					sState = SpecialState.Stunned;
					PlayAnimation("ShieldShatter");
				}
				else if (GetUnitName() == EnemyEnums.EnemyEnum.ElephantWarrior)
				{
					Stumble();
				}
				shield.SetActive(false);
				return false;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Champ status comes from the tier in GetTier; boss status comes from bStats, not bossStats.
	/// </summary>
	public bool IsChamp()
	{
		if (GetTier() == CharStats.Tier.Champ)
		{
			return true;
		}
		return false;
	}

	public bool IsHero()
	{
		return GetEStats().isHeroUnit;
	}

	public bool IsBoss()
	{
		if (bStats != null)
		{
			return true;
		}
		return false;
	}

	public bool CanMaim()
	{
		if (eStats != null && eStats.canMaim)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same counting rule as WaitForSecondsPausable.
	/// </summary>
	public IEnumerator AnimEndCounter(float numberOfSeconds, bool force = false)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			if (GameManager.gManager.GetGameState() == GameStates.GameState.Running || force || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
			{
				timer += Time.unscaledDeltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Counts unscaled time, and only while the game is running, in a cutscene, or when forced.
	/// Pauses stop the wait, while slow motion does not lengthen it.
	/// </summary>
	public IEnumerator WaitForSecondsPausable(float numberOfSeconds, bool force = false)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			if (GameManager.gManager.GetGameState() == GameStates.GameState.Running || force || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
			{
				timer += Time.unscaledDeltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Also stops counting while the unit has a special state or the spell pause is on.
	/// </summary>
	protected IEnumerator WaitForSecondsSpellPausable(float numberOfSeconds)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			if ((GameManager.gManager.GetGameState() == GameStates.GameState.Running || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene) && sState == SpecialState.None && !isSpell)
			{
				timer += Time.unscaledDeltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Stops counting while the unit is stunned or frozen, but ignores the spell pause.
	/// </summary>
	public IEnumerator WaitForCoolDown(float numberOfSeconds)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			if ((GameManager.gManager.GetGameState() == GameStates.GameState.Running || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene) && sState == SpecialState.None)
			{
				timer += Time.unscaledDeltaTime;
			}
			yield return null;
		}
	}

	public void StartShield()
	{
		ResetShieldValue();
		StartCoroutine(ShieldRegen());
	}

	protected void ResetShieldValue()
	{
		shieldHealth = GetEStats().shieldValue;
	}

	public void ReactivateShield()
	{
		if (!shield.activeInHierarchy)
		{
			shield.SetActive(true);
			ResetShieldValue();
			StartCoroutine(ShieldRegen());
		}
	}

	/// <summary>
	/// Adds 0.1 per second while the shield is active, stopping at shieldValue. For example, a
	/// shield of 3 after two hits sits at 1 and needs 20 seconds to refill. The loop ends when the
	/// shield goes off, and ReactivateShield restarts it.
	/// </summary>
	private IEnumerator ShieldRegen()
	{
		yield return StartCoroutine(WaitForSecondsPausable(1f));
		if (shield.activeInHierarchy)
		{
			shieldHealth += 0.1f;
			if (shieldHealth >= GetEStats().shieldValue)
			{
				ResetShieldValue();
			}
			StartCoroutine(ShieldRegen());
		}
	}

	/// <summary>
	/// Turns at most rotSpeed radians per second toward the target.
	/// </summary>
	public void RotTowards(Transform target, float rotSpeed = 10f)
	{
		Vector3 vector = target.position - enemyTrans.position;
		if (vector != Vector3.zero)
		{
			float maxRadiansDelta = rotSpeed * Time.deltaTime;
			Vector3 normal = Vector3.RotateTowards(enemyTrans.forward, vector, maxRadiansDelta, 0f);
			enemyTrans.rotation = Quaternion.LookRotation(normal);
		}
	}

	public virtual void SlerpTowards(Transform target, float rotSpeed = 10f)
	{
		Vector3 vector = target.position - enemyTrans.position;
		if (vector != Vector3.zero)
		{
			Quaternion b = Quaternion.LookRotation(vector);
			enemyTrans.rotation = Quaternion.Slerp(enemyTrans.rotation, b, Time.deltaTime * rotSpeed);
		}
	}

	/// <summary>
	/// Turning stops while damage is ignored, that is while the controller is off.
	/// </summary>
	public virtual void SlerpTowards(Vector3 target, float rotSpeed = 10f)
	{
		Vector3 vector = target - enemyTrans.position;
		if (!IgnoreDamage())
		{
			Quaternion b = Quaternion.LookRotation(vector);
			enemyTrans.rotation = Quaternion.Slerp(enemyTrans.rotation, b, Time.deltaTime * rotSpeed);
		}
	}

	public IEnumerator IceArmorEffect()
	{
		enemyParticles.IceArmor(true);
		yield return StartCoroutine(WaitForSecondsPausable(10f));
		enemyParticles.IceArmor(false);
	}

	/// <summary>
	/// Damage pipeline. It adds the Marked bonus from the hit count (for example, 2 per hit at
	/// count 4 is 8, capped at a MarkedMax of 6). Physical hits then add bleed, range and melee
	/// bonuses. One armor type applies: magic armor for spells, light armor for ranged physical
	/// hits, heavy armor for melee physical hits. For example, 20 melee damage against 25 heavy
	/// armor gives 15. The result is rounded half away from zero, so 12.5 becomes 13. The event
	/// reports whether armor reduced the hit.
	/// </summary>
	public float ResistanceReduction(float damage, bool isRange = false, bool isMagic = true, bool isCrit = false)
	{
		float marked = ArmoryManager.aManager.GetWeaponBuff().Marked;
		if (marked > 0f)
		{
			float markedMax = ArmoryManager.aManager.GetWeaponBuff().MarkedMax;
			float num = marked * (float)this.marked;
			if (num > markedMax)
			{
				num = markedMax;
			}
			damage += num;
			this.marked++;
		}
		bool flag = true;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (stats != null)
		{
			num2 = stats.heavyArmor / 100f;
			num3 = stats.lightArmor / 100f;
			num4 = stats.magicArmor / 100f;
		}
		else if (bossStats != null)
		{
			num2 = bossStats.heavyArmor / 100f;
			num3 = bossStats.lightArmor / 100f;
			num4 = bossStats.magicArmor / 100f;
		}
		if (!isMagic)
		{
			if (!attributes.isRakthor && ArmoryManager.aManager.GetWeaponBuff().BleedDuration > 0f)
			{
				StartCoroutine(Bleed());
			}
			damage = BonusDmg(damage, isRange);
			if (IsMeleeUnit() && isRange)
			{
				damage += Player.player.GetAttribute().BonusDmgToMelee;
			}
		}
		if (isMagic && num4 > 0f)
		{
			flag = false;
			damage -= damage * num4;
			GUIManager.gui.SetLabel(Statuses.Status.EnemyResisted, enemyTrans);
			attributes.resisted = true;
		}
		else if (!isMagic && isRange && num3 > 0f)
		{
			flag = false;
			damage -= damage * num3;
			attributes.resisted = true;
		}
		else if (!isMagic && !isRange && num2 > 0f)
		{
			flag = false;
			damage -= damage * num2;
			attributes.resisted = true;
		}
		damage = (float)Math.Round(damage, MidpointRounding.AwayFromZero);
		// Spell hits, crits and normal hits go to different event feeds; a crit also plays
		// Critical, with its slow motion.
		if (isMagic && !isRange)
		{
			EventList.eventList.AddPlayerSpellEvent(damage.ToString(), this, flag);
		}
		else if (isCrit)
		{
			EventList.eventList.AddCritEvent(damage.ToString(), this, flag);
			Critical();
		}
		else
		{
			EventList.eventList.AddPlayerEvent(damage.ToString(), this, flag);
		}
		return damage;
	}

	public bool CanEvade(RuneManager.RuneType rune)
	{
		return false;
	}

	/// <summary>
	/// Each second of the player's poison duration deals two half ticks, 0.5 pausable seconds
	/// apart. For example, a duration of 3 with pDamage 10 gives six ticks of 5. The poisoned flag
	/// lasts for the whole run.
	/// </summary>
	public IEnumerator Poison(float pDamage)
	{
		PoisonEffect(true);
		EnemySFX.sfx.PoisonEffect(enemyTrans);
		GUIManager.gui.SetLabel(Statuses.Status.Poison, enemyTrans);
		int timer = 0;
		while (timer < Player.player.GetAttribute().GetPoison().duration)
		{
			for (int i = 0; i < 2; i++)
			{
				yield return StartCoroutine(WaitForSecondsPausable(0.5f));
				DepleteHP(RuneManager.RuneType.None, Player.DamageType.Buff, pDamage / 2f, false);
			}
			EnemySFX.sfx.PoisonEffect(enemyTrans);
			timer++;
		}
		PoisonEffect(false);
		enemyParticles.PoisonOff();
	}

	public void StatusRemove(RuneManager.RuneType removeStatus)
	{
		StatusEnable(removeStatus, true);
	}

	/// <summary>
	/// Invulnerable or shielded units ignore new statuses.
	/// </summary>
	public void StatusUpdate(RuneManager.RuneType type, float duration = 3f)
	{
		if (!IsEnemyInvul() && !IsShieldActive())
		{
			StartCoroutine(Status(type, duration));
		}
	}

	/// <summary>
	/// The only rune types Status applies.
	/// </summary>
	public bool IsSpecialBuff(RuneManager.RuneType _type)
	{
		if (_type == RuneManager.RuneType.Stone)
		{
			return true;
		}
		if (_type == RuneManager.RuneType.GroundStomp)
		{
			return true;
		}
		if (_type == RuneManager.RuneType.Cold)
		{
			return true;
		}
		if (_type == RuneManager.RuneType.DecreaseDamageOnHit)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A status already present is ignored instead of refreshed, so reapplying it during the effect
	/// does not extend it.
	/// </summary>
	public IEnumerator Status(RuneManager.RuneType type, float duration = 3f)
	{
		if (!IsShieldActive() && IsSpecialBuff(type) && !status.Contains(type))
		{
			StatusEnable(type);
			yield return StartCoroutine(WaitForSecondsPausable(duration));
			StatusEnable(type, true);
		}
	}

	/// <summary>
	/// Stops audio, attacks, trails, turning and movement and hides the lock-on marker, ahead of a
	/// stun or freeze.
	/// </summary>
	private void DisableCharacter()
	{
		StopAudio();
		ChangeLayer(Layers.Layer.Enemy);
		AttackParticleOff();
		WeaponTrailOff();
		WeaponTrail2Off();
		StopRotation();
		movementSpeed = 0f;
		navMesh.speed = 0f;
		NavMesh(false);
		enemyLockOn.StopMarker();
		enemyLockOn.HideLockOn();
	}

	/// <summary>
	/// Stone and GroundStomp stun the unit, and GroundStomp also knocks it back. Under Cold, the
	/// stun keeps the animations frozen. Cold freezes the unit: it idles with every animation at
	/// speed 0 and the ice material on.
	/// </summary>
	public void StatusEnable(RuneManager.RuneType type, bool isRemove = false)
	{
		Debug.Log(type + " " + isRemove);
		if (isRemove)
		{
			StateRemoval(type);
			return;
		}
		status.Add(type);
		if (type == RuneManager.RuneType.Stone || type == RuneManager.RuneType.GroundStomp)
		{
			DisableCharacter();
			StunTrigger();
			ShowStun();
			if (!status.Contains(RuneManager.RuneType.Cold))
			{
				foreach (AnimationState item in enemyAnim)
				{
					item.speed = 1f;
				}
				SetAnims();
				if (type == RuneManager.RuneType.GroundStomp)
				{
					EnemyKB(6f);
				}
				PlayAnimation("Stun");
			}
			sState = SpecialState.Stunned;
		}
		if (type == RuneManager.RuneType.Cold)
		{
			PlayAnimation("Idle");
			FreezeTrigger();
			DisableCharacter();
			IceBlastEffect(true);
			foreach (AnimationState item2 in enemyAnim)
			{
				item2.speed = 0f;
			}
			sState = SpecialState.Frozen;
			Freeze(true);
		}
	}

	/// <summary>
	/// Removing Cold unfreezes the unit and, if a stun remains, plays StunLoop. When nothing
	/// remains, a stun ending plays StunEnd and leaves sState Stunned until RemoveStun sees that
	/// animation; any other removal returns to Chase at once.
	/// </summary>
	private void StateRemoval(RuneManager.RuneType r)
	{
		status.Remove(r);
		if (r == RuneManager.RuneType.Cold)
		{
			Freeze(false);
			IceBlastEffect(false);
			foreach (AnimationState item in enemyAnim)
			{
				item.speed = 1f;
			}
			if (IsStunnedOrFrozen())
			{
				enemyAnim.CrossFade("StunLoop");
			}
		}
		else
		{
			StunEffect(false);
		}
		if (!IsStunnedOrFrozen())
		{
			foreach (AnimationState item2 in enemyAnim)
			{
				item2.speed = 1f;
			}
			SetAnims();
			if (r == RuneManager.RuneType.Stone || r == RuneManager.RuneType.GroundStomp)
			{
				PlayAnimation("StunEnd");
			}
			else
			{
				RemoveFreeze();
				sState = SpecialState.None;
				StateChanger(EnemyState.Chase);
				if (GetEnemyState() == EnemyState.Chase || GetEnemyState() == EnemyState.Run)
				{
					movementSpeed = GetMS();
				}
			}
			StunEffect(false);
			Freeze(false);
			IceBlastEffect(false);
		}
	}

	/// <summary>
	/// True while any of Stone, GroundStomp or Cold remains in the list.
	/// </summary>
	private bool IsStunnedOrFrozen()
	{
		if (status.Contains(RuneManager.RuneType.Stone))
		{
			return true;
		}
		if (status.Contains(RuneManager.RuneType.GroundStomp))
		{
			return true;
		}
		if (status.Contains(RuneManager.RuneType.Cold))
		{
			return true;
		}
		return false;
	}

	public virtual void RemoveFreeze()
	{
	}

	/// <summary>
	/// Clears the stun once StunEnd or ShieldShatter is playing.
	/// </summary>
	public virtual void RemoveStun()
	{
		if (enemyAnim.IsPlaying("StunEnd") || enemyAnim.IsPlaying("ShieldShatter"))
		{
			sState = SpecialState.None;
		}
	}

	public virtual void StunTrigger()
	{
		GetSound().Reset();
	}

	public virtual void FreezeTrigger()
	{
		GetSound().Reset();
	}

	/// <summary>
	/// Keeps three HP modifiers in sync while preserving the health fraction. For example, when the
	/// totem is lost at 50 of 200 with a level HP of 100, the unit goes to 25 of 100. When the
	/// player's passive of 0.2 appears, 100 max becomes 80 and 25 becomes 20. Removing either
	/// modifier resets max to the level HP alone.
	/// </summary>
	public void HpStatus()
	{
		if (!IsReady())
		{
			return;
		}
		if (attributes.hpTotemHpBuff && (buffType == null || buffType.GetBuffType() != TrapBase.BuffType.HealthBuff))
		{
			attributes.hpTotemHpBuff = false;
			float num = attributes.health / attributes.maxHealth;
			attributes.maxHealth = GetFloorBasedHP();
			attributes.health = attributes.maxHealth * num;
			enemyParticles.ResetBuff();
		}
		if (Player.player.GetAttribute().DecreasesEnemyHpPassive > 0f)
		{
			if (!attributes.hpDecreaseBuff)
			{
				attributes.hpDecreaseBuff = true;
				float num2 = attributes.health / attributes.maxHealth;
				attributes.maxHealth -= attributes.maxHealth * Player.player.GetAttribute().DecreasesEnemyHpPassive;
				attributes.health = attributes.maxHealth * num2;
				GUIManager.gui.SetLabel(Statuses.Status.EnemyHpDecrease, enemyTrans);
			}
			ShowReduceHealth(true);
		}
		else if (attributes.hpDecreaseBuff)
		{
			attributes.hpDecreaseBuff = false;
			float num3 = attributes.health / attributes.maxHealth;
			attributes.maxHealth = GetFloorBasedHP();
			attributes.health = attributes.maxHealth * num3;
			ShowReduceHealth(false);
		}
		if (Player.player.GetHeroStats() == null && attributes.hpHeroHpBuff)
		{
			attributes.hpHeroHpBuff = false;
			float num4 = attributes.health / attributes.maxHealth;
			attributes.maxHealth = GetFloorBasedHP();
			attributes.health = attributes.maxHealth * num4;
		}
	}

	/// <summary>
	/// Takes a fraction of current health, with separate fractions for bosses and other units, and
	/// never leaves less than 1. For example, 40 with 0.25 leaves 30.
	/// </summary>
	public void DecreaseEnemyHP()
	{
		if (!IsDead())
		{
			ShowCurse();
			if (IsBoss())
			{
				attributes.health -= attributes.health * Player.player.GetAttribute().DecreasesBossHpSpell;
			}
			else
			{
				attributes.health -= attributes.health * Player.player.GetAttribute().DecreasesEnemyHpSpell;
			}
			if (attributes.health <= 1f)
			{
				attributes.health = 1f;
			}
		}
	}

	/// <summary>
	/// Units at or below half health flee with a 50 percent chance.
	/// </summary>
	public bool HitFlee()
	{
		if (attributes.health <= attributes.maxHealth * 0.5f && MiteToStudio.OgreUltis.SystemRand(50))
		{
			StartCoroutine(RunAround(0f, 1.25f, 0f));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Flee sequence: pick a flee point, enter Run, wait initialDelay, run for runDur, then idle
	/// for a random 0.7 to 0.8 seconds when randWait is 0, then RunEnd. Each step continues only
	/// while the unit is still in the expected state with no special state.
	/// </summary>
	public IEnumerator RunAround(float initialDelay = 0.25f, float runDur = 1.25f, float randWait = 0f)
	{
		if (navMesh.enabled)
		{
			navMesh.Resume();
		}
		ResumeRotation();
		if (sState == SpecialState.None)
		{
			StopCoroutine("Attack");
			GetNewFleePoint(-1f, 2.5f);
			StateChanger(EnemyState.Run);
			yield return StartCoroutine(WaitForSecondsPausable(initialDelay));
			if (sState == SpecialState.None && GetEnemyState() == EnemyState.Run)
			{
				StunEffect(false);
				movementSpeed = GetMS();
				PlayAnimation("Run");
				yield return StartCoroutine(WaitForSecondsPausable(runDur));
				if (GetEnemyState() == EnemyState.Run && sState == SpecialState.None)
				{
					stopRotation = false;
					StateChanger(EnemyState.Wait);
					movementSpeed = 0f;
					PlayAnimation("Idle");
					if (randWait == 0f)
					{
						randWait = MiteToStudio.OgreUltis.SystemRandFloat(0.7f, 0.8f);
					}
					yield return StartCoroutine(WaitForSecondsPausable(randWait));
					if (GetEnemyState() == EnemyState.Wait)
					{
						dashMS = 1f;
						RunEnd();
					}
				}
			}
		}
	}

	public virtual void RunEnd()
	{
		StateChanger(EnemyState.Chase);
	}

	public virtual void ProjectileReturned()
	{
	}

	public virtual void TargetHit()
	{
	}

	/// <summary>
	/// Idle for hitDelay pausable seconds, then Chase if still waiting.
	/// </summary>
	public virtual IEnumerator WaitBeforeAttack()
	{
		ResumeRotation();
		StateChanger(EnemyState.Wait);
		movementSpeed = 0f;
		PlayAnimation("Idle");
		yield return StartCoroutine(WaitForSecondsPausable(hitDelay));
		if (GetEnemyState() == EnemyState.Wait)
		{
			StunEffect(false);
			StateChanger(EnemyState.Chase);
		}
	}

	/// <summary>
	/// WaitAfterSpell, ChaseWait and WaitBeforeNextAttack share this shape, waiting attackDelay or
	/// stats chaseWaitTimer. The ones guarded by sState do nothing while the unit is stunned or
	/// frozen.
	/// </summary>
	public virtual IEnumerator WaitAfterSpell(bool attackCount = true)
	{
		if (sState == SpecialState.None)
		{
			ResumeRotation();
			StateChanger(EnemyState.Wait);
			movementSpeed = 0f;
			PlayAnimation("Idle");
			yield return StartCoroutine(WaitForSecondsPausable(attackDelay));
			if (GetEnemyState() == EnemyState.Wait)
			{
				StunEffect(false);
				StateChanger(EnemyState.Chase);
			}
		}
	}

	public IEnumerator ChaseWait()
	{
		successHit = false;
		ResumeRotation();
		StateChanger(EnemyState.Wait);
		movementSpeed = 0f;
		PlayAnimation("Idle");
		yield return StartCoroutine(WaitForSecondsPausable(stats.chaseWaitTimer));
		if (GetEnemyState() == EnemyState.Wait)
		{
			StunEffect(false);
			StateChanger(EnemyState.Chase);
		}
	}

	public virtual IEnumerator WaitBeforeNextAttack(bool attackCount = true)
	{
		if (sState == SpecialState.None)
		{
			successHit = false;
			ResumeRotation();
			StateChanger(EnemyState.Wait);
			movementSpeed = 0f;
			PlayAnimation("Idle");
			yield return StartCoroutine(WaitForSecondsPausable(attackDelay));
			if (GetEnemyState() == EnemyState.Wait)
			{
				StunEffect(false);
				StateChanger(EnemyState.Chase);
			}
		}
	}

	/// <summary>
	/// Checks every 0.1 pausable seconds for BleedDuration checks, so a duration of 30 lasts 3
	/// seconds. Damage only lands while Run is playing, and RakthorCD limits it to one hit per 0.5
	/// seconds.
	/// </summary>
	public virtual IEnumerator Bleed()
	{
		attributes.isRakthor = true;
		int duration = (int)ArmoryManager.aManager.GetWeaponBuff().BleedDuration;
		enemyParticles.LoadBleedBuff();
		GUIManager.gui.SetLabel(Statuses.Status.Bleed, enemyTrans);
		for (int timer = 0; timer < duration; timer++)
		{
			yield return StartCoroutine(WaitForSecondsPausable(0.1f));
			if (enemyAnim.IsPlaying("Run") && !attributes.rakthorCD)
			{
				Debug.Log("Bleed Damage");
				StartCoroutine(RakthorCD());
				enemyParticles.BleedHit();
				DepleteHP(RuneManager.RuneType.None, Player.DamageType.Buff, ArmoryManager.aManager.GetWeaponBuff().BleedDmg, false);
			}
		}
		attributes.isRakthor = false;
		enemyParticles.BleedOff();
	}

	public IEnumerator RakthorCD()
	{
		attributes.rakthorCD = true;
		yield return StartCoroutine(WaitForSecondsPausable(0.5f));
		attributes.rakthorCD = false;
	}

	/// <summary>
	/// Melee hits on ranged units add the player's bonus; any hit on melee units adds the armory
	/// melee bonus.
	/// </summary>
	private float BonusDmg(float dmg, bool isRange)
	{
		if (IsRangeUnit() && !isRange)
		{
			dmg += Player.player.GetAttribute().BonusDmgToRangeEnemies;
		}
		else if (IsMeleeUnit())
		{
			dmg += ArmoryManager.aManager.GetMeleeUnitBonusDamage();
		}
		return dmg;
	}

	/// <summary>
	/// Certain weapon types have their own hit particle; all others use the arrow hit. Shielded or
	/// unready units show none.
	/// </summary>
	public void RangeParticle(ArmoryEnums.WeaponType wType)
	{
		if (!IsShieldActive() && IsReady())
		{
			if (wType == ArmoryEnums.WeaponType.MW_Agniraksa)
			{
				GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AgniraksaHitParticle);
				gameObject.transform.parent = enemyTrans;
				gameObject.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else if (wType == ArmoryEnums.WeaponType.MW_Tusharaka)
			{
				GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TusharakaHitParticle);
				gameObject2.transform.parent = enemyTrans;
				gameObject2.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else if (wType == ArmoryEnums.WeaponType.MW_VayuRaksa)
			{
				GameObject gameObject3 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VayuRaksaHitParticle);
				gameObject3.transform.parent = enemyTrans;
				gameObject3.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else if (wType == ArmoryEnums.WeaponType.MW_Jwala)
			{
				GameObject gameObject4 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JwalaHitParticle);
				gameObject4.transform.parent = enemyTrans;
				gameObject4.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else if (wType == ArmoryEnums.WeaponType.MW_Vidhyutvan)
			{
				GameObject gameObject5 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VidhyutvanHitParticle);
				gameObject5.transform.parent = enemyTrans;
				gameObject5.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else
			{
				ArrowHitParticle();
			}
		}
	}

	/// <summary>
	/// Frozen units show an ice hit at the chest instead of the arrow particle.
	/// </summary>
	private void ArrowHitParticle()
	{
		if (sState == SpecialState.Frozen)
		{
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.IceHit);
			gameObject.transform.parent = GetEnemyPositions().chestPos;
			gameObject.transform.localPosition = Vector3.zero;
		}
		else
		{
			GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle);
			gameObject2.transform.parent = enemyTrans;
			gameObject2.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
		}
	}

	/// <summary>
	/// Melee hit feedback: under OneShotOneKill only the resolve particle plays. Spell damage shows
	/// nothing. Otherwise a frozen unit shows an ice hit, a poisoned unit a poison hit, and any
	/// other unit the white slash.
	/// </summary>
	private void SlashType(RuneManager.RuneType rune, Player.DamageType dType)
	{
		if (Player.player.GetAttribute().OneShotOneKill >= 1)
		{
			resolveHitParticle.Play();
			return;
		}
		if (dType != Player.DamageType.Spell)
		{
			if (sState == SpecialState.Frozen)
			{
				GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.IceHit);
				gameObject.transform.parent = GetEnemyPositions().chestPos;
				gameObject.transform.localPosition = Vector3.zero;
			}
			else if (poisoned)
			{
				GameObject gameObject2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.EnemyPoisonHitParticle);
				gameObject2.transform.parent = enemyTrans;
				gameObject2.transform.localPosition = new Vector3(0f, 0.7711214f, 0f);
			}
			else
			{
				slashEffect.transform.Find("slash").GetComponent<ParticleSystem>().startColor = Color.white;
				slashEffect.transform.Find("slash2").GetComponent<ParticleSystem>().startColor = Color.white;
				slashEffect.startColor = Color.white;
				slashEffect.Play();
			}
		}
	}

	public void InflictDamage(RuneManager.RuneType runeType = RuneManager.RuneType.None, Player.DamageType dType = Player.DamageType.None, bool isRange = false)
	{
		if (!isRange)
		{
			SlashType(runeType, dType);
		}
	}

	/// <summary>
	/// Shows the lock-on ring. Disabling while the spell ring is up leaves the spell highlight,
	/// name and bar in place. Heroes show their nickname in the HUD, and only normal units get the
	/// floating HP bar.
	/// </summary>
	public void SetLockOn(bool enable)
	{
		selection.SetActive(enable);
		if (enable || !spellSelection.activeInHierarchy)
		{
			HightLight(enable);
			if (IsHero())
			{
				if (enable && !IsDead())
				{
					EnemyManager.eManager.HUDName(GetNickName(), champName);
				}
				else
				{
					EnemyManager.eManager.HUDName(string.Empty, string.Empty);
				}
			}
			if (!IsBoss() && !IsChamp())
			{
				if (enable)
				{
					GUIManager.gui.SetHPBar(this);
				}
				else
				{
					GUIManager.gui.RemoveHPBar(this);
				}
			}
		}
	}

	public void RandDevaFootStep()
	{
		EnemySFX.sfx.RandDevaFootStep(enemyTrans);
	}

	public void RandHathiraFootStep()
	{
		EnemySFX.sfx.HathiraFootSteps(enemyTrans);
	}

	public void RandVanaraFootStepFront()
	{
		EnemySFX.sfx.RandVanaraFootStepFront(enemyTrans);
	}

	public void RandVanaraFootStepBack()
	{
		EnemySFX.sfx.RandVanaraFootStepBack(enemyTrans);
	}

	public void BodyFall()
	{
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraBodyFall(enemyTrans);
		}
		else
		{
			EnemySFX.sfx.BodyFall(enemyTrans);
		}
	}

	public void BodyFallHeavy()
	{
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraBodyFall(enemyTrans);
		}
		else
		{
			EnemySFX.sfx.BodyFallHeavy(enemyTrans);
		}
	}

	/// <summary>
	/// Arrow sound varies with armor and an active shield.
	/// </summary>
	public void ArrowImpact()
	{
		bool flag = false;
		if (shield != null)
		{
			flag = shield.activeInHierarchy;
		}
		if (!IsBoss())
		{
			EnemySFX.sfx.ArrowImpact(enemyTrans, stats.isArmoredUnit, flag);
			return;
		}
		if (IsBoss())
		{
			EnemySFX.sfx.ArrowImpact(enemyTrans, bossStats.isArmoredUnit, flag);
		}
	}

	/// <summary>
	/// Walls and collision objects end a knockback; a chest turns the controller off.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (GetEnemyState() == EnemyState.Dead)
		{
			return;
		}
		if (other.gameObject.CompareTag(Tags.Tag.Wall.ToString()) || other.gameObject.CompareTag(Tags.Tag.Collision.ToString()))
		{
			WallCollision();
		}
		if (other.gameObject.CompareTag(Tags.Tag.Chest.ToString()))
		{
			DisableController();
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
	}

	public void EnemyVariantRand()
	{
	}

	/// <summary>
	/// stats takes priority over bossStats for the tier.
	/// </summary>
	public CharStats.Tier GetTier()
	{
		if (stats != null)
		{
			return stats.enemyTier;
		}
		return bossStats.enemyTier;
	}

	/// <summary>
	/// Same colon format as the HP text, parsed as integers.
	/// </summary>
	private int GetFloorBasedXP(string value)
	{
		int levelNumber = LevelManager.levelManager.GetLevelNumber();
		if (value.Contains(":"))
		{
			string[] array = value.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			return int.Parse(array[levelNumber]);
		}
		return int.Parse(value);
	}

	public int GetXP()
	{
		if (bossStats != null)
		{
			return GetFloorBasedXP(bossStats.xp);
		}
		return GetFloorBasedXP(stats.xp);
	}

	/// <summary>
	/// A value of 0 or less falls back to 3 seconds; GetBurnDuration uses the same rule.
	/// </summary>
	public int GetPoisonDuration()
	{
		int num = 0;
		num = ((bossStats != null) ? bossStats.poisonDuration : stats.poisonDuration);
		if (num <= 0)
		{
			num = 3;
		}
		return num;
	}

	public int GetBurnDuration()
	{
		int num = 0;
		num = ((bossStats != null) ? bossStats.burnDuration : stats.burnDuration);
		if (num <= 0)
		{
			num = 3;
		}
		return num;
	}

	/// <summary>
	/// Crit feedback: particle, sound, label and a short slow motion.
	/// </summary>
	public void Critical()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Critical);
		gameObject.transform.localPosition = new Vector3(enemyTrans.position.x, 1.65f, enemyTrans.position.z);
		gameObject.transform.forward = enemyTrans.forward;
		Player.player.GetSFX().CriticalStrike();
		GUIManager.gui.SetLabel(Statuses.Status.Critical, enemyTrans);
		GameManager.gManager.SetSlowMo(0.2f, 1.25f, 0f);
	}

	/// <summary>
	/// None, Double, Physical and Buff count as non-spell damage; any other type counts as a spell.
	/// </summary>
	public bool IsSpellDamage(Player.DamageType pType)
	{
		if (pType == Player.DamageType.None || pType == Player.DamageType.Double || pType == Player.DamageType.Physical || pType == Player.DamageType.Buff)
		{
			return false;
		}
		return true;
	}

	public virtual void RemoveTrap(Trap t)
	{
	}

	public void MiniStun()
	{
		StartCoroutine(MiniStuns());
	}

	/// <summary>
	/// Three 1 second stuns, 3 pausable seconds apart.
	/// </summary>
	private IEnumerator MiniStuns()
	{
		for (int i = 0; i < 3; i++)
		{
			StatusUpdate(RuneManager.RuneType.Stone, 1f);
			yield return StartCoroutine(WaitForSecondsPausable(3f));
		}
	}

	public int GetBonusGold()
	{
		return attributes.bonusGold + ArmoryManager.aManager.GetChanceBonusGold();
	}

	public void SetBonusGold()
	{
		attributes.bonusGold = ArmoryManager.aManager.GetKillBonusGold();
	}

	/// <summary>
	/// A unit without an Animation component can always attack. Otherwise reactions, running,
	/// stuns, back flips, death, cutscenes and any special state block the attack.
	/// </summary>
	public virtual bool ValidAttack()
	{
		if (enemyAnim == null)
		{
			return true;
		}
		if (AnimationQuery("Reaction") || AnimationQuery("Reaction1") || AnimationQuery("Reaction2") || AnimationQuery("Run") || AnimationQuery("Stun") || AnimationQuery("BackFlip") || AnimationQuery("StunReaction") || attributes.health <= 0f || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene || sState != SpecialState.None || IsDead())
		{
			return false;
		}
		return true;
	}

	public bool ValidAttackWithoutRun()
	{
		if (AnimationQuery("Reaction") || AnimationQuery("Reaction1") || AnimationQuery("Reaction2") || AnimationQuery("Stun") || AnimationQuery("BackFlip") || AnimationQuery("StunReaction") || attributes.health <= 0f || sState != SpecialState.None)
		{
			return false;
		}
		return true;
	}

	public virtual void TargetAquired()
	{
	}

	public bool AnimationQuery(string animName)
	{
		bool result = enemyAnim.IsPlaying(animName);
		return result;
	}

	/// <summary>
	/// Invulnerable while Transform plays or the invul attribute is set.
	/// </summary>
	public bool IsEnemyInvul()
	{
		if (enemyAnim.IsPlaying("Transform") || attributes.invul)
		{
			return true;
		}
		return false;
	}

	public EnemyGUI GetGUI()
	{
		return enemyGUI;
	}

	public bool IsDeathLabelAssigned()
	{
		return attributes.deathLabel;
	}

	public EnemyAttributes GetEnemyAttributes()
	{
		return attributes;
	}

	public void MageHitReaction()
	{
		if (!IsBoss() && !IsChamp())
		{
			PlayAnimation("Reaction", true);
			EnemyKB();
		}
	}

	public virtual void HammerHitReaction()
	{
		if (!IsBoss() && !IsChamp())
		{
			PlayAnimation("Reaction", true);
			EnemyKB();
		}
	}

	/// <summary>
	/// The MonkeyClawChamp drops nothing until IsMandhaBudhiDead. Champs and bosses play the death
	/// particle, but bosses only roll loot once no creatures remain; champs also give XP here.
	/// </summary>
	private void SpecialDrops()
	{
		if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyClawChamp && !EnemyManager.eManager.IsMandhaBudhiDead())
		{
			return;
		}
		if (IsChamp() || IsBoss())
		{
			enemyParticles.BossDeath();
			if (IsBoss() && EnemyManager.eManager.GetCreatureCount() != 0)
			{
				return;
			}
			if (IsChamp())
			{
				XP();
			}
			LootManager.manager.DropRoll(this, Vector3.zero);
		}
	}

	/// <summary>
	/// Grey to white ping-pong over 0.5 seconds.
	/// </summary>
	private TweenColor ShineTween(TweenColor tc)
	{
		tc.duration = 0.5f;
		tc.from = MiteToStudio.OgreUltis.OgreColor(128f, 128f, 128f, 255f);
		tc.to = Color.white;
		tc.style = UITweener.Style.PingPong;
		return tc;
	}

	/// <summary>
	/// Turning on adds a colour tween to the body for the corpse shine; turning off removes it.
	/// </summary>
	public void Shine(bool enable)
	{
		enemyParticles.DeathParticle(enable);
		if (enable)
		{
			enemyParticles.BloodSplatter(true);
		}
		if (enable)
		{
			body.gameObject.AddComponent<TweenColor>();
			ShineTween(body.gameObject.GetComponent<TweenColor>());
		}
		else if (body.gameObject.GetComponent<TweenColor>() != null)
		{
			UnityEngine.Object.Destroy(body.gameObject.GetComponent<TweenColor>());
		}
	}

	/// <summary>
	/// Boss finale, only while the player is alive: lightning, shake, XP, the armor particle, then
	/// the portal sequence.
	/// </summary>
	public virtual void DeathBlast()
	{
		if (!Player.player.IsDead())
		{
			GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DeathLightning);
			gameObject.SetActive(true);
			gameObject.transform.position = enemyTrans.position;
			GameCam.cam.BossDeathShake();
			XP();
			if (armorParticle != null)
			{
				armorParticle.Play();
			}
			StartCoroutine(ChangePortal());
			enemyAnim.Stop();
			DeathObjects(false);
		}
	}

	private void FogOff()
	{
		if (fogOfWar != null)
		{
			fogOfWar.SetActive(false);
		}
	}

	public virtual void Land()
	{
	}

	public virtual void BeamHit()
	{
	}

	public void SetShader(List<Renderer> r, List<Material> m)
	{
		GetEnemyShader().Set(r, m);
	}

	public void FootStepScreenshake()
	{
		GameCam.cam.LowShakeCam();
	}

	public virtual void PlayAudio()
	{
	}

	public virtual void StopAudio()
	{
	}

	public void AnyaayParticle()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AnyaayHit);
		gameObject.transform.parent = enemyTrans;
		gameObject.transform.localPosition = new Vector3(0.01818182f, 0.7609091f, -0.08818182f);
		StartCoroutine(ColorFlicker(Color.red, 0.1f));
	}

	private void SpawnPrep()
	{
		Collisions(false);
		VisibleBody(false);
	}

	private void Visible()
	{
		VisibleBody(true);
	}

	public virtual void GetUp()
	{
	}

	public virtual void Point()
	{
	}

	/// <summary>
	/// Deva and Naga units have no anticipation sound.
	/// </summary>
	public void DeathAnticipationSFX()
	{
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			return;
		}
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraBossDeathAnticipation();
		}
		else if (GetEStats().GetEnemyRace() != EnemyEnums.Race.Naga)
		{
			if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
			{
				EnemySFX.sfx.VanaraBossDeathAnticipation();
			}
		}
	}

	public void DeathSFX()
	{
		Player.player.GetSFX().Electocute();
		Player.player.GetSFX().AsuraVictory();
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			EnemySFX.sfx.DevaBossDeath();
			EnemySFX.sfx.DevaDeath(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraBossDeath();
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
		{
			EnemySFX.sfx.NagaBossDeath();
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
		{
			EnemySFX.sfx.VanaraBossDeath();
		}
	}

	/// <summary>
	/// Bosses use their own Deva taunt; the other races use the same race taunts for bosses and
	/// normal units.
	/// </summary>
	private void TauntSFX()
	{
		if (IsBoss())
		{
			if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
			{
				SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Angry_Taunt_4, enemyTrans.position, false, 0.75f, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
			{
				EnemySFX.sfx.HathiraTaunt(enemyTrans, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
			{
				EnemySFX.sfx.VanaraTaunt(enemyTrans, GetEStats().minPitchLevel);
			}
			else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
			{
				EnemySFX.sfx.NagaTaunt(enemyTrans, GetEStats().minPitchLevel);
			}
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			EnemySFX.sfx.DevaTaunt(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraTaunt(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
		{
			EnemySFX.sfx.VanaraTaunt(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
		{
			EnemySFX.sfx.NagaTaunt(enemyTrans, GetEStats().minPitchLevel);
		}
	}

	/// <summary>
	/// Idle voices only play while the game runs, and only for Hathira and Vanara.
	/// </summary>
	protected void IdleSFX()
	{
		if (GameManager.gManager.GetGameState() != GameStates.GameState.Running || GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
		{
			return;
		}
		if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
		{
			EnemySFX.sfx.HathiraIdle(enemyTrans, GetEStats().minPitchLevel);
		}
		else if (GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
		{
			EnemySFX.sfx.VanaraIdle(enemyTrans, GetEStats().minPitchLevel);
		}
	}

	private void HitSFX()
	{
		EnemySFX.sfx.DevaHit(enemyTrans, GetEStats().minPitchLevel);
	}

	/// <summary>
	/// Reactivates a hidden unit and restarts its idle look loop.
	/// </summary>
	public void EnemyOn()
	{
		if (!enemyObject.activeInHierarchy)
		{
			enemyObject.SetActive(true);
			LookEnd();
			StartCoroutine(LookChecker());
		}
	}

	/// <summary>
	/// Disables hidden or living units; a visible corpse stays active.
	/// </summary>
	public void EnemyOff()
	{
		if (enemyObject.activeInHierarchy && (IsHidden() || !IsDead()))
		{
			enemyObject.SetActive(false);
		}
	}

	/// <summary>
	/// The unit's own special attack or the player's hero traits decide which effects
	/// StatusEffectCheck puts on the player; CanBurn follows the same rule.
	/// </summary>
	public bool CanPoison()
	{
		if (sAttack == SpecialAttack.Poison || (Player.player.GetHeroStats() != null && Player.player.GetHeroStats().Venomancer()))
		{
			return true;
		}
		return false;
	}

	public bool CanBurn()
	{
		if (sAttack == SpecialAttack.Pyro || (Player.player.GetHeroStats() != null && Player.player.GetHeroStats().Pyromancer()))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The player's Might trait always allows a stun; otherwise eStats and then bStats each roll
	/// their stunChance.
	/// </summary>
	private bool CanStun()
	{
		if (Player.player.GetHeroStats() != null && Player.player.GetHeroStats().Might())
		{
			return true;
		}
		if (eStats != null && eStats.stunChance > 0f && MiteToStudio.OgreUltis.SystemRand(eStats.stunChance))
		{
			return true;
		}
		if (bStats != null && bStats.stunChance > 0f && MiteToStudio.OgreUltis.SystemRand(bStats.stunChance))
		{
			return true;
		}
		return false;
	}

	public void StatusEffectCheck()
	{
		if (CanBurn())
		{
			Player.player.GetPlayerEffects().Burnt(this);
		}
		if (CanPoison())
		{
			Player.player.GetPlayerEffects().Poisonned(this);
		}
		if (CanStun())
		{
			Player.player.GetPlayerEffects().Stun(this);
		}
	}

	/// <summary>
	/// Looks up the floor hero for this unit's hero buff and applies its buff to the aura.
	/// </summary>
	public EnemyEnums.HeroBuff SetHero()
	{
		heroAura.SetHeroBuff(FloorManager.fManager.GetHero(GetEStats().GetHeroBuff()).GetBuff());
		return heroAura.GetBuff();
	}

	public void SetHeroMinions(EnemyEnums.HeroBuff _hBuff)
	{
		if (heroAura != null)
		{
			heroAura.SetHeroBuff(_hBuff);
		}
	}

	public void HeroReady()
	{
		GetEStats().SetHeroStats(FloorManager.fManager.GetHero(heroAura.GetBuff()));
	}

	public bool IsTransformed()
	{
		return sForm == SpecialForm.OverGrowth;
	}

	protected void BossZoomIn()
	{
		GameCam.cam.SetBossZoom(true, -50f);
	}

	private void BossZoomOut()
	{
		GameCam.cam.SetBossZoom(false, 15f);
	}

	public void SetParentBoss(Enemy e)
	{
		parentBoss = e;
	}

	/// <summary>
	/// Spawns one rat per RatSpawn tagged point at height 0.55, with a summoning particle above it,
	/// and links each rat to this boss.
	/// </summary>
	protected IEnumerator SummonRats(int count)
	{
		GameObject[] ratSpawnPos = GameObject.FindGameObjectsWithTag(Tags.Tag.RatSpawn.ToString());
		for (int i = 0; i < ratSpawnPos.Length; i++)
		{
			Vector3 sPos = new Vector3(ratSpawnPos[i].transform.position.x, 0.55f, ratSpawnPos[i].transform.position.z);
			GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Summoning);
			go.transform.position = sPos + new Vector3(0f, 1f, 0f);
			Enemy e = EnemyPoolManager.poolManager.LoadUnitReturn("Rat", sPos, Player.player.GetRoom());
			e.SetParentBoss(this);
			yield return StartCoroutine(WaitForSecondsPausable(0f));
		}
	}

	/// <summary>
	/// Returns an active, ready, unaware unit to Idle unless it is already idling or looking
	/// around.
	/// </summary>
	protected void WaitIdleCheck()
	{
		if (enemyObject.activeInHierarchy && IsReady() && !enemyAnim.IsPlaying("Idle") && !targetSpotted && !enemyAnim.IsPlaying("IdleLook"))
		{
			enemyAnim.CrossFade("Idle", 0.3f, PlayMode.StopAll);
		}
	}

	public void BhadurParticle()
	{
		GameObject gameObject = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BahadurEnemy);
		gameObject.transform.parent = GetEnemyPositions().chestPos;
		gameObject.transform.localPosition = Vector3.zero;
		StartCoroutine(ColorFlicker(Color.yellow, 0.1f));
	}
}
