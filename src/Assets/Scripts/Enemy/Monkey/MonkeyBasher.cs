/*
 * Drives a melee monkey enemy on top of the Enemy base class: Init rolls its stamina and resets
 * visuals, MarkReady and InitDelay bring it in, and Update runs an idle loop that counts time and
 * distance. From Idle it either attacks when the player is within attack range or starts RunAround
 * after waitTimer seconds. An attack moves it through Attacking and Wait back to Idle via
 * AttackFinished, WaitBeforeNextAttack and WaitForAsura. Each delayed step checks that the state
 * is still the one it set before acting, so a hit, stun or death during a wait is not overridden.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class MonkeyBasher : Enemy  
{	
	/// <summary>
	/// Trail emitter toggled together with trailGlowParticle by ActivateTailTrail and
	/// DeactivateTailTrail.
	/// </summary>
	public MeleeWeaponTrail tailTrail;
	/// <summary>
	/// Radius used by Update to set enemyHitRange, which CanDamagePlayer reports; compared squared,
	/// so 2 means a squared distance under 4.
	/// </summary>
	public float damageRange;
	private Vector3 prevPos;
	public ParticleSystem tailParticle;
	public ParticleSystem swordParticle;
	public ParticleSystem swordParticle2;
	public GameObject trailGlowParticle;
    public GameObject runDust;
	/// <summary>
	/// Seconds of Idle allowed before ChaseExhaust starts Exhausted; rolled between eStats.stamina
	/// and eStats.staminaMax in Init and rolled again each time it is reached.
	/// </summary>
	private float eStamina;

	/// <summary>
	/// Seconds of Idle accumulated in attackTimer before Update starts RunAround instead of waiting
	/// for the player to come in range.
	/// </summary>
	public float waitTimer = 5.0f;

	public override void PoolIt ()
	{
		base.PoolIt ();
	}

	public override void IdleLook()
    {
        // A new look is only chosen once none of the four look clips is playing, so a running look
        // is never cut off.
        if (!enemyAnim.IsPlaying("IdleLook1") &&  !enemyAnim.IsPlaying("IdleLook2") &&  !enemyAnim.IsPlaying("IdleLook3") &&  !enemyAnim.IsPlaying("IdleLook4"))
        {
            // Picks from 1 to 4 with 4 included, so each of the four branches can be reached.
            int randNum = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (randNum == 1)
            {
                PlayAnimation("IdleLook1");
            }

            else if (randNum == 2)
            {
                PlayAnimation("IdleLook2");
            }

            else if (randNum == 3)
            {
                PlayAnimation("IdleLook3");
            }

            else if (randNum == 4)
            {
                PlayAnimation("IdleLook4");
            }
        }
    }


	#region Init
	public override void MarkReady()
    {
		base.MarkReady ();
		// Reinforcement and arena spawns jump in with collisions off and get a longer fallback
		// delay; InitDelay turns collisions back on.
		if(EnemyManager.eManager.IsReinforcement()||EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("JumpIn");
			StartCoroutine(InitDelay(2.2f));
		}
		else
		{
			StartCoroutine(InitDelay(0.1f));
		}
    }
	public override IEnumerator DelayChasePlayer()
	{
		// Skipped while chasing or attacking, so a hit does not break off an attack in progress.
		if(GetEnemyState() != EnemyState.Chase && GetEnemyState() != EnemyState.Attacking)
		{
			StateChanger(EnemyState.Idle);
			StunEffect(false);
			PlayAnimation("Idle");
			// Pausable wait, so the hitDelay does not run out while the game is paused.
			yield return StartCoroutine(WaitForSecondsPausable(hitDelay, false));
			StunEffect(false);
			WaitForAsura();
		}
	}
	#endregion

	public override void RemoveStun()
	{
		base.RemoveStun();
	}

	public override void Init()
	{
		base.Init ();
        // Stamina is rolled before SetAttributes and the animation setup and is read each frame by
        // ChaseExhaust.
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();

		SetAttributes();

		movementSpeed = 0.0f;
		attackTimer = 0.0f;
		// RandAttack is empty, so this call has no effect.
		RandAttack();
		prevPos = enemyTrans.position;
		SetAnims();
        PlayAnimation("JumpIn");
		DeactivateTailTrail();

		if(tailParticle != null)
			tailParticle.Stop();
		if(swordParticle != null)
			swordParticle.Stop();
		if(swordParticle2 != null)
			swordParticle2.Stop();
        if (runDust != null)
            runDust.SetActive(false);
		// Started last, after the transform and animation references it may use are cached.
		StartCoroutine(LookChecker());
	}
	#region StunTrigger
	public override void StunTrigger()
	{
		if(tailParticle != null)
			tailParticle.Stop();
	}
	#endregion
	#region FreezeTrigger
	public override void FreezeTrigger()
	{
		if(tailParticle != null)
			tailParticle.Stop();
	}
	#endregion

	public void MeleeAttackParticle()
	{
	}

	public void SwordParticle2()
	{
		swordParticle2.Play();
	}

	public void SwordParticle()
	{
		swordParticle.Play();
	}

	public void TailParticle()
	{
		tailParticle.Play();
	}

	public void Slow()
	{
		// Only Attack is reset by SetAnims, so Attack2 stays at 0.75 after this runs.
		enemyAnim["Attack"].speed = 0.75f;
		enemyAnim["Attack2"].speed = 0.75f;
	}

	#region InitDelay
	public override IEnumerator InitDelay(float delay = 0.1f)
	{
		StateChanger(EnemyState.InitDelay);
		// While JumpIn plays, the wait lasts the clip length and the delay argument is ignored;
		// MarkReady's 2.2 only applies if JumpIn has already stopped.
		if(enemyAnim.IsPlaying("JumpIn"))
        {
			yield return new WaitForSeconds(enemyAnim["JumpIn"].length);
        }

		else
        {
			yield return new WaitForSeconds(delay);
        }


		// If a hit, stun or death changed the state during the wait, the enemy keeps that state
		// and collisions stay as they were.
		if(GetEnemyState() == EnemyState.InitDelay)
		{
			Collisions(true);
			WaitForAsura();
		}
	}
	#endregion

    
	public void SlowTail()
    {
	}

	#region Trail
	public void ActivateTailTrail()
	{
		if(tailTrail != null)
			tailTrail.Emit = true;
        trailGlowParticle.SetActive(true);
	}
	
	public void DeactivateTailTrail()
	{
		if(tailTrail != null)
			tailTrail.Emit = false;
        trailGlowParticle.SetActive(false);
	}
	#endregion

    #region Play Idle
    public override void PlayAnimation(string animName, bool spellHit = false)
	{
		// Names not listed below do nothing; the callers below rely on the listed ones only.
		if(animName == "Reaction")
		{
			// Reaction stops movement and rotation, records whether a spell caused the hit, then
			// plays the reaction clip.
			RandAttack();
			Stop();
			StopRotation();
			hitBySpell = spellHit;
			React1Anim();
		}

		else if(animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		

		else if(animName == "Thump")
		{
			enemyAnim.CrossFade("Thump");
			enemyAnim.CrossFadeQueued("Idle");
		}

		else if(animName == "SpawnTaunt")
		{
			enemyAnim.CrossFade("SpawnTaunt");
			enemyAnim.CrossFadeQueued("Idle");
		}

		else if(animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}

        else if (animName == "JumpIn")
        {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }

		else if(animName == "Death")
		{
			// The Animation component is enabled again and the death clips reset to speed 1, so a
			// death after freezing or slowing still plays normally.
			enemyAnim.enabled = true;
			enemyAnim["Death1"].speed = 1.0f;
			enemyAnim["Death2"].speed = 1.0f;
			
			// SystemRand(50) chooses between the two death clips; the same check picks Taunt1 or
			// Taunt2 for Exhausted.
			if(OgreUltis.SystemRand(50))
				enemyAnim.CrossFade("Death1");
			else
				enemyAnim.CrossFade("Death2");
		}

		else if(animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}

		else if(animName == "Attack")
		{
			enemyAnim.CrossFade("Attack");
			enemyAnim.CrossFadeQueued("Idle");
		}

		else if(animName == "Incinerate")
		{
			enemyAnim.CrossFade("Incinerate");
		}

		else if(animName == "Stun")
		{
			enemyAnim.CrossFade("Stun");
			enemyAnim.CrossFadeQueued("StunLoop");
		}
		
		else if(animName == "StunEnd")
		{
			enemyAnim.CrossFade("StunEnd");
		}
		
		else if(animName == "Electrocute")
		{
			enemyAnim.CrossFade("Electrocute");
		}

        else if (animName == "IdleLook1")
        {
            enemyAnim.CrossFade("IdleLook1");
        }

        else if (animName == "IdleLook2")
        {
            enemyAnim.CrossFade("IdleLook2");
        }

        else if (animName == "IdleLook3")
        {
            enemyAnim.CrossFade("IdleLook3");
        }

        else if (animName == "IdleLook4")
        {
            enemyAnim.CrossFade("IdleLook4");
        }

		else if(animName == "Exhausted")
		{
			if(OgreUltis.SystemRand(50))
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
	#endregion
	public override void SetAnims()
	{
		enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
		// Attack speed is scaled by bloodLustAS, so calling SetAnims again picks up a changed
		// bloodlust value.
		enemyAnim["Attack"].speed = stats.GetAttackAnimSpeed(1)*bloodLustAS;
		enemyAnim["Idle"].speed = 1.0f;
	}
	
	public void ResetAnim()
	{
		SetAnims();
	}

	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		// Damage is dropped completely while ignored or before MarkReady and InitDelay have
		// finished.
		if(IgnoreDamage() || !IsReady())
			return;

		if(damage > 0 && IsSpellDamage(dType))
			damage = ResistanceReduction(damage, isRange, true, false);

		// The player is slowed by ice armor before the dead check, so hits on an already dead
		// enemy can still trigger it.
		if(GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}

		if(GetEnemyState() == EnemyState.Dead)
			return;

		#region Knockback
		if(knockBack)
		{
			// Ranged and melee knockback both use a force of 6.
			if(isRange)
			{
				EnemyKB(6.0f);
			}
			
			else if(!isRange)
			{
				EnemyKB(6.0f);
			}
		}
		#endregion


		#region Spells
		Blood(damage, isRange, dType);
		Reaction(rune, knockBack);

		// Rune hits add a status effect that lasts 3 seconds.
		if(rune != RuneManager.RuneType.None)
			StartCoroutine(Status(rune, 3.0f));
		#endregion

		InflictDamage(rune, dType, isRange);

		if(damage > 0)
		{
			attributes.health -= (damage);
			ShowDamage(damage, isRange, dType);
		}

		// The state check lets DeathTrigger run only once, even when later hits push health
		// further below zero.
		if(attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
		{
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}


	public override void DisableAllParticles()
	{
		base.DisableAllParticles();
		DeactivateTailTrail();
	}

	public void Anti()
	{
		EnemySFX.sfx.MonkeyBasherAntiTail(enemyTrans);
	}


	public void AttackSFX()
	{
		EnemySFX.sfx.MonkeyBasherTail(enemyTrans);
	}


	public void PlayAttackSound()
	{
		// Damage only lands while ValidAttack holds and the player is inside damageRange.
		if(!ValidAttack())
			return;

		if(CanDamagePlayer())
		{
				EnemySFX.sfx.InfantryHit(enemyTrans);
				
				if(OgreUltis.SystemRand(eStats.stunChance))
				{
					Player.player.GetPlayerEffects().Stun(this);
				}


				Player.player.GetPlayerEffects().ArrowSlashHit(this);

				// The full Attack clip passes 20 in this argument, other clips pass 1; the damage
				// value is the same in both cases.
				if(enemyAnim.IsPlaying("Attack"))
					Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 20, 1);
				else
					Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 1, 1);
		}
	}
	#region EnemyHit
	public override bool CanDamagePlayer()
	{
		// enemyHitRange is refreshed every frame by Update from damageRange.
		if(enemyHitRange)
			return true;
		else
			return false;
	}
	#endregion

	#region RandAttack()
	void AttackEnd()
	{
		AttackFinished();
	}

	#region WaitBeforeNextAttack
	public override IEnumerator WaitBeforeNextAttack(bool attackCount = true)
	{
		if(sState == SpecialState.None)
		{
			ResumeRotation();
			StateChanger(EnemyState.Wait);
			movementSpeed = 0.0f;
			PlayAnimation("Idle");
			yield return StartCoroutine(WaitForSecondsPausable(attackDelay, false));
			if(GetEnemyState() == EnemyState.Wait)
			{
				StunEffect(false);
				WaitForAsura();
			}
		}
	}
	#endregion

	/// <summary>
	/// Puts the enemy back to Idle with attackTimer cleared, which restarts Update's countdown to
	/// RunAround; nothing happens while a special state is active.
	/// </summary>
	void WaitForAsura()
	{
		if(sState == SpecialState.None)
		{
			attackTimer = 0.0f;
			movementSpeed = 0.0f;
			ResumeRotation();
			StateChanger(EnemyState.Idle);
			PlayAnimation("Idle");
		}
	}
	#endregion

	#region Attack Finished
	public void AttackFinished()
	{
		RandAttack();
		StartCoroutine(WaitBeforeNextAttack());
	}

	public void AttackStarted()
	{
	}
	#endregion

	#region Attack
	void Attack()
	{
		// stopRotation is cleared so the enemy keeps turning toward the player during the swing.
		stopRotation = false;
		StateChanger(EnemyState.Attacking);
		AttackParticle();
		// Idle is cross-faded first, then Attack, which queues Idle again after the swing.
		PlayAnimation("Idle");
		PlayAnimation("Attack");
	}
	#endregion

	#region Stop()
	void Stop()
	{
		NavMesh(true);
		AttackParticleOff();
		// Layer 9 is set together with re-enabling the NavMesh and zeroing both speeds.
		gameObject.layer = 9;
		dashMS = 1.0f;
		movementSpeed = 0.0f;
	}
	#endregion

	#region RandAttack()
	void RandAttack()
	{
	}
	#endregion

	#region StuckCheck
	public override void StuckChecker()
	{
			if(navMesh != null)
			{
				// The agent is re-enabled and given the current speed unless a knockback is in
				// progress while the enemy is not running.
				if(!knockBacked || enemyAnim.IsPlaying("Run"))
				{
					NavMesh(true);
					navMesh.speed = movementSpeed;
				}
			}

			if(GetEnemyState() == EnemyState.Run)
			{
				if(fleePoint != null)
				{
				Vector3 v = fleePoint.position - enemyTrans.position;
				float dist = v.sqrMagnitude;
				// Arrival counts within 0.8 units (squared 0.64) of fleePoint;
				// WaitBeforeNextAttack then switches the state to Wait, so this fires once per
				// run.
				if(dist < 0.8f*0.8f && enemyAnim.IsPlaying("Run"))
					StartCoroutine(WaitBeforeNextAttack());
				}
			}
			
				if(navMesh != null && navMesh.enabled && fleePoint != null)
					navMesh.SetDestination(fleePoint.position);
				EnemyRotation();
	}
	#endregion

	#region Run End
	public override void RunEnd()
	{
		WaitForAsura();
	}
	#endregion

	#region Update()
	void Update()
	{
		#region Sink
		if(IsHidden())
			return;
		if(sink)
		{
			// While sinking the enemy moves down 0.5 units per second and skips everything else.
			enemyTrans.Translate(enemyTrans.up*Time.deltaTime*-0.5f, Space.World);
			return;
		}
		#endregion
        if (enemyAnim.IsPlaying("Run"))
        {
            if (runDust != null)
                runDust.SetActive(true);
        }
        else
        {
            if (runDust != null)
                runDust.SetActive(false);
        }
		Vector3 v = playerTrans.position - enemyTrans.position;
		float distance = v.sqrMagnitude;
		// Squared distances avoid a square root; the same distance value is also compared against
		// attackRange below.
		if(distance < damageRange*damageRange)
		{
					enemyHitRange = true;
		}
		else
			enemyHitRange = false;
		#region Init Phase States
		// A dead enemy whose controller is still enabled keeps facing the player and moving at its
		// last movementSpeed.
		if(GetEnemyState() == EnemyState.Dead && controller.enabled)
		{
			enemyTrans.LookAt(playerTrans);
			controller.SimpleMove(enemyTrans.forward*movementSpeed);
			
			return;
		}
		
		if(GetEnemyState() != EnemyState.Dead && GetEnemyState() != EnemyState.InitDelay && IsReady())
		{
			#region Congrats no bugs commie
			if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
				return;
			#endregion

			#region Stop Updates
			// While a spell is active or sState matches either value, the agent and movement speed
			// are zeroed and the rest of the frame is skipped.
			if(isSpell || sState == default(SpecialState) || sState == SpecialState.Frozen)
			{
				navMesh.speed = 0.0f;
				movementSpeed = 0.0f;
				
				return;
			}
			#endregion
			#region Chasing Current
			// ChaseExhaust runs before the Idle checks, so exhaustion switches the state to Wait
			// before an attack can start that frame.
			ChaseExhaust();
			#endregion

			StuckChecker();
			ResumeRotation();
			if(GetEnemyState() == EnemyState.Idle)
			{
				// attackTimer and chaseTimer both count while Idle; with waitTimer at 5 and a
				// stamina of 3, exhaustion comes first.
				attackTimer += Time.deltaTime;

				if(attackTimer >= waitTimer)
				{
					attackTimer = 0;
					StartCoroutine(RunAround(0.0f, 1.25f, 0.0f));
					return;
				}
				#region HitEnemy
				// Update also has a sink branch, and this branch only runs when RunAround was not
				// just started this frame.
				if(distance < eStats.attackRange*eStats.attackRange)
				{
					PlayAnimation("Idle");
					movementSpeed = 0.0f;
					Attack();
				}
				#endregion
			}
		}
		#endregion
	}
	#endregion

	#region Exhausted
	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		movementSpeed = 0.0f;
		// Clearing chaseTimer keeps it at 0 or above, so ChaseExhaust counts again once Idle
		// returns.
		chaseTimer = 0.0f;
		yield return StartCoroutine(WaitForSecondsPausable(2.0f, false));
		if(GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Idle);			
		}
	}
	#endregion
	#region Chase Timer
	public override void ChaseExhaust()
	{
		
		// Champions never become exhausted, and chaseTimer only grows while Idle with no special
		// state.
		if(chaseTimer >= 0 && eState == EnemyState.Idle && sState == SpecialState.None && !IsChamp())
		{
			chaseTimer += Time.deltaTime;
			if(chaseTimer > eStamina)
			{
                eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
                StartCoroutine(Exhausted());
			}
		}
	}
	#endregion
}
