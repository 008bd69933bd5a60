/*
 * Runs a stationary cannon-firing elephant enemy. Update moves it between chasing and attacking
 * each frame, and PlayAnimation maps state names to animation clips. One variant, named
 * ElephantRapidRanged, fires bursts from two guns. Its attacks are gated by the inherited
 * rapidShooter counter: starting a burst sets the counter to 0, RapidCD counts it back up to 4,
 * and reactions, stuns and freezes put it straight back to 4. Other variants fire a single cannon
 * shot or a three-part champion attack. The public shot and AttackEnd methods are not called from
 * this class; they spawn projectiles and end an attack, which then returns to Chase after a wait
 * or a run.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class ElephantRapidRanged: Enemy
{  
    public Transform cannonPos;
    public Transform leftPos;
    public Transform rightPos;
    public TweenPosition tpos;
    public float reloadSpeed = 20f;  
    public GameObject gunCharge;
    public GameObject gunCharge2;
    public ParticleSystem gunShot;
    public ParticleSystem gunShot2;
    public Transform shoutPos;
    public List<GameObject> gunSmoke;
    public ParticleSystem fearShout;
    private Transform gunBone;
    /// <summary>
    /// The rest pose of the weapon, captured on the first Init of a non-rapid variant. Vector3.zero
    /// means nothing has been captured yet, so a later Init of a pooled instance restores this
    /// value instead.
    /// </summary>
    private Vector3 gunAngle = Vector3.zero;
    private Vector3 gunPos = Vector3.zero;
    /// <summary>
    /// Holds the slider that LoadRapidBar instantiates from rapidPrefab.
    /// </summary>
    private UISlider rapidBar;  
    public GameObject rapidPrefab; 
    public Transform rapidTrans;
    private bool champCD = false;    
    private bool shoutCD = false;
    /// <summary>
    /// AttackEnd makes the enemy run around after every attackInterval-th attack. The value is
    /// re-rolled from OgreUltis.SystemRandValue(2, 5) each time this happens.
    /// </summary>
    private int attackInterval = 2;

    public override void PoolIt(){
        base.PoolIt();
    }

    public override void MarkReady(){ 
        // Champions announce themselves before the base readiness runs. The boss name comes from
        // the enemy data lookup, and the intro cutscene gets that same name.
        if(IsChamp()){
            string dataParser = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
            EnemyManager.eManager.UpdateBossName(dataParser, null, champName);
            CutSceneCamera.cutScene.EnemyIntro(dataParser);
            gameObject.SetActive(true);
        }

        base.MarkReady();

		// Reinforcements, champions and arena spawns stop any current clip and play the long
		// taunt, so their first action waits 2 s. All other spawns wait only 0.1 s.
		if(EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()){
			enemyAnim.Stop();
			PlayAnimation("SpawnTaunt3");	
            StartCoroutine(InitDelay(2f));
		}
		else{
			StartCoroutine(InitDelay(0.1f));
		}

        attackInterval = OgreUltis.SystemRandValue(2, 5);

        StartCoroutine(ChampCD());
    }

    public override void Init(){ 
        base.Init();  

        // Both values are set to 4, so CanAttack allows the rapid variant to start its first burst
        // right away.
        rapidShooter = 4f;
        reloadDelay = 4f;

        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        // Movement starts at zero; Update later sets it to GetMS() when the player is out of
        // attack range.
        movementSpeed = 00f;
        SetAnims();
        
        PlayAnimation("SpawnTaunt3");   
        
        if(gunCharge != null)
            gunCharge.SetActive(false);
        if(gunCharge2 != null)
            gunCharge2.SetActive(false);
        if(gunShot != null)
            gunShot.Stop();
        if(gunShot2 != null)
            gunShot2.Stop();
        if(fearShout != null)
            fearShout.Stop();
        
        foreach(GameObject g in gunSmoke){
            g.SetActive(false);
        }

        champCD = false;
        
        // Non-rapid variants carry a separate weapon object. Its parent, local position and angles
        // are cached the first time and restored on every later Init, so a pooled instance that
        // had its weapon moved or reparented starts from the same pose.
        if(GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged){
            tpos.enabled = false;
            if(gunBone == null){
                gunBone = weapon1.transform.parent;
            }
            else{
                weapon1.transform.parent = gunBone;
            }
            if(gunPos == Vector3.zero){
                gunPos = weapon1.transform.localPosition;
            }
            else{
                weapon1.transform.localPosition = gunPos;
            }
            if(gunAngle == Vector3.zero){
                gunAngle = weapon1.transform.localEulerAngles;
            }
            else{
                weapon1.transform.localEulerAngles = gunAngle;
            }
            weapon1.gameObject.SetActive(true);
        }

        StartCoroutine(LookChecker());
    }

    public override void IdleLook(){
        if(!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2")){
            // Picks between the two look clips only when neither is already playing, so a look
            // clip is never restarted halfway.
            int look = OgreUltis.SystemRandValueMaxInclusive(1, 2);
            if(look == 1)
                PlayAnimation("IdleLook1");
            else if(look == 2)
                PlayAnimation("IdleLook2");
        }
    }

    private void LoadRapidBar(){
        UICamera uICamera = UICamera.FindCameraForLayer(rapidPrefab.layer);
        if(uICamera != null){
            GameObject target = uICamera.gameObject;
            UIAnchor component = target.GetComponent<UIAnchor>();
            if(component != null){
                target = component.gameObject;
            }
            // Parents the bar under the UI camera, or under its UIAnchor if there is one, and
            // resets its local transform. If HPUI is present it follows rapidTrans. If no camera
            // renders the prefab's layer, nothing is created.
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(rapidPrefab);
            rapidBar = gameObject.GetComponent<UISlider>();
            Transform transform = gameObject.transform;
            transform.parent = target.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            HPUI component2 = gameObject.GetComponent<HPUI>();
            if(component2 != null){
                component2.target = rapidTrans.transform;
            }
        }
    }

    private void SFX(){
        EnemySFX.sfx.PyroCharge(enemyTrans);
    }

    public void ActivateSmoke(bool enable){
        // Only the rapid variant shows gun smoke; other variants ignore the call.
        if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged){
            foreach(GameObject g in gunSmoke){
                g.SetActive(enable);
            }
        }
    }

    /// <summary>
    /// Clears both charge effects, turns on smoke and starts RapidCD. RapidCD takes rapidShooter
    /// from 0 back up to the reloadDelay threshold.
    /// </summary>
    private void Smoked(){
        if(gunCharge != null)
            gunCharge.SetActive(false);
        if(gunCharge2 != null)
            gunCharge2.SetActive(false);
        ActivateSmoke(true);
        StartCoroutine(RapidCD());
    }

    private void ActivateGunCharge(){
		// No charge effect is shown while the stun clip is playing.
		if(enemyAnim.IsPlaying("Stun"))
            return;
        if(gunCharge != null)
            gunCharge.SetActive(true);
        if(gunCharge2 != null)
            gunCharge2.SetActive(true);
    }

    private void DeactiveGunCharge(){
        if(gunCharge != null)
            gunCharge.SetActive(false);
        // Non-rapid variants play their muzzle particles here. The rapid variant plays them in
        // LeftShot and RightShot instead.
        if(GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged){
            gunShot.Play();
        }
        if(gunCharge2 != null){
            gunCharge2.SetActive(false);
            if(gunShot2 != null && GetUnitName() != EnemyEnums.EnemyEnum.ElephantRapidRanged){
                gunShot2.Play();
            }
        }
    }

    public override void SetAnims(){
        // All attack clips use the same stats-based attack speed, so a faster attacker shortens
        // every shot in the burst.
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);

        enemyAnim["Idle"].speed = 1;
        enemyAnim["RangeAttack2"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["RapidShot1"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["RapidShot2"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["RapidShot3"].speed = stats.GetAttackAnimSpeed(1);
    }

    public override void PlayAnimation(string animName, bool spellHit = false){
        // Once the death clip is playing, no other request can override it.
        if(enemyAnim.IsPlaying("Death"))
            return;
        
        if(animName == "Reaction"){
            // A reaction only interrupts when no attack clip is playing, unless the hit came from
            // a spell, which forces it through. An interrupted reaction also restores rapidShooter
            // to 4 and hides the charge.
            if(!enemyAnim.IsPlaying("RangeAttack2") && !enemyAnim.IsPlaying("ChampAttack1") && !enemyAnim.IsPlaying("ChampAttack2")
            && !enemyAnim.IsPlaying("ChampAttack3") && !enemyAnim.IsPlaying("RapidShot3") && !enemyAnim.IsPlaying("RapidShot2")
            && !enemyAnim.IsPlaying("RapidShot1") || spellHit){
                rapidShooter = 4f;
                DeactiveGunCharge();
                hitBySpell = spellHit; 
                React1Anim();
            }
        }
        else if(animName == "Absorb"){
            enemyAnim.CrossFade("Absorb");
        }
        else if(animName == "SpawnTaunt3"){
            enemyAnim.Play("SpawnTaunt3");
            enemyAnim.PlayQueued("Idle");
        }
        else if(animName == "SpawnTaunt"){
            if(OgreUltis.SystemRand(50)){
                enemyAnim.Play("SpawnTaunt1");
                enemyAnim.PlayQueued("Idle");
            }
            else{
                enemyAnim.Play("SpawnTaunt2");
                enemyAnim.PlayQueued("Idle");
            }
        }
		else if(animName == "Run"){
			enemyAnim.CrossFade("Run");
		}
        else if(animName == "Death"){
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1f;
            enemyAnim["Death2"].speed = 1f;
            if(OgreUltis.SystemRand(50)){
                enemyAnim.CrossFade("Death1");
            }
            else{
                enemyAnim.CrossFade("Death2");
            }
        }
        else if(animName == "Idle"){
            enemyAnim.CrossFade("Idle");
        }
        else if(animName == "RangeAttack2"){
            // Sets rapidShooter to 0 so CanAttack blocks a new attack during the burst. The queue
            // plays RapidShot1, then RapidShot2 twice, then RapidShot3.
            if(GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged){
                rapidShooter = 0f;
                enemyAnim.CrossFade("RapidShot1");
                enemyAnim.CrossFadeQueued("RapidShot2");
                enemyAnim.CrossFadeQueued("RapidShot2");
                enemyAnim.CrossFadeQueued("RapidShot3");
            }
            else if(IsChamp()){
                enemyAnim.CrossFade("ChampAttack1");
                enemyAnim.CrossFadeQueued("ChampAttack2");
                enemyAnim.CrossFadeQueued("ChampAttack3");
            }
            else{
                enemyAnim.CrossFade("RangeAttack2");
            }
        }
        else if(animName == "Incinerate"){
            enemyAnim.CrossFade("Incinerate");
        }
        else if(animName == "Stun"){
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if(animName == "StunEnd"){
            enemyAnim.CrossFade("StunEnd");
        }
        else if(animName == "Electrocute"){
            enemyAnim.CrossFade("Electrocute");
        }
        else if(animName == "IdleLook1"){
            enemyAnim.CrossFade("IdleLook1");
        }
        else if(animName == "IdleLook2"){
            enemyAnim.CrossFade("IdleLook2");
        }
    }

    /// <summary>
    /// Shared by stun, freeze and unfreeze. After a disabled or interrupted burst, the rapid
    /// variant can attack again without waiting for RapidCD.
    /// </summary>
    private void ResetShots(){
        rapidShooter = 4f;
        if(gunCharge != null)
            gunCharge.SetActive(false);
        if(gunCharge2 != null)
            gunCharge2.SetActive(false);
    }

    public override void StunTrigger(){
        ResetShots();
    }

    public override void FreezeTrigger(){
        ResetShots();
    }

    public override void RemoveFreeze(){
        ResetShots();
    }

    private IEnumerator ChampCD(){
        champCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(10f));
        champCD = false;
    }

    private void ShoutParticle(){
        fearShout.Play();
    }

    /// <summary>
    /// Skips the shout when ValidAttack fails. Otherwise it spawns a pooled fear area effect at
    /// shoutPos, owned by this enemy and facing the same way.
    /// </summary>
    public void Shout(){
        if(!ValidAttack())
            return;

        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FearAOE).gameObject;
        go.transform.position = shoutPos.position;
        go.GetComponent<Arrow>().SetParent(this);
        go.transform.forward = enemyTrans.forward;
    }

    private IEnumerator RapidCD(){
        rapidShooter = 0f;
        // Spreads the recharge over the length of RapidShot3 in four equal steps. For example, a 2
        // s clip gives four waits of 0.5 s, so rapidShooter reaches 4 after 2 s.
        float delay = enemyAnim["RapidShot3"].length/4f;
        for(int i=0; i<4; i++){
            yield return StartCoroutine(WaitForSecondsPausable(delay));
            rapidShooter++;
        }
    }

    public void ShoutEnd(){
        StartCoroutine(DelayAttack());
    }

    public void DropWeapon(){}

    /// <summary>
    /// Cooldown for the Fear champion's shout: after one shout, Update attacks normally for the
    /// next 8 s.
    /// </summary>
    private IEnumerator FusRoDah(){
        shoutCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(8f));
        shoutCD = false;
    }

    void Update(){
		// Hidden enemies do nothing, and a sinking body only slides down at 0.5 units per second.
		if(IsHidden())
			return;
        if(sink){
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        if(IsChamp())
           EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);

		// Non-champions that are not yet in view stay in their waiting idle. Champions skip this
		// check and act at once.
		if(VisionCheck() && !IsChamp()){
			WaitIdleCheck();
			return;
		}
        // Dead enemies keep getting SimpleMove along their facing with the current movementSpeed
        // while the controller is enabled; every other early state just returns.
        if(eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()){
            if(eState == EnemyState.Dead){
                if(controller.enabled)
                    controller.SimpleMove(enemyTrans.forward * movementSpeed); 
            }
            return;
        }

        if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;  


        Vector3 playerDelta = playerTrans.position - enemyTrans.position;
        float rangeSqr = playerDelta.sqrMagnitude;                

        // Spells, stuns and freezes hold the enemy in place. Stuck checks still run for spells and
        // stuns but are skipped for freezes.
        if(isSpell){
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }
        if(sState == SpecialState.Stunned){
            StuckChecker();
            movementSpeed = 0f;       
            return;                 
        }        
        if(sState == SpecialState.Frozen){      
            movementSpeed = 0f;   
            return;                  
        }         
        StuckChecker();   
        // In these states another routine, such as an attack or a wait, is already in progress, so
        // Update does not start anything new. Only Chase, and any state not listed, goes on to the
        // range test.
        if(eState == EnemyState.Taunt || eState == EnemyState.Idle || 
        eState == EnemyState.Reaction || eState == EnemyState.Run || 
        eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2){
                return;
        }
        ResumeRotation(); 

        // Range is compared squared to avoid a square root. For example, an attackRange of 10
        // accepts any squared distance below 100.
        if(rangeSqr < eStats.attackRange*eStats.attackRange && CanAttack()){   
            if(eState == EnemyState.Chase){
                stopRotation = false;
                movementSpeed = 0f;
                // The Fear champion shouts whenever its 8 s cooldown has run out; otherwise it
                // makes a normal attack.
                if(!shoutCD && IsChamp() && champName == "Fear"){
                    StartCoroutine(FusRoDah());
                    movementSpeed = 0f;
                    eState = EnemyState.Attacking;
                    enemyAnim.CrossFade("Shout");
                    enemyAnim.CrossFadeQueued("Idle");
                }
                else{
                    Attack();
                }
            }
        }
        else{ 
            movementSpeed = GetMS();
            PlayAnimation("Run");
            eState = EnemyState.Chase;
        }
    }

    private bool CanAttack(){
        // Only the rapid variant is gated. It may attack again once rapidShooter has counted back
        // up to reloadDelay, which Init sets to 4.
        if(rapidShooter < reloadDelay && GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged)
            return false;
        return true;
    }

    private IEnumerator DelayAttack(float delay = 0){
        // Zero means the caller gave no delay, so the inherited attackDelay is used.
        if(delay == 0)
            delay = attackDelay;
        movementSpeed = 0f;
        eState = EnemyState.Wait;
        PlayAnimation("Idle");
        yield return StartCoroutine(WaitForSecondsPausable(delay));
        // Returns to Chase only if nothing else changed the state during the wait, so a reaction
        // or death is not overwritten.
        if(eState == EnemyState.Wait)
            eState = EnemyState.Chase;
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None){
        // Order matters here. Resistance reduces spell damage first. Ice armor slows the player
        // even when a shield then absorbs the hit, and an absorbed hit ends early. Only after the
        // blood effects and the dead check do knockback, status and health loss apply.
        if(IgnoreDamage() || !IsReady())
            return;

        if(damage > 0f && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true);

        if(GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        if(!DestroyShield())
            return;

        Blood(damage, isRange, dType);

        if(eState == EnemyState.Dead)
            return;
        // Champions and ranged hits never cause knockback.
        if(knockBack && !IsChamp() && !isRange){
            EnemyKB(6f);    
        }
        Tier2Reaction(rune, knockBack);  
        
        // Any rune other than None applies its status for 3 s.
        if(rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));   
        InflictDamage(rune, dType, isRange);

        if(damage > 0f){
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
        // The death trigger fires once, when health reaches 0 or below, and only if the enemy is
        // not already dead.
        if(attributes.health <= 0 && eState != EnemyState.Dead){
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public void CannonShot(Transform pos){
        if(!ValidAttack())
            return;

        GameObject go = null;
        DeactiveGunCharge();
        EnemySFX.sfx.PyroShoot(enemyTrans);

        // Takes a pooled shot, places it at the given muzzle, aims it along the enemy's facing and
        // makes it owned by this enemy. The Shatter champion's shot is also flagged as a shatter
        // shot.
        go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.RapidCannonShot);
        go.transform.position = pos.position;
        go.GetComponent<Arrow>().SetParent(this);
        go.transform.forward = enemyTrans.forward;

        if(GetChampName() == "Shatter"){
            go.GetComponent<FireBall>().IsShatterShot();
        }
    }

    public void PlayAttackSound(){    
        if(!ValidAttack())
            return;

        // The single-cannon shot first clears both charge effects and restores rapidShooter to 4.
        ResetShots();
        CannonShot(cannonPos);
    }
    public void LeftShot(){  
        if(!ValidAttack())
            return;

        gunCharge.SetActive(false);
        gunShot.Play();
        CannonShot(leftPos);
    }

    public void RightShot(){   
        if(!ValidAttack())
            return;
        
        gunCharge2.SetActive(false);
        gunShot2.Play();
        CannonShot(rightPos);
    }

    public void AttackFinished(){
        AttackEnd();
    }
    /// <summary>
    /// Counts completed attacks. For example, with attackInterval 3, attacks 3 and 6 start
    /// RunAround and re-roll the interval, and the others go through WaitBeforeNextAttack.
    /// </summary>
    public void AttackEnd(){
        ActivateSmoke(false);
        ResumeRotation();
        attackCounter++;

        if(attackCounter % attackInterval == 0){
            attackInterval = OgreUltis.SystemRandValue(2, 5);
            StartCoroutine(RunAround(0f));
        }
        else{
            StartCoroutine(WaitBeforeNextAttack());
        }
    }

    private void Attack(){
        stopRotation = false;
        eState = EnemyState.Attacking;
        // Starts from Idle so that RangeAttack2 cross-fades from a known clip.
        PlayAnimation("Idle");
        PlayAnimation("RangeAttack2");
    }

    public override void GetNewFleePoint(float newDist = -1, float dist = 2.5f){
        // Flee points are rejected when any object tagged Enemy is within 2 units, since a squared
        // distance below 4 fails. For example, an enemy 1.5 units away gives 2.25 and blocks that
        // point.
        GameObject[] fPoint = GameObject.FindGameObjectsWithTag("FleePoint");
        List<GameObject> enemyList = GameObject.FindGameObjectsWithTag("Enemy").ToList();
        List<GameObject> validPoints = new List<GameObject>();
        for(int i=0; i<fPoint.Length; i++){
            bool isValid = true;
            for(int j=0; j<enemyList.Count; j++){
                Vector3 targetDist = fPoint[i].transform.position - enemyList[j].transform.position;
                float targetRange = targetDist.sqrMagnitude;
                if(targetRange < 4){
                    isValid = false;
                }
            }
            if(isValid)
                validPoints.Add(fPoint[i]);
        }        
        List<GameObject> validFleePoint = new List<GameObject>(validPoints);
        // The point that was previous before this call is dropped, so the enemy does not flee back
        // to it. The current fleePoint then becomes the previous one before a new point is picked.
        if(prevFleePoint != null && validFleePoint.Contains(prevFleePoint.gameObject)){
            validFleePoint.Remove(prevFleePoint.gameObject);
        }
        prevFleePoint = fleePoint;

        if(validPoints.Count > 0){
            int fpNumber = OgreUltis.SystemRandValue(validFleePoint.Count);
            if(validFleePoint.Count > 0){
                fleePoint = validFleePoint[fpNumber].transform;
            }
        }
        // When no point is left after filtering, RandomPoint chooses from all flee points instead.
        if(validFleePoint.Count == 0){
            RandomPoint(newDist, fPoint);
        }
    }

    public override void DisableAllParticles(){
        if(gunCharge != null)
            gunCharge.SetActive(false);
        if(gunCharge2 != null)
            gunCharge2.SetActive(false);
        if(gunShot != null)
            gunShot.Stop();
        if(gunShot2 != null)
            gunShot2.Stop();
    }
}
