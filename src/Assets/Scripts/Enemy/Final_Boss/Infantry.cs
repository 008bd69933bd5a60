/*
 * Runs a melee boss that chases the player, attacks in a fixed three-swing rotation, and adds
 * spells and a sword dash as its health drops. Update is the per-frame driver: it refreshes the
 * boss health bar and the hit-range flag, moves the body during dashes, and in Chase state either
 * starts Attack, starts a SwordDash, or keeps running. Attack hands off to BossSpellCast, which
 * can replace a swing with a shockwave or a hammer charge. The other public and private methods
 * act on the attack in progress and read the shared fields eState, movementSpeed, dashMS and
 * _timeStartedDashing. The cooldown coroutines block a repeat spell or dash for 20 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Tags;
using TelriTor;

public class InfantryBoss : Enemy {
	[Header("InfantryBoss")]
	public GameObject hammerPos;
	public GameObject hammerCharge;
	public GameObject hammerElectricity;
	public GameObject hammerGround;
	public GameObject hammerShockPos;
	public Transform shockPos;

	bool dashStarted;

	/// <summary>
	/// Added to bStats.attackRange before squaring in Update's attack check. For example, an
	/// attackRange of 2 becomes 2.5, so the check compares the squared distance against 6.25.
	/// </summary>
	float bonusAttackRange = .5f;
	public BoxCollider swordCollider;
	public GameObject chargeParticle;

	/// <summary>
	/// -1 means no dash movement is under way. Update moves the body during SwordDash or Attack4
	/// only when this is not -1, and it times the dash speed ramp from this value.
	/// </summary>
	float _timeStartedDashing = -1f;
	/// <summary>
	/// Flipped after every spell cast. Once health is at or below 75%, this makes the hammer and
	/// the shockwave take turns.
	/// </summary>
	bool alternateCast;
	/// <summary>
	/// Set by MoveAhead and MoveBehind and cleared by StopMove. While Attack4 plays and the player
	/// is out of range, Update uses it to drive the body forward at GetMS() * dashSpeed.
	/// </summary>
	bool attack3Dash;
	/// <summary>
	/// Cycles the swings. Starting from 0, the else branch plays Attack4 and sets 1, then 1 plays
	/// Attack and sets 2, then 2 plays Attack2 and sets 3, then 3 falls to the else branch again.
	/// The order is Attack4, Attack, Attack2, repeating.
	/// </summary>
	int attackType;
	
	public ParticleSystem attackGlow1;
	public ParticleSystem attackGlow2;
	public ParticleSystem swordDashTrigger;
	bool canCancelDash;
	public GameObject dashParticle;

	float dashSpeed;

	bool critCD;
	/// <summary>
	/// Each flag is true while its cooldown coroutine waits its 20 seconds.
	/// </summary>
	bool throwCD;
	bool dashCD;

	/// <summary>
	/// Caches the transforms and the Animation component, then parks the boss hidden, with no speed
	/// and navigation off. SetAnims only applies its speeds if ValidAttack passes at this point.
	/// </summary>
	public override void Init() {
		base.Init();
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();

		movementSpeed = 0;
		Stop();
		SetAnims();
		navMesh.speed = 0f;
		NavMesh(false);
		HideIt();
	}

	public override void PoolIt() {
		base.PoolIt();
		GetSound().Reset();
	}

	/// <summary>
	/// Clears the dash state as well as the effects: the layer goes back to Enemy, dashMS to 1, and
	/// the sword collider is turned off. Attacks, reactions and deaths all call it, so an
	/// interrupted dash does not leave the boss in the Charger layer.
	/// </summary>
	public void OffParticles() {
		dashParticle.SetActive(false);
		ChangeLayer(Layers.Layer.Enemy);
		dashMS = 1f;
		swordCollider.enabled = false;
		dashStarted = false;
		chargeParticle.SetActive(false);
		hammerCharge.SetActive(false);
		hammerElectricity.SetActive(false);
		hammerGround.SetActive(false);
		GetSound().Reset();
		enemyLockOn.HideLockOn();
		enemyLockOn.StopMarker();
	}

	/// <summary>
	/// Starts the intro: shows the boss name, runs the intro camera and the Cheer animation, then
	/// hands off to Entry.
	/// </summary>
	public override void MarkReady() {
		//CAPABILITY & SPAWN
		base.MarkReady();
		Collisions(true);
		chaseTimer = 0f;
		NavMesh(false);
		string enemyName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");

		EnemyManager.eManager.UpdateBossName(enemyName, enemyTrans, "");

		CutSceneCamera.cutScene.EnemyIntro(enemyName);
		PlayAnimation("Cheer", false);
		Player.player.ActivateCutSceneRun(this, 10f);
		StartCoroutine(Entry());
		
		
	}
	
	public void AttackGlowParticle1() {
		attackGlow1.Play();
	}
	
	public void AttackGlowParticle2() {
		attackGlow2.Play();
	}

	/// <summary>
	/// The speed argument is a multiplier on GetMS(). Update keeps applying it each frame while
	/// Attack4 plays.
	/// </summary>
	void MoveAhead(float speed) {
			attack3Dash = true;
			dashSpeed = speed;
			movementSpeed = GetMS() * dashSpeed;
	}

	void MoveForward() {
		movementSpeed = GetMS() * 0.5f;
	}
	
	void SpellCastParticleOff() {
	}

	/// <summary>
	/// A negative speed makes SimpleMove along forward push the body backwards.
	/// </summary>
	void MoveBehind() {
		controller.enabled = true;
		attack3Dash = true;

		movementSpeed = -GetMS() * 0.5f;
	}

	void StopMove() {
		dashSpeed = 0;
		attack3Dash = false;
		movementSpeed = 0;
	}

	/// <summary>
	/// Reads the flag that Update recomputes every frame from the squared distance to the player.
	/// </summary>
	public override bool CanDamagePlayer() {
		return enemyHitRange;
	}

	public void LockOff() {
	}
	
	/// <summary>
	/// Holds InitDelay for the length of the Cheer clip. During that state Update only turns toward
	/// the player. When dialogs are used, FinishConversation starts DelayAttack instead.
	/// </summary>
	public override IEnumerator Entry() {
		eState = EnemyState.InitDelay;
		yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["Cheer"].length));
		
		if (!DialogueManager.dManager.UseDialogs()) {
			StartCoroutine(DelayAttack());
		}
		
		FadeOut();
	}
	
	public override void FinishConversation() {
		StartCoroutine(DelayAttack());
	}
	
	void HammerChargeOn() {
		hammerCharge.SetActive(true);
		hammerElectricity.SetActive(true);
		hammerGround.SetActive(true);
		GetSound().AddSoundFile(EnemySFX.sfx.InfantryBossHammerThrow(enemyTrans));
	}
	
	/// <summary>
	/// Returns false during reactions, running, stuns, the backflip, a special state, or death. The
	/// attack step methods check this so an interrupted attack spawns no projectile and deals no
	/// damage.
	/// </summary>
	public override bool ValidAttack() {
		if (AnimationQuery("Reaction")
		    || AnimationQuery("Reaction1")
		    || AnimationQuery("Reaction2")
		    || AnimationQuery("Run")
		    || AnimationQuery("Stun")
		    || AnimationQuery("BackFlip")
		    || AnimationQuery("StunReaction")
		    || attributes.health <= 0
		    || sState != SpecialState.None || IsDead()) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Fires eight projectiles from shockPos at 45-degree steps around the boss: forward, back,
	/// right, left and the four diagonals. For example, forward plus right points halfway between
	/// the two.
	/// </summary>
	void Shockwave() {
		if (!ValidAttack()) {
			return;
		}
		
		EnemySFX.sfx.InfantryBossSpellShockwave(enemyTrans, true);
		GameCam.cam.ShakeCam();
		
		GameObject p4 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);
		p4.transform.position = shockPos.position;
		p4.transform.forward = enemyTrans.forward;
		p4.GetComponent<FireBall>().SetParent(this);


		GameObject p5 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p5.transform.position = shockPos.position;
		p5.transform.forward = enemyTrans.forward + enemyTrans.right;
		p5.GetComponent<FireBall>().SetParent(this);


		GameObject p6 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p6.transform.position = shockPos.position;
		p6.transform.forward = enemyTrans.forward - enemyTrans.right;
		p6.GetComponent<FireBall>().SetParent(this);


		GameObject p7 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p7.transform.position = shockPos.position;
		p7.transform.forward = -enemyTrans.forward + enemyTrans.right;
		p7.GetComponent<FireBall>().SetParent(this);


		GameObject p8 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p8.transform.position = shockPos.position;
		p8.transform.forward = -enemyTrans.forward - enemyTrans.right;
		p8.GetComponent<FireBall>().SetParent(this);


		GameObject p9 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p9.transform.position = shockPos.position;
		p9.transform.forward = -enemyTrans.forward;
		p9.GetComponent<FireBall>().SetParent(this);


		GameObject p10 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p10.transform.position = shockPos.position;
		p10.transform.forward = enemyTrans.right;
		p10.GetComponent<FireBall>().SetParent(this);

		GameObject p11 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);

		p11.transform.position = shockPos.position;
		p11.transform.forward = -enemyTrans.right;
		p11.GetComponent<FireBall>().SetParent(this);
		
		OffParticles();
	}
	
	/// <summary>
	/// Places two ground-hit effects under the boss at a fixed height of 0.6, keeping its x and z.
	/// </summary>
	public override void Land() {
		GameObject ParticlePrefab = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitFire).gameObject;

		ParticlePrefab.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
		GameObject ParticlePrefab2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
		ParticlePrefab2.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
	}
	
	/// <summary>
	/// Clears the stun and the spell-hit flag, then returns the boss to Chase after half a second.
	/// </summary>
	public override void ReactionEnd() {
		RemoveStun();
		hitBySpell = false;
		StunEffect(false);
		StartCoroutine(DelayChase(0.5f));
		OffParticles();
	}

	public override void ReactAnim() {
		base.ReactAnim();
		OffParticles();
		Stop();
	}
	
	/// <summary>
	/// Waits attackDelay in Idle. It switches to Chase only if the state is still Wait, so a
	/// reaction or stun that began during the wait is not overwritten.
	/// </summary>
	public IEnumerator DelayAfterSpell() {
		ResumeRotation();
		StateChanger(EnemyState.Wait);
		movementSpeed = 0;
		PlayAnimation("Idle");

		yield return StartCoroutine(WaitForSecondsPausable(attackDelay));
		
		if (GetEnemyState() == EnemyState.Wait) {
			StunEffect(false);
			StateChanger(EnemyState.Chase);
		}
	}

	/// <summary>
	/// "Reaction" interrupts only when no dash, shockwave or hammer clip is playing, unless
	/// spellHit is true. It has no branch in the chain below, so its animation comes from
	/// ReactAnim.
	/// </summary>
	public override void PlayAnimation(string animName, bool spellHit = false) {
		if (animName == "Reaction") {
			if ((!enemyAnim.IsPlaying("SwordDash") && !enemyAnim.IsPlaying("Shockwave") && !enemyAnim.IsPlaying("HammerStart") && !enemyAnim.IsPlaying("HammerLoop") && !enemyAnim.IsPlaying("HammerEnd")) || spellHit) {
				WeaponTrail2Off();
				WeaponTrailOff();
				OffParticles();
				ReactAnim();
			}
		}

		if (animName == "Run") {
			enemyAnim.CrossFade("Run");
		} else if (animName == "Cheer") {
			enemyAnim.CrossFade("Cheer");
			enemyAnim.CrossFadeQueued("Idle");
		} else if (animName == "Shout") {
			enemyAnim.CrossFade("Shout");
			enemyAnim.CrossFadeQueued("Idle");
		} else if (animName == "SwordDash") {
			enemyAnim.CrossFade("SwordDash");
		} else if (animName == "Shockwave") {
			enemyAnim.CrossFade("Shockwave");
		} else if (animName == "HammerEnd") {
			enemyAnim.CrossFade("HammerEnd");
		} else if (animName == "Death") {
			enemyAnim.CrossFade("DeathReaction");
			enemyAnim.CrossFadeQueued("StunLoop");
		} else if (animName == "DeathFall") {
			enemyAnim.CrossFade("Death");
		} else if (animName == "Idle") {
			enemyAnim.CrossFade("Idle");
		} else if (animName == "Stun") {
			enemyAnim.CrossFade("StunReaction");
			enemyAnim.CrossFadeQueued("Stun");
			enemyAnim.CrossFadeQueued("StunLoop");
		} else if (animName == "StunEnd") {
			enemyAnim.Play("StunEnd");
		} else if (animName == "Attack") {
			// A spell that is off cooldown takes the place of the swing, and attackType is left
			// unchanged.
			if (BossSpellCast()) {
				return;
			} else {
				if (attackType == 1) {
					attackType = 2;
					enemyAnim.Play("Attack");
				} else if (attackType == 2) {
					attackType = 3;
					enemyAnim.Play("Attack2");
				} else {
					attackType = 1;
					enemyAnim.Play("Attack4");
				}
			}
		}
	}

	/// <summary>
	/// Casts only below 90% health and when the throw cooldown is free. With maxHealth 1000: at 850
	/// the check passes, but 850 is above 750, so the boss casts a shockwave and flips
	/// alternateCast to true. At 700 the flag is true, so the next cast is another shockwave and
	/// the flag flips back. The cast after that is the hammer. The hammer queues HammerLoop, which
	/// TargetAquired or MarkCounter later ends.
	/// </summary>
	public bool BossSpellCast() {
		Vector3 targetDir = playerTrans.position - enemyTrans.position;

		float dist = targetDir.sqrMagnitude;
			if (!throwCD && attributes.health <= attributes.maxHealth * 0.9f) {
					StartCoroutine(ThowCD());
					
					if (!alternateCast && attributes.health <= attributes.maxHealth * 0.75f) {
						enemyAnim.CrossFade("HammerStart");
						enemyAnim.CrossFadeQueued("HammerLoop");
					} else {
						PlayAnimation("Shockwave");
						EnemySFX.sfx.InfantryBossSpellShockwave(enemyTrans, false);
					}

					alternateCast = !alternateCast;

					return true;
			}

		return false;
	}

	public void SlowAnimSpeed() {
		if (!ValidAttack()) {
			return;
		}

		enemyAnim["Attack"].speed = 1f;
		enemyAnim["Attack2"].speed = 1f;
	}

	/// <summary>
	/// Animation speeds come from bossStats by slot: 1 to 3 for the swings, 4 for the hammer start,
	/// 5 for the shockwave and 6 for the dash.
	/// </summary>
	public override void SetAnims() {
		if (!ValidAttack()) {
			return;
		}

		enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
		enemyAnim["Attack"].speed = bossStats.GetAttackAnimSpeed(1);
		enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2);
		enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeed(3);
		enemyAnim["HammerStart"].speed = bossStats.GetAttackAnimSpeed(4);
		enemyAnim["HammerEnd"].speed = 1;
		enemyAnim["Idle"].speed = 1;
		enemyAnim["Shockwave"].speed = bossStats.GetAttackAnimSpeed(5);
		enemyAnim["SwordDash"].speed = bossStats.GetAttackAnimSpeed(6);
	}
	
	public void InfantrySpell() {
	}

	/// <summary>
	/// Restores the base swing speeds. Attack calls this before every swing, so a boost from
	/// BoostSpeed lasts only until the next swing.
	/// </summary>
	public void SetAttackSpeed() {
		enemyAnim["Attack"].speed = bossStats.GetAttackAnimSpeed(1);
		enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2);
		enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeed(3);
	}
	
	public void BoostSpeed() {
		enemyAnim["Attack"].speed = bossStats.GetAttackAnimSpeedBoost(1);
		enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeedBoost(2);
		enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeedBoost(3);
	}
	
	public void SlowDashAnimSpeed() {
		if (!ValidAttack()) {
			return;
		}

		enemyAnim["SwordDash"].speed = 1f;
	}

	/// <summary>
	/// Resistance applies only to spell damage above zero. The frost slow on the player runs before
	/// the Dead check, so it also fires on a boss that is already dead. The death sequence is
	/// guarded by eState != Dead.
	/// </summary>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
		if (IgnoreDamage() || !IsReady()) {
			return;
		}

		if (damage > 0 && IsSpellDamage(dType)) {
			damage = ResistanceReduction(damage, isRange);
		}
		
		if (GetEnemyParticles().IsIceArmorActive()) {
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}

		if (eState == EnemyState.Dead) {
			return;
		}
		
		//CONTACT
		Reaction(rune, knockBack);
		Blood(damage, isRange, dType);

		if (rune != RuneManager.RuneType.None) {
			StartCoroutine(Status(rune, 3));
		}

		//HP
		InflictDamage(rune, dType, isRange);
		
		if (damage > 0) {
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}

		//POSTMORTEM
		if (attributes.health <= 0) {
			if (eState != EnemyState.Dead) {
				DisableAllParticles();
				movementSpeed = 0f;
				Stop();
				OffParticles();
				navMesh.speed = 0f;
				NavMesh(false);
				enemyLockOn.HideLockOn();
				WeaponTrail2Off();
				WeaponTrailOff();
				EnemyManager.eManager.KillAll(this);
				CutSceneCamera.cutScene.DeathCam(this, true);
                DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, hand: hand);
                BossDeath();
			}
		}
	}

	public override void DisableAllParticles() {
		base.DisableAllParticles();
		OffParticles();
	}
	
	void HammerThrow() {
		if (!ValidAttack()) {
			return;
		}

		EnemySFX.sfx.HammerWoosh(enemyTrans);
		Hammer();
	}

	/// <summary>
	/// Electricity is turned off before the validity check so it clears even on an interrupted
	/// throw. The hammer spawns at hammerPos facing the boss's forward direction.
	/// </summary>
	void Hammer() {
		hammerElectricity.SetActive(false);

		if (!ValidAttack()) {
			return;
		}
		
		GameObject pf2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossHammer, false);
		pf2.transform.position = hammerPos.transform.position;
		pf2.GetComponent<Arrow>().SetParent(this);
		pf2.transform.forward = enemyTrans.forward;
	}
	
	/// <summary>
	/// Damage lands only if Update's hit-range flag is set and IsInArc passes. Otherwise only the
	/// sounds play.
	/// </summary>
	public void PlaySwordSound() {
		hammerElectricity.SetActive(false);

		if (!ValidAttack()) {
			return;
		}

		EnemySFX.sfx.DevaAttack(enemyTrans);
		EnemySFX.sfx.Woosh(enemyTrans);
		
		if (CanDamagePlayer() && IsInArc()) {
			int knockbackMod = 2;
		
			Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 10, knockbackMod);
			Player.player.GetPlayerEffects().ArrowSlashHit(this);
			EnemySFX.sfx.InfantryHit(enemyTrans);
		}
	}
	
	public void PlayAttackSound() {
		hammerElectricity.SetActive(false);

		if (!ValidAttack()) {
			return;
		}
		
		EnemySFX.sfx.HammerWoosh(enemyTrans);
		EnemySFX.sfx.DevaAttack(enemyTrans);

		if (CanDamagePlayer() && IsInArc()) {
			int damageMod = 1;
			
			int knockbackMod = 2;
			
			Player.player.HPLoss(this, GetDamage() * damageMod, sAttack, enemyTrans.position - Player.player.transform.position, 10, knockbackMod);
			Player.player.GetPlayerEffects().ArrowSlashHit(this);
			EnemySFX.sfx.InfantryHammerHit(enemyTrans);
		}
	}
	
	/// <summary>
	/// Chooses the recovery path. After a shockwave, dash or hammer end, the boss waits attackDelay
	/// in DelayAfterSpell. After a swing, it waits in WaitBeforeNextAttack, and the wait depends on
	/// whether the swing hit.
	/// </summary>
	public void AttackFinished() {
		OffParticles();
		
		_timeStartedDashing = -1f;
		
		if (enemyAnim.IsPlaying("Shockwave") || enemyAnim.IsPlaying("SwordDash") || enemyAnim.IsPlaying("HammerEnd")) {
			StartCoroutine(DelayAfterSpell());
		} else {
			StartCoroutine(WaitBeforeNextAttack(!successHit));
		}
	}
	
	public void CanCancelDash() {
		canCancelDash = true;
	}
	
	public void SwordDashTrigger() {
		swordDashTrigger.Play();
		
		GetSound().Reset();
	}
	
	/// <summary>
	/// On an invalid attack it only allows cancelling. Otherwise, setting _timeStartedDashing lets
	/// Update start moving the body and ramping dashMS, and the boss goes to the Charger layer with
	/// the sword collider on.
	/// </summary>
	public void DashForward() {
		if (!ValidAttack()) {
			CanCancelDash();
			return;
		}

		dashParticle.SetActive(true);
		canCancelDash = false;
		EnemySFX.sfx.Dash(enemyTrans);
		_timeStartedDashing = Time.time;
		ChangeLayer(Layers.Layer.Charger);
		movementSpeed = GetMS();
		dashStarted = true;
		swordCollider.enabled = true;
	}
	
	public void ChargeDash() {
		chargeParticle.SetActive(true);
		GetSound().AddSoundFile(EnemySFX.sfx.InfantryBossHammerThrow(enemyTrans));
	}
	
	/// <summary>
	/// Resets the same dash state as OffParticles, and also stops movement and navigation.
	/// </summary>
	public void Stop() {
		dashParticle.SetActive(false);
		NavMesh(false);
		_timeStartedDashing = -1f;
		ChangeLayer(Layers.Layer.Enemy);
		dashMS = 1f;
		WeaponTrail2Off();
		swordCollider.enabled = false;
		dashStarted = false;
		movementSpeed = 0;
		chargeParticle.SetActive(false);
	}
	
	/// <summary>
	/// Runs only outside special states. It returns to Chase after dur seconds only if nothing else
	/// changed the state in the meantime.
	/// </summary>
	IEnumerator DelayChase(float dur) {
		if (sState == SpecialState.None) {
			ResumeRotation();
			eState = EnemyState.Wait;
			PlayAnimation("Idle");
			movementSpeed = 0;
			OffParticles();
			yield return StartCoroutine(WaitForSecondsPausable(dur));
			
			if (eState == EnemyState.Wait && sState == SpecialState.None) {
				StunEffect(false);
				eState = EnemyState.Chase;
			}
		}
	}
	
	/// <summary>
	/// Turns navigation on and waits 0.5 seconds before the first Chase, unless a special state or
	/// another state took over.
	/// </summary>
	IEnumerator DelayAttack() {
		NavMesh(true);
		movementSpeed = 0;
		eState = EnemyState.Wait;
		OffParticles();
		yield return StartCoroutine(WaitForSecondsPausable(.5f));
		
		if (eState == EnemyState.Wait && sState == SpecialState.None) {
			eState = EnemyState.Chase;
		}
	}
	
	public void AttackStarted() {
	}
	
	/// <summary>
	/// Resets the chase timer and the swing speeds, then lets PlayAnimation pick a spell or the
	/// next swing.
	/// </summary>
	void Attack() {
		OffParticles();
		chaseTimer = 0;
		PlayAnimation("Idle");
		eState = EnemyState.Attacking;
		SetAttackSpeed();
		PlayAnimation("Attack");
	}
	
	/// <summary>
	/// Compares the dot product of forward with the unnormalized offset to 0.866. For example, a
	/// target 2 units straight ahead gives 2 and returns true, while one 0.5 units ahead returns
	/// false.
	/// </summary>
	public bool IsInFront(Transform otherObj) {
		float angle = Vector3.Dot(enemyTrans.TransformDirection(Vector3.forward), otherObj.position - enemyTrans.position);
		
		if(angle > 0.866f) {
			return true;
		} 
		
		return false;
	}
	
	IEnumerator CritCD() {
		critCD = true;
		
		yield return StartCoroutine(WaitForCoolDown(20f));
		
		critCD = false;
	}
	
	IEnumerator ThowCD() {
		throwCD = true;
		
		yield return StartCoroutine(WaitForCoolDown(20f));
		
		throwCD = false;
	}
	
	IEnumerator DashCD() {
		dashCD = true;
		
		yield return StartCoroutine(WaitForCoolDown(20f));
		
		dashCD = false;
	}
	
	/// <summary>
	/// Resets the dash start time, which restarts Update's dashMS ramp from 1.
	/// </summary>
	public void DashUpdate() {
		_timeStartedDashing = Time.time;
	}
	
	/// <summary>
	/// Order matters. The hit-range flag updates before the pause check, frozen or stunned states
	/// stop movement before any dash handling, and the attack-state early return comes before the
	/// chase decisions.
	/// </summary>
	void Update() {
		if (IsHidden()) {
			return;
		}

		if (sink) {
			return;
		}
		
		EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

		if (eState == EnemyState.InitDelay) {
			SlerpTowards(playerTrans.position, 15f);
			controller.SimpleMove(enemyTrans.forward * movementSpeed);
			return;
		}
		
		Vector3 targetDir = playerTrans.position - enemyTrans.position;
		float dist = targetDir.sqrMagnitude;

		// Draws a vertical line from 100 units above hammerShockPos down to it, every frame while
		// the charge effect is active.
		if (hammerCharge.activeInHierarchy) {
			hammerCharge.GetComponent<LineRenderer>().SetVertexCount(2);
			hammerCharge.GetComponent<LineRenderer>().SetPosition(0, hammerShockPos.transform.position + new Vector3(0f, 100f, 0f));
			hammerCharge.GetComponent<LineRenderer>().SetPosition(1, hammerShockPos.transform.position);
		}
		
		if (isSpell) {
			movementSpeed = 0;
			return;
		}
		
		
		// Distances are compared squared. Attack uses damageRange1, and every other clip uses
		// damageRange2.
		if (enemyAnim.IsPlaying("Attack")) {
			if (dist < bossStats.damageRange1 * bossStats.damageRange1) {
				enemyHitRange = true;
			} else {
				enemyHitRange = false;
			}
		} else {
			if (dist < bossStats.damageRange2 * bossStats.damageRange2) {
				enemyHitRange = true;
			} else {
				enemyHitRange = false;
			}
		}

		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
			return;
		}



		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned) {
			movementSpeed = 0;
			return;
		}
		// During Attack4 the boss stops inside attack range. Outside it, the boss pushes forward
		// only if MoveAhead armed attack3Dash.
		if (enemyAnim.IsPlaying("Attack4") && GetEnemyState() == EnemyState.Attacking) {
			NavMesh(false);

			if (dist < bStats.attackRange * bStats.attackRange) { //DISTANCE
				movementSpeed = 0;
			} else {
				if (attack3Dash) {
					StopRotation();
					movementSpeed = GetMS() * dashSpeed;
				}
			}
			
			controller.SimpleMove(enemyTrans.forward * movementSpeed);
			return;
		}
		
		if (enemyAnim.IsPlaying("Death")) {
			if (attack3Dash) {
				movementSpeed = -GetMS() * 0.5f;
			}
			
			controller.SimpleMove(enemyTrans.forward * movementSpeed);
			return;
		}
		
		if (eState == EnemyState.Wait) {
			NavMesh(false);
		}

		if (GetEnemyState() == EnemyState.Dead || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene || isDead) {
			return;
		}

		enemyLockOn.AsuraMarker();
		
		// dashMS ramps from 1 to 5 over 0.5 seconds after DashForward. At 0.25 seconds it is 3,
		// and Lerp holds it at 5 after that. Before DashForward the start time is -1, so the body
		// does not move.
		if (enemyAnim.IsPlaying("SwordDash") || enemyAnim.IsPlaying("Attack4")) {
			
			if (GetEnemyState() == EnemyState.Attacking) {
				NavMesh(false);
				
				if (!stopRotation && enemyAnim.IsPlaying("Attack4")) {
					SlerpTowards(playerTrans.position, 15f);
				}
					
				if (enemyAnim.IsPlaying("SwordDash")) {
					float timeSinceStarted = Time.time - _timeStartedDashing;
					float percentageComplete = timeSinceStarted / 0.5f;
					
					dashMS = Mathf.Lerp(1.0f, 5f, percentageComplete);
				}
				
				if(_timeStartedDashing != -1) {
					movementSpeed = GetMS();
					controller.SimpleMove(enemyTrans.forward * movementSpeed);
				}
				
				
				return;
			}
		}
		
		StuckChecker();
		
		// These states already own the boss's movement, so the chase logic is skipped for them.
		if (eState == EnemyState.Reaction || eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2) {
			return;
		}

		ResumeRotation();

		if (dist < (bStats.attackRange + bonusAttackRange) * (bStats.attackRange + bonusAttackRange)) { //DISTANCE
			if (eState == EnemyState.Chase) {
				PlayAnimation("Idle");
				movementSpeed = 0;
				Attack();
			}
		} else if (eState == EnemyState.Chase) {

				// dist is squared, so 8 is about 2.83 units. A dash needs the player farther than
				// that, health at or below 70%, and a free dash cooldown. Inside that distance the
				// boss runs with dashMS 1.35.
				if (dist > 8f && !dashCD && attributes.health <= attributes.maxHealth * 0.7f) {
					dashMS = 1f;
					StartCoroutine(DashCD());
					StateChanger(EnemyState.Attacking);
					PlayAnimation("SwordDash");
					ResumeRotation();
					navMesh.speed = 0f;
					
					movementSpeed = 0;
				} else if (dist <= 8f) {
					PlayAnimation("Run");
					
					dashMS = 1.35f;
					movementSpeed = GetMS();
				} else {
					dashMS = 1f;
					PlayAnimation("Run");
					movementSpeed = GetMS();
					
				}
		} else {
			dashMS = 1f;
			movementSpeed = GetMS();
			eState = EnemyState.Chase;
			PlayAnimation("Run");
		}
	}
	
	
	/// <summary>
	/// Loads the lock-on marker at bStats.lockSpeed and starts an 8-second limit on the hammer
	/// loop.
	/// </summary>
	void InitMarker() {
		if (!ValidAttack()) {
			return;
		}

		enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.Spotter);
		
		StartCoroutine(MarkCounter());
	}
	
	/// <summary>
	/// If the hammer is still looping after 8 seconds, the boss drops it with no end animation.
	/// </summary>
	IEnumerator MarkCounter() {
		yield return StartCoroutine(WaitForSecondsPausable(8f));
		
		if (enemyAnim.IsPlaying("HammerLoop") && ValidAttack()) {
			DisableHammerThrow();
		}
	}
	
	/// <summary>
	/// The lockOn guard makes a second acquisition do nothing. Otherwise it ends the hammer with
	/// the HammerEnd animation.
	/// </summary>
	public override void TargetAquired() {
		enemyLockOn.StopMarker();

		if (!ValidAttack()) {
			return;
		}
		
		if (eState == EnemyState.Dead || enemyLockOn.lockOn) {
			return;
		}
		enemyLockOn.lockOn = true;
		DisableHammerThrow(true);
	}
	
	IEnumerator DelayLockOff() {
		enemyLockOn.ShowLockOn();
		
		yield return new WaitForSeconds(0.3f);
		
		enemyLockOn.HideLockOn();
	}
	
	/// <summary>
	/// With animate, HammerEnd plays and the short lock-on flash runs. Without it, the boss goes
	/// straight to Idle and AttackFinished.
	/// </summary>
	void DisableHammerThrow(bool animate = false) {
		enemyLockOn.StopMarker();

		GetSound().Reset();
		AttackParticleOff();

		if (animate) {
			StartCoroutine(DelayLockOff());
			PlayAnimation("HammerEnd");
		} else {
			OffParticles();
			PlayAnimation("Idle");
			AttackFinished();
		}
		
		enemyLockOn.lockOn = false;
	}
	
	public override void StunTrigger() {
		OffParticles();
		Stop();
	}
	
	public override void FreezeTrigger() {
		OffParticles();
		Stop();
	}

	public void ChargeOn() {
	}

	public override void FixedUpdate() {
		base.FixedUpdate();
		DetectCollision();
	}
	
	/// <summary>
	/// During a SwordDash, casts a ray 1.8 units forward from half a unit above the feet, against
	/// the Wall layer only. A hit tagged Wall or Collision ends the dash.
	/// </summary>
	private void DetectCollision() {
		if (GetEnemyState() == EnemyState.Attacking && enemyAnim.IsPlaying("SwordDash")) {
			Vector3 up = enemyTrans.position + new Vector3(0, 0.5f, 0);
			RaycastHit hit;
			int mask = 1 << (int)Layers.Layer.Wall;
			if (Physics.Raycast(up, enemyTrans.forward, out hit, 1.8f, mask)) {
				if (hit.transform != transform) {
					if (hit.transform.tag == Tag.Wall.ToString() || hit.transform.tag == Tag.Collision.ToString()) {
						WallCollision();
						Stop();
					}
				}
			}
		}
	}
}
