/*
 * Runs a ranged enemy that throws pooled glaive projectiles at the player. Update chases the
 * player until it is within attack range and in sight, then starts an attack animation. Animation
 * events call PlayAttackSound, which spawns a glaive, and AttackEnd, which chooses a rest, a
 * run-around or a short wait. glaiveCounter is shared between GlaiveShot, ProjectileReturned and
 * Update, so no new attack starts while a glaive is still out. Champions get a boss intro, use
 * Attack3, throw glaives that bounce twice, ignore Reaction requests and never become exhausted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class NagaGlaiver : Enemy
{
	[SerializeField]
	private Transform cannonPos;
	[SerializeField]
	private ParticleSystem leftGlaive;
	[SerializeField]
	private ParticleSystem rightGlaive;
	
	/// <summary>
	/// Counts glaives that are thrown but not yet returned. GlaiveShot adds one and
	/// ProjectileReturned subtracts one. While it is above zero, Update returns before it can pick
	/// a new attack.
	/// </summary>
	protected int glaiveCounter = 0;
	[SerializeField]
	protected List<GameObject> glaivesList;
	
	/// <summary>
	/// Sets how many ChaseExhaust calls it takes to tire the enemy. It is rolled between stamina
	/// and staminaMax in Init and rolled again each time the threshold is reached.
	/// </summary>
	private float eStamina;
	
	#region Release Particle
	
	[SerializeField]
	[Header("Release Particle")]
	protected ParticleSystem leftShoot;	//	Left Hand Particle
	
	[SerializeField]
	protected ParticleSystem rightShoot;	//	Right Hand Particle
	
	#endregion
	
	public override void PoolIt()
	{
		base.PoolIt();
	}

	public void SpawnParticle()
	{
	}

	public override void MarkReady()
	{
		// Reset before base.MarkReady so a reused pooled instance starts with no glaives counted
		// as out.
		glaivesList = new List<GameObject>();
		glaiveCounter = 0;
		
		if (IsChamp())
		{
			string nickName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
			EnemyManager.eManager.UpdateBossName(nickName, null, champName);
			
			CutSceneCamera.cutScene.EnemyIntro(nickName);
			this.gameObject.SetActive(true);
		}
		
		base.MarkReady();
		
		// Reinforcement, champion and arena spawns play the taunt with collisions off and start
		// InitDelay with 2 seconds; other spawns start it with 0.1 seconds.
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
	}
	
	public override void Init()
	{
		base.Init();
		eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		enemyTrans	= transform;
		playerTrans	= Player.player.transform;
		
		enemyAnim	= gameObject.GetComponent<Animation>();
		SetAttributes();
		// Speed stays zero so the enemy stands still until Update sets a chase speed.
		movementSpeed = 0f;
		
		PlayAnimation("SpawnTaunt2");
		SetAnims();

        // Champions are hidden here; MarkReady later shows them after the boss intro.
        if (IsChamp())
        {
            HideIt();
        }

		// The LookChecker coroutine runs only for ordinary units that are not NagaWraith.
		if (!IsChamp() && GetUnitName() != EnemyEnums.EnemyEnum.NagaWraith)
		{
			StartCoroutine(LookChecker());
		}
	}

	public override void IdleLook()
	{
		if (!enemyAnim.IsPlaying("IdleLook"))
		{
			PlayAnimation("IdleLook");
		}
	}
	
	public void LeftGlaive()
	{
		leftGlaive.Play();
	}
	public void RightGlaive()
	{
		rightGlaive.Play();
	}
	
	public override void SetAnims()
	{
		// Attack1 and Attack2 share attackAnimSpeed1, while Attack3, the champion attack, uses
		// attackAnimSpeed2.
		enemyAnim["Attack1"].speed	= stats.attackAnimSpeed1;
		enemyAnim["Attack2"].speed	= stats.attackAnimSpeed1;
		enemyAnim["Attack3"].speed	= stats.attackAnimSpeed2;
		enemyAnim["Run"].speed		= stats.runAnimSpeed1;
		enemyAnim["Idle"].speed		= 1f;
	}
	
	public override void ReactAnim()
	{
		GetSound().Reset();
		
		TargetSpotted();
		
		// A frozen or stunned enemy only resets sound and spots the target; its current animation
		// and state are kept.
		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned)
			return;
		
		base.DisableAllParticles();
		
		if (leftGlaive != null)
			leftGlaive.Stop();
		
		if (rightGlaive != null)
			rightGlaive.Stop();
		
		enemyAnim.Stop();
		
		StateChanger(EnemyState.Reaction);
		StopRotation();
		
		movementSpeed = 0f;
		navMesh.speed= 0f;
		
		WeaponTrailOff();
		WeaponTrail2Off();
		
		enemyAnim["Reaction1"].speed = 1f;
		enemyAnim["Reaction2"].speed = 1f;
		// SystemRandValueMaxInclusive(1, 2) returns 1 or 2, which selects "Reaction1" or
		// "Reaction2".
		enemyAnim.CrossFade("Reaction"+OgreUltis.SystemRandValueMaxInclusive(1, 2));
		AttackParticleOff();
	}
	
	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		if (animName == "Reaction")
		{
			// Champions return here, so hits never make them flinch or stop moving.
			if (IsChamp())
			{
				return;
			}
			
			movementSpeed = 0f;
			navMesh.speed = 0f;
			ReactAnim();
		}
		else if (animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if (animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if (animName == "Death")
		{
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
		else if (animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if (animName == "SpawnTaunt2")
		{
			enemyAnim.CrossFade("SpawnTaunt2");
			// The queued Idle plays once the taunt clip finishes.
			enemyAnim.CrossFadeQueued("Idle");
		}
		else if (animName == "Attack")
		{
			if (IsChamp())
			{
				enemyAnim.CrossFade("Attack3");
			}
			else
			{
				if (OgreUltis.SystemRand(50))
				{
					enemyAnim.CrossFade("Attack1");
				}
				else
				{
					enemyAnim.CrossFade("Attack2");
				}
			}
		}
		else if (animName == "Incinerate")
		{
			enemyAnim.CrossFade("Incinerate");
		}
		else if (animName == "Stun")
		{
			enemyAnim.CrossFade("Stun");
			enemyAnim.CrossFadeQueued("StunLoop");
		}
		else if (animName == "StunEnd")
		{
			enemyAnim.CrossFade("StunEnd");
		}
		else if (animName == "Electrocute")
		{
			enemyAnim.CrossFade("Electrocute");
		}
		else if (animName == "IdleLook")
		{
			enemyAnim.CrossFade("IdleLook");
		}
		else if (animName == "Exhausted")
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
	
	void Update()
	{
		if (IsHidden())
			return;

		if (sink)
		{
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
			return;
		}

		if (IsChamp())
		{
			EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);
		}
			
		// While Idle, in InitDelay or not ready, only an Idle enemy with an enabled controller
		// acts: it turns to the player and moves at movementSpeed, which Init left at zero.
		if (eState == EnemyState.Idle || eState == EnemyState.InitDelay || !IsReady())
		{
			if (eState == EnemyState.Idle && controller.enabled)
			{
				enemyTrans.LookAt(playerTrans);
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}

		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned || isSpell)
		{
			movementSpeed = 0f;
			navMesh.speed= 0f;
			return;
		}

		Vector3 targDist = playerTrans.position - enemyTrans.position;
		// Squared distance avoids a square root and is compared with attackRange squared. For
		// example, with range 5 the enemy attacks inside 25, which is under 5 units.
		float targetDistance = targDist.sqrMagnitude;
		
		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
			return;

		StuckChecker();

		// The enemy waits until every glaive has come back; a chase in progress is frozen in place
		// meanwhile.
		if(glaiveCounter > 0)
		{
			if (eState == EnemyState.Chase)
			{
				movementSpeed = 0f;
				navMesh.speed= 0f;
			}

			return;
		}
		
		// These states are driven by animations and coroutines, so Update leaves them alone.
		if (	eState==EnemyState.Taunt || eState==EnemyState.Charge ||
				eState==EnemyState.Idle || eState==EnemyState.Reaction || eState==EnemyState.Run || eState==EnemyState.Frenzy ||
				eState==EnemyState.Attacking || eState==EnemyState.Wait || eState==EnemyState.Wait2)
			return;

		ResumeRotation();
		
		if (targetDistance < eStats.attackRange*eStats.attackRange && targetInSight)
		{
			movementSpeed = 0f;
			enemyAnim.Stop();

			eState = EnemyState.Attacking;
			// A new attack starts with an empty list, so later deactivation touches only glaives
			// from this attack.
			glaivesList.Clear();
			PlayAnimation("Attack");
		}
		else
		{
			movementSpeed = GetMS();
			
			PlayAnimation("Run");
			eState = EnemyState.Chase;
		}
	}
	
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage=0f, bool knockBack=true, bool isRange=false, bool explosionDeath=false, Player.Hand hand=Player.Hand.None)
	{
		if (IgnoreDamage() || !IsReady())
			return;

		if (damage > 0f)
		{
			if (IsSpellDamage(dType))
			{
				damage = ResistanceReduction(damage, isRange, true);
			}
		}

		// The player is slowed by ice armor before the shield check, so this happens even when the
		// shield absorbs the hit.
		if (GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		
		if (!DestroyShield())
			return;
		
		// Evasion applies only to melee physical hits, and only without a special-buff rune or the
		// player's true strike.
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
		
		Blood(damage, isRange, dType);
		
		if (knockBack)
		{
			if (isRange)
			{
				EnemyKB(6f);
			}
			else if (!isRange)
			{
				EnemyKB(6f);
			}
		}

		// An Idle enemy stops here, after blood and knockback but before losing health, so it
		// cannot die while Idle.
		if (eState == EnemyState.Idle)
			return;
		
		Reaction(rune, knockBack);
		
		if (rune != RuneManager.RuneType.None)
			StartCoroutine(Status(rune, 3f));
		
		InflictDamage(rune, dType, isRange);
		
		if (damage > 0)
		{
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		
		if (attributes.health <= 0 && eState != EnemyState.Idle)
		{
			DisableAllParticles();
			
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}
	
	public override void DisableAllParticles()
	{
		base.DisableAllParticles();
		
		foreach (GameObject glaive in glaivesList)
		{
			glaive.SetActive(false);
		}
		
		if (leftGlaive!=null)
			leftGlaive.Stop();
		
		if (rightGlaive!=null)
			rightGlaive.Stop();
	}
	
	private void GlaiveShot()
	{
		// The counter rises before the projectile is fetched from the pool.
		glaiveCounter++;
		
		GameObject glaive = null;
		
		if (IsChamp())
		{
			glaive = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ChampGlaive);
		}
		else
		{
			glaive = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Glaive);
		}
		
		glaive.transform.position = cannonPos.position;
		
		glaive.GetComponent<Boomerang>().SetParent(this);

		// Champion glaives bounce twice and other glaives bounce once.
		if (IsChamp())
            glaive.GetComponent<Boomerang>().SetBounceCount(2);
        else
		    glaive.GetComponent<Boomerang>().SetBounceCount(1);
		
		// The glaive starts at cannonPos and flies along the enemy's current facing.
		glaive.transform.forward = enemyTrans.forward;
		
		glaivesList.Add(glaive);
	}
	
	public void PlayAttackSound()
	{
		// If the attack is not valid, no glaive is thrown and no sound plays, so glaiveCounter is
		// not changed.
		if (!ValidAttack())
			return;
		
		GlaiveShot();
		
		EnemySFX.sfx.NagaAttack(enemyTrans, GetEStats().minPitchLevel);
		EnemySFX.sfx.GlaiveThrow(enemyTrans);
	}

	public void AttackEnd()
	{
		tiredFrequency++;
		// ChaseExhaust can start Exhausted, which sets Wait before its first yield. The check
		// below then sees Wait and skips both follow-ups.
		ChaseExhaust();
		
		if (GetEnemyState() != EnemyState.Wait)
		{
			// With stats.tiredFrequency at 3, attacks 3, 6 and 9 run RunAround for tiredDuration,
			// and every other attack waits before the next one.
			if (stats != null && tiredFrequency % stats.tiredFrequency == 0)
			{
				StartCoroutine(RunAround(0, 1.25f, stats.tiredDuration));
			}
			else
			{
				StartCoroutine(WaitBeforeNextAttack());
			}
		}
	}
	
	public override void ProjectileReturned()
	{
		glaiveCounter--;
	}
	
	public override void ChaseExhaust()
	{
		// Counted once per AttackEnd. With eStamina 4.3, the fifth call reaches it and starts
		// Exhausted.
		chaseTimer++;
		
		if (chaseTimer >= eStamina && !IsChamp())
		{
			eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
			StartCoroutine(Exhausted());
		}
	}
	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		
		movementSpeed = 0f;
		chaseTimer = 0f;
		
		// After a pausable 3.5 seconds, the enemy goes back to Chase only if it is still in Wait,
		// so a state set during the rest is not overwritten.
		yield return StartCoroutine(WaitForSecondsPausable(3.5f, false));
		
		if (GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}
	
	#region Release Particle
	
	public void LeftShoot()	//	Turns On Particle
	{
		leftShoot.Play();
	}
	public void RightShoot()	//	Turns On Particle
	{
		rightShoot.Play();
	}
	
	#endregion Release Particle
}
