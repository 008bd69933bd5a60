/*
 * Drives a melee monkey enemy on top of Enemy. Init resets its effects and plays a jump-in, and
 * InitDelay holds it until that entrance ends. Each frame, Update then measures squared distance
 * to the player, runs toward the player and starts an attack once in range. Attack animation
 * events deal the hit and count misses in tiredFrequency, which decides between a RunAround rest
 * and WaitBeforeNextAttack. An evaded physical hit backflips the enemy away, and chasing longer
 * than a random stamina makes it taunt and pause; eState and sState are shared by Update and the
 * coroutines, which re-check them before acting.
 */
using UnityEngine;
using System.Collections;
using TelriTor;


public class MonkeyMelee : Enemy
{

    [SerializeField]
    private MeleeWeaponTrail tailTrail;
    [SerializeField]
    private ParticleSystem tailParticle;
    [SerializeField]
    private ParticleSystem swordParticle;
    [SerializeField]
    private ParticleSystem swordParticle2;
    [SerializeField]
    private GameObject runDust;
    /// <summary>
    /// Only decides whether SetAnims sets the BackFlip clip speed to 2.
    /// </summary>
    [SerializeField]
    private bool canBF;
    float defaultRange;
    /// <summary>
    /// Speed of the backward move while in the Back state; FlipBack zeroes it, so the enemy stays
    /// put until SetBackflipSpeed supplies a positive value.
    /// </summary>
    float backFlipSpeed;
    Vector3 prevPos;
    /// <summary>
    /// Seconds of continuous chasing allowed before exhaustion; rerolled between eStats.stamina and
    /// staminaMax each time it runs out.
    /// </summary>
    float eStamina;
    [SerializeField]
    ParticleSystem shoutparticle;
    /// <summary>
    /// Cooldown flag that RollCD holds true for five pausable seconds.
    /// </summary>
    bool rollCD;

    public override void PoolIt(){
        base.PoolIt();
    }

    void SetBackflipSpeed(float sp) {
        backFlipSpeed = sp;
    }

    public override void IdleLook(){
        // A new look is chosen only when none of the four look clips is playing, so a running look
        // is never restarted.
        if(!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2") && !enemyAnim.IsPlaying("IdleLook3") && !enemyAnim.IsPlaying("IdleLook4")){
            // The max is inclusive, so each value from 1 to 4 maps to exactly one clip.
            int lookChosen = OgreUltis.SystemRandValueMaxInclusive(1,4);
            if(lookChosen == 1)
                PlayAnimation("IdleLook1");
            else if(lookChosen == 2)
                PlayAnimation("IdleLook2");
            else if(lookChosen == 3)
                PlayAnimation("IdleLook3");
            else if(lookChosen == 4)
                PlayAnimation("IdleLook4");
        }
    }

    public override void MarkReady(){
        base.MarkReady();
        // Champions and heroes take their displayed name from the player's hero stats buff type
        // when those stats exist, then announce it in the boss name display.
        if(IsChamp() || IsHero()) {
            if(Player.player.GetHeroStats() != null){
                champName = Player.player.GetHeroStats().buffType;
            }
            EnemyManager.eManager.UpdateBossName(GetNickName(), null, champName);
            // The intro cutscene plays only when the manager's counter is exactly 12.
            if(EnemyManager.eManager.GetMandhaBhudhiCounter() == 12){
                CutSceneCamera.cutScene.EnemyIntro(GetNickName());
            }
            gameObject.SetActive(true);
        }
        // Reinforcement, champion and arena spawns enter with collisions off; since JumpIn is then
        // playing, InitDelay waits the clip's length rather than the 2 seconds passed here.
        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()){
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2f));
        } else {
            // InitDelay still waits the full JumpIn length instead of 0.1 seconds if that clip is
            // playing.
            StartCoroutine(InitDelay(0.1f)); 
        }
    }

    void GroundSlam(){
        EnemySFX.sfx.VanaraMainBossGroundSlam(transform);
    }

    void BodyThud(){
        EnemySFX.sfx.VanaraMainBossSummonMonkeyBodyThud(transform);
    }

    void Cry(){
        shoutparticle.Play();
        EnemySFX.sfx.VanaraMainBossSummonMonkeyMonkeyCry(transform);
    }

    public override void RemoveStun(){
        base.RemoveStun();
    }

	public override void Init(){
        base.Init();
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
        // Starts stationary; Update assigns GetMS() once it begins running toward the player.
        movementSpeed = 0;
        defaultRange = eStats.attackRange;
        prevPos = enemyTrans.position;
		SetAnims();
        PlayAnimation("JumpIn");
        rollCD = false;
        if(tailTrail != null) {
            tailTrail.Emit = false;
        }
        if(tailParticle != null)  tailParticle.Stop();
        if(swordParticle != null)  swordParticle.Stop();
        if(swordParticle2 != null)  swordParticle2.Stop();
        if (runDust != null) {
            runDust.SetActive(false);
        }
        // Hidden champions are skipped entirely by Update while IsHidden is true.
        if(IsChamp()){
            HideIt();
        }
        StartCoroutine(LookChecker());
	}

    public void MeleeAttackParticle(){
    }

    public void SwordParticle2(){
        swordParticle2.Play();
    }

    public void SwordParticle(){
        swordParticle.Play();
    }

    public void TailParticle(){
        tailParticle.Play();
    }

    public void Slow(){
        // Both attack clips drop to 0.75 speed only while an attack is still valid.
        if(!ValidAttack()) return;

        enemyAnim["Attack"].speed = 0.75f;
        enemyAnim["Attack2"].speed = 0.75f;
    }

    public override IEnumerator InitDelay(float delay = 0.1f){
        eState = EnemyState.InitDelay;
        if(enemyAnim.IsPlaying("JumpIn")){
            yield return new WaitForSeconds(enemyAnim["JumpIn"].length);
        } else {
            yield return new WaitForSeconds(delay); 
        }
        // Collisions come back and chasing starts only if nothing else, such as death or a
        // reaction, changed the state during the wait.
        if(eState == EnemyState.InitDelay){
            Collisions(true);
            eState = EnemyState.Chase;
        }
    }

    public void SlowTail(){
    }

    public void ActivateTailTrail(){
        if(tailTrail != null) {
            tailTrail.Emit = true;
        }
    }

    public override void Thump(){
        // A thump needs an animation component, an enabled controller and ValidAttackWithoutRun to
        // pass.
        if(enemyAnim != null && controller.enabled && ValidAttackWithoutRun()) {
            StartCoroutine(ThumpDelay());
        }
    }

    IEnumerator ThumpDelay(){
        // The Wait state makes Update skip its movement logic for the length of the thump clip.
        eState = EnemyState.Wait;
        movementSpeed = 0f;
        PlayAnimation("Thump");
        yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["Thump"].length));
        // Clears the stun effect and resumes chasing only if the state is still Wait and attacks
        // are valid.
        if(eState == EnemyState.Wait && ValidAttack()){
            StunEffect(false);
            eState = EnemyState.Chase;
        }

    }

    public void DeactivateTailTrail(){
        if (tailTrail != null){
            tailTrail.Emit = false;
        }
    }


    /// <summary>
    /// Maps logical names to clips; names not listed here do nothing. One-shot clips queue Idle so
    /// the enemy settles back afterwards, and Reaction also halts movement and rotation before
    /// React1Anim.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit=false){
       if(animName == "Reaction"){
            Stop();
            StopRotation();
            hitBySpell = spellHit;
            React1Anim();
        }
        else if(animName == "Thump"){
            enemyAnim.CrossFade("Thump");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if(animName == "JumpIn"){
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }
        else if(animName == "Absorb"){
            enemyAnim.CrossFade("Absorb");
        }
        else if(animName == "Run"){
            enemyAnim.CrossFade("Run");
        }
        else if(animName == "BackFlip"){
            enemyAnim.CrossFade("BackFlip");
        }
        else if(animName == "Death"){
            enemyAnim.enabled = true;
            // Both death clips are reset to speed 1 before SystemRand(50) picks between them.
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            if(OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Death1");
            }
            else {
                enemyAnim.CrossFade("Death2");
            }
                
            // Non-champions swap skeleton to skeleton1 when one is assigned.
            if(skeleton1 != null && !IsChamp()){
                skeleton = skeleton1;
            }

        }
        else if(animName == "Idle"){
            enemyAnim.CrossFade("Idle");
        }
        else if(animName == "RollEnd"){
            enemyAnim.CrossFade("RollEnd");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if(animName == "Attack"){
            enemyAnim.CrossFade("Attack");
            enemyAnim.CrossFadeQueued("Idle");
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
        else if(animName == "IdleLook3"){
            enemyAnim.CrossFade("IdleLook3");
        }
        else if(animName == "IdleLook4"){
            enemyAnim.CrossFade("IdleLook4");
        }
        else if(animName == "Exhausted"){
            // Exhaustion is shown as one of two taunt clips, each followed by Idle.
            if(OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Taunt1");
                enemyAnim.CrossFadeQueued("Idle");
            }
            else {
                enemyAnim.CrossFade("Taunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        }
    }

    IEnumerator RollCD(){
        rollCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(5f));
        rollCD = false;
    }

    /// <summary>
    /// Wait stops Update's chase logic and zeroing chaseTimer restarts the exhaustion count; after
    /// two pausable seconds chasing resumes only if the state is still Wait.
    /// </summary>
    public override IEnumerator Exhausted(){
        PlayAnimation("Exhausted");
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0;
        yield return StartCoroutine(WaitForSecondsPausable(2f));
        if(GetEnemyState() == EnemyState.Wait){
           PlayAnimation("Idle");
           StateChanger(EnemyState.Chase);
        } 
    }

    public override void SetAnims(){
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        // Scaled by bloodLustAS; for example an attack speed of 1.2 with bloodLustAS 1.5 gives
        // 1.8.
        enemyAnim["Attack"].speed = stats.GetAttackAnimSpeed() * bloodLustAS;
        if(canBF){
            enemyAnim["BackFlip"].speed = 2f;
        }
        enemyAnim["Idle"].speed = 1;
    }

    public void ResetAnim(){
        SetAnims();
    }

    public override void ShowMiss(){
        base.ShowMiss();
        // A miss is shown and then answered with a backflip away from the player.
        FlipBack();
    }
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath=false, Player.Hand hand = Player.Hand.None){
        // Evasion applies only to physical melee hits that are neither special-buff runes nor
        // backed by the player's true strike, and an evaded hit ends processing before any other
        // effect.
        if(!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && dType == Player.DamageType.Physical && !isRange && GetEStats().EvadeChance()){
            ShowMiss();
            return;
        }
        if(IgnoreDamage() || !IsReady()) return;
        // Resistance reduces only positive spell damage.
        if(damage > 0 && IsSpellDamage(dType)) { 
            damage = ResistanceReduction(damage, isRange);
        }
        if(GetEnemyParticles().IsIceArmorActive()){
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
		// Placed after the ice-armor check, so the frost slow still reaches the player when a dead
		// enemy is hit.
		if(eState == EnemyState.Dead) return;
        // Melee hits with knockBack push the enemy 6 units through EnemyKB.
        if(knockBack && isRange == false) {
            if(!isRange) {
			    EnemyKB(6f);
            }
        }
        Blood(damage, isRange, dType);
		Reaction(rune, knockBack);
        if(rune != RuneManager.RuneType.None) {
            // A rune applies its status for 3 seconds.
            StartCoroutine (Status(rune, 3f));
        }
        InflictDamage(rune, dType, isRange);
		// Zero damage still triggers blood, reaction and status effects, but changes no health and
		// shows no number.
		if(damage > 0){
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		// The Dead check keeps DeathTrigger from firing twice for the same enemy.
		if(attributes.health <= 0 && eState != EnemyState.Dead){
			DeathTrigger(rune, true, explosionDeath, true, true, true,true, hand);
		}
	}

    void Thud(){
        EnemySFX.sfx.BodyFall(enemyTrans);
    }

    public void PlayAttackSound(){
        if(!ValidAttack()) return;

        EnemySFX.sfx.Woosh(enemyTrans);
        EnemySFX.sfx.VanaraAttack(enemyTrans, GetEStats().minPitchLevel);
        // Damage lands only if enemyHitRange, refreshed every Update from squared distance, is
        // true when this event fires; the woosh plays either way.
        if(CanDamagePlayer()){
            StatusEffectCheck();
            Player.player.HPLoss(this, GetDamage(), sAttack,((enemyTrans.position - Player.player.transform.position)));
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    /// <summary>
    /// Routes knockback to Slam; DepleteHP passes 6 rather than this default of 12.
    /// </summary>
    public override void EnemyKB(float kbDist = 12){
        Slam(kbDist);
    }

public override bool CanDamagePlayer(){
		return enemyHitRange;
	}

    void AttackEnd() {
       AttackFinished();
    }

    public void FlipFinished() {
        // Each unsuccessful flip adds to tiredFrequency; with stats.tiredFrequency 3, counts 3, 6
        // and so on trigger a RunAround rest, and a count still at 0 also passes the test.
        if(!successHit){
            tiredFrequency += 1;
        }
        if(stats != null && tiredFrequency % stats.tiredFrequency == 0){
            StartCoroutine(RunAround(0f, 1.25f, stats.tiredDuration));
        } else {
            StartCoroutine(WaitBeforeNextAttack(true));
        }
        successHit = false;
    }

    public void AttackFinished() {
       // Ignored during a backflip, since FlipFinished closes that cycle.
       if(GetEnemyState() == EnemyState.Back) return;
       // After a wall stop ends in RollEnd, the enemy goes straight to waiting without counting a
       // miss.
       if(enemyAnim.IsPlaying("RollEnd")){
           StartCoroutine(WaitBeforeNextAttack(true));
       } 
       else {
           if (!successHit)
               tiredFrequency += 1;

           if (stats != null && tiredFrequency % stats.tiredFrequency == 0) {
               StartCoroutine(RunAround(0f, 1.25f, stats.tiredDuration));
           }
           else {
               StartCoroutine(WaitBeforeNextAttack(true));
           }
       }
       successHit = false;
    }

	public void AttackStarted() {

	}

     public override bool ValidAttack(){
        // Attacks are invalid during reaction, stun or backflip clips, at zero health, during
        // cutscenes, under any special state, or once dead.
        if(AnimationQuery("Reaction") || AnimationQuery("Reaction1") || AnimationQuery("Reaction2") || AnimationQuery("Stun") || AnimationQuery("BackFlip") || AnimationQuery("StunReaction")  || attributes.health <= 0 || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene || sState != SpecialState.None ||IsDead()){
            return false;
        }
        return true;
    }

    /// <summary>
    /// The Attacking state makes Update skip movement, and stopping all clips first keeps earlier
    /// clips from blending into the attack crossfade.
    /// </summary>
    void Attack(){
        stopRotation = false;
        eState = EnemyState.Attacking;
        AttackParticle();
        enemyAnim.Stop();
        PlayAnimation("Attack");
    }

    /// <summary>
    /// Ends a charge: restores the nav mesh, turns off attack particles, moves the object to layer
    /// 9 and resets dashMS to 1 with no movement.
    /// </summary>
    void Stop() {
        NavMesh(true);
        AttackParticleOff();
        gameObject.layer = 9;
        dashMS = 1;
        movementSpeed = 0;
    }

    void StopAnim(){
        PlayAnimation("RollEnd");
    }

    /// <summary>
    /// While in Charge, Update drives the controller straight forward at GetMS(); OnTriggerEnter
    /// ends the charge when a wall is hit.
    /// </summary>
    void Charge() {
        eState = EnemyState.Charge;
        dashMS = 2;
        movementSpeed = GetMS();
    }


    public override void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == Tags.Tag.Wall.ToString() && eState == EnemyState.Charge){
            Stop();
            StopAnim();
        }
    }

    /// <summary>
    /// Stops clips, rotation and movement, and enters Back with zero flip speed, so Update moves
    /// the enemy backward only after SetBackflipSpeed.
    /// </summary>
    void FlipBack() {
        enemyAnim.Stop();
        StopRotation();
        movementSpeed = 0;
        StateChanger(EnemyState.Back);
        backFlipSpeed = 0;
        IdleSFX();
        PlayAnimation("BackFlip");
    }


    public override void ChaseExhaust(){
        // A negative chaseTimer disables exhaustion; champions and enemies under special states
        // never tire.
        if(chaseTimer >= 0 && eState == EnemyState.Chase && sState == SpecialState.None && !IsChamp()){
            chaseTimer += Time.deltaTime;
            // For example, with eStamina 4, about four seconds of continuous chasing starts
            // Exhausted, which zeroes chaseTimer.
            if(chaseTimer > eStamina) {
                eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
                StartCoroutine(Exhausted());
            }
        }
    }

    void Update(){     
        if(IsHidden()) 
            return;
        if(sink) {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -.5f, Space.World);
            return;
        }
        // Vision and chase checks take over the frame entirely when either reports true.
        if(VisionCheck() || ChaseCheck()){
            WaitIdleCheck();
            return;
        }
        if(enemyAnim.IsPlaying("Run")){
            if(runDust != null) {
                runDust.SetActive(true);
            }
        } else {
            if (runDust != null) {
                runDust.SetActive(false);
            }
        }
        Vector3 disVect = playerTrans.position - enemyTrans.position;
        // Squared distance avoids a square root; with attackRange 3 the threshold is 9, so a
        // player 2.5 units away (6.25) is in range.
        float dis = disVect.sqrMagnitude;
        if(dis < (eStats.attackRange * eStats.attackRange))
            enemyHitRange = true;
        else
            enemyHitRange = false;
        // A dead enemy with an enabled controller keeps facing the player and moving at
        // movementSpeed.
        if(eState == EnemyState.Dead && controller.enabled){
            enemyTrans.LookAt(playerTrans);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }
        if(eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {
            return;
        }
		// Heroes push their health ratio to the boss health bar every ready frame.
		if(IsReady() && IsHero()) {
			EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);
		}
        if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause){
            return;
        }
        if(isSpell){
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }
        // Charges and backflips move the controller directly and turn the nav mesh off.
        if(eState == EnemyState.Charge){
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            NavMesh (false);
            return;
        }
        if(GetEnemyState() == EnemyState.Back){
            NavMesh (false);
            if(backFlipSpeed > 0){
                controller.SimpleMove(-enemyTrans.forward * backFlipSpeed);
            }
            return;
        }
        StuckChecker();
        if(sState == SpecialState.Stunned){
            movementSpeed = 0;
            return;
        }
        if(sState == SpecialState.Frozen){
            movementSpeed = 0;
            return;
        }
        ChaseExhaust();
        // These states manage their own movement through coroutines or animation events, so only
        // states not listed here reach the approach-and-attack logic.
        if(GetEnemyState() == EnemyState.Taunt || 
            GetEnemyState() == EnemyState.Back ||
            GetEnemyState() == EnemyState.Charge ||
            GetEnemyState() == EnemyState.Idle ||
            GetEnemyState() == EnemyState.Reaction || 
            GetEnemyState() == EnemyState.Run ||
            GetEnemyState() == EnemyState.Frenzy ||
            GetEnemyState() == EnemyState.Attacking || 
            GetEnemyState() == EnemyState.Wait || 
            GetEnemyState() == EnemyState.Wait2)
            return;
        ResumeRotation();
        if((dis < (eStats.attackRange * eStats.attackRange))){			
           // An attack starts only from Chase, so it cannot fire again while already attacking.
           if(eState == EnemyState.Chase){
                PlayAnimation("Idle");
                movementSpeed = 0;
                Attack();
            }
        }
        else {
            movementSpeed = GetMS();
            PlayAnimation("Run");
            // The dash threshold is 3 times attackRange plus 2 compared with squared distance;
            // with attackRange 3 that is 11, so dashMS becomes 1.35 within about 3.3 units.
            if(dis < (eStats.attackRange + 2*eStats.attackRange + 2) && eState == EnemyState.Chase){
                dashMS = 1.35f;
            } else {
                dashMS = 1f;
                // Any other state that reaches this branch is switched to Chase.
                eState = EnemyState.Chase;
            }
        }
    }

}
