/*
 * A rolling enemy that idles in chase until the base class reports the target in sight, then
 * enters the attacking state and plays its roll start and loop clips. Update runs the per-frame
 * logic: it toggles dust, refreshes the melee hit-range flag, moves the body straight ahead while
 * charging, halts on stun or freeze, and counts chase time toward exhaustion. Charge sets the
 * state and speed. A charge ends either when the FixedUpdate forward raycast meets a wall or when
 * the player comes within 1.3 units during a trigger stay. Both endings call Stop and then
 * StopAnim. Coroutines check that eState still holds the value they set before changing it, so a
 * death or stun during the wait is not overwritten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;


/// <summary>
/// Rolling boss enemy. Handles charge.
/// </summary>
public class MonkeyBaller : Enemy {
    float defaultRange;
    Vector3 prevPos;
    public GameObject runDust;
    public ParticleSystem rollEnd;
    [SerializeField, Header("Audio")]
    List<AudioSource> randPlay;
    /// <summary>
    /// Seconds of continuous chasing allowed before exhaustion. It is rolled between eStats.stamina
    /// and eStats.staminaMax at Init and rolled again each time exhaustion triggers.
    /// </summary>
    float eStamina;
    bool rollCD = false;


    public override void PoolIt() {
        base.PoolIt();
    }


    /// <summary>
    /// A new look is chosen only when none of the four look clips is playing, so a running look is
    /// never restarted mid-clip. Each roll from 1 to 4 maps to the clip of that number, and any
    /// other value plays nothing.
    /// </summary>
    public override void IdleLook() {
        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2")
            && !enemyAnim.IsPlaying("IdleLook3") && !enemyAnim.IsPlaying("IdleLook4")) {

            int idle = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (idle == 1) {
                PlayAnimation("IdleLook1");
            }
            else if (idle == 2) {
                PlayAnimation("IdleLook2");
            }
            else if (idle == 3) {
                PlayAnimation("IdleLook3");
            }
            else if (idle == 4) {
                PlayAnimation("IdleLook4");
            }

        }
    }

    /// <summary>
    /// Enabling or disabling the sources is how this class starts and stops sound. StopAudio
    /// disables every source first, so at most one random source is left enabled. An empty list
    /// does nothing.
    /// </summary>
    public override void PlayAudio() {
        if (randPlay.Count > 0) {
            StopAudio();
            randPlay[OgreUltis.SystemRandValue(randPlay.Count)].enabled = true;
        }
    }

    public override void StopAudio() {
        foreach (AudioSource aud in randPlay) {
            aud.enabled = false;
        }
    }


    /// <summary>
    /// A champion updates the boss name display and activates its GameObject before base.MarkReady
    /// runs. Reinforcement, champion or arena spawns play JumpIn and pass 2 seconds. InitDelay
    /// waits for the JumpIn clip length instead whenever that clip is playing, so the passed delay
    /// only matters when it is not.
    /// </summary>
    public override void MarkReady() {
        if (IsChamp()) {
            EnemyManager.eManager.UpdateBossName(GetUnitName().ToString(), null, champName);
            gameObject.SetActive(true);
        }

        base.MarkReady();

        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()) {
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.0f));
        }
        else {
            StartCoroutine(InitDelay(0.1f));
        }
    }


    public override void RemoveStun() {
        base.RemoveStun();
    }



    public override void Init() {
        base.Init();

        // Stamina is rolled before any chasing starts, so ChaseExhaust always has a threshold to
        // compare against.
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);

        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();

        SetAttributes();

        // Speed stays zero until Charge sets it, so the body does not drift while idle or
        // spawning.
        movementSpeed = 0;
        defaultRange = eStats.attackRange;
        prevPos = enemyTrans.position;
        SetAnims();

        PlayAnimation("JumpIn");
        rollCD = false;
        if (runDust != null) {
            runDust.SetActive(false);
        }

        StartCoroutine(LookChecker());


    }

    public void MeleeAttackParticle() {

    }

    public void TailParticle() {

    }



    /// <summary>
    /// Collisions are enabled and chase begins only after the wait. If something else changed
    /// eState meanwhile, that state is kept and collisions stay as they were.
    /// </summary>
    public override IEnumerator InitDelay(float delay = 0.1f) {
        eState = EnemyState.InitDelay;
        if (enemyAnim.IsPlaying("JumpIn")) {
            yield return new WaitForSeconds(enemyAnim["JumpIn"].length);

        }
        else {
            yield return new WaitForSeconds(delay);
        }
        if (eState == EnemyState.InitDelay) {
            Collisions(true);
            eState = EnemyState.Chase;
        }
    }

    public override void Thump() {
        // The coroutine starts only with a live animation component, an enabled controller, and a
        // valid non-running attack condition from the base class.
        if (enemyAnim != null && controller.enabled && ValidAttackWithoutRun()) {
            StartCoroutine(ThumpDelay());
        }
    }

    /// <summary>
    /// The enemy holds in the Wait state for the Thump clip length. If it is still waiting
    /// afterward, the stun effect is cleared and chase resumes. Any other state set during the wait
    /// is left untouched.
    /// </summary>
    IEnumerator ThumpDelay() {
        eState = EnemyState.Wait;
        movementSpeed = 0;
        PlayAnimation("Thump");
        yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["Thump"].length, false));
        if (eState == EnemyState.Wait) {
            StunEffect(false);
            eState = EnemyState.Chase;
        }
    }



    /// <summary>
    /// Translates logical animation names into clip calls. Most names cross-fade and some queue
    /// Idle afterward. Roll plays RollStart and then loops RollLoop. Reaction applies only while
    /// Idle is playing. Names with no branch do nothing.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction" && enemyAnim.IsPlaying("Idle")) {
            Stop();
            StopRotation();
            hitBySpell = spellHit;
            React1Anim();
        }
        else if (animName == "Thump") {
            enemyAnim.CrossFade("Thump");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Absorb") {
            enemyAnim.CrossFade("Absorb");
        }
        else if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");
        }
        else if (animName == "SpawnTaunt") {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "JumpIn") {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }
        else if (animName == "Death") {
            // The animation component is re-enabled and both death clips are reset to normal speed
            // before one of them is picked on a 50 percent roll.
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Death1");
            }
            else {
                enemyAnim.CrossFade("Death2");
            }
        }
        else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "RollEnd") {
            enemyAnim.CrossFade("RollEnd");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Roll") {
            enemyAnim.CrossFade("RollStart");
            enemyAnim.CrossFadeQueued("RollLoop");
        }
        else if (animName == "Stun") {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        }
        else if (animName == "Electrocute") {
            enemyAnim.CrossFade("Electrocute");
        }
        else if (animName == "IdleLook1") {
            enemyAnim.CrossFade("IdleLook1");
        }
        else if (animName == "IdleLook2") {
            enemyAnim.CrossFade("IdleLook2");
        }
        else if (animName == "IdleLook3") {
            enemyAnim.CrossFade("IdleLook3");
        }
        else if (animName == "IdleLook4") {
            enemyAnim.CrossFade("IdleLook4");
        }
        else if (animName == "Exhausted") {
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Taunt1");
                enemyAnim.CrossFadeQueued("Idle");
            }
            else {
                enemyAnim.CrossFade("Taunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        }
    }

    /// <summary>
    /// Holds rollCD true for 5 seconds of pausable time, then clears it.
    /// </summary>
    private IEnumerator RollCD() {
        rollCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(5, false));
        rollCD = false;
    }


    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        // The roll clips scale with attack speed times the bloodlust multiplier. For example,
        // attack speed 1.2 and bloodLustAS 1.5 give 1.8.
        enemyAnim["RollStart"].speed = stats.GetAttackAnimSpeed() * bloodLustAS;
        enemyAnim["RollLoop"].speed = stats.GetAttackAnimSpeed() * bloodLustAS;
        enemyAnim["RollEnd"].speed = stats.GetAttackAnimSpeed() * bloodLustAS;
        enemyAnim["Idle"].speed = 1;
    }

    public void ResetAnim() {
        SetAnims();
    }


    /// <summary>
    /// Order matters here. Ignored or not-ready hits exit before anything else. The ice-armor slow
    /// on the player still applies to a dead enemy, because the Dead check comes after it. Health
    /// drops only for positive damage.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, 
        bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || !IsReady()) {
            return;
        }

        // SPELLS
        if (damage > 0 && IsSpellDamage(dType)) {
            // Only spell damage types are reduced by resistance. Physical damage passes through
            // unchanged.
            damage = ResistanceReduction(damage, isRange, true);
        }

        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        if (eState == EnemyState.Dead) {
            return;
        }

        if (knockBack) {
            if (isRange) {
                EnemyKB(6);
            }
            else if (!isRange) {
                EnemyKB(6);
            }
        }

        Blood(damage, isRange, dType);

        Reaction(rune, knockBack);
        if (rune != RuneManager.RuneType.None) {
            StartCoroutine(Status(rune));
        }

        InflictDamage(rune, dType, isRange);

        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // The Dead-state check means the death trigger fires once, even if further hits keep
        // health at or below zero.
        if (attributes.health <= 0 && eState != EnemyState.Dead) {
            StopAudio();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }






    //-----combat----- 
    public void PlayAttackSound() {
        // No damage is dealt while the Reaction clip is playing.
        if (enemyAnim.IsPlaying("Reaction")) {
            return;
        }

        if (CanDamagePlayer()) {
            // The multiplier of 1 leaves the damage from GetDamage unchanged.
            int hitNum = 1;
            Player.player.HPLoss(this, GetDamage() * hitNum, sAttack, enemyTrans.position - Player.player.transform.position);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
        }

    }

    /// <summary>
    /// Reads the flag that Update recomputes every frame from the squared distance to the player.
    /// </summary>
    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }

    void AttackEnd() {
        AttackFinished();
    }

    public void AttackFinished() {
        StartCoroutine(WaitBeforeNextAttack());
        successHit = false;
        StopAudio();
    }


    public void AttackStarted() {
    }

    /// <summary>
    /// Ends a charge. It silences audio, re-enables navigation, turns off attack particles, sets
    /// the layer to 9 and zeroes both speed values. It does not change eState.
    /// </summary>
    void Stop() {
        StopAudio();
        NavMesh(true);
        AttackParticleOff();
        gameObject.layer = 9;
        dashMS = 1;
        movementSpeed = 0;
    }

    void StopAnim() {
        EnemySFX.sfx.MonkeyBallHit(enemyTrans);
        rollEnd.Play();
        PlayAnimation("RollEnd");
    }

    /// <summary>
    /// dashMS is set to 2 here, and Stop returns it to 1.
    /// </summary>
    void Charge() {
        eState = EnemyState.Charge;
        dashMS = 2;
        movementSpeed = GetMS();
        PlayAudio();
    }

    public override void FixedUpdate() {
        base.FixedUpdate();
        DetectCollision();
    }

    /// <summary>
    /// The ray starts 0.5 units above the pivot and reaches 1.8 units ahead. Its mask includes only
    /// the Wall layer, and a hit on the enemy's own transform is ignored. The hit object must also
    /// be tagged Wall or Collision. The check runs only while speed is nonzero, so once Stop zeroes
    /// speed it cannot fire again.
    /// </summary>
    void DetectCollision() {
        if (GetEnemyState() == EnemyState.Charge && movementSpeed != 0) {
            Vector3 center = enemyTrans.position + new Vector3(0, 0.5f, 0);
            RaycastHit hit;
            int mask = 0;
            mask |= 1 << (int)Layers.Layer.Wall;      // WALLS
            Debug.DrawRay(center , enemyTrans.forward * 1.8f, Color.red);
            if (Physics.Raycast(center, enemyTrans.forward, out hit, 1.8f, mask) && hit.transform != transform) {
                if (hit.transform.tag == Tags.Tag.Wall.ToString() ||
                   hit.transform.tag == Tags.Tag.Collision.ToString()) {
                    Stop();
                    StopAnim();
                }
            }
        }
    }

    /// <summary>
    /// Squared distance is compared with 1.69, which is 1.3 squared, to avoid a square root.
    /// </summary>
    private void OnTriggerStay(Collider other) {
        if (IsReady() && other.gameObject.CompareTag(Tags.Tag.Player.ToString()) && eState == EnemyState.Charge) {
            Vector3 subtractedVector = enemyTrans.position - playerTrans.position;
            float distance = subtractedVector.sqrMagnitude;
            if (distance < (1.3f * 1.3f)) {
                // Stop zeroes movementSpeed, so this guard lets the player take only one hit per
                // charge while the trigger keeps reporting contact.
                if (movementSpeed != 0) {
                    Stop();
                    StopAnim();
                    Player.player.HPLoss(this, GetDamage(), SpecialAttack.None, enemyTrans.position - playerTrans.position);
                    Player.player.GetPlayerEffects().ArrowSlashHit(this);
                }
            }

        }
    }


    //-----update-----

    public override void StuckChecker() {
        EnemyRotation();
        StopAudio();
    }

    /// <summary>
    /// Early returns set the priority. Hidden comes first, then sinking, then vision or chase
    /// checks, then death, spawn delay and pause, then spell lock, then charging, and finally stun
    /// or freeze.
    /// </summary>
    void Update() {

        if (IsHidden()) {
            return;
        }

        if (sink) {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
        }

        if (VisionCheck() || ChaseCheck()) {
            WaitIdleCheck();
            return;
        }

        // Particles
        if (enemyAnim.IsPlaying("RollLoop")) {
            if (runDust != null) {
                runDust.SetActive(true);
            }
        }
        else {
            if (runDust != null) {
                runDust.SetActive(false);
            }
        }


        // Calculating distance to target.
        Vector3 subtractedVector = playerTrans.position - enemyTrans.position;
        // Squared distance is compared with the squared range. For example, attackRange 3 compares
        // against 9.
        float targetDistance = subtractedVector.sqrMagnitude;

        if (targetDistance < (eStats.attackRange * eStats.attackRange)) {
            enemyHitRange = true;
        }
        else {
            enemyHitRange = false;
        }


        // A dead enemy with an enabled controller keeps facing the player and moving at its
        // current speed.
        if (eState == EnemyState.Dead && controller.enabled) {
            enemyTrans.LookAt(playerTrans);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {
            return;
        }
        else if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }

        // spell behaviors
        if (isSpell) {
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }


        // While charging, the body moves straight along its facing under the character controller
        // with navigation off. This returns before StuckChecker and the stun checks.
        if (eState == EnemyState.Charge) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            NavMesh(false);
            return;
        }


        StuckChecker();

        // Individual States Checker

        if (sState == SpecialState.Stunned) {
            movementSpeed = 0;
            return;
        }
        if (sState == SpecialState.Frozen) {
            movementSpeed = 0;
            return;
        }


        ChaseExhaust();

        // Every listed state is owned by an animation, a coroutine or a charge. Only states
        // outside this list reach the roll-or-idle decision below.
        if (eState == EnemyState.Taunt ||
            eState == EnemyState.Charge ||
            eState == EnemyState.Idle ||
            eState == EnemyState.Reaction ||
            eState == EnemyState.Run ||
            eState == EnemyState.Frenzy ||
            eState == EnemyState.Attacking ||
            eState == EnemyState.Wait ||
            eState == EnemyState.Wait2
            ) {
            return;
        }
        else {
            ResumeRotation();
        }


        // A sighted target starts the roll with speed still zero. Otherwise the enemy idles and
        // stays in chase.
        if (targetInSight) {
            eState = EnemyState.Attacking;
            movementSpeed = 0;
            PlayAnimation("Roll");
        }
        else {
            movementSpeed = 0;
            PlayAnimation("Idle");
            eState = EnemyState.Chase;
        }
    }

    /// <summary>
    /// Resetting chaseTimer to 0 makes the next exhaustion count start fresh. The 2 second pause
    /// returns to chase only if nothing else took over the Wait state.
    /// </summary>
    public override IEnumerator Exhausted() {
        
        PlayAnimation("Exhausted");
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0;
        yield return StartCoroutine(WaitForSecondsPausable(2.0f, false));
        if (GetEnemyState() == EnemyState.Wait) {
            PlayAnimation("Idle");
            StateChanger(EnemyState.Chase);
        }
        
    }

    /// <summary>
    /// Time accumulates only while chasing with no special state, and never for champions. A
    /// negative chaseTimer disables counting. For example, with eStamina 6, about 6 seconds of
    /// chasing triggers exhaustion and rolls a new threshold. The switch to Wait then stops the
    /// count.
    /// </summary>
    public override void ChaseExhaust() {
        if (chaseTimer >= 0 && eState == EnemyState.Chase &&
            sState == Enemy.SpecialState.None && !IsChamp()) {
            chaseTimer += Time.deltaTime;
            if (chaseTimer > eStamina) {
                eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
                StartCoroutine(Exhausted());
            }
        }
    }
}
