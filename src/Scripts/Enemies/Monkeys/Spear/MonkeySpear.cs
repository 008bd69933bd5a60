/*
 * Controls a spear-throwing monkey enemy that chases the player, stops in attack range to aim a
 * lock-on marker, then throws spears upward and drops spears from above onto rings near the
 * player. Update drives the chase/attack decision and ticks the drop timer. InitMarker and
 * MarkCounter, or TargetAquired, lead to Throw, which arms shootCount. SpearThrow then launches
 * the upward spears and, after a delay, sets fallTimer so that SpearDown calls Fall once per drop.
 * AttackEnd counts attacks against a random stamina value and either rests the enemy via Exhausted
 * or sends it to reposition.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class MonkeySpear : Enemy
{
	/// <summary>
	/// Spawn point for the upward spears fired by Shoot.
	/// </summary>
	public Transform spearPos;
	/// <summary>
	/// Number of attacks before the enemy rests. It is rolled between eStats.stamina and
	/// staminaMax, and rolled again each time it is reached.
	/// </summary>
	float eStamina;
	/// <summary>
	/// Drops still to be made by Fall. Throw sets it to 3 and each Fall call lowers it by one.
	/// </summary>
	int shootCount = 1;
	/// <summary>
	/// Time accumulator for spear drops. Negative means no drops are pending.
	/// </summary>
	float fallTimer = -1f;

	public override void PoolIt()
	{
		base.PoolIt();
	}

	public override void MarkReady()
	{
		base.MarkReady();
		// Reinforcements and arena spawns jump in with collisions off, so they get a longer
		// start-up delay than normal spawns.
		if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("JumpIn");
			StartCoroutine(InitDelay(1.2f));
		}
		else
		{
			StartCoroutine(InitDelay(.1f));
		}
	}

	public override void IdleLook()
	{
		// A new look is picked only when none of the four is playing, so a running look is never
		// cut off.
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

	public override void RemoveStun()
	{
		base.RemoveStun();
	}

	public override void StunTrigger()
	{
		enemyLockOn.StopMarker();
		enemyLockOn.HideLockOn();
	}

	public override void Init()
	{
		base.Init();
		eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
		movementSpeed = 0;
		PlayAnimation("JumpIn");
		SetAnims();
		StartCoroutine(LookChecker());
	}

	public override void SetAnims()
	{
		enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
		enemyAnim["SpearAttackStart"].speed = stats.GetAttackAnimSpeed(1);
		enemyAnim["SpearAttackLoop"].speed = stats.GetAttackAnimSpeed(1);
		enemyAnim["SpearAttackEnd"].speed = stats.GetAttackAnimSpeed(1);
		enemyAnim["Idle"].speed = 1;
	}

	public override void ReactionEnd()
	{
		RemoveStun();
		// Tier 2 and 3 enemies always resume the chase. Other tiers resume it only when HitFlee
		// returns false.
		if (GetTier() == CharStats.Tier.Tier2 || GetTier() == CharStats.Tier.Tier3)
		{
			StartCoroutine(DelayChasePlayer());
		}
		else if (!HitFlee())
		{
			StartCoroutine(DelayChasePlayer());
		}
	}

	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		// Once the death animation is playing, every later request is ignored so it cannot be
		// overridden. Names that are not listed also do nothing.
		if (enemyAnim.IsPlaying("Death"))
		{
			return;
		}
		if (animName == "Reaction")
		{
			React1Anim();
		}
		else if (animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if (animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if (animName == "SpawnTaunt")
		{
			enemyAnim.CrossFade("SpawnTaunt");
			enemyAnim.CrossFadeQueued("Idle");
		}
		else if (animName == "JumpIn")
		{
			enemyAnim.Play("JumpIn");
			enemyAnim.PlayQueued("Idle");
		}
		else if (animName == "Death") 
		{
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
		}
		else if (animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if (animName == "Attack2")
		{
			enemyAnim.CrossFade("Attack2");
		}
		else if (animName == "SpearAttackEnd")
		{
			enemyAnim.CrossFade("SpearAttackEnd");
		}
		else if (animName == "SpearAttack")
		{
			// The attack start fades in over 0.3 seconds and stops all other clips, then the loop
			// is queued to hold the aiming pose.
			enemyAnim.CrossFade("SpearAttackStart", .3f, PlayMode.StopAll);
			enemyAnim.CrossFadeQueued("SpearAttackLoop");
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
		// Drops are ticked before the sink and death checks, so spears already thrown keep falling
		// after the enemy dies or sinks.
		SpearDown();
		if (sink)
		{
			// Sinks the body half a unit per second and skips all other logic.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -.5f, Space.World); //Spawn Sink
			return;
		}
		if (IsChamp())
		{
			EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
		}
		if ((eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()))
		{
			// A dead enemy with its controller still enabled faces the player and keeps moving at
			// the current movementSpeed.
			if (eState == EnemyState.Dead && controller.enabled)
			{
				enemyTrans.LookAt(playerTrans);
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}
		Vector3 direction = playerTrans.position - enemyTrans.position; //Vectorized Player Distance
		// Squared distance is compared against squared ranges, which avoids a square root.
		float distance = direction.sqrMagnitude;
		if (isSpell)
		{
			movementSpeed = 0;
			return;
		}
		// enemyHitRange is refreshed before the pause and stun checks. PlayAttackSound reads it to
		// decide whether the hit lands.
		if (distance < eStats.asuraAttackRange * eStats.asuraAttackRange)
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
		if (eState == EnemyState.Run)
		{
			enemyLockOn.StopMarker();
			enemyLockOn.HideLockOn();
		}
		enemyLockOn.AsuraMarker();
		StuckChecker();
		// In these states another routine (animation, coroutine or reaction) owns the enemy, so no
		// chase or attack choice is made.
		if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run 
			|| eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
		{
			return;
		}
		ResumeRotation();
		// An attack starts only from Chase. Any other state first passes through one frame of
		// Chase with running.
		if (GetEnemyState() == EnemyState.Chase && distance < eStats.attackRange * eStats.attackRange)
		{
			movementSpeed = 0;
			eState = EnemyState.Attacking;
			enemyAnim.Stop();
			PlayAnimation("SpearAttack");
		}
		else
		{
			movementSpeed = GetMS();
			PlayAnimation("Run");
			eState = EnemyState.Chase;
		}
	}

	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, 
		bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		if (IgnoreDamage() || !IsReady())
		{
			return;
		}
		// Only spell damage is reduced by resistance before it is applied.
		if (damage > 0 && IsSpellDamage(dType))
		{
			damage = ResistanceReduction(damage, isRange, true);
		}
		rangeAttack = isRange;
		// Hitting an ice-armoured enemy slows the player even when a shield then absorbs the hit.
		if (GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		// While a shield absorbs the hit, no damage, reaction or knockback is applied.
		if (!DestroyShield()) 
		{
			return;
		}
		Blood(damage, isRange, dType);
		if (knockBack)
		{
			if (isRange)
			{
				EnemyKB(6);
			}
			else if (!isRange)
			{
				EnemyKB(6);
			}
		}
		// A dead enemy still gets blood and knockback but no further reaction or damage.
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
		// Checking that the state is not already Dead stops a second death trigger from
		// overlapping hits.
		if (attributes.health <= 0 && eState != EnemyState.Dead)
		{
			enemyLockOn.StopMarker();
			enemyLockOn.HideLockOn();
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}

	public override bool CanDamagePlayer()
	{
		return enemyHitRange;
	}

	public void PlayAttackSound()
	{
		if (!ValidAttack())
		{
			return;
		}
		EnemySFX.sfx.VanaraAttack(enemyTrans, GetEStats().minPitchLevel);
		// The attack sound always plays on a valid attack, but damage and hit effects need the
		// player within asuraAttackRange.
		if (CanDamagePlayer())
		{
			Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position);
			Player.player.GetPlayerEffects().ArrowSlashHit(this);
			EnemySFX.sfx.InfantryHit(enemyTrans);
		}
	}

	IEnumerator SpearFall()
	{
		// With a lock-on, three spears fly 0.02 seconds apart: straight ahead, then angled right
		// and left. Without one, only a single spear is thrown.
		if (enemyLockOn.lockOn)
		{
			for (int i = 0; i < 3; i++)
			{
				Shoot(i);
				yield return StartCoroutine(WaitForSecondsPausable(.02f));
			}
		}
		else
		{
			Shoot(0);
		}
		yield return StartCoroutine(WaitForSecondsPausable(1f));
		// Starting the timer at 0.4 makes the first drop come 0.1 seconds later in SpearDown.
		// Later drops come every 0.5 seconds.
		fallTimer = .4f;
	}

	void Shoot(int shootIndex)
	{
		GameObject obj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearUp);
		obj.GetComponent<IceShells>().SetParent(this);
		obj.transform.position = spearPos.position;
		if (shootIndex == 0)
		{
			obj.transform.forward = enemyTrans.forward;
		}
		else if (shootIndex == 1)
		{
			obj.transform.forward = enemyTrans.forward + enemyTrans.right/4;
		}
		else if (shootIndex == 2)
		{
			obj.transform.forward = enemyTrans.forward - enemyTrans.right/4;
		}
		EnemySFX.sfx.JavelinThrow(enemyTrans);
	}

	void SpearDown()
	{
		if (fallTimer >= 0)
		{
			fallTimer += Time.deltaTime;
			// With shootCount at 3, drops happen at 0.1, 0.6 and 1.1 seconds, and shootCount
			// becomes 2, 1 and 0. At 0 the timer is disabled.
			if (fallTimer >= .5f)
			{
				fallTimer = 0;
				Fall();
				if (shootCount <= 0)
				{
					fallTimer = -1f;
				}
			} 
		}
	}

	bool RayCast(Vector3 _shoot)
	{
		RaycastHit hit;
		int layerMask = 2;
		// A drop happens only if a ray cast upward from the ground point hits something on the
		// masked layer within 10 units.
		if (Physics.Raycast(_shoot, (Vector3.up * 5f), out hit, 10f, layerMask)) 
		{
			return true;
		}
		return false;
	}

	void Fall()
	{
		// The count is lowered before the ray check, so a point that fails the check still uses up
		// one drop.
		shootCount--;
		GameObject rainObj = null;
		// Each drop lands at a random point up to 2 units from the player on x and z, at a fixed
		// height of 0.55.
		float rand1 = OgreUltis.SystemRandValue(-2f, 2f);
		float rand2 = OgreUltis.SystemRandValue(-2f, 2f);
		Vector3 shootPos = new Vector3(Player.player.transform.position.x + rand1, .55f, Player.player.transform.position.z + rand2);
		if (shootCount == 3)
		{
			shootPos = new Vector3(enemyLockOn.GetVec().x, .55f, enemyLockOn.GetVec().z);
		}

		if (!RayCast(shootPos))
		{
			return;
		}
		rainObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DropRingGreen);
		// With a lock-on, the ring sits on the locked point instead of the random point. The ray
		// check, however, always uses the random point.
		if (!enemyLockOn.lockOn)
		{
			rainObj.transform.position = shootPos;
		}
		else
		{
			rainObj.transform.position = new Vector3(enemyLockOn.GetVec().x, .55f, enemyLockOn.GetVec().z);
		}
		GameObject icyRainObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearDown);
		// The falling spear starts 15 units above the warning ring.
		icyRainObj.transform.position = rainObj.transform.position + new Vector3(0, 15f, 0);
		icyRainObj.GetComponent<IceRain>().SetParent(this);
	}

	public void SpearThrow()
	{
		// Reactions and stuns cancel the throw.
		if (enemyAnim.IsPlaying("Reaction") || enemyAnim.IsPlaying("Stun"))
		{
			return;
		}
		StartCoroutine(SpearFall());
	}

	public void AttackEnd()
	{
		ChaseExhaust();
		if (GetEnemyState() != EnemyState.Wait) //If no exhaustion, get a new wait destination
		{
			StartCoroutine(RunAround(0, 1.25f, 1.25f));
		}
	}

	void InitMarker()
	{
		if (!ValidAttack())
		{
			return;
		}
		enemyLockOn.LoadMarker(eStats.lockOnSpeed, this, ObjectPooler.PrefabName.Spotter);
		// The counter marks this aim cycle, so MarkCounter can tell if a newer cycle has started
		// during its wait.
		attackCounter++;
		StartCoroutine(MarkCounter());
	}

	IEnumerator MarkCounter()
	{
		int savedAttackCounter = attackCounter;
		yield return StartCoroutine(WaitForSecondsPausable(1.5f));
		// If no target is acquired within 1.5 seconds, the spear is thrown anyway, but only if the
		// same cycle is still looping in Attacking with no special state.
		if (enemyAnim.IsPlaying("SpearAttackLoop") && savedAttackCounter == attackCounter && eState == EnemyState.Attacking && sState == SpecialState.None)
		{
			enemyLockOn.StopMarker();
			Throw();
		}
	}

	public override void TargetAquired()
	{
		// Only the first lock-on in a cycle triggers a throw. Further calls are ignored until
		// lockOn is cleared.
		if (eState == EnemyState.Dead || enemyLockOn.lockOn)
		{
			return;
		}
		if (!ValidAttack())
		{
			return;
		}
		enemyLockOn.lockOn = true;
		Throw();
	}

	IEnumerator DelayLockOff()
	{
		enemyLockOn.ShowLockOn();
		// Shows the lock-on indicator for 0.3 seconds of scaled time.
		yield return new WaitForSeconds(.3f);
		enemyLockOn.HideLockOn();
	}

	void Throw(bool animate = true)
	{
		if (!enemyLockOn.lockOn)
		{
			// Without a lock-on the enemy stops turning. A locked throw keeps its rotation.
			StopRotation();
			shootCount = 3;
		}
		else
		{
			shootCount = 3;
		}
		enemyLockOn.StopMarker();
		PlayAnimation("SpearAttackEnd");
		StartCoroutine(DelayLockOff());
	}

	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		// Wait makes AttackEnd skip RunAround. The state is set before the first yield, so it is
		// already Wait when ChaseExhaust returns.
		StateChanger(EnemyState.Wait);
		movementSpeed = 0;
		chaseTimer = 0;
		yield return StartCoroutine(WaitForSecondsPausable(2f));
		// Chase resumes only if nothing else changed the state during the two-second rest.
		if (GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}

	public override void ChaseExhaust()
	{
		chaseTimer++;
		// An integer count is compared to a float. For example, with eStamina 2.7 the third attack
		// (3 ≥ 2.7) triggers exhaustion and a new roll.
		if (chaseTimer >= eStamina)
		{
			eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
			StartCoroutine(Exhausted());
		}
	}
}
