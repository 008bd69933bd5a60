/*
 * An archer enemy that chases the player, stops once the player is within attack range and in
 * sight, and fires pooled arrow prefabs from cannonPos. Update runs the movement and attack state
 * machine each frame over eState and sState. Attack starts either the multi-shot or the
 * single-shot clip. Draw, Pull, PlayAttackSound and AttackEnd show the held arrow, play sounds,
 * launch projectiles and choose the step after a shot. The shared counters runCounter,
 * attackCounter, chaseTimer and eStamina decide when the archer runs off or rests.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class Archer : Enemy 
{
    public Transform cannonPos; 
	public GameObject arrow;
	public ParticleSystem shootParticle;
	
	/// <summary>
	/// Number of attacks between runs, redrawn from 3 to 4; AttackEnd tests the running total
	/// attackCounter against it, so with attackCounter at 3 and a redraw to 4, the very next attack
	/// (4 % 4 == 0) triggers another run.
	/// </summary>
	protected int runCounter;
	/// <summary>
	/// Threshold that chaseTimer must reach in ChaseExhaust before the archer rests.
	/// </summary>
	protected float eStamina; 

	public override void PoolIt()
	{
		base.PoolIt();
	}
	
	public override void ReachedGround()
	{
		base.ReachedGround();
	}
	
	public override IEnumerator InitDelay(float delay = .1f)
	{
		eState = EnemyState.InitDelay;
		yield return new WaitForSeconds(delay);
		
		// The state is checked again after the wait so that a state set meanwhile, such as a
		// reaction, is not overwritten by Chase.
		if(eState == EnemyState.InitDelay)
		{
			Collisions(true);
			eState = EnemyState.Chase;
		}
	}

	public override void InstaReady()
	{
		base.InstaReady();
		
		// Calls the base MarkReady rather than this class's override, so an instant spawn skips
		// the boss intro, stamina roll and JumpIn.
		base.MarkReady();
		
		runCounter = OgreUltis.SystemRandValueMaxInclusive(3, 4);
		
		enemyAnim.Stop();
		PlayAnimation("Idle");
		StartCoroutine(InitDelay(1));
	}
	
	public override void MarkReady()
	{
		base.MarkReady();
		
		runCounter = OgreUltis.SystemRandValueMaxInclusive(3, 4);
		eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
		
		// Champions and heroes get a boss name and intro camera, with collisions off until
		// InitDelay turns them back on.
		if(IsChamp() || IsHero())
		{
			if(Player.player.GetHeroStats() != null)
			{
				champName = Player.player.GetHeroStats().buffType;
			}
			
			EnemyManager.eManager.UpdateBossName(GetNickName(), null, champName);
			CutSceneCamera.cutScene.EnemyIntro(GetNickName());
			Collisions(false);
		}
	
		// Reinforcements, champions and arena spawns play JumpIn and wait 2.5 s before colliding
		// and chasing; others wait 0.1 s.
		if(EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena())
		{
			Collisions(false);
			PlayAnimation("JumpIn");
			StartCoroutine(InitDelay(2.5f));
		}
		else
		{
			StartCoroutine(InitDelay(.1f));
		}
	}
	
	public override void TauntReady()
	{
		// Uses the base MarkReady, so eStamina is not redrawn here.
		base.MarkReady();
		
		runCounter = OgreUltis.SystemRandValueMaxInclusive(3, 4);
		StartCoroutine(InitDelay(.1f));
	}
	public override void Init()
	{
		base.Init();

		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
		
		movementSpeed = GetMS();

		PlayAnimation("JumpIn");
		SetAnims();
		
		// Champions start hidden, and Update returns early while hidden; others start LookChecker.
		if(IsChamp())
		{
			HideIt();
		}
		else
		{
			StartCoroutine(LookChecker());
		}
	}
	
	public override void SetAnims()
	{
		// Resets every clip speed; AttackFreeze relies on this to undo its zero speed.
		enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
		
		if(GetTier() == CharStats.Tier.Tier2)
		{
			enemyAnim["RangeAttack2"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
		}
		
		enemyAnim["RangeAttack"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
		enemyAnim["Idle"].speed = 1;
	}
	
	IEnumerator AttackFreeze()
	{
		// Freezes the shot clip for delayBeforeAttack seconds, then SetAnims restores the normal
		// speed.
		enemyAnim["RangeAttack"].speed = 0;
		
		AttackParticle();
		yield return StartCoroutine(WaitForSecondsPausable(eStats.delayBeforeAttack));
		
		SetAnims();
	}
	
	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		// This test is not part of the else-if chain, so after ReactAnim the chain below still
		// runs, though no branch matches "Reaction".
		if(animName == "Reaction")
		{
			StopRotation();
			
			hitBySpell = spellHit;
			ReactAnim();
		}
		if(animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if(animName == "JumpIn")
		{
			enemyAnim.Play("JumpIn");
			enemyAnim.PlayQueued("Idle");
		}
		else if(animName == "Death")
		{
			DeathRandAnim();
		}
		else if(animName == "Exhausted")
		{
			enemyAnim.CrossFade("Taunt");
			enemyAnim.CrossFadeQueued("Idle");
		}
		else if(animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if(animName == "QRapidShot")
		{
			enemyAnim.CrossFade("RangeAttack");
		}
		else if(animName == "RangeAttack")
		{
			// Tier2 plays RangeAttack2 directly; other tiers stop all clips first, so RangeAttack
			// restarts from the beginning.
			if(GetTier() == CharStats.Tier.Tier2)
			{
				enemyAnim.Play("RangeAttack2");
			}
			else
			{
				enemyAnim.Stop();
				enemyAnim.CrossFade("RangeAttack");
			}
		}
		else if(animName == "MultiShot")
		{
			enemyAnim.CrossFade("RangeAttack 1");
			enemyAnim.CrossFadeQueued("RangeAttack 2");
		}
		else if(animName == "RapidShot")
		{
			enemyAnim.CrossFade("RapidAttack");
		}
		else if(animName == "Incinerate")
		{
			enemyAnim.CrossFade("Incinerate");
		}
		else if(animName == "Stun")
		{
			enemyAnim.CrossFade("StunReaction");
			enemyAnim.CrossFadeQueued("Stun");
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
		else if(animName == "IdleLook")
		{
			enemyAnim.CrossFade("IdleLook");
		}
	}
	
	void QMulti()
	{
		PlayAnimation("QRapidShot");
	}
	
	public IEnumerator RunFromPlayer()
	{
		eState = EnemyState.Idle;
		PlayAnimation("Idle");
		yield return StartCoroutine(WaitForSecondsPausable(hitDelay));

		// The run starts only if nothing changed the Idle state during hitDelay.
		if(eState == EnemyState.Idle)
		{
			StartCoroutine(RunAround(0, 1.25f, 0));
		}
	}
	
	public override void ReactionEnd()
	{
		RemoveStun();
		StartCoroutine(RunFromPlayer());
	}
	
	void Update()
	{
		if(IsHidden())
		{
			return;
		}
	
		if(sink)
		{
			// Sinking moves the body down 0.5 units per second in world space and skips all other
			// logic.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -.5f, Space.World);
			return;
		}
	
		Vector3 pDir = playerTrans.position - enemyTrans.position;
		float pSqrDis = pDir.sqrMagnitude;
		
		if(IsReady())
		{
			if(IsChamp() || IsHero())
			{
				EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
			}
		}
		if(VisionCheck() || ChaseCheck())
		{
			WaitIdleCheck();
			return;
		}
		
		// An Idle archer with an enabled controller walks straight ahead at movementSpeed, which
		// SimpleMove treats as units per second with gravity.
		if(eState == EnemyState.Idle && controller.enabled)
		{
			controller.SimpleMove(enemyTrans.forward * movementSpeed);
			return;
		}
		else if(eState == EnemyState.Idle || eState == EnemyState.InitDelay || !IsReady())
		{
			return;
		}
		
		if(isSpell)
		{
			StuckChecker();
			navMesh.speed = 0;
			movementSpeed = 0;
			return;
		}
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause || TutorialManager.tManager.IsWait() || !TutorialManager.tManager.IsTypingComplete())
		{
			return;
		}
	
		if(sState == SpecialState.Stunned)
		{
			StuckChecker();
			movementSpeed = 0;
			return;
		}
		else if(sState == SpecialState.Frozen)
		{
			movementSpeed = 0;
			return;
		}
		
		StuckChecker();
		// Busy states return before ResumeRotation, so the archer does not turn toward the player
		// mid-action.
		if(eState == EnemyState.Taunt 
			|| eState == EnemyState.Reaction 
			|| eState == EnemyState.Frenzy
			|| eState == EnemyState.Run
			|| eState == EnemyState.Wait
			|| eState == EnemyState.Wait2
			|| eState == EnemyState.Attacking)
		{
			return;
		}
		ResumeRotation();
		
		// Squared distances avoid a square root; with attackRange 10 the limit is 100, so a player
		// 8 units away (64) is in range. An attack starts only from Chase, while anything out of
		// range or out of sight returns the archer to running Chase.
		if(pSqrDis < (eStats.attackRange * eStats.attackRange) && targetInSight)
		{
			if(eState == EnemyState.Chase)
			{
				movementSpeed = 0;
				PlayAnimation("Idle");
				eState = EnemyState.Attacking;
				StartCoroutine(Attack());
			}
		}
		else
		{
			movementSpeed = GetMS();
			PlayAnimation("Run");
			eState = EnemyState.Chase;
		}
	}
	
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		if(IgnoreDamage() || !IsReady())
		{
			return;
		}
		
		// Evasion applies only to physical melee hits without true strike.
		if(!(Player.player.GetSpell().IsTrueStrike()) && dType == Player.DamageType.Physical && !isRange)
		{
			if(GetEStats().EvadeChance())
			{
				ShowMiss();
				return;
			}
		}
		
		if(damage > 0)
		{
			if(IsSpellDamage(dType))
			{
				damage = ResistanceReduction(damage, isRange);
			}
		}
		
		// The ice armor slows the player even when the shield check below absorbs the hit.
		if(GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		
		// Stored before the shield check, so it is set even for absorbed hits.
		rangeAttack = isRange;
	
		if(!DestroyShield())
		{
			return;
		}
		// While exhausted in Wait, hits end here and deal no damage.
		if(eState == EnemyState.Wait)
		{
			return;
		}
		
		Blood(damage, isRange, dType);
		
		if(knockBack && !isRange)
		{
			EnemyKB(6f);
		}
		
		Reaction(rune, knockBack);

		if(rune != RuneManager.RuneType.None)
		{
			StartCoroutine(Status(rune, 3f));
		}
		
		InflictDamage(rune, dType, isRange);
		
		if(damage > 0)
		{
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}

		// Death triggers only once health reaches zero or below outside the Wait state.
		if(attributes.health <= 0 && eState != EnemyState.Wait)
		{
			DisableAllParticles();
			DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
		}
	}
	
	public override void DisableAllParticles()
	{
		base.DisableAllParticles();
		
		if(shootParticle != null)
		{
			shootParticle.Stop();
		}
		if(arrow != null)
		{
			arrow.SetActive(false);
		}
	}

	void ArrowShot()
	{
		GameObject fightArrow = null;
		GameObject fightArrow2 = null;
		GameObject fightArrow3 = null;
		
		// PARTICLE
		if(shootParticle != null)
		{
			shootParticle.Play();
		}

		// CHAMP
		if(IsChamp())
		{
			// A champion fires three arrows: one straight and two aimed along forward ± right/4,
			// about 14 degrees to each side. The side arrows always get knockback 5.
			fightArrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ChampArrow);
			fightArrow.transform.forward = enemyTrans.forward;
			
			fightArrow2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ChampArrow);
			fightArrow2.transform.forward = (enemyTrans.forward - (enemyTrans.right / 4));
			fightArrow2.transform.position = cannonPos.position;
			fightArrow2.GetComponent<Arrow>().SetParent(this);
			fightArrow2.GetComponent<Arrow>().AssinKnockBack(5);
			
			fightArrow3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ChampArrow);
			fightArrow3.transform.forward = (enemyTrans.forward + (enemyTrans.right / 4));
			fightArrow3.transform.position = cannonPos.position;
			fightArrow3.GetComponent<Arrow>().SetParent(this);
			fightArrow3.GetComponent<Arrow>().AssinKnockBack(5);
		}
		else if(GetTier() == CharStats.Tier.Tier2 || GetTier() == CharStats.Tier.Tier3)
		{
			// Tier2, Tier3 and basic archers currently fire the same single Arrow prefab.
			fightArrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow);
			fightArrow.transform.forward = enemyTrans.forward;
		}
		// SIMPLE ARCHER
		else
		{
			fightArrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow);
			fightArrow.transform.forward = enemyTrans.forward;
		}
		
		// Position and owner are set for the main arrow in every branch; it gets knockback only
		// during a special attack.
		fightArrow.transform.position = cannonPos.position;
		fightArrow.GetComponent<Arrow>().SetParent(this);
		
		if(sAttack != SpecialAttack.None)
		{
			fightArrow.GetComponent<Arrow>().AssinKnockBack(5);
		}
	}		

	public void PlayAttackSound()
	{
		if(!ValidAttack())
		{
			return;
		}
		
		EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
		
		// The held arrow shown by Draw is hidden and a projectile spawned only while the archer is
		// alive.
		if(attributes.health > 0)
		{
			arrow.SetActive(false);
			ArrowShot();
			EnemySFX.sfx.RangeShoot(enemyTrans);
		}
	}

	public void AttackEnd()
	{
		// ChaseExhaust runs first; if it starts Exhausted, the state becomes Wait and the run and
		// next-attack logic below is skipped.
		ChaseExhaust();
		
		if(GetEnemyState() != EnemyState.Wait)
		{
			attackCounter++;
			if(attackCounter % runCounter == 0)
			{
				runCounter = OgreUltis.SystemRandValueMaxInclusive(3, 4);
				
				StartCoroutine(RunAround(0, 1.25f, 0));
			}
			else
			{
				StartCoroutine(WaitBeforeNextAttack(true));
			}
		}
	}
	
	public void Draw()
	{
		arrow.SetActive(true);
	}

	public void Pull()
	{
		EnemySFX.sfx.RangePull(enemyTrans);
	}

	IEnumerator Attack()
	{
		PlayAnimation("Idle"); 
		
		bool multiShot = false;
		// Rolls against the multiShot chance; the particle plays before the zero-length pausable
		// wait, and the chosen clip starts after it.
		if(OgreUltis.SystemRand(eStats.multiShot))
		{
			multiShot = true;
		}
			
		if(multiShot)
		{
			AttackParticle();
		}

		yield return StartCoroutine(WaitForSecondsPausable(0));
		
		if(multiShot)
		{
			PlayAnimation("MultiShot"); 
		}
		else
		{
			PlayAnimation("RangeAttack"); 
		}
	}

	public override IEnumerator Exhausted()
	{
		PlayAnimation("Exhausted");
		StateChanger(EnemyState.Wait);
		movementSpeed = 0;
		chaseTimer = 0;
		
		// After 3.5 pausable seconds the archer returns to Chase, but only if nothing changed the
		// Wait state meanwhile.
		yield return StartCoroutine(WaitForSecondsPausable(3.5f));

		if(GetEnemyState() == EnemyState.Wait)
		{
			PlayAnimation("Idle");
			StateChanger(EnemyState.Chase);
		}
	}

	public override void ChaseExhaust()
	{
		// chaseTimer counts finished attacks; with eStamina 4.3, the fifth call (5 >= 4.3) starts
		// Exhausted, which resets chaseTimer to 0, and a new threshold is drawn.
		chaseTimer++;
		
		if(chaseTimer >= eStamina)
		{
			eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
			StartCoroutine(Exhausted());
		}
	}
}
