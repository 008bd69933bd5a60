/*
 * A support enemy that stays in place, lobs fire or frost grenades at the player, can send an
 * ice-armor projectile to another enemy in the player's room, and teleports when the player comes
 * close. Update runs the state machine: in Chase and within attack range it calls Attack, which
 * starts either the IceLust or the Attack animation. Methods marked as animation events then fire
 * the projectiles and schedule the next wait. CanGiveIceArmor fills buffList and randBuff, which
 * IceAmorOnOne, BloodLustOnOne and EnemyRotation read afterwards, so it must run before them.
 * ChaseExhaust counts attacks against a random stamina value and forces a rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class NagaSupport : Enemy 
{
	/// <summary>
	/// Launch point for both grenade types in BoomShot and FrostShot.
	/// </summary>
	[SerializeField] Transform cask;
	/// <summary>
	/// Rebuilt by CanGiveIceArmor with room enemies that lack active ice armor, never including
	/// this enemy; Init replaces it with an empty list.
	/// </summary>
	[SerializeField] List<Enemy> buffList;
	/// <summary>
	/// Index into buffList picked by CanGiveIceArmor; it only matches the list as it was after that
	/// call.
	/// </summary>
	[SerializeField] int randBuff;
	[SerializeField] ParticleSystem frostReleaseParticle;

	/// <summary>
	/// Number of ChaseExhaust calls allowed before the enemy rests; it is rerolled each time the
	/// limit is reached.
	/// </summary>
	float eStamina;

	#region INTIALIZE
	public override void PoolIt()
	{
		base.PoolIt ();
	}

	public override void MarkReady()
	{
		base.MarkReady ();

		// Reinforcement and arena spawns get a taunt with collisions off and a 2 s delay instead
		// of 0.1 s.
		if(EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("SpawnTaunt");
			StartCoroutine(InitDelay(2.0f));
		}
		else
		{
			StartCoroutine(InitDelay(0.1f));
		}

	}

	public override void Init()
	{
		base.Init();
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		SetAttributes();
		// Zero speed keeps it standing still until Update sets a chase speed.
		movementSpeed = 0.0f;
		buffList = new List<Enemy>();
		SetAnims();

		PlayAnimation("SpawnTaunt");

		StartCoroutine(LookChecker());
	}

	public override void IdleLook()
	{
		if(!enemyAnim.IsPlaying("IdleLook"))
			PlayAnimation("IdleLook");
	}

	public override void SetAnims()
	{
		enemyAnim["Run"].speed = stats.runAnimSpeed1;
		enemyAnim["Attack"].speed = stats.attackAnimSpeed1;
		enemyAnim["Idle"].speed = 1.0f;
	}
	#endregion

	#region REACTIONS
	public void NagaReact()
	{
		// Teleports only when not already fleeing and not mid-attack.
		if(eState != EnemyState.Run && !enemyAnim.IsPlaying("Attack"))
		{
			PlayAnimation("TP"); // Teleport Away
		}
	}

	/// <summary>
	/// Returns true so Update can stop processing this frame once a teleport has started.
	/// </summary>
	public bool ForceTp()
	{
		if(eState == EnemyState.Chase && !enemyAnim.IsPlaying("Attack"))
		{
			PlayAnimation("TP"); // Teleport Away
			return true;
		}
		return false;
	}

	void Teleport()
	{
		// The out effect is placed before MoveEnemy, so it marks the old spot; the second effect
		// is placed after the move, at the new spot, 1.3 units above the feet.
		if(ValidAttack())
		{
			GetADecentTpSpot();
			eState = EnemyState.Run;
			EnemySFX.sfx.Teleport(enemyTrans);
			GameObject temp;
			if(GetSpecial() == SpecialAttack.Pyro)
				temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaPyroTeleportOut);
			else
				temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaFrostTeleportOut);
			temp.gameObject.SetActive(true);
			temp.transform.position = enemyTrans.position + new Vector3(0.0f,1.3f,0.0f);

			MoveEnemy(new Vector3(fleePoint.position.x, 0.5f, fleePoint.position.z));
			enemyTrans.LookAt(playerTrans);
			movementSpeed = 0.0f;
			if(GetSpecial() == SpecialAttack.Pyro)
				temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaPyroTeleport);
			else
				temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaFrostTeleport);
			temp.gameObject.SetActive(true);
			temp.transform.position = enemyTrans.position + new Vector3(0.0f,1.3f,0.0f);
		}
	}
	#endregion

	#region ATTACKS
	/// <summary>
	/// Returns false when the player has no room or no other enemy lacks ice armor. Example: 3
	/// candidates give randBuff = SystemRandValue(3), used later as an index into buffList.
	/// </summary>
	bool CanGiveIceArmor()
	{
		if(Player.player.GetRoom() == null)
			return false;
		buffList.Clear();
		List<Enemy> enemies = Player.player.GetRoom().FilteredEnemies();
		if(enemies.Count > 0)
		{
			foreach(Enemy item in enemies)
			{
				if(!item.GetEnemyParticles().IsIceArmorActive() && item != this)
				{
					buffList.Add(item);
				}
			}
			if(buffList.Count > 0)
			{
				randBuff = OgreUltis.SystemRandValue(buffList.Count);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Targets the enemy chosen by the last CanGiveIceArmor call; with an empty buffList nothing is
	/// spawned.
	/// </summary>
	public void BloodLustOnOne()
	{
		if(ValidAttack())
		{
			if(buffList.Count > 0)
			{
				GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BloodBall);
				go.transform.position = particlePostions.bloodLustParticle.position;
				go.GetComponent<FireBall>().SetParent(this);
				go.GetComponent<FireBall>().TargetEnemy(buffList[randBuff]);
				go.transform.forward = enemyTrans.forward;
			}
		}
	}
	public void IceAmorOnOne()
	{
		if(ValidAttack())
		{
			if(buffList.Count > 0)
			{
				frostReleaseParticle.Play();
				GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.IceBall);
				go.transform.position = particlePostions.iceArmorParticle.position;
				go.GetComponent<FireBall>().SetParent(this);
				go.GetComponent<FireBall>().TargetEnemy(buffList[randBuff]);
				go.transform.forward = enemyTrans.forward;
			}
		}
	}

	/// <summary>
	/// Heals every enemy in the room's filtered list by 5, which includes this one if it is listed.
	/// </summary>
	public void HealEveryone()
	{
		//Heal own room
		List<Enemy> enemies = Player.player.GetRoom().FilteredEnemies();
		if(enemies.Count > 0)
		{
			for(int i = 0; i < enemies.Count; i++)
			{
				enemies[i].Heal(5.0f);
			}
		}


	}
	#endregion

	#region REACTIONS
	/// <summary>
	/// Tier2 and Tier3 always resume chasing after a delay; lower tiers first try HitFlee and chase
	/// only if it returns false.
	/// </summary>
	public override void ReactionEnd()//Animation event
	{
		RemoveStun();
		if(GetTier() == CharStats.Tier.Tier2 || GetTier() == CharStats.Tier.Tier3)
		{
			StartCoroutine(DelayChasePlayer());
		}
		else
		{
			if(!HitFlee())
				StartCoroutine(DelayChasePlayer());
		}
	}
	#endregion

	#region ANIMATIONS
	/// <summary>
	/// Maps logical names to clips; unknown names do nothing. "Exhausted" plays the Taunt clip, and
	/// "Heal" queues Heal a second time before HealEnd.
	/// </summary>
	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		if(animName == "Reaction")
		{
			React1Anim();
		}
		else if(animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if(animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if(animName == "Death")
		{
			enemyAnim.enabled = true;
			enemyAnim["Death1"].speed = 1.0f;
			enemyAnim["Death2"].speed = 1.0f;
			// Picks one of two death clips at random and switches to the alternate skeleton when
			// one is assigned.
			if(OgreUltis.SystemRand(50))
				enemyAnim.CrossFade("Death1");
			else
				enemyAnim.CrossFade("Death2");
			
			if(skeleton1 != null)
			{
				skeleton = skeleton1;
			}
		}
		else if(animName == "SpawnTaunt")
		{
			enemyAnim.Play("SpawnTaunt");
			enemyAnim.PlayQueued("Idle");
		}
		else if(animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if(animName == "Attack")
		{
			enemyAnim.CrossFade("Attack");
		}
		else if(animName == "TP")
		{
			enemyAnim.CrossFade("TP");
		}
		else if(animName == "BloodLust")
		{
			enemyAnim.CrossFade("BloodLust");
		}
		else if(animName == "IceLust")
		{
			enemyAnim.CrossFade("IceLust");
		}
		else if(animName == "Heal")
		{
			enemyAnim.CrossFade("Heal");
			enemyAnim.CrossFadeQueued("Heal");
			enemyAnim.CrossFadeQueued("HealEnd");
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
			enemyAnim.Play("StunEnd");
		}
		else if(animName == "Electrocute")
		{
			enemyAnim.CrossFade("Electrocute");
		}
		else if(animName == "IdleLook")
		{
			enemyAnim.CrossFade("IdleLook");
		}
		else if(animName == "Exhausted")
		{
			enemyAnim.CrossFade("Taunt");
			enemyAnim.CrossFadeQueued("Idle");
		}
	}

	public override void StunTrigger()//Animation event
	{
		StartCoroutine(WaitBeforeNextAttack(true));
	}
	#endregion

	#region UPDATE
	/// <summary>
	/// Checks run in priority order: sinking corpse, then dead, initializing or not ready, then
	/// pause, then the live behaviour.
	/// </summary>
	void Update()
	{
		if(sink)
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
		else if(eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
		{
			// A dead enemy keeps sliding forward at its last movementSpeed while the controller is
			// enabled.
			if(GetEnemyState() == EnemyState.Dead)
			{
				if(controller.enabled)
				{
					controller.SimpleMove(enemyTrans.forward * movementSpeed);
				}
			}
		}
		else if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
		{
			return;
		}
		else
		{
			Vector3 direc = (playerTrans.position - enemyTrans.position);
			// Squared distance avoids a square root; 9 means 3 units, so a player 2.5 units away
			// (6.25) triggers ForceTp when chasing.
			float distX = direc.sqrMagnitude;
			
			if(distX < 9 && ForceTp())
				return;

			if(sState != SpecialState.Stunned && sState != SpecialState.Frozen)
			{
				StuckChecker();
				
				// These states are driven by animations and coroutines, so Update leaves them
				// alone.
				if(eState == EnemyState.Taunt || eState == EnemyState.Charge || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
				{
					return;
				}
				else
				{
					ResumeRotation();
					// Both sides are squared; an attackRange of 10 compares against 100.
					if(eState == EnemyState.Chase && distX < (eStats.attackRange * eStats.attackRange))
					{
						movementSpeed = 0.0f;
						eState = EnemyState.Attacking;
						Attack();
					}
					else
					{
						movementSpeed = GetMS();
						PlayAnimation("Run");
						eState = EnemyState.Chase;
					}
				}
			}



		}
	}
	#endregion

	#region DAMAGE
	/// <summary>
	/// Damage is reduced for spell types, then applied only if DestroyShield returns true and the
	/// enemy is not already dead.
	/// </summary>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		if(!IgnoreDamage() && IsReady())
		{
			if(damage > 0.0f && IsSpellDamage(dType))
			{
				damage = ResistanceReduction(damage, isRange); // STANDARD ENEMIES DAMAGE REDUCTION
			}

			// Hitting an ice-armored enemy slows the player even when the shield absorbs the hit.
			if(GetEnemyParticles().IsIceArmorActive())
				Player.player.GetPlayerEffects().FrostSlowPlayer();

			if(DestroyShield())
			{
				if(eState != EnemyState.Dead)
				{
					Reaction(rune, knockBack);
					if(rune != RuneManager.RuneType.None)
					{
						StartCoroutine(Status(rune, 3.0f));
					}
					
					if(knockBack)
					{
						// Ranged and melee knockback currently use the same force.
						if(isRange)
							EnemyKB(6.0f);//burning bow
						else if(!isRange)
							EnemyKB(6.0f);
					}

					Blood(damage, isRange, dType);
					InflictDamage(rune, dType, isRange);

					if(damage > 0.0f)
					{
						attributes.health -= damage;
						ShowDamage(damage, isRange, dType);
					}

					if(attributes.health <= 0.0f)
					{
						// Repeats the dead check so DeathTrigger and particle shutdown run only
						// once.
						if(eState != EnemyState.Dead)
						{
							DisableAllParticles();
							DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
						}
					}


				}
			}
		}
	}

	public override void DisableAllParticles()
	{
		base.DisableAllParticles();

		AttackParticleOff();
	}
	#endregion

	#region ATTACKING
	/// <summary>
	/// Despite its name, this fires the frost or pyro grenade that matches sAttack.
	/// </summary>
	public void PlayAttackSound()//ANIMATION
	{
		if(ValidAttack())
		{
			if(sAttack == SpecialAttack.Cold)
				FrostShot();
			else if(sAttack == SpecialAttack.Pyro)
				BoomShot();
		}
	}

	public void AttackEnd()//ANIMATION
	{
		// If this starts Exhausted, its code up to the first yield runs at once and sets Wait, so
		// the next check skips scheduling another attack.
		ChaseExhaust();
		if(GetEnemyState() != EnemyState.Wait)
		{
			// Spell and teleport animations end with WaitAfterSpell rather than the normal attack
			// wait.
			if(enemyAnim.IsPlaying("BloodLust") || enemyAnim.IsPlaying("IceLust") || enemyAnim.IsPlaying("HealEnd") || enemyAnim.IsPlaying("TP"))
				StartCoroutine(WaitAfterSpell(true));
			else
				StartCoroutine(WaitBeforeNextAttack(true));
		}
	}

	void Attack()
	{
		// Stopping all clips first keeps a queued or looping clip from overriding the attack
		// choice.
		enemyAnim.Stop();
		PlayAnimation("Idle");
		// Short-circuit order means buffList is rebuilt only after the random roll and the Cold
		// check pass.
		if(OgreUltis.SystemRand (40) && sAttack == SpecialAttack.Cold && CanGiveIceArmor())
		{
			PlayAnimation("IceLust");
		}
		else
			PlayAnimation("Attack");

		EnemySFX.sfx.NagaSupportPick (enemyTrans);
	}

	void Chant()
	{
		EnemySFX.sfx.NagaSupportChant(enemyTrans, GetEStats().minPitchLevel);
	}

	/// <summary>
	/// The landing point lies 3 units beyond the player, on the side away from this enemy. Example:
	/// enemy at (0,0,10), player at origin gives direc (0,0,10), normalized (0,0,1), times -3, so
	/// the grenade targets (0,0,-3).
	/// </summary>
	void BoomShot()
	{
		Chant();
		EnemySFX.sfx.NagaSupportThrow(enemyTrans);
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Pyronade);
		go.transform.position = cask.position;
		go.GetComponent<EnemyFireBall>().SetParent(this);
		go.GetComponent<EnemyFireBall>().RockGravity(5.0f);

		Vector3 direc = (enemyTrans.position - playerTrans.position);
		Vector3 newPos = playerTrans.position + direc.normalized * -3.0f;
		go.GetComponent<EnemyFireBall>().SetDestination(newPos, 45.0f);
	}

	/// <summary>
	/// Same arc and landing point as BoomShot, using the frost grenade prefab.
	/// </summary>
	void FrostShot()
	{
		Chant();
		EnemySFX.sfx.NagaSupportThrow(enemyTrans);
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.frostnade);
		go.transform.position = cask.position;
		go.GetComponent<EnemyFireBall>().SetParent(this);
		go.GetComponent<EnemyFireBall>().RockGravity(5.0f);
		
		Vector3 direc = (enemyTrans.position - playerTrans.position);
		Vector3 newPos = playerTrans.position + direc.normalized * -3.0f;
		go.GetComponent<EnemyFireBall>().SetDestination(newPos, 45.0f);
	}
	#endregion
	
	#region MOVEMENT
	/// <summary>
	/// While casting ice armor or bloodlust it turns quickly toward the chosen ally, falling back
	/// to the player if that entry is null or the list is empty. While fleeing and not teleporting
	/// it faces fleePoint.
	/// </summary>
	public override void EnemyRotation()
	{
		if(GetEnemyState() == EnemyState.Attacking && sState != SpecialState.Stunned && sState != SpecialState.Frozen)
		{
			if(enemyAnim.IsPlaying("BloodLust") || enemyAnim.IsPlaying("IceLust"))
			{
				if(buffList.Count > 0 && buffList[randBuff] != null)
					RotTowards(buffList[randBuff].transform, 30.0f);
				else
					SlerpTowards(playerTrans, 10.0f);
			}
			else
				SlerpTowards(playerTrans, 10.0f);
		}
		else if(GetEnemyState() == EnemyState.Run && !enemyAnim.IsPlaying("TP"))
			SlerpTowards(fleePoint, 10.0f);
		else
			SlerpTowards(playerTrans, 10.0f);
	}
	#endregion

	#region CHASING
	/// <summary>
	/// Counts one per finished attack. Example: an eStamina of 4.3 lets the count reach 5 before
	/// the enemy rests.
	/// </summary>
	public override void ChaseExhaust()
	{
		chaseTimer++;
		if(chaseTimer >= eStamina)
		{
			eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
			StartCoroutine(Exhausted());
		}
	}

	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		movementSpeed = 0.0f;
		chaseTimer = 0.0f;
		
		// Chase resumes only if nothing changed the state during the 5.2 s rest, so a reaction or
		// death that happened meanwhile is kept.
		yield return StartCoroutine(WaitForSecondsPausable(5.2f, false)); // A tired wait
		if(GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}
	#endregion
}
