/*
 * A mace-wielding enemy built on Enemy that runs its own per-frame behaviour in Update. Each frame
 * it picks one branch: sink, slide while dead, hold still for a spell, stun or freeze, dash
 * forward during Attack1, attack once the player is in sight and within attackRange, or run after
 * the player. Spawning goes through Init and then MarkReady, InstaReady or TauntReady, each of
 * which starts InitDelay. Animation events during an attack change the speed, the layer and
 * whether sight is frozen. StuckChecker steers the NavMeshAgent toward lastSpotPos, which stops
 * tracking the player while freezeSight is set.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class MaceMen: Enemy {
    /// <summary>
    /// Seconds of continuous chasing allowed before ChaseExhaust starts Exhausted. It is rerolled
    /// between stamina and staminaMax on InstaReady and each time it runs out.
    /// </summary>
    float eStamina;
    /// <summary>
    /// Destination StuckChecker hands to the NavMeshAgent: the player, the flee point, or the last
    /// spot held while freezeSight is set.
    /// </summary>
    Vector3 lastSpotPos;
    /// <summary>
    /// While true, StuckChecker stops refreshing lastSpotPos from the player, so an attack keeps
    /// heading where the player was. MarkReady and AttackFinished clear it.
    /// </summary>
    bool freezeSight;
    public Transform groundPos;
    /// <summary>
    /// Passed as the last argument of HPLoss on every mace hit.
    /// </summary>
    int basicAttack =1;

    //Method from Pool
    public override void PoolIt() {
        base.PoolIt();
    }
    public override IEnumerator InitDelay(float delay = 0.1f) {
        eState = EnemyState.InitDelay;

        yield return new WaitForSeconds(delay);

        // The state check means anything set during the wait, such as death, wins: collisions stay
        // off and Chase is not forced.
        if (eState == EnemyState.InitDelay) {
            Collisions(true);
            eState = EnemyState.Chase;


        }
    }

    public override void ReachedGround() {
        base.ReachedGround();
        

    }



    /// <summary>
    /// Calls base.MarkReady directly, skipping this class's champion intro and jump-in. It then
    /// idles for one second before chasing.
    /// </summary>
    public override void InstaReady() {
        base.InstaReady();
        base.MarkReady();
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        PlayAnimation("Idle", false);
        StartCoroutine(InitDelay(1f));

    }

    public override void MarkReady() {
        base.MarkReady();
        freezeSight = false;

        // Champions fetch their display name from enemy data, show the boss name and camera intro,
        // and keep collisions off until InitDelay re-enables them.
        if (IsChamp()) {
            string bossName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
            EnemyManager.eManager.UpdateBossName(bossName, null, champName);
            CutSceneCamera.cutScene.EnemyIntro(bossName);
            Collisions(false);

        }

            // Reinforcement, champion and arena spawns play JumpIn and wait 2.5 seconds before
            // chasing. All others use the default 0.1 second delay.
            if (EnemyManager.eManager.IsReinforcement() || IsChamp()||EnemyManager.eManager.IsArena()) {
                Collisions(false);
                PlayAnimation("JumpIn", false);
                StartCoroutine(InitDelay(2.5f));
            }
            else {
                StartCoroutine(InitDelay());
            }

         

    }

    public void SlowAnimSpeed() {
    }

    public override void TauntReady() {
        //Insta Ready
        base.MarkReady();
        StartCoroutine(InitDelay(0.1f));

    }

    //Method from Pool
    public override void Init() {
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        chaseTimer = 0f;
        SetAttributes();
        movementSpeed = GetMS();
        SetAnims();

        StartCoroutine(LookChecker());

    }



    public override void StunTrigger() {
    }

    public override void FreezeTrigger() {
    }

    //Animation Events
    public void AttackGlowParticle1() {
    }

    public void AttackGlowParticle2() {
    }

    public override void Land() {
        GameObject particleObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MaceSmash);
        // The effect height is fixed at 0.5 whatever the enemy's own height.
        particleObj.transform.position = new Vector3(enemyTrans.position.x, 0.5f, enemyTrans.position.z);

    }

    public void MoveAhead() {
        // Animation event. For example, a base speed of 4 becomes 10. Any nonzero speed also opens
        // Update's dash branch while Attack1 plays.
        movementSpeed = GetMS() * 2.5f;
    }

    public void LeapAttack() {
        // Stop and AttackFinished put the enemy back on the Enemy layer.
        ChangeLayer(Layers.Layer.Charger);
        movementSpeed = GetMS();
    }

    public void GoBehind(float speedFactor) {
        movementSpeed = GetMS() * speedFactor;
    }

    public void Stop() {
        ChangeLayer(Layers.Layer.Enemy);
        // Zero speed closes Update's dash branch.
        movementSpeed = 0;
    }

    public void FreezeSight() {
        freezeSight = true;
    }

    /// <summary>
    /// Maps logical names to clip names, with each check independent; an unmatched name plays
    /// nothing. JumpIn queues Idle after it, and Stun chains three clips.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Attack") {
            enemyAnim.CrossFade("Attack1");
        }

        if (animName == "JumpIn") {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }

        if (animName == "BlinkStrike") {
            enemyAnim.CrossFade("Crit");

        }

        if (animName == "Exhausted") {
            enemyAnim.CrossFade("Taunt");

        }


        if (animName == "Run") {
            enemyAnim.CrossFade("Run");

        }

        if (animName == "Death") {
            DeathRandAnim();

       
        }

        if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");


        }

        if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");

        }

        if (animName == "Stun") {
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");

        }

        if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");

        }

        if (animName == "Electrocute") {
            enemyAnim.CrossFade("Electrocute");

        }

        if (animName == "IdleLook") {
            enemyAnim.CrossFade("IdleLook");

        }

    }

    public override void SetAnims() {
        // Only Run and Attack1 scale with stats; Taunt and Idle use fixed speeds.
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["Taunt"].speed = 1.2f;
        enemyAnim["Idle"].speed = 1f;
    }

    /// <summary>
    /// Idles for hitDelay, pausable, then resumes chasing only if nothing moved the state off Idle
    /// in the meantime.
    /// </summary>
    public IEnumerator HitAttackPlayer() {
        eState = EnemyState.Idle;
        PlayAnimation("Idle", false);

        yield return StartCoroutine(WaitForSecondsPausable(hitDelay, false));

        if (eState == EnemyState.Idle) {
            eState = EnemyState.Chase;
        }

    }

    public override void ReactionEnd() {
        RemoveStun();
        StartCoroutine(DelayChasePlayer()); 


    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || IsReady() == false)
            return;

        // Resistance reduces only spell damage, and does so before knockback, display and health
        // use it.
        if (damage > 0 && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange);
        }

        rangeAttack = isRange;
        
        // The frost slow comes before the Wait check, so a waiting enemy with ice armour still
        // slows the player while taking no damage.
        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        

         if (eState == EnemyState.Wait)
                return;

        // Knockback applies to melee hits only.
        if (knockBack && !isRange) {
            EnemyKB(6f);// for melee attack find kb based on Player furyhit range
        }

        Blood(damage, isRange, dType);

        Tier2Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune));

        InflictDamage(rune, dType, isRange);

        // For example, health 50 with damage 20 leaves 30. Zero damage changes nothing and shows
        // no number.
        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);


        }

        if (attributes.health <= 0) {
            if (eState != EnemyState.Wait) {
                DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);

            }
        }


        
    }

    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }
    //Animation Event
    public void Thud() {
        EnemySFX.sfx.BodyFall(enemyTrans);
    }

    /// <summary>
    /// Animation event on the swing. The sounds play on every valid attack, but damage lands only
    /// if enemyHitRange, set in Update from asuraAttackRange, is true at that moment.
    /// </summary>
    public void PlayAttackSound() {
        if (!ValidAttack())
            return;

        Thud();
        EnemySFX.sfx.ElephantHammerSlam(enemyTrans);
        

        if (CanDamagePlayer()) {
            StatusEffectCheck();

            Player.player.HPLoss(this, GetDamage(), sAttack, (enemyTrans.position - Player.player.transform.position), 1, basicAttack);

            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    public void AttackFinished() {
        freezeSight = false;
        // Passes !successHit to WaitBeforeNextAttack and restores the Enemy layer after a Charger
        // leap.
        StartCoroutine(WaitBeforeNextAttack(!successHit));

        ChangeLayer(Layers.Layer.Enemy);

    }

    public void AttackStarted() {


    }

    void Attack() {
        // Speed is zeroed so the dash in Update waits for an animation event such as MoveAhead to
        // give a speed. Setting canDash arms that dash.
        movementSpeed = 0;
        chaseTimer = 0f;
      
        PlayAnimation("Idle", false);
        

        eState = EnemyState.Attacking;
        PlayAnimation("Attack", false);

       
        attributes.canDash = true;


    }

    void GroundParticle() {
        GameObject particleObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MaceSmash);
        particleObj.transform.position = groundPos.position;
    }

    public override void StuckChecker() {
        if (navMesh != null) {
            // The agent is driven only when not knocked back, or while the Run clip plays.
            if (!knockBacked || enemyAnim.IsPlaying("Run")) {
                NavMesh();
                navMesh.speed = movementSpeed;
            }
        }

        if (GetEnemyState() == EnemyState.Run && fleePoint != null) {
            float distance = (fleePoint.position - enemyTrans.position).sqrMagnitude;
            // Compares squared distances: within 0.8 units (0.64 squared) the flee point counts as
            // reached. Targeting then returns to the player, and the attack cooldown starts if
            // still running.
            if (distance < 0.8f * 0.8f) {
                lastSpotPos = playerTrans.position;

                if (enemyAnim.IsPlaying("Run")) {
                    StartCoroutine(WaitBeforeNextAttack(false));
                }
            }
            else {
                lastSpotPos = fleePoint.position;
            }
        }
        else if (!freezeSight) {
            lastSpotPos = playerTrans.position;

        }

        if (navMesh != null && navMesh.enabled == true) {
            navMesh.SetDestination(lastSpotPos);
        }
        EnemyRotation();

    }

    void Update() {
        if (IsHidden()) {
            return;
        }

        float distance = (playerTrans.position - enemyTrans.position).sqrMagnitude;

        // Sinking moves down 0.5 units per second and skips every other branch.
        if (sink) {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        if (VisionCheck() ||ChaseCheck()) {
            WaitIdleCheck();
            return;
        }

        // A dead enemy with an enabled controller keeps sliding forward at its last movementSpeed.
        if (eState == EnemyState.Dead && controller.enabled == true) {
            controller.SimpleMove(enemyTrans.forward * (movementSpeed));
            return;
        }

        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
            return;

        // While a spell runs, the path is still updated but both speeds are held at zero.
        if (isSpell) {
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }

        // Squared comparison avoids a square root. For example, a range of 3 is compared against
        // 9.
        if (distance < eStats.asuraAttackRange * eStats.asuraAttackRange) {
            enemyHitRange = true;
          
        }
        else {
            enemyHitRange = false;
         
        }

        // Dash: Attack1 playing, Attacking state, speed given by an animation event, and canDash
        // armed. The agent is turned off and the controller moves forward at dashSpeed.
        if (enemyAnim.IsPlaying("Attack1") && eState == EnemyState.Attacking && movementSpeed > 0 && attributes.canDash == true) {
 
            NavMesh(false);
            controller.SimpleMove(enemyTrans.forward * stats.dashSpeed);
            return;
        }

        // The sinking, dead-slide, spell and dash branches above run before this check, so pausing
        // does not stop them.
        if ((GameManager.gManager.GetGameState() == GameStates.GameState.Pause))
            return;
        //Electrocute just came from phy Atk
        if (sState == SpecialState.Stunned || sState == SpecialState.Stunned) {
            StuckChecker();
            movementSpeed = 0;
            return;
        }

        if (sState==SpecialState.Frozen) {
            movementSpeed = 0;
            return;
        }
        StuckChecker();

        // In these states Update only steers through StuckChecker and never starts an attack or a
        // chase.
        if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run
   || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState ==EnemyState.Wait2) {
            return;
        }

        ResumeRotation();
        // An attack begins only from Chase, with the target in sight, inside attackRange.
        // Otherwise Update restores run speed, the Run clip and Chase.
        if (targetInSight && GetEnemyState() == EnemyState.Chase && distance < eStats.attackRange * eStats.attackRange) {
            Attack();
        }
        else {
            movementSpeed = GetMS();
            PlayAnimation("Run", false);
            eState = EnemyState.Chase;

        }

    }

    /// <summary>
    /// Rests in Wait for a pausable two seconds, then returns to Chase only if still in Wait.
    /// </summary>
    public override IEnumerator Exhausted() {
        PlayAnimation("Exhausted", false);
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0f;

        yield return StartCoroutine(WaitForSecondsPausable(2f, false));

        if (GetEnemyState() == EnemyState.Wait) {
            PlayAnimation("Idle", false);
            StateChanger(EnemyState.Chase);
        }

    }

    public override void ChaseExhaust() {
        // A negative chaseTimer stops accumulation. Champions never tire.
        if (chaseTimer >= 0 && eState == EnemyState.Chase && sState == SpecialState.None) {
            if (IsChamp() == false) {
                chaseTimer += Time.deltaTime;

                // For example, with eStamina 5 the enemy tires after 5 seconds of chasing.
                // Exhausted resets the timer to zero.
                if (chaseTimer > eStamina) {
                    eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
                    StartCoroutine(Exhausted());

                }
            }
        }
    }
}
