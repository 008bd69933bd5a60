/*
 * Drives a melee naga enemy, and gives champion variants an extra spinning charge. Init sets up
 * stats and animation, MarkReady runs the spawn entrance, and Update checks range and state each
 * frame to start a chase or an attack. The public PlayAttackSound, FuryLoop and AttackFinished
 * methods land hits, enter the spin and hand control to the wait coroutines. A champion's attack
 * starts the fury spin when the juggyCd flag is clear. During the spin, Update moves the enemy
 * forward and hurts the player in range, and SpinDuration, a stun or a freeze ends it.
 * Non-champion chasers tire after a random stamina time and pause.
 */
using System.Collections;
using UnityEngine;
using TelriTor;

public class NagaInfantry : Enemy
{
	[SerializeField]
	private ParticleSystem spawnParticle;
    [SerializeField]
	private GameObject rotationParticle;

	/// <summary>
	/// Seconds of continuous chasing allowed before Exhausted runs; redrawn from the stamina and
	/// staminaMax stats each time it is used up.
	/// </summary>
	private float eStamina;
	
	/// <summary>
	/// True during the 12-second cooldown started by JuggyCd; while it is set, a champion's Attack
	/// picks a normal swing instead of the spin.
	/// </summary>
	private bool juggyCd;
	
	public override void PoolIt()
	{
		base.PoolIt();
	}
	
	public void SpawnParticle()
	{
		if (spawnParticle != null)
		{
			spawnParticle.Play();
		}
	}
	
	public void SpinSound()
	{
		EnemySFX.sfx.NagaBossSpinAttack(enemyTrans);
	}
	
	public override void IdleLook()
	{
		if (!enemyAnim.IsPlaying("IdleLook"))
		{
			PlayAnimation("IdleLook");
		}
	}
	
	public override void MarkReady()
	{
		base.MarkReady();
		
		// Champions and heroes take their displayed title from the player's hero stats buffType
		// when those exist.
		if (IsChamp() || IsHero())
		{
			if (Player.player.GetHeroStats() != null)
			{ 
				champName = Player.player.GetHeroStats().buffType; 
			}
			
			EnemyManager.eManager.UpdateBossName(GetNickName(), null, champName);
			CutSceneCamera.cutScene.EnemyIntro(GetNickName());
			
			this.gameObject.SetActive(true);
		}
		
		// Reinforcements, champions and arena spawns get a two-second taunt with collisions off
		// before acting; all others start after 0.1 seconds.
		if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("SpawnTaunt2");
			StartCoroutine(InitDelay(2f));
		}
		else
		{
			StartCoroutine(InitDelay(0.1f));
		}
		
		// Starting the cooldown here keeps a champion from opening with the spin during its first
		// 12 seconds.
		StartCoroutine(JuggyCd());
	}
	
	public override void Init()
	{
		base.Init();
		
		eStamina		= OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		enemyTrans		= transform;
		playerTrans		= Player.player.transform;
		
		enemyAnim		= gameObject.GetComponent<Animation>();
		SetAttributes();
		// Stays at zero until Update starts a chase, so the enemy does not move during the spawn
		// taunt.
		movementSpeed	= 0f;
		
		PlayAnimation("SpawnTaunt2");
		SetAnims();

        // Champions start hidden, and Update skips hidden enemies entirely.
        if (IsChamp())
        {
            HideIt();
        }

		if (!IsChamp() && GetUnitName() != EnemyEnums.EnemyEnum.NagaWraith)
		{
			StartCoroutine(LookChecker());
		}
	}
	
	public void FuryLoop()
	{
		if (!ValidAttack())
			return;
		
		enemyAnim.CrossFade("FuryLoop");
		
		DestructiveDance();
	}
	
	/// <summary>
	/// Maps a logical name to clips; names not listed here play nothing. The SpawnTaunt variants
	/// and Exhausted queue Idle so the enemy returns to it when the clip ends.
	/// </summary>
	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		if (animName=="Reaction")
		{
			ReactAnim();
		}
		else if (animName=="Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if (animName=="Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if (animName=="SpawnTaunt")
		{
			enemyAnim.Play("SpawnTaunt");
			enemyAnim.PlayQueued("Idle");
		}
		else if (animName=="SpawnTaunt2")
		{
			enemyAnim.Play("SpawnTaunt2");
			enemyAnim.PlayQueued("Idle");
		}
		else if (animName=="FuryStart")
		{
			enemyAnim.CrossFade("FuryStart");
		}
		else if (animName=="FuryEnd")
		{
			enemyAnim.CrossFade("FuryEnd");
		}
		else if (animName=="Death")
		{
			// Resets both death clip speeds before picking one at random, and swaps in skeleton1
			// when it is set.
			enemyAnim.enabled = true;
			enemyAnim["Death1"].speed = 1f;
			enemyAnim["Death2"].speed = 1f;
			
			if (OgreUltis.SystemRand(50))
				enemyAnim.CrossFade("Death1");
			else
				enemyAnim.CrossFade("Death2");
			
			if (skeleton1!=null)
				skeleton = skeleton1;
		}
		else if (animName=="Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if (animName=="Attack1")
		{
			enemyAnim.CrossFade("Attack1");
		}
		else if (animName=="Attack2")
		{
			enemyAnim.CrossFade("Attack2");
		}
		else if (animName=="Incinerate")
		{
			enemyAnim.CrossFade("Incinerate");
		}
		else if (animName=="Stun")
		{
			enemyAnim.CrossFade("Stun");
			enemyAnim.CrossFadeQueued("StunLoop");
		}
		else if (animName=="StunEnd")
		{
			enemyAnim.CrossFade("StunEnd");
		}
		else if (animName=="Electrocute")
		{
			enemyAnim.CrossFade("Electrocute");
		}
		else if (animName=="IdleLook")
		{
			enemyAnim.CrossFade("IdleLook");
		}
		else if (animName=="Exhausted")
		{
			if (OgreUltis.SystemRand(50))
			{
				enemyAnim.CrossFade("Taunt1");
				enemyAnim.CrossFadeQueued("Idle");
			}
			else
			{
				enemyAnim.CrossFade("Taunt2");
				enemyAnim.CrossFadeQueued("Idle");
			}
		}
	}
	
	public override void SetAnims()
	{
		// Attack clip speeds scale with bloodLustAS, so a value of 1.5 on a base speed of 1 plays
		// the swing at 1.5x.
		enemyAnim["Run"].speed		= stats.runAnimSpeed1;
		enemyAnim["Attack1"].speed	= stats.attackAnimSpeed1 * bloodLustAS;
		enemyAnim["Attack2"].speed	= stats.attackAnimSpeed2 * bloodLustAS;
		enemyAnim["Idle"].speed		= 1f;
	}

	/// <summary>
	/// Order matters: spell damage is cut by resistance first, and ice armor slows the player even
	/// on hits an Idle enemy ignores. Melee physical hits can be evaded unless the rune is a
	/// special buff or the player's spell has true strike. Only after that are knockback, blood,
	/// reaction, a 3-second rune status and health loss applied.
	/// </summary>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage=0f, bool knockBack=true, bool isRange=false, bool explosionDeath=false, Player.Hand hand=Player.Hand.None)
	{
		if (IgnoreDamage() || !IsReady())
			return;

		if (damage>0)
		{
			if (IsSpellDamage(dType))
			{
				damage = ResistanceReduction(damage, isRange, true);
			}
		}
		
		if (GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		
		// An Idle enemy takes no damage or reaction, only the ice armor effect above.
		if (eState == EnemyState.Idle)
			return;

		if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike())
		{
			if (dType == Player.DamageType.Physical && !isRange)
			{
				if (GetEStats().EvadeChance())
				{
					ShowMiss();
					return;
				}
			}
		}

		// Ranged hits never knock back.
		if(knockBack && !isRange)
			EnemyKB(6f);

		Blood(damage, isRange, dType);
		Reaction(rune, knockBack);
		
		if (rune != RuneManager.RuneType.None)
			StartCoroutine(Status(rune, 3f));
		
		InflictDamage(rune, dType, isRange);
		
		if (damage > 0)
		{
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		
		// The spin particle is switched off before the death trigger runs.
		if (attributes.health <= 0 && eState != EnemyState.Idle)
		{
			if (rotationParticle!=null)
				rotationParticle.SetActive(false);
			
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}
	
	public void PlayAttackSound()
	{
		if (!ValidAttack())
			return;
		
		EnemySFX.sfx.NagaMeleeAttack(enemyTrans);
		EnemySFX.sfx.NagaAttack(enemyTrans, GetEStats().minPitchLevel);
		
		// A swing only hurts the player when Update last found them within attackRange and they
		// are inside the attack arc.
		if (CanDamagePlayer() && IsInArc())
		{
			StatusEffectCheck();
			EnemySFX.sfx.InfantryHit(enemyTrans);
			Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 1, 1);
			Player.player.GetPlayerEffects().ArrowSlashHit(this);
		}
	}
	
	/// <summary>
	/// If the spin's FuryEnd clip is playing, the enemy waits as it does after a spell; any other
	/// attack uses the normal pause before the next one.
	/// </summary>
	public void AttackFinished()
	{
		if (enemyAnim.IsPlaying("FuryEnd"))
		{
			StartCoroutine(WaitAfterSpell(true));
		}
		else
		{
			StartCoroutine(WaitBeforeNextAttack());
		}
	}
	
	public void AttackStarted()
	{
	}

	/// <summary>
	/// Switches to the Charger layer for the spin and turns to face the player; SpinDuration later
	/// ends the spin.
	/// </summary>
	private void DestructiveDance()
	{
		ChangeLayer(Layers.Layer.Charger);
		
		Dash();
		StartCoroutine(SpinDuration());
	}
	
	/// <summary>
	/// After 5 pausable seconds the spin stops only if it is still running, so a stun, freeze or
	/// state change in between is left alone.
	/// </summary>
	private IEnumerator SpinDuration()
	{
		yield return StartCoroutine(WaitForSecondsPausable(5f, false));
		
		if (eState == EnemyState.Attacking && enemyAnim.IsPlaying("FuryLoop"))
		{
			ChangeLayer(Layers.Layer.Enemy);
			PlayAnimation("FuryEnd");
		}
	}
	
	/// <summary>
	/// A stunned or frozen champion mid-spin returns to the Enemy layer and loses the spin
	/// particle.
	/// </summary>
	public override void StunTrigger()
	{
		if (IsChamp())
		{
			ChangeLayer(Layers.Layer.Enemy);
			PlayAnimation("Idle");
			
			if (rotationParticle!=null)
				rotationParticle.SetActive(false);
		}
	}
	public override void FreezeTrigger()
	{
		if (IsChamp())
		{
			ChangeLayer(Layers.Layer.Enemy);
			
			if (rotationParticle!=null)
				rotationParticle.SetActive(false);
		}
	}

	/// <summary>
	/// Only re-aims at the player; the forward movement itself comes from Update.
	/// </summary>
	private void Dash()
	{
		enemyTrans.LookAt(playerTrans);
	}

	protected IEnumerator JuggyCd()
	{
		juggyCd = true;
		yield return StartCoroutine(WaitForCoolDown(12f));
		juggyCd = false;
	}
	
	private void Attack()
	{
		eState = EnemyState.Attacking;
		
		// Champions spin when off cooldown and restart the 12-second cooldown; otherwise one of
		// the two swings is picked at random.
		if (IsChamp() && !juggyCd)
		{
			StartCoroutine(JuggyCd());
			PlayAnimation("FuryStart");
		}
		else if (OgreUltis.SystemRand(50))
			PlayAnimation("Attack2");
		else
			PlayAnimation("Attack1");
	}
	
	/// <summary>
	/// enemyHitRange is refreshed in Update, so this reflects the distance as of the latest frame.
	/// </summary>
	public override bool CanDamagePlayer()
	{
		return enemyHitRange;
	}
	
	void Update()
	{
		if (IsHidden())
			return;

		if (sink)
		{
			// Dead enemies sink at 0.5 units per second and skip all other logic.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
			return;
		}
		
		if (IsReady())
		{
			if (IsChamp() || IsHero())
			{
				// The boss bar gets the health fraction; for example, 250 of 1000 shows 0.25.
				EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);
			}
		}
		
		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause || attributes.bossSpell)
			return;
		
		// Comparing squared distance avoids a square root: with attackRange 3 the test is against
		// 9, so a player 2.5 away (6.25) is in range.
		Vector3 targDist = playerTrans.position - enemyTrans.position;
		float targetDistance = targDist.sqrMagnitude;
		
		if (targetDistance < eStats.attackRange*eStats.attackRange)
		{
			enemyHitRange = true;
		}
		else
		{
			enemyHitRange = false;
		}
		
		if (eState == EnemyState.Idle || eState == EnemyState.InitDelay || !IsReady())
		{
			// Idle enemies only face the player and move at movementSpeed, which Init leaves at
			// zero.
			if (eState == EnemyState.Idle && controller.enabled)
			{
				enemyTrans.LookAt(playerTrans);
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}

		if (isSpell)
		{
			StuckChecker();
			navMesh.speed= 0f;
			movementSpeed = 0f;
			return;
		}

		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned)
			return;
		
		if (GetEnemyState()==EnemyState.Attacking)
		{
			// During FuryLoop the nav mesh is off and the enemy charges forward at GetMS times
			// dashSpeed, hurting an in-range player every frame. FuryEnd just hides the particle,
			// and in both cases the usual chase logic is skipped.
			if (enemyAnim.IsPlaying("FuryLoop")||enemyAnim.IsPlaying("FuryEnd"))
			{
				NavMesh(false);
				if (!enemyAnim.IsPlaying("FuryEnd"))
				{
					controller.SimpleMove(enemyTrans.forward * GetMS() * stats.dashSpeed);
					rotationParticle.SetActive(true);
					
					if(CanDamagePlayer())
					{
					    Player.player.HPLoss(this, GetDamage(), Enemy.SpecialAttack.None, enemyTrans.position - Player.player.transform.position, 15, 1);
					    Player.player.GetPlayerEffects().ArrowSlashHit(this);
					}
				}
				else
				{
					rotationParticle.SetActive(false);
				}
				return;
			}
		}
		
		if (rotationParticle!=null)
			rotationParticle.SetActive(false);
		
		if (isSpell)
		{
			StuckChecker();
			navMesh.speed= 0f;
			movementSpeed = 0f;
			return;
		}
		
		StuckChecker();
		ChaseExhaust();
		
		// These states are driven by coroutines or attack methods, so Update leaves movement and
		// animation to them.
		if (	eState==EnemyState.Taunt || eState==EnemyState.Charge ||
				eState==EnemyState.Idle || eState==EnemyState.Reaction || eState==EnemyState.Run || eState==EnemyState.Frenzy ||
				eState==EnemyState.Attacking || eState==EnemyState.Wait || eState==EnemyState.Wait2)
			return;

		ResumeRotation();
		
		// Only a chasing enemy that reaches range stops and attacks; an enemy out of range resets
		// dashMS and runs at GetMS.
		if (targetDistance < eStats.attackRange*eStats.attackRange)
		{
			if (eState==EnemyState.Chase)
			{
				PlayAnimation("Idle");
				movementSpeed = 0f;
				Attack();
			}
		}
		else
		{
			dashMS = 1f;
			movementSpeed = GetMS();
			eState = EnemyState.Chase;
			PlayAnimation("Run");
		}
	}
	
	/// <summary>
	/// Hitting a wall, collision or room trigger re-aims the enemy at the player, which turns a
	/// spin back toward them.
	/// </summary>
	public override void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString() || other.gameObject.tag == Tags.Tag.Room.ToString())
		{
			WallCollision();
			Dash();
		}
	}
	
	/// <summary>
	/// A negative chaseTimer disables tiring, and champions and NagaWraith never tire. For example,
	/// an eStamina of 4 gives about four seconds of chasing before the pause.
	/// </summary>
	public override void ChaseExhaust()
	{
		if (chaseTimer >= 0 && eState == EnemyState.Chase && sState == SpecialState.None && !IsChamp() && GetUnitName() != EnemyEnums.EnemyEnum.NagaWraith)
		{
			chaseTimer += Time.deltaTime;
			
			if (chaseTimer > eStamina)
			{
				eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
				StartCoroutine(Exhausted());
			}
		}
	}
	/// <summary>
	/// After the 3.5-second pause, control goes back to Chase only if nothing changed the Wait
	/// state meanwhile. chaseTimer was reset, so the next stamina run starts from zero.
	/// </summary>
	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		
		movementSpeed = 0f;
		chaseTimer = 0f;
		
		yield return StartCoroutine(WaitForSecondsPausable(3.5f, false));
		
		if (GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}

}
