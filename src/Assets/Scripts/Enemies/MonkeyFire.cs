/*
 * Runs a melee enemy from pooled spawn to death. MarkReady picks an entry delay, Init resets
 * stats, effects and audio, and InitDelay hands over to Update. Each frame, Update sorts out the
 * hidden, sinking, dead, paused, spell, charge, back-flip and stunned cases before it chases the
 * player or starts an attack. AttackFinished and FlipFinished count misses and choose between a
 * tired run-around and the next-attack wait. Timed states run as coroutines that move the enemy on
 * only if eState still holds the value they set, so a hit or death during the wait keeps its own
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class MonkeyFire : Enemy {


    [SerializeField]
    private MeleeWeaponTrail tailTrail = null;
    [SerializeField]
    private ParticleSystem tailParticle = null;
    [SerializeField]
    private ParticleSystem swordParticle = null;
    [SerializeField]
    private ParticleSystem swordParticle2 = null;
    [SerializeField]
    private GameObject runDust = null;
    [SerializeField]
    private AudioSource fireAudio = null;

    /// <summary>
    /// When false, SetAnims leaves the BackFlip clip's speed untouched.
    /// </summary>
    [SerializeField] private bool canBF = false;

    /// <summary>
    /// Copy of eStats.attackRange taken in Init.
    /// </summary>
    float defaultRange = 0;

    /// <summary>
    /// Backward speed that Update uses in the Back state. FlipBack zeroes it and only
    /// SetBackflipSpeed makes it positive, so the enemy stays put until then.
    /// </summary>
    float backFlipSpeed = 0;

    /// <summary>
    /// Position where Trail last dropped a trail object; Init resets it so the first drop needs
    /// fresh movement.
    /// </summary>
    Vector3 prevPos;

    /// <summary>
    /// Seconds of chasing before ChaseExhaust forces a rest. It is rolled between eStats.stamina
    /// and eStats.staminaMax in Init and rolled again after each rest.
    /// </summary>
    float eStamina = 0;

    bool rollCD = false;

    /// <summary>
    /// Silences the fire loop while pooled; Init and the death path in DepleteHP turn it back on.
    /// </summary>
    public override void PoolIt() {
        base.PoolIt();

        fireAudio.enabled = false;
    }

    void SetBackflipSpeed(float sp) {
        backFlipSpeed = sp;
    }

    public override void MarkReady() {
        base.MarkReady();

        // Reinforcements, champions and arena spawns jump in with collisions off, and InitDelay
        // turns collisions back on. InitDelay waits the JumpIn clip length while that clip plays
        // and falls back to the given delay only otherwise.
        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()) {

            Collisions(false); // Must disable collisions after the reinforcements finish jumping into position

            PlayAnimation("JumpIn");

            StartCoroutine(InitDelay(2.0f));
        } else {
            StartCoroutine(InitDelay(0.10f));
        }
    }

    public override void RemoveStun() {
        base.RemoveStun();
    }

    public override void IdleLook() {
        // A new look is picked only while none of the four is playing, so a look is never cut
        // short. The random value covers 1 to 4 inclusive, one branch per clip.
        if (!enemyAnim.IsPlaying("IdleLook1") &&
             !enemyAnim.IsPlaying("IdleLook2") && !enemyAnim.IsPlaying("IdleLook3") &&
             !enemyAnim.IsPlaying("IdleLook4")) {
            int rand = OgreUltis.SystemRandValueMaxInclusive(1, 4);

            if (rand == 1) {
                PlayAnimation("IdleLook1");
            }

            else if (rand == 2) {
                PlayAnimation("IdleLook2");
            }

            else if (rand == 3) {
                PlayAnimation("IdleLook3");
            }

            else if (rand == 4) {
                PlayAnimation("IdleLook4");
            }
        }
    }

    public override void Init() {
        base.Init();

        // Rolled here so each spawn rests after a different chase time.
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);

        enemyTrans = this.transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        

        SetAttributes();

        // Speed stays zero until the chase branch of Update first sets it from GetMS().
        movementSpeed = 0;

        defaultRange = eStats.attackRange;

        prevPos = enemyTrans.position;

        SetAnims();

        // If this clip is still running when InitDelay starts, InitDelay waits its full length
        // instead of the given delay.
        PlayAnimation("JumpIn");

        rollCD = false;

        
        // All effects start off, and these fields are null-checked here; the trail and particle
        // methods below switch them on.
        if(tailTrail != null) {
            tailTrail.Emit = false;
        }
        if(tailParticle != null) {
            tailParticle.Stop();
        }
        if(swordParticle != null) {
            swordParticle.Stop();
        }
        if(swordParticle2 != null) {
            swordParticle2.Stop();
        }
        if( runDust != null) {
            runDust.SetActive(false);
        }

        // Undoes PoolIt, which disabled the fire loop.
        fireAudio.enabled = true;
        

        StartCoroutine(LookChecker());
    }

    public void MeleeAttackParticle() {

    }



    public void SwordParticle2() {

        swordParticle2.Play();
    }

    public void SwordParticle() {
        swordParticle.Play();
    }

    public void TailParticle() {
        tailParticle.Play();
    }


    /// <summary>
    /// Drops both attack clips to 0.75 speed for the current swing; SetAnims or ResetAnim restores
    /// the stat-based speeds. Nothing changes when ValidAttack fails.
    /// </summary>
    public void Slow() {
        if (!ValidAttack())
            return;

        enemyAnim["Attack"].speed = .75f;
        enemyAnim["Attack2"].speed = .75f;
    }

    

    /// <summary>
    /// Holds the enemy in InitDelay for the JumpIn length or the given delay, then enables
    /// collisions and starts the chase. The state check after the wait leaves collisions and state
    /// to whatever path changed eState in the meantime, such as a death.
    /// </summary>
    public override IEnumerator InitDelay(float delay = 0.10f) {

        eState = EnemyState.InitDelay;

        if (enemyAnim.IsPlaying("JumpIn")) {
            yield return new WaitForSeconds(enemyAnim["JumpIn"].length);
        } else {
            yield return new WaitForSeconds(delay);
        }

        if (eState == EnemyState.InitDelay) {
            Collisions(true);
            eState = EnemyState.Chase;
        }

    }

    void Trail() {
        // Drops a pooled trail object each time the enemy has moved more than 0.2 units (0.04
        // squared) since the last drop, and only while running at nonzero speed. For example, a
        // move from (0,0,0) to (0.15,0,0.15) gives 0.045, so one object is dropped at height 0.5.
        if (eState == EnemyState.Run && movementSpeed != 0) {
            Vector3 toPlayer = enemyTrans.position - prevPos;
            float dist = toPlayer.sqrMagnitude;

            if (dist > 0.04f) {
                prevPos = enemyTrans.position;
                GameObject trail;
                trail = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MonkeyFiretrail);

                trail.transform.position = new Vector3(enemyTrans.position.x, .5f, enemyTrans.position.z);
            }
        }
    }


    public void SlowTail() {
        
    }

    public void ActivateTailTrail() {
        if (tailTrail != null) {
            tailTrail.Emit = true;
        }
    }

    /// <summary>
    /// Starts only when the animation, the controller and ValidAttackWithoutRun all allow it.
    /// </summary>
    public override void Thump() {

        if (enemyAnim != null && controller.enabled && ValidAttackWithoutRun()) {
            StartCoroutine(ThumpDelay());
        }
    }



    /// <summary>
    /// Holds the enemy still in Wait for the Thump length, a pausable wait. Afterwards it clears
    /// the stun effect and resumes the chase only if the state is still Wait and an attack is still
    /// valid.
    /// </summary>
    IEnumerator ThumpDelay() {
        eState = EnemyState.Wait;
        movementSpeed = 0;

        PlayAnimation("Thump");

        yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["Thump"].length));

        if (eState == EnemyState.Wait && ValidAttack()) {
            StunEffect(false);
            eState = EnemyState.Chase;
        }
    }


    public void DeactivateTailTrail() {
        if (tailTrail != null) {
            tailTrail.Emit = false;
        }
    }

    /// <summary>
    /// Maps a requested name to clips, and names not listed do nothing. Attack, Death and Exhausted
    /// each pick one of two clips at 50%, and clips that end on their own queue Idle behind them.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction") {
            // A reaction first halts movement, turns the nav and attack effects off and puts the
            // enemy on layer 9, and only then runs React1Anim.
            Stop();
            StopRotation();
            hitBySpell = spellHit;
            React1Anim();
        } else if (animName == "Absorb") {
            enemyAnim.CrossFade("Absorb");
        } else if (animName == "Thump") {
            enemyAnim.CrossFade("Thump");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "JumpIn") {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        } else if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        } else if (animName == "BackFlip") {
            enemyAnim.CrossFade("BackFlip");
        } else if (animName == "Death") {
            // Re-enables the Animation component and resets both death speeds before the random
            // pick. It swaps to skeleton1 when that field is assigned.
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Death1");
            } else {
                enemyAnim.CrossFade("Death2");
            }

            if(skeleton1 != null) {
                skeleton = skeleton1;
            }
        } else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");
        } else if (animName == "RollEnd") {
            enemyAnim.CrossFade("RollEnd");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "Attack") {

            if (OgreUltis.SystemRand(50)) {

                enemyAnim.CrossFade("Attack2");
                enemyAnim.CrossFadeQueued("Idle");

            }  else {
                enemyAnim.CrossFade("Attack");
                enemyAnim.CrossFadeQueued("Idle");
            }



        } else if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");
        } else if (animName == "Stun") {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        } else if (animName == "Electrocute") {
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
            } else {
                enemyAnim.CrossFade("Taunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        }
    }

    /// <summary>
    /// Keeps rollCD set for five pausable seconds.
    /// </summary>
    IEnumerator RollCD() {
        rollCD = true;

        yield return StartCoroutine(WaitForSecondsPausable(5.0f));

        rollCD = false;
    }


    /// <summary>
    /// Run and attack speeds come from stats, and both attack clips are also scaled by bloodLustAS.
    /// BackFlip is set to speed 2 only when canBF is on.
    /// </summary>
    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Attack"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["Attack2"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
        if (canBF) {
            enemyAnim["BackFlip"].speed = 2.0f;
        }
        enemyAnim["Idle"].speed = 1.0f;
    }

    public void ResetAnim() {
        SetAnims();
    }



    /// <summary>
    /// Order matters here. A not-ready enemy ignores the hit, and ice armor slows the player even
    /// if the enemy is already dead. A dead enemy then exits before knockback, reaction, status and
    /// health loss. Only non-ranged hits with knockBack call EnemyKB. Death triggers once, when
    /// health falls to zero or below while the enemy is not yet Dead.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {

        if (IgnoreDamage() || !IsReady()) {
            return;
        }

        // Only positive spell damage goes through resistance. A zero amount still runs blood,
        // reaction and status but removes no health.
        if (damage > 0 && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true);

        }

        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        if (eState == EnemyState.Dead) {
            return;
        }

        if (knockBack) {
            if (isRange) {  }
            else {
                if (!isRange) {

                    EnemyKB();
                }
            }
        }

        Blood(damage, isRange, dType);
        Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None) {
            StartCoroutine(Status(rune, 3.0f));

        }

        InflictDamage(rune, dType, isRange);

        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        if (attributes.health <= 0 && eState != EnemyState.Dead) {
            DisableAllParticles();

            // Turned back on for the death sequence.
            fireAudio.enabled = true;

            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override void DisableAllParticles() {
        base.DisableAllParticles();


    }


    /// <summary>
    /// Plays the swing sounds on every valid attack, but deals damage only when Update last found
    /// the player within attackRange (enemyHitRange). The direction passed to HPLoss points from
    /// the player to the enemy.
    /// </summary>
    public void PlayAttackSound() {

        if (!ValidAttack())
            return;

        EnemySFX.sfx.Woosh(enemyTrans);
        EnemySFX.sfx.VanaraAttack(enemyTrans, GetEStats().minPitchLevel);

        if (CanDamagePlayer()) {
            StatusEffectCheck();
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);

            EnemySFX.sfx.InfantryHit(enemyTrans);
        }



    }



    /// <summary>
    /// Knockback is a Slam over the given distance, 12 by default.
    /// </summary>
    public override void EnemyKB(float kbDist = 12f) {
        Slam(kbDist);
    }

    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }

    void AttackEnd() {
        AttackFinished();
    }

    /// <summary>
    /// Counts misses the same way as AttackFinished, without the Back-state check. With
    /// stats.tiredFrequency 3, three misses in a row bring the counter to 3 and the enemy runs
    /// around for tiredDuration. A hit leaves the counter as it was, so the modulo test gives the
    /// same result as on the previous call.
    /// </summary>
    public void FlipFinished() {

        if(!successHit) {
            tiredFrequency++;
        }


        if (stats != null && tiredFrequency % stats.tiredFrequency == 0) {
            StartCoroutine(RunAround(0, 1.25f, stats.tiredDuration));
        } else {

            StartCoroutine(WaitBeforeNextAttack(true));
        }

        successHit = false;
    }

    /// <summary>
    /// Returns at once in the Back state, so a flip in progress is not ended here.
    /// </summary>
    public void AttackFinished() {

        if (GetEnemyState() == EnemyState.Back) {
            return;
        }

        if (!successHit) {
            tiredFrequency++;
        }


        if (stats != null && tiredFrequency % stats.tiredFrequency == 0) {
            StartCoroutine(RunAround(0, 1.25f, stats.tiredDuration));
        } else {

            StartCoroutine(WaitBeforeNextAttack(true));
        }

        successHit = false;
    }



    public void AttackStarted() {
      
    }

    /// <summary>
    /// False while a reaction, stun or back-flip clip plays, at zero health, during a cutscene,
    /// under any special state or once dead. Slow, Thump's wait and PlayAttackSound all check it.
    /// </summary>
    public override bool ValidAttack() {
        if (AnimationQuery("Reaction") || AnimationQuery("Reaction1") || AnimationQuery("Reaction2") ||
            AnimationQuery("Stun") || AnimationQuery("BackFlip") || AnimationQuery("StunReaction") || attributes.health <= 0 ||
            GameManager.gManager.GetGameState() == GameStates.GameState.CutScene || sState != SpecialState.None ||
            IsDead()) {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Clears stopRotation and enters Attacking. Update skips the chase logic until the state
    /// leaves Attacking.
    /// </summary>
    void Attack() {


        stopRotation = false;

        // Melee.
        eState = EnemyState.Attacking;

        AttackParticle();
        PlayAnimation("Attack");
    }

    /// <summary>
    /// Also resets dashMS to 1, which ends any dash boost.
    /// </summary>
    void Stop() {
        NavMesh(true);
        AttackParticleOff();

        this.gameObject.layer = 9; // notarget

        dashMS = 1;

        movementSpeed = 0;
    }

    /// <summary>
    /// Freezes the enemy and enters Back. backFlipSpeed is zeroed first, so the flip's backward
    /// motion waits for SetBackflipSpeed.
    /// </summary>
    void FlipBack() {


        enemyAnim.Stop();
        StopRotation();



        movementSpeed = 0;
        StateChanger(EnemyState.Back);




        backFlipSpeed = 0;

        PlayAnimation("BackFlip");

    }


    /// <summary>
    /// The early exits run in a fixed order, and each one skips everything after it, including the
    /// chase and attack logic at the end.
    /// </summary>
    void Update() {

        if (IsHidden()) {
            return;
        }

        if (sink) {

            // Sinking moves the enemy down at 0.5 units per second and skips all other logic.
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        if (VisionCheck() || ChaseCheck()) {
            WaitIdleCheck();
            return;
        }



  

        if(enemyAnim.IsPlaying("Run")) {
            if (runDust != null) {
                runDust.SetActive(true);
            }
        } else {
            if (runDust != null) {
                runDust.SetActive(false);
            }
        }



        // Squared distance avoids a square root, so attackRange is squared to match. enemyHitRange
        // is refreshed every frame for PlayAttackSound.
        Vector3 toPlayer = playerTrans.position - enemyTrans.position;
        float dist = toPlayer.sqrMagnitude;


        if (dist < eStats.attackRange * eStats.attackRange) {
            enemyHitRange = true;
        } else {
            enemyHitRange = false;
        }


        // A dead enemy whose controller is still enabled keeps moving toward the player at its
        // last movementSpeed.
        if (eState == EnemyState.Dead && controller.enabled) {
            enemyTrans.LookAt(playerTrans);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }


        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {
            return;
        }


        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }

        if (isSpell) {
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }




        // Runs before the state filters below, so it depends only on the Run state and the speed.
        Trail();

        if (eState == EnemyState.Charge) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            NavMesh(false);
            return;
        }

        // Keeps the nav off and moves straight back along the enemy's facing while backFlipSpeed
        // is positive.
        if (GetEnemyState() == EnemyState.Back) {
           
            NavMesh(false);

            if (backFlipSpeed > 0) {
                controller.SimpleMove(-enemyTrans.forward * backFlipSpeed);
            }


            return;
        }



        StuckChecker();

        if (sState == SpecialState.Stunned) {
            movementSpeed = 0;
            return;
        }

        if (sState == SpecialState.Frozen) {
            movementSpeed = 0;
            return;
        }

        // Runs only here, after the stunned and frozen cases have returned.
        ChaseExhaust();


        // These states are left alone; only Chase and states not listed reach the range logic
        // below.
        if (GetEnemyState() == EnemyState.Back || GetEnemyState() == EnemyState.Taunt ||
             GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Idle ||
            GetEnemyState() == EnemyState.Reaction || GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy ||
            GetEnemyState() == EnemyState.Attacking || GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.Wait2) {
            return;
        }

        ResumeRotation();




        if (dist < eStats.attackRange * eStats.attackRange) {



            // In range, only Chase starts an attack; any other state that reaches here does
            // nothing.
            if (eState == EnemyState.Chase) {
                PlayAnimation("Idle");
                movementSpeed = 0;
                Attack();
            }
        } else {

            movementSpeed = GetMS();
            PlayAnimation("Run");

            // Compares the squared distance with a linear 3 × attackRange + 2. With attackRange 2
            // the bound is 8, so dashMS becomes 1.35 within about 2.83 units while already
            // chasing. Otherwise dashMS returns to 1 and the state is forced to Chase.
            if (dist < eStats.attackRange + (2.0f * eStats.attackRange) + 2.0f && eState == EnemyState.Chase) {
              
                dashMS = 1.35f;
            } else {
                dashMS = 1.0f;
                eState = EnemyState.Chase;
            }
        }

    }


    /// <summary>
    /// Plays a taunt and holds Wait for two pausable seconds with chaseTimer zeroed. Afterwards it
    /// returns to Idle and Chase unless another path changed the state.
    /// </summary>
    public override IEnumerator Exhausted() {
        PlayAnimation("Exhausted");

        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0;

        yield return StartCoroutine(WaitForSecondsPausable(2.0f));

        if (GetEnemyState() == EnemyState.Wait) {
            PlayAnimation("Idle");
            StateChanger(EnemyState.Chase);
        }
    }

    /// <summary>
    /// Adds frame time to chaseTimer only while chasing with no special state and not as a
    /// champion, and a negative chaseTimer suspends it. Once the total passes eStamina, say 4.2
    /// seconds, a new eStamina is rolled and Exhausted resets the timer.
    /// </summary>
    public override void ChaseExhaust() {
        if (chaseTimer >= 0 && eState == EnemyState.Chase &&
            sState == SpecialState.None && !IsChamp()) {
            chaseTimer += Time.deltaTime;

            if (chaseTimer > eStamina) {
                eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);

                StartCoroutine(Exhausted());
            }
        }
    }
}
