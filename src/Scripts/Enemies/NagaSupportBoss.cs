using UnityEngine;
using System.Collections;
using System.Collections.Generic;   //Need this to declare lists
using TelriTor;

//This is the Naga boss class
public class NagaSupportBoss : Enemy {
	[Header("Boss")]
	[SerializeField]
	private Transform cask;
	
	[SerializeField]
	private List<Enemy> buffList;
	[SerializeField]
	private int randBuff;
	
	[SerializeField]
	private bool leech;

	[SerializeField]
	private GameObject portal;

	[SerializeField]
	private ParticleSystem bloodLustRelease;
    [SerializeField]
    private ParticleSystem spawnParticle;

    [Header("Death")]
    [SerializeField]
    private GameObject charge;
    [SerializeField]
    private GameObject explode;

    //Naga cooldowns
    private bool leechCD;
	private bool summonCD;

	//Naga init
	public override void Init(){
		base.Init();
		charge.SetActive (false);
		explode.SetActive (false);
		//Set current transform
		enemyTrans = transform;
		//Set main character
		playerTrans = Player.player.transform;
		//Get header animation
		enemyAnim = GetComponent<Animation>();

		//Set naga's stats
		SetAttributes();
		
		//Movement speed equal 0 all the time
		movementSpeed = 0f;
		
		//Create new empty list
		buffList = new List<Enemy>();
		
		//Set up animation based on res json
		SetAnims ();
		
		HideIt();
	}

	//naga ready
	public override void MarkReady(){
		gameObject.SetActive (true);
		
		base.MarkReady ();
		
		EnableXray(false);

		PlayAnimation ("Spawn");

		//Get enemy name
		string name = EnemyManager.eManager.FetchEnemyData (GetUnitName ().ToString (),"name");

		//Call intro cam
		CutSceneCamera.cutScene.EnemyIntro (name);
		
		//Display name of boss
		EnemyManager.eManager.UpdateBossName (name, enemyTrans, string.Empty);

		StartCoroutine (Entry ());

		//Follow enemy in cutscene freerun
		Player.player.ActivateCutSceneRun (this);

        StartCoroutine(DelaySpawn());
	}

    public void SpawnParticle()
    {
        if(spawnParticle != null)
        spawnParticle.Play();
        EnemySFX.sfx.DevaEntrance(enemyTrans);
    }

	//Delay the spawn of naga
	IEnumerator DelaySpawn(){

		yield return StartCoroutine(WaitForSecondsPausable(0.7f));

		PlayAnimation ("SpawnTaunt");

    }

	//Entry of naga
	public override IEnumerator Entry(){
		StateChanger (EnemyState.InitDelay);

		yield return StartCoroutine (WaitForSecondsPausable (2.5f));

		if(!DialogueManager.dManager.UseDialogs())
			StateChanger (EnemyState.Chase);
		
		StartCoroutine(SummonCD());
		FadeOut ();
	}
	
	//Turn off naga portal
	public void PortalOff(){
		portal.SetActive(false);
		EnableXray(true);
	}
	
	//heal naga with skill
	public override void Heal(float value){
		value = attributes.maxHealth * (value / 100f);
		
		//If state is NOT invincible and health is greater than 0
		if (GetEnemyState() != EnemyState.Dead && attributes.health > 0){
			EnemySFX.sfx.MageCharge(enemyTrans, SpecialAttack.Heal);
			attributes.health += value;
			
			//If health exceeds max health, set to max health
			if(attributes.health > attributes.maxHealth)
				attributes.health = attributes.maxHealth;
			
			//Health effect
			HealEffect();
			StartCoroutine(DelayBar());
		}
	}
	
	//Animation speed
	public override void SetAnims(){
		enemyAnim["Run"].speed = bossStats.runAnimSpeed1;
		enemyAnim["Attack"].speed = bossStats.attackAnimSpeed1;
		enemyAnim["LifeLeechStart"].speed = bossStats.attackAnimSpeed2;
		enemyAnim["Summon"].speed = bossStats.attackAnimSpeed3;
		enemyAnim["BloodLust"].speed = bossStats.attackAnimSpeed4;
		
		enemyAnim["Idle"].speed = 1f;
		enemyAnim["Reaction"].speed = 1.3f;
	}
	
	//CanGiveBloodLust
	private bool CanGiveBloodLust(){
        if(Player.player.GetRoom() == null)
            return false;
        //Emptify list
        buffList.Clear();
		
		//Get list of enemies in room
		List<Enemy> eInPlayerRoom = Player.player.GetRoom().FilteredEnemies();
		
		//If any enemy is present in room
		if (eInPlayerRoom.Count > 0){
			//For each enemy
			foreach(Enemy e in eInPlayerRoom){
				//If enemy is not in bloodlust and is not this[naga] then add it to the list of potential enemy to buff
				if(!e.IsBloodLust() && e != (Enemy)this){
					buffList.Add(e);
				}
			}
			//If the potential buff list size is larger than 0 
			if (buffList.Count > 0){
				//Pick 1 enemy from list
				randBuff = OgreUltis.SystemRandValue(buffList.Count);
				return true;
			}
		}
		return false;
	}
	
	//React hit
	public void NagaReact(){
		ReactionEnd();
	}
	
	private void Chant(){
		EnemySFX.sfx.NagaSupportChant(enemyTrans,GetEStats().minPitchLevel);
	}
	
	//Bloodlust attack
	public void BloodLustOnOne(){
		if (!ValidAttack())
			return ;
		
		//If buff list is larger than 0
		if(buffList.Count > 0){
			Chant();
			//Fetch object from pool
			GameObject o = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BloodBall);
			//Set position
			o.transform.position = particlePostions.bloodLustParticle.position;
			bloodLustRelease.Play();
			//Set parent
			o.GetComponent<FireBall>().SetParent(this);
			//Set target to be the picked enemy of buff list
			o.GetComponent<FireBall>().TargetEnemy(buffList[randBuff].GetComponent<Enemy>());
			//rotate
			o.transform.forward = enemyTrans.forward;

			EnemySFX.sfx.NagaMageBossBloodLustRelease(enemyTrans);
		}
	}

	//Move behind attack
	private void MoveBehind(){
		controller.enabled = true;
		movementSpeed =  -GetMS() * 0.5f;		
	}

	//Play naga animation
	public override void PlayAnimation(string animName, bool spellHit = false){
		//If animation name is react
		if (animName == "Reaction") {
			if (!enemyAnim.IsPlaying ("Summon") && !enemyAnim.IsPlaying("TP") && !enemyAnim.IsPlaying("UltiTP") && !enemyAnim.IsPlaying("LifeLeechStart") && !enemyAnim.IsPlaying("LifeLeechLoop") && !enemyAnim.IsPlaying("LifeLeechEnd") || spellHit) {
				React1Anim ();
			}
		}
		//If animation name is run
		else if (animName == "Run")
			enemyAnim.CrossFade ("Run");
		//If animation name is death
		else if (animName == "Death")
			enemyAnim.CrossFade ("Death");
		else if (animName == "DeathFall")
			return;
		//If animation name is idle
		else if (animName == "Idle")
			enemyAnim.CrossFade ("Idle");
		//If animation name is taunt
		else if (animName == "SpawnTaunt"){
			enemyAnim.CrossFade ("SpawnTaunt");
			enemyAnim.CrossFadeQueued ("Idle");
			
		}
		//If animation name is attack
		else if (animName == "Attack")
			enemyAnim.CrossFade ("Attack");
		else if (animName == "LifeLeechStart") {
			enemyAnim.CrossFade ("LifeLeechStart");
			enemyAnim.CrossFadeQueued("LifeLeechLoop");
		}
		//If animation name is leech
		else if (animName == "LifeLeechEnd") 
			enemyAnim.CrossFade ("LifeLeechEnd");
		//If animation name is TP
		else if (animName == "TP") 
			enemyAnim.CrossFade ("TP");
		//If animation name is UltiTP
		else if (animName == "UltiTP") 
			enemyAnim.CrossFade ("UltiTP");
		//If animation name is Spawn
		else if (animName == "Spawn") 
			enemyAnim.CrossFade ("Spawn");
		//If animation name is BloodLust
		else if (animName == "BloodLust") 
			enemyAnim.CrossFade ("BloodLust");
		else if (animName == "Summon") 
			enemyAnim.CrossFade ("Summon");
		//If animation name is IceLust
		else if (animName == "IceLust") 
			enemyAnim.CrossFade ("IceLust");
		else if (animName == "Stun"){
			enemyAnim.CrossFade ("Stun");
			enemyAnim.CrossFadeQueued ("StunLoop");
		}
		else if (animName == "StunEnd")
			enemyAnim.CrossFade ("StunEnd");
	}
	

	private void Update(){
		if (IsHidden())
			return;

		EnemyManager.eManager.UpdateBossHp (attributes.health / attributes.maxHealth);

		if (enemyAnim.IsPlaying ("Death")) {
			controller.SimpleMove (enemyTrans.forward * movementSpeed);
			return;
		}
		
		//If enemy cannot update velocity
		if (sink)
			return;
		
		if ((GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || !IsReady())) {
			if(!IsDead())
				SlerpTowards(playerTrans.position, 15f);
			return;
		}
		
		if (IsDead()) {
			return;
		}
		
		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
			return;
		}
		
		//Distance of naga
		Vector3 playerPos = playerTrans.position - enemyTrans.position;
		//Set distance
		float distance = playerPos.sqrMagnitude;
		
		if (isSpell  || sState == SpecialState.Stunned || sState == SpecialState.Frozen) {
			movementSpeed = 0f;
            navMesh.speed = 0;
            return;
		}


		enemyLockOn.AsuraMarker ();

		StuckChecker();
		
		//If any of the aniamtion is playing returns
		if (GetEnemyState() == EnemyState.Taunt
		    || GetEnemyState() == EnemyState.Idle
		    || GetEnemyState() == EnemyState.Reaction
		    || GetEnemyState() == EnemyState.Run
		    || GetEnemyState() == EnemyState.Frenzy 
		    || GetEnemyState() == EnemyState.Attacking
		    || GetEnemyState() == EnemyState.Wait 
		    || GetEnemyState() == EnemyState.Wait2) {
			//No attack
			return;
		}
		
		ResumeRotation ();
		
		if (distance < bStats.attackRange * bStats.attackRange) {
	
			if (GetEnemyState() == EnemyState.Chase)
				
				Attack ();
			
		} 
		
		//Next to, chase player
		else {

			movementSpeed = GetMS();
			
			//Set back to run animation
			PlayAnimation ("Run");
			
			//Set to chase
			StateChanger (EnemyState.Chase);
			
		}
	}
	
	//Naga Rotation
	public override void EnemyRotation(){
		
		if (GetEnemyState() == EnemyState.Attacking && sState != SpecialState.Stunned && sState != SpecialState.Frozen) {
			
			if (enemyAnim.IsPlaying ("BloodLust") || enemyAnim.IsPlaying ("IceLust")) {
				
				//If the buffList's enemy is not null
				if(buffList.Count > 0 && buffList[randBuff] != null){
					
					//Rotate towards the buffed enemy
					RotTowards(buffList[randBuff].transform, 30f);
					
				} else {
				
					SlerpTowards(playerTrans, 10f);
				
				}
			
			} 		
			else {

					SlerpTowards(playerTrans, 10f);


			}
			
		} 
		
		else if (GetEnemyState() == EnemyState.Run && enemyAnim.IsPlaying ("TP") == false) {
			
			SlerpTowards(fleePoint, 10f);
			
		} 
		
		//Naga's rotation
		else {
			

			SlerpTowards(playerTrans, 10f);


		}
	}


	private void UltiTeleport(){
		if (!ValidAttack())
			return ;

		GetNewFleePoint();

		movementSpeed = 0;

		GameObject tpOut = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaSupportBossTeleportOut).gameObject;
		tpOut.transform.position = new Vector3(enemyTrans.position.x, 1.64f, enemyTrans.position.z);

		EnemySFX.sfx.Teleport(enemyTrans);
		
		//Move enemy
		MoveEnemy(new Vector3 (fleePoint.position.x, 0.5f, fleePoint.position.z));

		GameObject tpIn = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaSupportBossTeleportIn).gameObject;
		tpIn.transform.position = new Vector3(enemyTrans.position.x, 1.64f, enemyTrans.position.z);

	}

	//Naga flee
	private void Teleport(){
		if (!ValidAttack())
			return ;
		
		GetNewFleePoint();
		
		StateChanger (EnemyState.Run);
		
		movementSpeed = 0;

		GameObject tpOut = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaSupportBossTeleportOut).gameObject;
		tpOut.transform.position = new Vector3(enemyTrans.position.x, 1.64f, enemyTrans.position.z);
		
		EnemySFX.sfx.Teleport(enemyTrans);
		
		//Move enemy
		MoveEnemy(new Vector3 (fleePoint.position.x, 0.5f, fleePoint.position.z));


		GameObject tpIn = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaSupportBossTeleportIn).gameObject;
		tpIn.transform.position = new Vector3(enemyTrans.position.x, 1.64f, enemyTrans.position.z);
	}

	//HealCharge
	public void HealCharge(){
		EnemySFX.sfx.HealChargeLoop(enemyTrans);
	}

	//React ending
	public override void ReactionEnd(){
		RemoveStun();
		StartCoroutine(DelayChasePlayer());
	}

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
			return;
		
		//If the damage is larger than 0 and is spell damage
		if(damage > 0 && IsSpellDamage(dType)){
			damage = ResistanceReduction (damage, isRange, true);
		}
		
		if (GetEnemyParticles().IsIceArmorActive()) 
			Player.player.GetPlayerEffects().FrostSlowPlayer ();
		
		//When shiled is destroyed
		if (!DestroyShield())
			return;
		
		//If enemy state is invincible do not react nor damage!
		if (GetEnemyState() == EnemyState.Dead) 
			return;
		
		
		//If rune is set
		if (rune != RuneManager.RuneType.None )
			StartCoroutine (Status(rune));
			
		Reaction (rune, knockBack);
		
		//Inflict damage
		InflictDamage (rune, dType, isRange);
		

		//Destroy hp and update bar
		if(damage > 0){

			attributes.health -= damage;
			
			//Update helth bar
			ShowDamage(damage, isRange, dType);
			
		}
		
		//When boss is dead play death animation
		if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead) {
			
			//Juice
			movementSpeed = 0;
            navMesh.speed = 0;

			//Kill all enemies in room
			EnemyManager.eManager.KillAll(this);
			
			CutSceneCamera.cutScene.DeathCam(this, true);
			
			//Disable all particles effect
			DisableAllParticles();
			DeathTrigger(RuneManager.RuneType.None, false, false, false, true, false, true, hand);
			//Boss death state
			
			BossDeath();
		}
	}

	public override void DisableAllParticles(){
		base.DisableAllParticles ();
		AttackParticleOff ();
	}
	
	public void PlayAttackSound(){
		if (!ValidAttack())
			return ;
		Chant();
		BoomShot();
		EnemySFX.sfx.RangeShoot(enemyTrans);
	}

	//Heal effect
	public override void HealEffect(){
        ParticleSystem healPS = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaBossHeal).GetComponent<ParticleSystem> ();
		
		if(particlePostions.healParticlePos == null)
			healPS.transform.parent = enemyTrans;
		else
			healPS.transform.parent = particlePostions.healParticlePos;
		
		healPS.transform.localPosition = Vector3.zero;
		

        ParticleSystem healTrigger = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.NagaBossHealTrigger).GetComponent<ParticleSystem> ();

		if(particlePostions.healParticleTriggerPos == null)
			healTrigger.transform.parent = enemyTrans;
		else
			healTrigger.transform.parent = particlePostions.healParticleTriggerPos;
		
		healTrigger.transform.localPosition = Vector3.zero;
		
	}
	
	//Teleport end
	public void TPEnd(){
		if (!ValidAttack())
			return ;
		AttackEnd ();
	}
	
	//Leech attack
	public void LifeLeechBegin(){
		if (!ValidAttack())
			return ;
		
		PlayAnimation("LifeLeechStart");
	}
	
	//Naga attack end
	public void AttackEnd(){
		attackCounter++;		
		
        if (attackCounter % 2 == 0 && GetEnemyState() != EnemyState.Run) {
			PlayAnimation("TP");
		}
        else if (enemyAnim.IsPlaying("LifeLeechEnd") || enemyAnim.IsPlaying("BloodLust") || enemyAnim.IsPlaying("Summon") || enemyAnim.IsPlaying("TP")) {
            StartCoroutine(WaitBeforeNextAttack(false));

        }
        else {

            //Keep track of how many attacks before resting
            tiredFrequency++;
            
            if (bossStats != null && tiredFrequency % bossStats.tiredFrequency == 0)
                StartCoroutine(RunAround(0, 1f, bossStats.tiredDuration));
            else
                StartCoroutine(RunAround(0, 1f));
            
        }
    }

	//Summon black wraiths
	public void SummonWraiths(){
		if (!ValidAttack())
			return ;
		Chant();
		//Spawn black wraiths
		EnemyManager.eManager.SummonWraiths();
	}
	
	IEnumerator DelayLeech(){
		int i = 0;
		
		while (i < 1) {
			yield return StartCoroutine(WaitForSecondsPausable(0.4f));
			
			LifeLeech();
			
			i = i + 1;
		}
		
		//When done then disable leech
		if (leech == true)
			DisableLeech(true);
		
	}
	
	
	//Spawn suck orb
	private void SuckOrb(){
		Chant();
		//Take from pool than set it position and destination based on naga
		GameObject orb = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.NagaBossSupportSuckHealthOrb);
		//Set position
		orb.transform.position = playerTrans.position + (playerTrans.up * 0.5f);
		//Update destination
		orb.GetComponent<SuckHealthOrb>().UpdateDest(enemyTrans, this);
		//Play cast sound
		EnemySFX.sfx.NagaMageBossBloodLustRelease(enemyTrans);
	}
	
	
	
	//Leech
	private void LifeLeech(){
		if (leech == true)
			SuckOrb();
	}
	
	//Leech cooldown
	private IEnumerator LeechCD(){
		leechCD = true;
		yield return StartCoroutine(WaitForCoolDown(15f));
		leechCD = false;
	}
	
	//Summon cooldown
	private IEnumerator SummonCD(){
		summonCD = true;
		yield return StartCoroutine(WaitForReinforcement(bossStats.RandomSummon()));
		summonCD = false;
	}

//Naga's attack
	private void Attack(){
		movementSpeed = 0;

		StateChanger (EnemyState.Attacking);

		PlayAnimation("Idle");
		//Summon if number of creatures is 1
		if (EnemyManager.eManager.GetCreatureCount() == 1 && !summonCD){
			StartCoroutine(SummonCD());
			PlayAnimation("Summon");
		}
		else if (OgreUltis.SystemRand(50) && sAttack == SpecialAttack.Pyro && CanGiveBloodLust()){
			PlayAnimation("BloodLust");
		}
		//If player has health and enemy has less than 50% health
		else if ( Player.player.GetHP() > 1 && attributes.health < (attributes.maxHealth * 0.5f) && !leechCD){
			StartCoroutine(LeechCD());
			PlayAnimation("UltiTP");
		}
		else {		
			PlayAnimation ("Attack");

			//Play attack sound
			EnemySFX.sfx.NagaSupportPick(enemyTrans);
		}	
	}
	

	//Naga soft attack
	private void BoomShot(){
		GameObject f = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.NagaSupportBossPyroNade);
		f.transform.position = cask.position;
		f.GetComponent<EnemyFireBall> ().SetParent (this);
		f.GetComponent<EnemyFireBall> ().RockGravity (15f);
		
		
		//Set Destination
		Vector3 playerPos = enemyTrans.position - playerTrans.position;
		f.GetComponent<EnemyFireBall> ().SetDestination ((playerTrans.position + playerPos.normalized * -3f), 45);
		
	}
	
	//Lock-on marker
	private void InitMarker(){
		Chant();
		enemyLockOn.LoadMarker (bStats.lockSpeed, this,ObjectPooler.PrefabName.NagaSupportBossSpotter);
		StartCoroutine (LeechCounter()); 
		
	}

	public void StartLeech(){
		
		if(!ValidAttack())
			return ;
		
		InitMarker();
	}
	
	IEnumerator LeechCounter(){
		yield return StartCoroutine (WaitForSecondsPausable (4));
		//If the leech loop is still playing while attacking
		if (enemyAnim.IsPlaying("LifeLeechLoop") && GetEnemyState() == EnemyState.Attacking && ValidAttack() )
			DisableLeech (true);
	}

	//Naga's target aquire
	public override void TargetAquired(){
		if (GetEnemyState() == EnemyState.Dead || leech == true)
			return;
		
		if (!ValidAttack())
			return ;
		
		leech = true;
		Player.player.GetPlayerEffects().Stun(this);
		EventManager.eManager.BossSpellEvent();
		
		StartCoroutine (DelayLeech());
	}


	private void DisableLeech(bool animate = false){
		//Off animation
		AttackParticleOff();
		enemyLockOn.StopMarker ();
		RedBar();
		
		//Deactivate leech
		leech = false;
		if (animate) {
			PlayAnimation("LifeLeechEnd");
			
			EventManager.eManager.BossSpellEndEvent();
		}
	}

    public void DeathCharge()
    {
        charge.SetActive(true);
        GameCam.cam.DeathBossShakeCam();
    }

    public override void DeathBlast()
    {
        base.DeathBlast();
        explode.SetActive(true);
        charge.SetActive(false);
    }
}
