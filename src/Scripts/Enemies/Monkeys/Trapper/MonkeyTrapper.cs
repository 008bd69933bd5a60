/*
 * An enemy that runs between flee points and, whenever it is chasing, off cooldown and holding
 * fewer than two live traps, stops to lay a trap taken from the object pool. Update drives it: it
 * bails out when hidden, sinking, dead, not ready, paused, stunned or frozen, then runs
 * ChaseExhaust and StuckChecker to steer toward the flee point before the trap-laying branch
 * switches to Attacking. Trap spawns the pooled trap and starts a cooldown, and AttackEnd returns
 * to Run, which picks a new flee point and sets Chase again. trapList is the state shared by Trap,
 * RemoveTrap and the cap checks, and a second Animation mirrors the body's clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class MonkeyTrapper : Enemy
{
	/// <summary>
	/// Traps spawn at this transform's x and z; the height is always forced to 0.5.
	/// </summary>
	public Transform trapPos;
	/// <summary>
	/// Speeds are set to 0 by stun, freeze and spell pause, and set back to 1 by RemoveStun,
	/// RemoveFreeze and SpellResume.
	/// </summary>
	public Animation trapAnim;
	/// <summary>
	/// Created once and cleared on every Init, so a reused pooled enemy starts with no traps; its
	/// count is compared against maxTraps.
	/// </summary>
	List<Trap> trapList;
	/// <summary>
	/// Seconds of continuous chasing before exhaustion, rerolled each time it runs out.
	/// </summary>
	float eStamina;
	int maxTraps = 2;
	/// <summary>
	/// True for 3 pausable seconds after each trap is placed.
	/// </summary>
	bool trapCD;

	public override void PoolIt()
	{
		base.PoolIt();
	}

	public override void MarkReady()
	{
		base.MarkReady();
		// Reinforcement and arena spawns play JumpIn with collisions off and wait 2.2 seconds,
		// while others start after 0.1 seconds.
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("JumpIn");
			StartCoroutine(InitDelay(2.2f));
		}
		else
		{
			StartCoroutine(InitDelay(.1f));
		}
		GetNewFleePoint(-1, 2.5f);
	}

	public override void IdleLook()
	{
		// A new look only starts when none of the four is playing, so a running look is never
		// restarted every frame.
		if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2") && !enemyAnim.IsPlaying("IdleLook3") && !enemyAnim.IsPlaying("IdleLook4"))
		{
			int i = OgreUltis.SystemRandValueMaxInclusive(1, 4);
			if (i == 1)
			{
				PlayAnimation("IdleLook1");
			}
			else if (i == 2)
			{
				PlayAnimation("IdleLook2");
			}
			else if (i == 3)
			{
				PlayAnimation("IdleLook3");
			}
			else if (i == 4)
			{
				PlayAnimation("IdleLook4");
			}
		}
	}

	public override void SpellPause()
	{
		base.SpellPause();
		foreach (AnimationState state in trapAnim)
		{
			state.speed = 0;
		}
	}

	public override void SpellResume()
	{
		base.SpellResume();
		// Only resumes the trap animation with no special state, so ending a spell pause leaves a
		// stunned or frozen trapper's trap animation stopped.
		if (sState == SpecialState.None)
		{
			foreach (AnimationState state in trapAnim)
			{
				state.speed = 1;
			}
		}
	}

	public override void RemoveStun()
	{
		base.RemoveStun();
		foreach (AnimationState state in trapAnim)
		{
			state.speed = 1;
		}
		// Once the stun clears, the trapper heads straight for a new flee point.
		Run();
	}

	public override void RemoveFreeze()
	{
		foreach (AnimationState state in trapAnim)
		{
			state.speed = 1;
		}
	}

	public override void StunTrigger()
	{
		foreach (AnimationState state in trapAnim)
		{
			state.speed = 0;
		}
	}

	public override void FreezeTrigger()
	{
		foreach (AnimationState state in trapAnim)
		{
			state.speed = 0;
		}
	}

	public override void Init()
	{
		base.Init();
		eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		if (trapList == null)
		{
			trapList = new List<Trap>();
		}
		trapList.Clear();
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
		// Stays still during JumpIn; Run later sets the speed from GetMS.
		movementSpeed = 0;
		SetAnims();
		PlayAnimation("JumpIn");
		StartCoroutine(LookChecker());
	}

	void Run()
	{
		GetNewFleePoint(-1, 60);
		movementSpeed = GetMS();
		PlayAnimation("Run");
		// Setting Chase lets Update lay a trap on the next frame if the cooldown is over and fewer
		// than maxTraps traps are live.
		eState = EnemyState.Chase;
	}

	public override void SetAnims()
	{
		enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
		enemyAnim["LayTrap"].speed = stats.GetAttackAnimSpeed(1);
		trapAnim["LayTrap"].speed = stats.GetAttackAnimSpeed(1);
		enemyAnim["Idle"].speed = 1;
	}

	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		// Once Death is playing, every other request is ignored.
		if (enemyAnim.IsPlaying("Death"))
		{
			return;
		}
		if (animName == "Reaction")
		{
			React1Anim();
			trapAnim.Play("Idle");
		}
		else if (animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if (animName == "JumpIn")
		{
			enemyAnim.Play("JumpIn");
			enemyAnim.PlayQueued("Idle");
		}
		else if (animName == "SpawnTaunt")
		{
			enemyAnim.Play("SpawnTaunt");
			enemyAnim.PlayQueued("Idle");
		}
		else if (animName == "Run")
		{
			enemyAnim.CrossFade("Run");
			trapAnim.Play("Run");
		}
		else if (animName == "LayTrap")
		{
			enemyAnim.Play("LayTrap");
			trapAnim.Play("LayTrap");
		}
		else if (animName == "Death") 
		{
			// The animation is re-enabled and both death clips are set back to speed 1 in case a
			// pause or stun had stopped them, then each clip is chosen with 50% odds.
			enemyAnim.enabled = true;
			enemyAnim["Death1"].speed = 1;
			enemyAnim["Death2"].speed = 1;
			if (OgreUltis.SystemRand(50))
			{
				enemyAnim.CrossFade("Death1");
			}
			else
			{
				enemyAnim.CrossFade("Death2");
			}
			trapAnim.Play("Idle");
		}
		else if (animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
			trapAnim.Play("Idle");
		}
		else if (animName == "Attack2")
		{
			enemyAnim.CrossFade("Attack2");
			enemyAnim.CrossFadeQueued("Idle");
			trapAnim.Play("Idle");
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
		{
			return;
		}
		if (sink)
		{
			// While sinking, the body moves down 0.5 units per second and nothing else runs.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -.5f, Space.World); //Spawn Sink
			return;
		}
		Vector3 direction = playerTrans.position - enemyTrans.position; //Vectorized Player Distance
		// Squared distance is compared with attackRange squared, so with an attackRange of 3 the
		// player counts as in range below 9.
		float distance = direction.sqrMagnitude;
		if ((eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()))
		{
			// A dead enemy whose controller is still enabled keeps facing the player and moving at
			// movementSpeed.
			if (eState == EnemyState.Dead && controller.enabled)
			{
				enemyTrans.LookAt(playerTrans);
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}
		if (GetEnemyState() == EnemyState.Wait)
		{
			SlerpTowards(playerTrans, 10f);
		}
		// Hit range is still updated while the game is paused, since the pause check comes after
		// it.
		if (distance < eStats.attackRange * eStats.attackRange)
		{
			enemyHitRange = true;
		}
		else
		{
			enemyHitRange = false;
		}
		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
		{
			return;
		}
		if (sState == SpecialState.Stunned || sState == SpecialState.Frozen)
		{
			return;
		}
		ChaseExhaust();
		StuckChecker();
		// Leaving Chase for Attacking stops this branch from firing again until Run restores
		// Chase.
		if (eState == EnemyState.Chase && !trapCD && trapList.Count < maxTraps)
		{
			movementSpeed = 0;
			eState = EnemyState.Attacking;
			PlayAnimation("LayTrap");
			EnemySFX.sfx.MonkeyTrapperRotate(enemyTrans);
		}
		ResumeRotation();
	}

	/// <summary>
	/// Left empty, so the call at the end of StuckChecker adds no turning.
	/// </summary>
	public override void EnemyRotation()
	{
	}

	public override void StuckChecker()
	{
		if ((navMesh != null))
		{
			if (!knockBacked || enemyAnim.IsPlaying("Run"))
			{
				NavMesh();
				navMesh.speed = movementSpeed;
			}
		}
		if (eState == EnemyState.Chase && fleePoint != null)
		{
			Vector3 direction = fleePoint.position - enemyTrans.position;
			float distance = direction.sqrMagnitude;
			// Within 1 unit of the flee point, a running trapper under the cap waits before its
			// next attack, and otherwise Run picks a new flee point.
			if (distance < 1f)
			{
				if (enemyAnim.IsPlaying("Run") && trapList.Count < maxTraps)
				{
					StartCoroutine(WaitBeforeNextAttack(true));
				}
				else
				{
					Run();
				}
			}
		}
		// The destination is reset on every call, so a new flee point takes effect on the next
		// frame.
		if (navMesh != null && navMesh.enabled && fleePoint != null)
		{
			navMesh.SetDestination(fleePoint.position);
		}
		EnemyRotation();
	}

	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, 
		bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		if (IgnoreDamage() || !IsReady())
		{
			return;
		}
		// Resistances reduce only spell damage.
		if (damage > 0 && IsSpellDamage(dType))
		{
			damage = ResistanceReduction(damage, isRange, true);
		}
		if (GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		// When DestroyShield returns false, the hit ends here, with no knockback, blood or damage.
		if (!DestroyShield()) 
		{
			return;
		}
		if (knockBack)
		{
			// Ranged and melee hits both knock back with a force of 6.
			if (isRange)
			{
				EnemyKB(6);
			}
			else if (!isRange)
			{
				EnemyKB(6);
			}
		}
		Blood(damage, isRange, dType);
		// A dead trapper still bleeds from the hit but gets no reaction, status or damage.
		if (eState == EnemyState.Dead)
		{
			return;
		}
		Reaction(rune, knockBack);
		if (rune != RuneManager.RuneType.None)
		{
			StartCoroutine(Status(rune, 3f));
		}
		InflictDamage(rune, dType, isRange);
		if (damage > 0)
		{
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		// The Dead check keeps a second lethal hit from calling DeathTrigger again.
		if (attributes.health <= 0 && eState != EnemyState.Dead)
		{
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}

	IEnumerator TrapCD()
	{
		trapCD = true;
		// The wait is pausable, so the 3-second cooldown does not count down while the game is
		// paused.
		yield return StartCoroutine(WaitForSecondsPausable(3f));
		trapCD = false;
	}

	void Trap()
	{
		// An invalid attack places no trap and starts no cooldown.
		if (!ValidAttack())
		{
			return;
		}
		EnemySFX.sfx.VanaraAttack(enemyTrans, GetEStats().minPitchLevel);
		EnemySFX.sfx.MonkeyTrapperPlaceTrap(enemyTrans);
		StartCoroutine(TrapCD());
		GameObject trapObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Trap).gameObject;
		trapObj.transform.position = new Vector3(trapPos.position.x, .5f, trapPos.position.z);
		Trap trap = trapObj.GetComponent<Trap>();
		// The trap is given this enemy as its parent, and RemoveTrap is the only method here that
		// takes entries out of trapList.
		trap.SetParent(this);
		trapList.Add(trap);
	}

	public override bool CanDamagePlayer()
	{
		// Player damage depends only on the range flag set in Update.
		return enemyHitRange;
	}

	public void AttackEnd()
	{
		Run();
	}

	public override void RemoveTrap(Trap t)
	{
		trapList.Remove(t);
	}

	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		movementSpeed = 0;
		chaseTimer = 0;
		yield return StartCoroutine(WaitForSecondsPausable(2f));
		// Chase comes back only if the state is still Wait after 2 seconds, so any state set in
		// the meantime is kept.
		if (GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}

	public override void ChaseExhaust()
	{
		// A negative chaseTimer or a champion never tires. With eStamina at 4, chasing for just
		// over 4 seconds starts Exhausted, which resets chaseTimer to 0.
		if (chaseTimer >= 0 && eState == EnemyState.Chase && sState == SpecialState.None && !IsChamp())
		{
			chaseTimer += Time.deltaTime;
			if (chaseTimer > eStamina)
			{
				eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
				StartCoroutine(Exhausted());
			}
		}
	}
}
