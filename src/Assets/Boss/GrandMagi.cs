using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class GrandMagi : Enemy {
	
	[Header("Boss")]
	public GameObject groundParticle;
	public ParticleSystem iceShot;
	public ParticleSystem iceShot2;
	public Transform shot1Pos;
	public Transform shot2Pos;
	public Transform defaultShotPos;
	public GameObject charge1;
	public GameObject charge2;
	public List<GameObject> chargeParticles;
	public ParticleSystem mageShotParticle;
	private List<GameObject> ultiBalls;
	public GameObject shieldPrefab;
	public Transform shieldTrans;
	private UISlider shieldBar;
	private bool moveBack;
	public GameObject deathParticle;
	private int shatterHitCount;
	private bool rapidShotCD;
	private bool electricCD;
	private bool blinkCD;
	private int lockOnCounter;

	/// <summary>
	/// Hides the shield bar and stops the hover sound before handing us back to the pool manager
	/// </summary>
	public override void PoolIt(){
		shieldBar.gameObject.SetActive(false);
		EnemySFX.sfx.LomashHoverStop();
		base.PoolIt();
	}

	/// <summary>
	/// Callback upon reaching the ground.
	/// </summary>
	public override void ReachedGround(){
		EnemySFX.sfx.DevaEntrance(enemyTrans);
	}
	
	
	/// <summary>
	/// Do base initialization AND specific boss initialization so the boss
	/// can do the entry cutscene/convo.  
	/// </summary>
	public override void Init(){
		base.Init();
		moveBack = false;
		ultiBalls = new List<GameObject>();
		shatterHitCount = 0;
		enemyTrans = transform; 																	// speed things up
		playerTrans = Player.player.transform; 														// speed things up
		enemyAnim = GetComponent<Animation>();														// animation variable is retrieved and set

		SetAttributes(); 																			// get the correct attributes from the stats script

		movementSpeed = 0;

		NavMesh(false); 																			// disable nav mesh use

		LoadShieldBar();
		shieldBar.gameObject.SetActive(false);
		SetAnims();
		HideIt();
	}

	/// <summary>
	/// Activates the shield and sets its position to the correct spot.
	/// </summary>
	public void ActivateShield(){
		if(shield == null){
			var Obj = Instantiate(Resources.Load("LomashShield")) as GameObject;
			Obj.transform.parent = enemyTrans;
			shield = Obj;
			shield.transform.localPosition = new Vector3(0, .201f, 0);
		}
		StartShield();
	}



	/// <summary>
	/// Start up all our code stuff (like health bars) and set our animations, sounds and particles up.
	/// </summary>
	public override void MarkReady(){
		gameObject.SetActive (true);
		base.MarkReady();
		lockOnCounter = 0;
		Collisions(true); 																			// enable damage stopeers to hit player
		string bossName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name"); 	// get the name of us from the database
		CutSceneCamera.cutScene.EnemyIntro(bossName); 												// start the intro
		PlayAnimation("SpawnTaunt");																// start the taunting animation
		EnemyManager.eManager.UpdateBossName(bossName, enemyTrans);									// set up the boss health bar								
		StartCoroutine(Entry());																	// start us up

		Player.player.ActivateCutSceneRun(this, 5); 												// set up our third person CS cam
	}
	
	/// <summary>
	/// when we spawn, we need to set up the shield and such before we do anything else
	/// </summary>
	/// <returns>The entry.</returns>
	public override IEnumerator Entry(){
		StateChanger(EnemyState.InitDelay);
		yield return StartCoroutine(WaitForSecondsPausable(2.5f));
		if(!DialogueManager.dManager.UseDialogs()){
			ActivateShield();
			Collisions(true);
			StateChanger(EnemyState.Chase);
		}
		FadeOut ();
	}

	/// <summary>
	/// After the conversation is over, we set our shield back on and allow us to be attackable again
	/// </summary>
	public override void FinishConversation (){
		ActivateShield();
		StateChanger(EnemyState.Chase);
	}

	/// <summary>
	/// Enable our charge particles
	/// </summary>
	void ChargeParticles(){
		foreach(GameObject g in chargeParticles){
			g.SetActive(true);
		}
	}

	void MoveBehind(){
		controller.enabled = true;
		movementSpeed = -GetMS() * .6f;
	}

	/// <summary>
	/// Set anim speed and the idle to normal speed always.
	/// </summary>
	public override void SetAnims(){
		enemyAnim ["Run"].speed = bossStats.GetRunAnimSpeed(1);
		enemyAnim ["MageCast1"].speed = bossStats.GetAttackAnimSpeed(1);
		enemyAnim ["MageCast2"].speed = bossStats.GetAttackAnimSpeed(1);
		enemyAnim ["FastCast1"].speed = bossStats.GetAttackAnimSpeed(2);
		enemyAnim ["FastCast2"].speed = bossStats.GetAttackAnimSpeed(2);
		enemyAnim ["FastCast3"].speed = bossStats.GetAttackAnimSpeed(2);
		enemyAnim ["SuperCastStart"].speed = bossStats.GetAttackAnimSpeed(3);
		
		enemyAnim ["Idle"].speed = 1;
	}

	/// <summary>
	/// After our tired (Stunned) anim, does something from the pick list.
	/// </summary>
	public void TiredEnd(){
		moveBack = false;
		Collisions(true);
		RemoveStun();
		ChargeOff();
		groundParticle.SetActive(false);
		if(shield != null){
			shield.transform.localPosition = new Vector3(0,.201f,0);
		}
		StunEffect(false);
		if(OgreUltis.SystemRand(25) && !blinkCD){ 													// get a bool from system.random to get true or false statement
			BlinkStrike(true);
		}else if(OgreUltis.SystemRand(50)){
			StartCoroutine(RunAround(0, 1.25f, 0));
		}else{
			StartCoroutine(WaitBeforeNextAttack(false));
		}
	}
	
	private IEnumerator RapidShotCD(){
		rapidShotCD = true;
		yield return StartCoroutine(WaitForCoolDown(15));
		rapidShotCD = false;
	}

	private IEnumerator ElectricShotCD(){
		rapidShotCD = true;
		yield return StartCoroutine(WaitForCoolDown(10));
		rapidShotCD = false;
	}

	/// <summary>
	/// Wait a few seconds before the electric attack can be used again
	/// </summary>
	/// <returns>The cooldown.</returns>
	private IEnumerator ElectricCD(){
		electricCD = true;
		yield return StartCoroutine(WaitForCoolDown(15));
		electricCD = false;
	}
	
	private IEnumerator BlinkCD(){
		blinkCD = true;
		yield return StartCoroutine(WaitForCoolDown(3));
		blinkCD = false;
	}

	/// <summary>
	/// Turn on the special attack charging particles and their sounds.
	/// </summary>
	public void ChargeOn(){
		charge1.SetActive (true);
		charge2.SetActive (true);
		EnemySFX.sfx.SpiritOrbsCharge(enemyTrans);
		GetSound().AddSoundFile(EnemySFX.sfx.SpiritOrbsLoop(enemyTrans));
	}

	/// <summary>
	/// Turn off the special attack particle only (NOT the sound).
	/// </summary>
	public void ChargeOff(){
		charge1.SetActive (false);
		charge2.SetActive (false);
	}

	/// <summary>
	/// Sets the hit animation to the right one
	/// </summary>
	public override void ReactAnim () 		// set the correct hit animation
	{
		base.ReactAnim();
		DisableCharge();
	}
	
	/// <summary>
	/// Hammer hit reaction disabled.
	/// </summary>
	public override void HammerHitReaction(){
		// no stunning for mages
	}
	
	/// <summary>
	/// Plays the animation.
	/// </summary>
	/// <param name="animName">Animation name.</param>
	/// <param name="spellHit">If set to <c>true</c> spell hit.</param>
	public override void PlayAnimation (string animName, bool spellHit = false) 			// simple, play an animation based on what a caller sais
	{
		if (animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
		
		else if (animName == "ShieldShatter")
		{
			moveBack = true;
			DisableCharge();
			enemyAnim.CrossFade("ShieldShatter");
		}
		
		else if (animName == "Stun")
		{
			enemyAnim.CrossFade("Stun", .3f, PlayMode.StopAll);
			enemyAnim.CrossFadeQueued("StunLoop");
		}
		
		else if (animName == "StunEnd")
		{
			enemyAnim.CrossFade("StunEnd");
		}
		else if(animName == "SpawnTaunt"){
			enemyAnim.CrossFade("SpawnTaunt");
			enemyAnim.CrossFadeQueued("Idle");
		}else if(animName == "Death"){
			enemyAnim.CrossFade("DeathReaction");
			enemyAnim.CrossFadeQueued("StunLoop");
		}else if(animName == "DeathFall"){
			enemyAnim.CrossFade("Death");
		}
		else if(animName == "Idle"){
			enemyAnim.CrossFade("Idle");
		}
		
		else if (animName == "MageCast1") 						//End of the attack.
		{
			enemyAnim.CrossFade("MageCast1", .3f, PlayMode.StopAll);
		}
		
		else if(animName == "SuperCastEnd"){
			enemyAnim.CrossFade("SuperCastEnd");
		}
		else if(animName == "MageCast2"){ 						//End of the attack.
			enemyAnim.CrossFade("MageCast2", .3f, PlayMode.StopAll);
		}
		else if(animName == "ShieldCast"){
			enemyAnim.CrossFade("ShieldCast");
		}
		else if(animName == "MageCast"){
			groundParticle.SetActive(true);
			if(shield != null){
				shield.transform.localPosition = new Vector3(0,.5f,0);
			}
			ChargeCast();
			enemyAnim.CrossFade("HoverIdle");
			enemyAnim.CrossFadeQueued("FastCast1");
			enemyAnim.CrossFadeQueued("FastCast2");
			enemyAnim.CrossFadeQueued("FastCast1");
			enemyAnim.CrossFadeQueued("FastCast2");
			enemyAnim.CrossFadeQueued("FastCast3");
		}else if(animName == "SuperCast"){
			groundParticle.SetActive(true);
			if(shield != null){
				shield.transform.localPosition = new Vector3(0,.5f,0);
			}
			enemyAnim.CrossFade("HoverIdle");
			enemyAnim.CrossFadeQueued("SuperCastStart");
			enemyAnim.CrossFadeQueued("SuperCastLoop");
		}
	}
	
	/// <summary>
	/// The mage's core behavior chain. This is a state machine and we supports, movement, attacks, and some other things
	/// </summary>
	private void Update(){
		if(IsHidden()){return;}
		if(sink){return;}

		EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);

		if(GetEnemyState() == EnemyState.Idle){
			if(enemyAnim.IsPlaying("DeathFall")){
				ChargeOff();
				deathParticle.SetActive(true);
			}else{
				DisableCharge();
				deathParticle.SetActive(false);
			}
		}
		if(enemyAnim.IsPlaying("Death")){
			DisableCharge();
			NavMesh(false);
			SlerpTowards(playerTrans.position, 15);
			controller.SimpleMove(enemyTrans.forward*movementSpeed);
		}else{
			if(shieldBar != null){
				float hp = shieldHealth / GetEStats().shieldValue;
				if(hp <= 0){hp = 0;}
				shieldBar.value = Mathf.Lerp(shieldBar.value, hp, Time.deltaTime*5);
			}
			if(enemyAnim.IsPlaying("ShieldShatter") && moveBack && controller.enabled){
				controller.SimpleMove(enemyTrans.forward*speed*-.6f);
			}
			else if(GetEnemyState() == EnemyState.InitDelay){
				SlerpTowards(playerTrans.position, 15);
			}
			else if(GetEnemyState() == EnemyState.Idle || isDead){
				enemyLockOn.StopMarker();
				shieldBar.gameObject.SetActive(false);
				shield.SetActive(false);
			}else{
				if(shieldHealth > .05f){
					shieldBar.gameObject.SetActive(true);
				}else{
					shieldBar.gameObject.SetActive(false);
				}
				StuckChecker();
				enemyLockOn.AsuraMarker();
				if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause){return;}
				Vector3 direction = playerTrans.position - enemyTrans.position;						// find the direction to/from us and the player
				var distance = direction.sqrMagnitude;												// find the distance. Straight away. Dont need vector info with the answer

				if(isSpell){
					movementSpeed = 0;
				}else if(sState == SpecialState.Frozen || sState == SpecialState.Stunned || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene){
					movementSpeed = 0;
				}else if(GetEnemyState() == EnemyState.Taunt || GetEnemyState() == EnemyState.Idle || GetEnemyState() == EnemyState.Reaction 
				         || GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy || GetEnemyState() == EnemyState.Attacking 
				         || GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.Wait2){
				}
				else{
					ResumeRotation();
					if (distance < bStats.attackRange * bStats.attackRange){							// if the distance is less than our att range
						if(GetEnemyState() == EnemyState.Chase){										// and our state is chase, not reacting or what ever
							movementSpeed = 0;															// dont move
							StateChanger(EnemyState.Attacking);											// flag us as attacking and do an attack
							Attack();
						}
					}else{																				// if theplayer is NOT in range
						movementSpeed = GetMS();														// move
						PlayAnimation("Run");															// play the run anim
						StateChanger(EnemyState.Chase);													// flag state to chase
					} 
				}
			}
		}
	}
	
	public void StopMove(){
		DisableController();
		movementSpeed = 0;
	}

	private void BlinkStrike(bool attackEnd){
		RemoveStun();
		if(sState == SpecialState.None){
			Collisions(true);
			StartCoroutine(BlinkCD());
			StunEffect(false);
			movementSpeed = 0;
			EnemySFX.sfx.Teleport(enemyTrans);
			GameObject g1 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashTeleportOut).gameObject;
			g1.transform.position = enemyTrans.position + new Vector3(0,.5f,0);
			StartCoroutine(ColorFlicker(Color.white, .2f));
			
			GetNearestFleePointToAsura();
			MoveEnemy(new Vector3(fleePoint.position.x, .5f, fleePoint.position.z));
			GameObject g2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashTeleportIn).gameObject;
			g2.transform.position = enemyTrans.position + new Vector3(0,.5f,0);
			ResumeRotation();
			if(attackEnd){
				if(enemyAnim.IsPlaying("MageCast1")){
					StateChanger(EnemyState.Attacking);
					enemyAnim.Stop();
					enemyAnim.CrossFade("MageCast1");
				}else if(enemyAnim.IsPlaying("MageCast2")){
					StateChanger(EnemyState.Attacking);
					enemyAnim.Stop();
					enemyAnim.CrossFade("MageCast2");
				}else{
					StateChanger(EnemyState.Attacking);
					enemyAnim.Stop();
					enemyAnim.CrossFade("MageCast2");
				}
			}else{
				if(!enemyAnim.IsPlaying("MageCast1") && !enemyAnim.IsPlaying("MageCast2") && !enemyAnim.IsPlaying("SuperCastStart") && !enemyAnim.IsPlaying("SuperCastLoop") && !enemyAnim.IsPlaying("SuperCastEnd")
				   && !enemyAnim.IsPlaying("FastCast1") && !enemyAnim.IsPlaying("FastCast2") && !enemyAnim.IsPlaying("HoverIdle")){
					StateChanger(EnemyState.Attacking);
					enemyAnim.Stop();
					enemyAnim.CrossFade("MageCast1");
				}
			}
		}
	}
	
	/// <summary>
	/// This deplets health and makes another decision
	/// </summary>
	/// <param name="rune">Rune.</param>
	/// <param name="damage">Damage.</param>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None){
		if(!shield.activeInHierarchy){
			shieldHealth = 0;
		}

		if(!DestroyShield()){
			HitEffect(false);
			return;
		}
		
		if(IsShieldActive()){
			return;
		}
		
		// resistance check
		if(damage > 0 && IsSpellDamage(dType)){
			damage = ResistanceReduction(damage, isRange, true);
		}
		
		Blood(damage, isRange, dType);			//add some blood
		if(GetEnemyState() == EnemyState.Idle){return;}
		//test for rune type
		if(rune != RuneManager.RuneType.None){
			StartCoroutine(Status(rune));						// do stuff corrosponding to the rune type we have
		}
		
		InflictDamage(rune, dType, isRange); 					// inflict damge

		if(damage > 0){
			attributes.health -= damage;							// deplete health based on the ammount
			ShowDamage(damage, isRange, dType);						// call the damage splat
		}

		if(attributes.health <= 0 && GetEnemyState() != EnemyState.Idle){
			DisableAllParticles();
			EnemyManager.eManager.KillAll(this);
			CutSceneCamera.cutScene.DeathCam(this, true);
			DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
			BossDeath();
		}else{
			if(enemyAnim.IsPlaying("ShieldShatter")){
				shatterHitCount++;
				if(shatterHitCount >= 3){
					shatterHitCount = 0;
					BlinkStrike(false);
				}
			}else{
				if(!blinkCD && !IsFlyingAttack() && !enemyAnim.IsPlaying("ShieldShatter") && sState == SpecialState.None){
					BlinkStrike(false);
				}
			}
		}
	}
	
	public override void DisableAllParticles(){
		base.DisableAllParticles();
		foreach(GameObject g in ultiBalls){
			g.SetActive(false);
		}
		DisableCharge();
	}
	
	bool IsFlyingAttack(){
		if(enemyAnim.IsPlaying("SuperCastStart") || enemyAnim.IsPlaying("SuperCastLoop") || enemyAnim.IsPlaying("SuperCastEnd") || enemyAnim.IsPlaying("FastCast1") || enemyAnim.IsPlaying("FastCast2") || enemyAnim.IsPlaying("FastCast3") || enemyAnim.IsPlaying("HoverIdle")){
			return true;
		}
		return false;
	}
	
	public void DisableCharge(){
		EnemySFX.sfx.LomashHoverStop();
		GetSound().Reset();
		foreach(GameObject g in chargeParticles){
			g.SetActive(false);
		}
		groundParticle.SetActive(false);
		if(shield != null){
			shield.transform.localPosition = new Vector3(0,.201f,0);
			shield.SetActive(false);
		}
		shieldBar.gameObject.SetActive(false);
		ChargeOff();
		enemyLockOn.StopMarker();
		navMesh.speed = 0;
		NavMesh(false);
	}

	public void IceShot2Particle(){
		iceShot2.Play();
	}
	public void IceShotParticle(){
		iceShot.Play();
	}
	
	public void PyroAttack(){
		if(!ValidAttack()){return;}
		foreach(GameObject g in chargeParticles){
			g.SetActive(false);
		}
		GameObject aoe = null;
		mageShotParticle.Play();
		sAttack = SpecialAttack.Pyro;
		aoe = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall);
		aoe.transform.position = defaultShotPos.position;
		
		
		aoe.GetComponent<FireBall>().SetParent(this);
		aoe.transform.forward = enemyTrans.forward;
		EnemySFX.sfx.MagePyroShoot(enemyTrans);
	}

	public override bool ValidAttack(){
		if(AnimationQuery("Reaction") 
		   || AnimationQuery("Reaction1") 
		   || AnimationQuery("Reaction2") 
		   || AnimationQuery("Run") 
		   || AnimationQuery("Stun") 
		   || AnimationQuery("BackFlip") 
		   || AnimationQuery("StunReaction") 
		   || attributes.health <= 0 
		   || sState != SpecialState.None 
		   || IsDead()){
			return false;
		}
		return true;
	}

	public void UltiCast(){
		if(!ValidAttack()){return;}
		foreach(GameObject g in chargeParticles){
			g.SetActive(false);
		}
		GetSound().Reset();
		EnemySFX.sfx.SpiritOrbsRelease(enemyTrans);
		GameObject aoe = null; 	
		mageShotParticle.Play();
		ultiBalls.Clear();
		sAttack = SpecialAttack.Electric;
		aoe = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.LomashUltimate);
		aoe.GetComponent<Boomerang>().SetParent(this);
		aoe.GetComponent<Boomerang>().SetBounceCount(4);
		aoe.GetComponent<Boomerang>().SetSpeed(bossStats.projectileUltiSpeed);
		aoe.transform.position = shot1Pos.position;
		aoe.transform.forward = enemyTrans.forward - enemyTrans.right / 6;
				
		GameObject ball2 = null;
		ball2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.LomashUltimate);
		ball2.GetComponent<Boomerang>().SetParent(this);
		ball2.GetComponent<Boomerang>().SetBounceCount(4);
		ball2.GetComponent<Boomerang>().SetSpeed(bossStats.projectileUltiSpeed);
		ball2.transform.position = shot2Pos.position;
		ball2.transform.forward = enemyTrans.forward + enemyTrans.right / 6;
		
		EnemySFX.sfx.SpiritOrbsTravelLoop(aoe.transform);
		EnemySFX.sfx.SpiritOrbsTravelLoop(ball2.transform);

		ultiBalls.Add(aoe);
		ultiBalls.Add(ball2);
		aoe.transform.forward = enemyTrans.forward;
	}

	public void FrostAttack(){
		if(!ValidAttack()){return;}
		foreach(GameObject g in chargeParticles){
			g.SetActive(false);
		}
		EnemySFX.sfx.MageFrostShoot(enemyTrans);
		GameObject aoe = null; 	
		sAttack = SpecialAttack.Cold;
		aoe = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdBall);
		aoe.transform.position = defaultShotPos.position;
		aoe.GetComponent<FireBall>().SetParent(this);
		aoe.transform.forward = enemyTrans.forward;
	}
	
	public void AttackEnd(){
		if(eState != EnemyState.Attacking){return;}
		StunEffect(false);
		groundParticle.SetActive(false);
		if(shield != null){
			shield.transform.localPosition = new Vector3(0,.201f,0);
		}
		EnemySFX.sfx.LomashHoverStop();
		GetSound().Reset();
		if(OgreUltis.SystemRand(25) && !blinkCD){ 													// get a bool from system.random to get true or false statement
			BlinkStrike(true);
		}else if(OgreUltis.SystemRand(50)){
			StartCoroutine(RunAround(0, 1.25f, 0));
		}else{
			StartCoroutine(WaitBeforeNextAttack());
		}
	}
	
	/// <summary>
	/// Sets our attack paramiter (the time between attacks) and waits before doing another attack
	/// </summary>
	/// <param name="attackCount">If set to <c>true</c> attack count.</param>
	/// <returns>The before next attack.</returns>
	public override IEnumerator WaitBeforeNextAttack(bool attackCount = true){
		if(sState == SpecialState.None){
			ResumeRotation();
			StateChanger(EnemyState.Wait);
			movementSpeed = 0;
			PlayAnimation("Idle");
			yield return StartCoroutine(WaitForSecondsPausable(attackDelay));									// wait
			if(GetEnemyState() == EnemyState.Wait && sState == SpecialState.None){
				StunEffect(false);
				StateChanger(EnemyState.Chase);															// back to chase mode
			}
		}
	}
	
	/// <summary>
	/// The bosses core attack logic is here and sisplays what the mage can do 
	/// </summary>
	private void Attack(){			// match random numbers to desided attacks
		PlayAnimation("Idle");
		
		int atkCount = OgreUltis.SystemRandValue(0,100);				// pick a number between 0 and 100 and store as a variable
		if(!rapidShotCD && attributes.health <= attributes.maxHealth * .75f){
			if (atkCount > 5 && attributes.health <= attributes.maxHealth){ 								// if num is > 5, use one of the hover casts
				if(attributes.health <= attributes.maxHealth && OgreUltis.SystemRand(50)){
					PlayAnimation("SuperCast");							// start attack 2 animation (custom animation state)
				}else{
					PlayAnimation("MageCast");							// start attack 2 animation (custom animation state)
				}
				EnemySFX.sfx.LomashHover(enemyTrans);
			}else{
				EnemySFX.sfx.MageCharge(enemyTrans, SpecialAttack.Pyro);
				if(OgreUltis.SystemRand(50)){
					PlayAnimation("MageCast1");							// start attack 2 animation (custom animation state)
				}else{
					PlayAnimation("MageCast2");							// start attack 2 animation (custom animation state)
				}
			}
		}else{
			EnemySFX.sfx.MageCharge(enemyTrans, SpecialAttack.Pyro);
			if(OgreUltis.SystemRand(50)){
				PlayAnimation("MageCast1");							// start attack 2 animation (custom animation state)
			}else{
				PlayAnimation("MageCast2");							// start attack 2 animation (custom animation state)
			}
		}
	}
	
	public void ChargeCast(){
		if(!rapidShotCD){
			if(enemyAnim.IsPlaying("SuperCast")){
				StartCoroutine(ElectricShotCD());
			}else{
				StartCoroutine(RapidShotCD());
			}
		}
	}

	private void InitMarker(){
		if(!ValidAttack()){return;}
		enemyLockOn.LoadMarker (bStats.lockSpeed, this, ObjectPooler.PrefabName.Spotter);
		lockOnCounter++;
		StartCoroutine(MarkCounter());
		StartCoroutine(ElectricShotCD());
	}
	
	private IEnumerator MarkCounter(){
		int savedAttackCounter = lockOnCounter;
		yield return StartCoroutine(WaitForSecondsPausable(4));
		if(savedAttackCounter == lockOnCounter && GetEnemyState() == EnemyState.Attacking && ValidAttack() && !enemyAnim.IsPlaying("SuperCastEnd")){
			DisableCast();
		}
	}
	
	public override void TargetAquired(){
		if(GetEnemyState() == EnemyState.Idle || enemyLockOn.lockOn || isDead){return;}
		enemyLockOn.lockOn = true;
		DisableCast(true);
	}
	
	private void LoadShieldBar(){
		UICamera cam = UICamera.FindCameraForLayer(shieldPrefab.layer);
		if (cam != null) {
			GameObject go = cam.gameObject;
			UIAnchor anchor = go.GetComponent<UIAnchor>();
			if (anchor != null) go = anchor.gameObject;
			GameObject hud = (GameObject)Instantiate(shieldPrefab);
			shieldBar = hud.GetComponent<UISlider>();
			Transform t = shieldBar.transform;
			t.parent = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			HPUI hp = hud.GetComponent<HPUI>();
			if(hp != null){
				hp.target = shieldTrans.transform;
			}
		}
	}
	
	private void DisableCast(bool animate = false){
		AttackParticleOff();
		enemyLockOn.StopMarker();
		enemyLockOn.lockOn = false;
		groundParticle.SetActive(false);
		EnemySFX.sfx.LomashHoverStop();
		if(animate){
			PlayAnimation("SuperCastEnd");
		}else{
			ChargeOff();
			PlayAnimation("Idle");
			AttackEnd();
		}
	}
	
	public override void StunTrigger(){
		DisableCharge();
	}
	public override void FreezeTrigger(){
		DisableCharge();
	}
	public override void RemoveStun(){
		base.RemoveStun();
		ReactivateShield();
	}
	public override void RemoveFreeze(){
		base.RemoveFreeze();
		ReactivateShield();
	}
	public override void SlerpTowards(Vector3 target, float rotSpeed = 10){		// slerp toward a direction based on body/root pos
		Vector3 direction = target - enemyTrans.position;                     
		if(!IgnoreDamage()){
			var rotation  = Quaternion.LookRotation(direction);
			enemyTrans.rotation = Quaternion.Slerp(enemyTrans.rotation, rotation, Time.deltaTime * rotSpeed);
		}
	}
}
