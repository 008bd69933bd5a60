/*
 * Drives a stationary ranged elephant enemy that fires pooled cannon projectiles, with separate
 * behaviour for the rapid-fire unit type and for champion units. Update is a per-frame state
 * machine: once in range and allowed to attack, a chasing enemy either starts an attack animation
 * or, as the "Fear" champion, a shout, and otherwise it runs after the player. The shot, shout and
 * attack-end methods spawn projectiles and return control through AttackEnd, which alternates
 * between waiting and running around. The float rapidShooter is shared reload state: attacks and
 * RapidCD drain and refill it, ResetShots and reactions set it full, and CanAttack reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TelriTor;

public class ElephantRanged : Enemy {
	
	/// <summary>
	/// Spawn points passed to CannonShot: PlayAttackSound uses cannonPos, LeftShot uses leftPos and
	/// RightShot uses rightPos.
	/// </summary>
	public Transform cannonPos, leftPos, rightPos;
	/// <summary>
	/// Disabled in Init for non-rapid units; DropWeapon reuses it to slide the detached weapon down
	/// to ground height.
	/// </summary>
	public TweenPosition tpos;
	public GameObject gunCharge, gunCharge2;
	public ParticleSystem gunShot, gunShot2;
	public Transform shoutPos;
	public List<GameObject> gunSmoke;
	public ParticleSystem fearShout;
	
	/// <summary>
	/// Original parent of weapon1, captured on the first Init so later Inits can reattach the
	/// weapon after DropWeapon has unparented it.
	/// </summary>
	Transform gunBone;

	/// <summary>
	/// Vector3.zero means "not captured yet", so a weapon whose real local pose is exactly zero is
	/// re-captured on every Init instead of restored.
	/// </summary>
	Vector3 gunAngle = Vector3.zero, gunPos = Vector3.zero;
	/// <summary>
	/// Number of attacks between run-arounds, reseeded with SystemRandValue(2,5) in MarkReady and
	/// after each run-around in AttackEnd.
	/// </summary>
	protected int attackInterval = 2;

	UISlider rapidBar;
	public GameObject rapidPrefab;
	public Transform rapidTrans;
	public float reloadSpeed = 20f;
	
	public override void PoolIt()
	{
		base.PoolIt();
	}
	
	/// <summary>
	/// Champions first fetch their display name, update the boss UI and play the intro cutscene.
	/// Reinforcement, champion and arena spawns taunt and get a 2 s InitDelay, while other spawns
	/// get 0.1 s.
	/// </summary>
	public override void MarkReady()
	{
		
		if(IsChamp())
		{	
			string name = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(),"name");
			EnemyManager.eManager.UpdateBossName(name, null, champName);
			CutSceneCamera.cutScene.EnemyIntro(name);		
			gameObject.SetActive(true);
		}

		
		base.MarkReady();
		if(EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena())
		{
			enemyAnim.Stop();
			PlayAnimation("SpawnTaunt3");
			StartCoroutine(InitDelay(2.0f));
		}
		else
		{
			StartCoroutine(InitDelay(0.1f));
		}
		attackInterval = OgreUltis.SystemRandValue(2,5);
		StartCoroutine(ChampCD());
	}
	

	/// <summary>
	/// Setting rapidShooter and reloadDelay both to 4 makes CanAttack true at once, so a fresh
	/// rapid unit can fire without waiting for a reload.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		rapidShooter = 4f;
		reloadDelay = 4f;
		enemyTrans = gameObject.transform;	
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
		movementSpeed = 0.00f;
		SetAnims();
		PlayAnimation("SpawnTaunt3");
		if(gunCharge != null)
		{
			gunCharge.SetActive(false);
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(false);
		}
		if(gunShot != null)
		{
			gunShot.Stop();
		}
		if(gunShot2 != null)
		{
			gunShot2.Stop();
		}
		if(fearShout != null)
		{
			fearShout.Stop();
		}
		foreach(GameObject go in gunSmoke)
		{
			go.SetActive(false);
		}

		champCD = false;
		// Only non-rapid units carry the droppable weapon, so only they restore its parent, local
		// position and rotation here.
		if(GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			tpos.enabled = false;
			if(gunBone == null)
			{
				gunBone = weapon1.transform.parent;
			}
			else
			{
				weapon1.transform.parent = gunBone;
			}
			if(gunPos == Vector3.zero)
			{
				gunPos = weapon1.transform.localPosition;
			}
			else
			{
				weapon1.transform.localPosition = gunPos;
			}
			if(gunAngle == Vector3.zero)
			{
				gunAngle = weapon1.transform.localEulerAngles;
			}
			else
			{
				weapon1.transform.localEulerAngles = gunAngle;
			}
			
			weapon1.gameObject.SetActive(true);
		}
		StartCoroutine(LookChecker());
	}

	public override void IdleLook()
	{
		// Starts a new look only when neither look is already playing, so repeated calls don't
		// restart one halfway through.
		if(!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
		{
			int randIdleLook = OgreUltis.SystemRandValueMaxInclusive(1,2);
			if(randIdleLook == 1){
				PlayAnimation("IdleLook1");
			}
			else if(randIdleLook == 2){
				PlayAnimation("IdleLook2");
			}
		}
	}

	/// <summary>
	/// Instantiates rapidPrefab under the UI camera that renders its layer and resets the local
	/// transform so the parent adds no offset. HPUI is then pointed at rapidTrans. If no camera is
	/// found, nothing is created and rapidBar stays null.
	/// </summary>
	void LoadRapidBar()
	{
		UICamera uiCam = UICamera.FindCameraForLayer(rapidPrefab.layer);
		if(uiCam != null)
		{
			GameObject parentObj = uiCam.gameObject;
			UIAnchor anchor = parentObj.GetComponent<UIAnchor>();
			if(anchor != null)
			{
				parentObj = anchor.gameObject;
			}
			
			GameObject temp = (GameObject) Instantiate(rapidPrefab);
			rapidBar = temp.GetComponent<UISlider>();
			Transform tempTrans = temp.transform;
			tempTrans.parent = parentObj.transform;
			tempTrans.localPosition = Vector3.zero;
			tempTrans.localRotation = Quaternion.identity;
			tempTrans.localScale = Vector3.one;
			HPUI hp = temp.GetComponent<HPUI>();
			if(hp != null)
			{
				hp.target = rapidTrans.transform;
			}
		}
	}

	public void ActivateSmoke(bool enable)
	{
		if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			foreach(GameObject go in gunSmoke)
			{
				go.SetActive(enable);
			}
		}
	}

	/// <summary>
	/// Hides both charge effects, shows the rapid unit's smoke and starts the RapidCD reload.
	/// </summary>
	void Smoked()
	{
		if(gunCharge != null)
		{
			gunCharge.SetActive(false);
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(false);
		}
		ActivateSmoke(true);
		StartCoroutine(RapidCD());
	}

	/// <summary>
	/// Skipped while stunned. With the Cold special attack, gunCharge stays hidden and the frost
	/// charge sound plays instead of the pyro one; gunCharge2 is shown either way.
	/// </summary>
	void ActivateGunCharge()
	{
		if(enemyAnim.IsPlaying("Stun"))
		{
			return;
		}
		if(sAttack != SpecialAttack.Cold)
		{
			if(gunCharge != null)
			{
				gunCharge.SetActive(true);
			}
			EnemySFX.sfx.PyroCharge(enemyTrans);
		}
		else
		{
			EnemySFX.sfx.FrostCharge(enemyTrans);
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(true);
		}
		
	}
	/// <summary>
	/// Hides the charge effects and, for non-rapid units only, plays the muzzle particles.
	/// </summary>
	void DeactiveGunCharge()
	{
		if(gunCharge != null)
		{
			gunCharge.SetActive(false);
		}
		if(GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			gunShot.Play();
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(false);
			if(gunShot2 != null && GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged)
			{
				gunShot2.Play();
			}
		}
	}

	/// <summary>
	/// Regular and rapid attack speeds are multiplied by bloodLustAS, but the champion attacks use
	/// the base attack speed only.
	/// </summary>
	public override void SetAnims()
	{
		enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
		enemyAnim["Idle"].speed = 1.0f;
		enemyAnim["RangeAttack2"].speed = stats.GetAttackAnimSpeed(1)*bloodLustAS;
		if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			enemyAnim["RapidShot1"].speed = stats.GetAttackAnimSpeed(1)*bloodLustAS;
			enemyAnim["RapidShot2"].speed = stats.GetAttackAnimSpeed(1)*bloodLustAS;
			enemyAnim["RapidShot3"].speed = stats.GetAttackAnimSpeed(1)*bloodLustAS;
		}
		if(IsChamp())
		{
			enemyAnim["ChampAttack1"].speed = stats.GetAttackAnimSpeed(1);
			enemyAnim["ChampAttack2"].speed = stats.GetAttackAnimSpeed(1);
			enemyAnim["ChampAttack3"].speed = stats.GetAttackAnimSpeed(1);
		}

	}

	public override void PlayAnimation(string animName, bool spellHit = false)
	{
		// A playing Death animation blocks every other request, so a corpse can't be pulled back
		// into a reaction or attack.
		if(enemyAnim.IsPlaying("Death"))
		{
			return;
		}
		if(animName == "Reaction")
		{
			// Because && binds tighter than ||, spellHit alone forces the reaction even during an
			// attack. Otherwise a hit only interrupts when no attack clip is playing. Setting
			// rapidShooter to 4 marks the rapid unit as reloaded after the interruption.
			if(!enemyAnim.IsPlaying("RangeAttack2") && !enemyAnim.IsPlaying("ChampAttack1")
			   && !enemyAnim.IsPlaying("ChampAttack2") && !enemyAnim.IsPlaying("ChampAttack3")
			   && !enemyAnim.IsPlaying("RapidShot3") && !enemyAnim.IsPlaying("RapidShot2") 
			   && !enemyAnim.IsPlaying("RapidShot1") || spellHit)
			{
				rapidShooter = 4f;
				DeactiveGunCharge();
				hitBySpell = spellHit;
				React1Anim();			
			}
		}
		else if(animName == "Absorb")
		{
			enemyAnim.CrossFade("Absorb");
		}
		else if(animName == "SpawnTaunt3")
		{
			enemyAnim.Play("SpawnTaunt3");
			enemyAnim.PlayQueued("Idle");
		}
		else if(animName == "SpawnTaunt")
		{
			if(OgreUltis.SystemRand(50))
			{
				enemyAnim.Play("SpawnTaunt1");
				enemyAnim.PlayQueued("Idle");
			}
			else
			{
				enemyAnim.Play("SpawnTaunt2");
				enemyAnim.PlayQueued("Idle");
			}
		}
		else if(animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		else if(animName == "Death")
		{
			enemyAnim.enabled =true;
			enemyAnim["Death1"].speed = 1f;
			enemyAnim["Death2"].speed = 1f;
			if(OgreUltis.SystemRand(50))
			{
				enemyAnim.CrossFade("Death1");
			}
			else
			{
				enemyAnim.CrossFade("Death2");
			}


		}
		else if(animName == "Idle")
		{
			enemyAnim.CrossFade("Idle");
		}
		else if(animName == "RangeAttack2")
		{
			// Setting rapidShooter to 0 makes CanAttack false until RapidCD refills it. The queue
			// plays RapidShot1, RapidShot2 twice, then RapidShot3.
			if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
			{
				rapidShooter = 0f;
				enemyAnim.CrossFade("RapidShot1");
				enemyAnim.CrossFadeQueued("RapidShot2");
				enemyAnim.CrossFadeQueued("RapidShot2");
				enemyAnim.CrossFadeQueued("RapidShot3");
			}
			else if(IsChamp())
			{
				enemyAnim.CrossFade("ChampAttack1");
				enemyAnim.CrossFadeQueued("ChampAttack2");
				enemyAnim.CrossFadeQueued("ChampAttack3");
			}
			else
			{
				enemyAnim.CrossFade("RangeAttack2");
			}
		}
		else if(animName == "Incinerate"){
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
		else if(animName == "Electrocute"){
			enemyAnim.CrossFade("Electrocute");
		}
		else if(animName == "IdleLook1")
		{
			enemyAnim.CrossFade("IdleLook1");
		}
		else if(animName == "IdleLook2")
		{
			enemyAnim.CrossFade("IdleLook2");
		}
	}
	
	
	/// <summary>
	/// Marks the reload as full and hides the charge effects. Stun, freeze and unfreeze all call
	/// this so an interrupted charge doesn't stay visible.
	/// </summary>
	void ResetShots()
	{
		rapidShooter = 4f;
		if(gunCharge != null)
		{
			gunCharge.SetActive(false);
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(false);
		}
	}

	public override void StunTrigger()
	{
		ResetShots();
	}

	public override void FreezeTrigger()
	{
		ResetShots();
	}

	public override void RemoveFreeze()
	{
		ResetShots();
	}

	/// <summary>
	/// Holds champCD true for 10 s of unpaused time after MarkReady.
	/// </summary>
	protected IEnumerator ChampCD()
	{
		champCD = true;
			yield return StartCoroutine(WaitForSecondsPausable(10.0f));
			champCD = false;

	}

	void ShoutParticle()
	{
		fearShout.Play();
	}

	/// <summary>
	/// Spawns the pooled FearAOE at shoutPos, owned by this enemy and facing the same way.
	/// </summary>
	public void Shout()
	{
		if(!ValidAttack())
		{
			return;
		}
		EnemySFX.sfx.ElephantBossFearAttackElephantSound(enemyTrans);
		
		GameObject arrowGO = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FearAOE).gameObject;
		arrowGO.transform.position = shoutPos.position;
		arrowGO.GetComponent<Arrow>().SetParent(this);
		arrowGO.transform.forward = enemyTrans.forward;
	}
	/// <summary>
	/// Refills rapidShooter from 0 in four steps over the length of RapidShot3. For example, a 1.2
	/// s clip gives a 0.3 s delay, so the value reaches 4, equal to reloadDelay, after 1.2 s of
	/// unpaused time. If ResetShots sets it to 4 midway, the remaining steps push it above 4, which
	/// still passes CanAttack.
	/// </summary>
	private IEnumerator RapidCD()
	{
		rapidShooter = 0f;
		float delay = enemyAnim["RapidShot3"].length/(4f);
		for (int i = 0; i < 4; i++)
		{
			yield return StartCoroutine(WaitForSecondsPausable(delay));
			rapidShooter++;
		}
	}

	/// <summary>
	/// Puts the enemy into Wait for attackDelay before it can chase again.
	/// </summary>
	public void ShoutEnd()
	{
		StartCoroutine(DelayAttack());
	}

	/// <summary>
	/// Detaches the weapon and tweens it from its current position straight down to y = 0; Init
	/// reattaches it.
	/// </summary>
	public void DropWeapon()
	{
		if(GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			weapon1.parent = null;
			tpos.from = weapon1.position;
			tpos.to = new Vector3(weapon1.position.x, 0, weapon1.position.z);
			tpos.PlayForward();
		}
	}

	/// <summary>
	/// shoutCD blocks the Fear champion's shout for 8 s via FusRoDah.
	/// </summary>
	private bool champCD, shoutCD;
	private IEnumerator FusRoDah()
	{
		shoutCD = true;
		yield return StartCoroutine(WaitForSecondsPausable(8.0f));
		shoutCD = false;
	}

	/// <summary>
	/// Early-out order matters: hidden, then sinking, then the boss HP update, then the
	/// non-champion vision check, then dead, initialising or not ready, then pause, then
	/// spellcasting. Only after these does the stun, freeze and state logic run.
	/// </summary>
	void Update () 
	{
		if(IsHidden())
		{
			return;
		}
		if(sink)
		{
			// A sinking body moves down 0.5 units per second in world space.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
			return;
		}

		if(IsChamp())
		{
			EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);
		}

		if(VisionCheck() && !IsChamp())
		{
			WaitIdleCheck();
			return;
		}
		if(eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
		{
			// A dead enemy keeps sliding forward at its last movementSpeed while the controller
			// stays enabled.
			if(eState == EnemyState.Dead && controller.enabled)
			{
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
		{
			return;
		}
		Vector3 dTrans = playerTrans.position - enemyTrans.position;
		float distSqr = dTrans.sqrMagnitude;
		
		if(isSpell)
		{
			StuckChecker();
			navMesh.speed = 0;
			movementSpeed = 0;
			return;
		}
		
		switch(sState)
		{
		case SpecialState.Stunned:
			StuckChecker();
			movementSpeed = 0;
			break;
		case SpecialState.Frozen:
			movementSpeed = 0;
			break;
		default:
			StuckChecker();
			switch(eState)
			{
			case EnemyState.Taunt:
			case EnemyState.Idle:
			case EnemyState.Reaction:
				break;
			case EnemyState.Run:
				break;
			case EnemyState.Frenzy:
			case EnemyState.Attacking:
			case EnemyState.Wait:
			case EnemyState.Wait2:
				break;
			default:
				ResumeRotation();
				// Compares squared distances to avoid a square root. For example, with attackRange
				// 10, the player must be within distSqr < 100.
				if(distSqr < eStats.attackRange*eStats.attackRange && CanAttack())
				{
					// Only a chasing enemy starts an attack. In other states handled here it just
					// resumes rotation and waits.
					if(eState == EnemyState.Chase)
					{
						stopRotation = false;
						movementSpeed = 0;	
						if(!shoutCD && IsChamp() && champName == "Fear")
						{
							StartCoroutine(FusRoDah());
							movementSpeed = 0;
							eState = EnemyState.Attacking;
							enemyAnim.CrossFade("Shout");
							enemyAnim.CrossFadeQueued("Idle");


						}
						else
						{
							Attack();
						}
					}
				}
				else
				{
					// Out of range or, for the rapid unit, still reloading: the enemy runs and
					// enters Chase.
					movementSpeed = GetMS();
					PlayAnimation("Run");
					eState = EnemyState.Chase;					
				}
				break;
			}
			break;
		}

		
	}

	/// <summary>
	/// Only the rapid unit is gated, until rapidShooter reaches reloadDelay; every other type can
	/// always attack.
	/// </summary>
	bool CanAttack()
	{
		if(rapidShooter < reloadDelay && GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// A delay of 0 means attackDelay. The state returns to Chase only if it is still Wait, so a
	/// state set meanwhile (for example Dead or Attacking) is not overwritten.
	/// </summary>
	IEnumerator DelayAttack(float delay =0)
	{
		if(delay == 0)
		{
			delay = attackDelay;
		}
		movementSpeed = 0;
		eState = EnemyState.Wait;
		PlayAnimation("Idle");
		yield return StartCoroutine(WaitForSecondsPausable(delay));
		if(eState == EnemyState.Wait)
		{
			eState = EnemyState.Chase;
		}
		
	}
	
	/// <summary>
	/// Spell damage is reduced by resistance first. Ice armor slows the player even when a shield
	/// then absorbs the hit. Knockback applies only to non-champions and non-ranged hits, and runes
	/// add a 3 s status.
	/// </summary>
	public override void DepleteHP (RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
	{
		if(IgnoreDamage() || !IsReady())
		{
			return;
		}
		if(damage > 0 && IsSpellDamage(dType))
		{
			damage = ResistanceReduction(damage, isRange,true);
		}
		
		if(GetEnemyParticles().IsIceArmorActive())
		{
			Player.player.GetPlayerEffects().FrostSlowPlayer();
		}
		
		if(!DestroyShield())
		{
			return;
		}
		Blood(damage, isRange, dType);
		
		if(eState == EnemyState.Dead)
		{
			return;
		}
		
		if(knockBack && !IsChamp() && !isRange)
		{
			EnemyKB(6f);
		}
		Tier2Reaction(rune, knockBack);
		
		if(rune != RuneManager.RuneType.None)
		{
			StartCoroutine(Status(rune, 3f));
		}
		
		InflictDamage(rune,dType,isRange);
		
		if(damage > 0)
		{
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		
		// The Dead check ensures DeathTrigger runs once even if more hits arrive in the same
		// frame.
		if(attributes.health <= 0 && eState != EnemyState.Dead)
		{
			DeathTrigger(rune, true, explosionDeath, true, true, true,true,hand);
		}
		
	}

	public override void DisableAllParticles()
	{
		if(gunCharge != null)
		{
			gunCharge.SetActive(false);
		}
		if(gunCharge2 != null)
		{
			gunCharge2.SetActive(false);
		}
		if(gunShot != null)
		{
			gunShot.Stop();
		}
		if(gunShot2 != null)
		{
			gunShot2.Stop();
		}
		
	}
	
	/// <summary>
	/// Hides the charge effects first, then chooses by unit. A regular unit fires one cold shot or
	/// three pyro shots. The rapid unit fires one rapid shot, flagged as a shatter shot for the
	/// "Shatter" champion. A champion fires only when its special attack is Cold; otherwise this
	/// spawns nothing.
	/// </summary>
	public void CannonShot(Transform pos)
	{
		if(!ValidAttack())
		{
			return;
		}
		GameObject go = null;
		GameObject go2 = null;
		GameObject go3 = null;
		
		DeactiveGunCharge();
		if(!IsChamp() && GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			
			
			if(sAttack == SpecialAttack.Cold)
			{
				EnemySFX.sfx.FrostShoot(enemyTrans);
				go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdCannonShot, false);
				go.transform.position = pos.position;
				go.transform.forward = enemyTrans.forward;
				go.GetComponent<Arrow>().SetParent(this);
			}
			else
			{
				EnemySFX.sfx.PyroShoot(enemyTrans);
				go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.CannonShot, false);
				go2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.CannonShot, false);
				go3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.CannonShot, false);
				
				go.transform.position = pos.position;
				go.transform.forward = enemyTrans.forward;
				go.GetComponent<Arrow>().SetParent(this);
				
				go2.transform.position = pos.position;
				// forward + right/4 turns the side shots about 14 degrees (atan 0.25) right and
				// left of centre.
				go2.transform.forward = enemyTrans.forward + enemyTrans.right/4f; 
				go2.GetComponent<Arrow>().SetParent(this);
				
				go3.transform.position = pos.position;
				go3.transform.forward = enemyTrans.forward - enemyTrans.right/4f;
				go3.GetComponent<Arrow>().SetParent(this);
			}
		}
		else if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
		{
			go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.RapidCannonShot, false);
			go.transform.position = pos.position;
			go.GetComponent<Arrow>().SetParent(this);
			go.transform.forward = enemyTrans.forward;
			if(GetChampName() == "Shatter")
			{
				go.GetComponent<FireBall>().IsShatterShot();
			}
		}
		else
		{
			// CHAMP

				if(sAttack == SpecialAttack.Cold)
				{
					EnemySFX.sfx.FrostShoot(enemyTrans);
					go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ChampColdCannonShot, false);
					go.transform.position = pos.position;
					go.transform.forward = enemyTrans.forward;
					go.GetComponent<Arrow>().SetParent(this);
				}
			
		}
	}

	/// <summary>
	/// Plays the attack sound, clears the reload and charge state, then fires from cannonPos.
	/// </summary>
	public void PlayAttackSound()
	{
		if(!ValidAttack())
		{
			return;
		}
		EnemySFX.sfx.HathiraAttack(enemyTrans, GetEStats().minPitchLevel);
		ResetShots();
		CannonShot(cannonPos);
	}
	
	/// <summary>
	/// Side shots hide their own charge and play their own muzzle particles before firing from
	/// leftPos or rightPos.
	/// </summary>
	public void LeftShot()
	{
		if(!ValidAttack())
		{
			return;
		}
		gunCharge.SetActive(false);
		gunShot.Play();
		CannonShot(leftPos);
	}

	public void RightShot() 
	{
		if(!ValidAttack())
		{
			return;
		}
		gunCharge2.SetActive(false);
		gunShot2.Play();
		CannonShot(rightPos);
	}

	public void AttackFinished()
	{
		AttackEnd();
	}

	/// <summary>
	/// Run-arounds happen when attackCounter is a multiple of attackInterval. With interval 3,
	/// attacks 3 and 6 trigger RunAround(0, 1.25) and the rest wait. After a reseed the check uses
	/// the new interval on the running count: at count 3 with a new interval of 4, the next
	/// run-around comes at count 4.
	/// </summary>
	public void AttackEnd()
	{
		ActivateSmoke(false);
		ResumeRotation();
		
		attackCounter++;
		if(attackCounter % attackInterval == 0)
		{
			attackInterval = OgreUltis.SystemRandValue(2,5);
			StartCoroutine(RunAround(0f,1.25f));
		}
		else
		{
			StartCoroutine(WaitBeforeNextAttack(true));
		}
	}

	
	
	
	/// <summary>
	/// Crossfading to Idle first and then RangeAttack2 lets the attack request override whatever
	/// was playing.
	/// </summary>
	void Attack()
	{
		stopRotation= false;
		eState = EnemyState.Attacking;
		PlayAnimation("Idle");
		PlayAnimation("RangeAttack2");
		
	}

	/// <summary>
	/// Keeps flee points at least 2 units from every object tagged Enemy, this one included, and
	/// removes the previous flee point. It then picks one at random and falls back to RandomPoint
	/// when nothing remains, including when the only candidate was the previous point.
	/// </summary>
	public override void GetNewFleePoint(float newDist=-1, float dist = 2.5f)
	{
		GameObject[] fleePointList = GameObject.FindGameObjectsWithTag("FleePoint"); 
		List<GameObject> enemyList = GameObject.FindGameObjectsWithTag("Enemy").ToList<GameObject>();
		List<GameObject> tempFleePoint = new List<GameObject>();
		for(int i=0; i < fleePointList.Length; i++)
		{
			bool fleeValid = true;
			for(int j =0; j < enemyList.Count; j++)
			{
				Vector3 dir = fleePointList[i].transform.position - enemyList[j].transform.position;
				float dirMag = dir.sqrMagnitude;
				if(dirMag < 2.0f * 2.0f)
				{
					fleeValid = false;
				}
				
				
			}
			if(fleeValid)
			{
				tempFleePoint.Add(fleePointList[i]);
			}
		}

		List<GameObject> tempList = new List<GameObject>(tempFleePoint);
		if(prevFleePoint != null && tempList.Contains(prevFleePoint.gameObject))
		{
			tempList.Remove(prevFleePoint.gameObject);
		}
		prevFleePoint = fleePoint;
		if(tempFleePoint.Count > 0)
		{
			int randPoint = OgreUltis.SystemRandValue(tempList.Count);
			
			if(tempList.Count > 0)
			{
				fleePoint = tempList[randPoint].transform;
			}
		}
		
		if(tempList.Count ==0)
		{
			RandomPoint(newDist, fleePointList);
		}
	}
}
