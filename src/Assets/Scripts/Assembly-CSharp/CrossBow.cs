/// <summary>
/// Crossbow enemy that chases the player until it is in range with line of sight, then aims through
/// a lock-on marker and fires pooled arrows. Update runs hidden, sinking, vision, death, spell,
/// pause and crowd-control checks before choosing between chasing and starting RangeAttack. Each
/// aim ends through Shoot, either when MarkCounter times out after 1.5 seconds or earlier through
/// TargetAquired. The coroutine field keeps the running MarkCounter so that a state change or
/// lock-on can cancel it, and ChaseExhaust counts finished attacks against a random stamina to
/// trigger a rest.
/// </summary>
public class CrossBow : Enemy {
    public UnityEngine.Transform cannonPos;
    /// <summary>
    /// Elite units set a speed for RapidAttackEnd and play it instead of RangeAttackEnd when locked
    /// on.
    /// </summary>
    public bool crossBowElite;
    public UnityEngine.ParticleSystem crossBowShotParticle;
    /// <summary>
    /// Number of finished attacks allowed before Exhausted. It is rolled between the stat bounds on
    /// MarkReady and again after each rest.
    /// </summary>
    private float eStamina;
    /// <summary>
    /// Holds the MarkCounter instance so StopMark can stop the same coroutine that InitMarker
    /// started.
    /// </summary>
    private System.Collections.IEnumerator coroutine;
    public CrossBow() {
    }
    public override void PoolIt() {
        base.PoolIt();
    }
    /// <summary>
    /// Reinforcement and arena spawns jump in with collisions off and a 2-second delay; all other
    /// spawns start after 0.1 seconds.
    /// </summary>
    public override void MarkReady() {
        base.MarkReady();
        eStamina = TelriTor.OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena()) {
            Collisions(false);
            PlayAnimation("JumpIn", false);
            base.StartCoroutine(InitDelay(2f));
        } else {
            base.StartCoroutine(InitDelay(0.1f));
        }
    }
    /// <summary>
    /// Freezes every clip for 0.3 pausable seconds, then sets every clip back to 1. SetAnims has to
    /// run after that so the stat-based run and attack speeds replace the blanket value.
    /// </summary>
    public System.Collections.IEnumerator DelayShoot() {
        foreach (UnityEngine.AnimationState state in enemyAnim) {
            state.speed = 0f;
        }
        yield return base.StartCoroutine(WaitForSecondsPausable(0.3f, false));
        foreach (UnityEngine.AnimationState state in enemyAnim) {
            state.speed = 1f;
        }
        SetAnims();
    }
    public override void Init() {
        base.Init();
        enemyTrans = base.transform;
        playerTrans = Player.player.transform;
        enemyAnim = base.GetComponent<UnityEngine.Animation>();
        SetAttributes();
        movementSpeed = GetMS();
        PlayAnimation("JumpIn", false);
        SetAnims();
        base.StartCoroutine(LookChecker());
    }
    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["RangeAttackStart"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["RangeAttackLoop"].speed = stats.GetAttackAnimSpeed(1);
        enemyAnim["RangeAttackEnd"].speed = stats.GetAttackAnimSpeed(1);
        if (crossBowElite) {
            enemyAnim["RapidAttackEnd"].speed = stats.GetAttackAnimSpeed(2);
        }
    }
    /// <summary>
    /// A reaction records whether a spell caused it and removes the marker and lock-on display, so
    /// an interrupted aim leaves nothing on screen.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction") {
            hitBySpell = spellHit;
            ReactAnim();
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
        }
        if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        } else if (animName == "Exhausted") {
            enemyAnim.CrossFade("Taunt");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "JumpIn") {
            enemyAnim.CrossFade("JumpIn");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "Death") {
            DeathRandAnim();
        } else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");
        } else if (animName == "RangeAttackEnd") {
            enemyAnim.CrossFade("RangeAttackEnd");
        } else if (animName == "RangeAttack") {
            enemyAnim.CrossFade("RangeAttackStart");
            enemyAnim.CrossFadeQueued("RangeAttackLoop");
        } else if (animName == "RapidAttackEnd") {
            enemyAnim.CrossFade("RapidAttackEnd");
        } else if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");
        } else if (animName == "Stun") {
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        } else if (animName == "Electrocute") {
            enemyAnim.CrossFade("Electrocute");
        } else if (animName == "IdleLook") {
            enemyAnim.CrossFade("IdleLook");
        }
    }
    private void Update() {
        if (IsHidden()) {
            return;
        }
        // A sinking body moves down at 0.5 units per second and skips all other logic.
        if (sink) {
            enemyTrans.Translate(enemyTrans.up * UnityEngine.Time.deltaTime * -0.5f, UnityEngine.Space.World);
            return;
        }
        if (VisionCheck() || ChaseCheck()) {
            WaitIdleCheck();
            return;
        }
        // A dead unit whose controller is still enabled keeps sliding along its facing at the last
        // movementSpeed.
        if (eState == Enemy.EnemyState.Dead && controller.enabled) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }
        if (eState == Enemy.EnemyState.Dead || eState == Enemy.EnemyState.InitDelay || !IsReady()) {
            return;
        }
        if (isSpell) {
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }
        UnityEngine.Vector3 toPlayer = playerTrans.position - enemyTrans.position;
        float sqrDistance = toPlayer.sqrMagnitude;
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }
        if (sState == Enemy.SpecialState.Stunned) {
            StuckChecker();
            movementSpeed = 0f;
            return;
        }
        if (sState == Enemy.SpecialState.Frozen) {
            movementSpeed = 0f;
            return;
        }
        enemyLockOn.AsuraMarker();
        // 3.2399998 is 1.8 squared, so the player coming within about 1.8 units of an idle,
        // non-reacting unit makes it drop its aim and run around. FleeCoolDown keeps this from
        // repeating right away.
        if (!fleeCD && eState != Enemy.EnemyState.Attacking && eState != Enemy.EnemyState.Run && enemyAnim.IsPlaying("Idle") && !enemyAnim.IsPlaying("Reaction1") && !enemyAnim.IsPlaying("Reaction2") && sqrDistance < 3.2399998f) {
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
            FleeCoolDown();
            AttackParticleOff();
            base.StartCoroutine(RunAround(0f, 1.25f, 0f));
        }
        StuckChecker();
        // These states return before ResumeRotation, so the unit keeps its facing while reacting,
        // running, waiting or attacking.
        if (eState == Enemy.EnemyState.Reaction || eState == Enemy.EnemyState.Frenzy || eState == Enemy.EnemyState.Run || eState == Enemy.EnemyState.Wait || eState == Enemy.EnemyState.Wait2 || eState == Enemy.EnemyState.Attacking) {
            return;
        }
        ResumeRotation();
        // Both range and targetInSight are required. Out of sight, even a close unit keeps
        // chasing.
        if (sqrDistance < eStats.attackRange * eStats.attackRange && targetInSight) {
            if (eState == Enemy.EnemyState.Chase) {
                movementSpeed = 0f;
                PlayAnimation("Idle", false);
                eState = Enemy.EnemyState.Attacking;
                PlayAnimation("RangeAttack", false);
            }
        } else {
            movementSpeed = GetMS();
            PlayAnimation("Run", false);
            eState = Enemy.EnemyState.Chase;
        }
    }
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || !IsReady()) {
            return;
        }
        if (damage > 0f && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true, false);
        }
        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        // rangeAttack is recorded before the shield check, so it reflects the latest hit even when
        // the shield absorbs it.
        rangeAttack = isRange;
        if (!DestroyShield()) {
            return;
        }
        Blood(damage, isRange, dType);
        // Only melee hits knock the unit back. This happens before the Dead check, so a body that
        // is already dead is still pushed.
        if (knockBack) {
            if (!isRange) {
                EnemyKB(6f);
            }
        }
        if (eState == Enemy.EnemyState.Dead) {
            return;
        }
        Reaction(rune, knockBack);
        if (rune != RuneManager.RuneType.None) {
            base.StartCoroutine(Status(rune, 3f));
        }
        InflictDamage(rune, dType, isRange);
        if (damage > 0f) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
        // The Dead check keeps DeathTrigger to a single call; the marker and lock-on are cleared
        // first so a dying unit leaves no aim on screen.
        if (attributes.health <= 0f && eState != Enemy.EnemyState.Dead) {
            enemyLockOn.HideLockOn();
            enemyLockOn.StopMarker();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }
    /// <summary>
    /// The arrow starts at cannonPos, flies along the unit's facing and is given a knockback of 5.
    /// </summary>
    private void ArrowShot() {
        UnityEngine.GameObject arrowObj = null;
        arrowObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow, false);
        arrowObj.GetComponent<Arrow>().AssinKnockBack(5);
        arrowObj.transform.forward = enemyTrans.forward;
        arrowObj.transform.position = cannonPos.position;
        arrowObj.GetComponent<Arrow>().SetParent(this);
        arrowObj.GetComponent<Arrow>().AssinKnockBack(5);
    }
    public void PlayAttackSound() {
        if (!ValidAttack()) {
            return;
        }
        EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
        if (crossBowShotParticle != null) {
            crossBowShotParticle.Play();
        }
        AttackParticleOff();
        enemyLockOn.StopMarker();
        // The sound and particle play on every valid release, but an arrow is spawned only while
        // the unit is alive and not in a reaction clip.
        if (attributes.health > 0f && !enemyAnim.IsPlaying("Reaction1") && !enemyAnim.IsPlaying("Reaction2")) {
            ArrowShot();
            EnemySFX.sfx.RangeShoot(enemyTrans);
        }
    }
    /// <summary>
    /// Rechecks line of sight, then repeats RangeAttack only when attackCounter is odd. Example: a
    /// counter of 1 after the first mark fires again, while a counter of 2 after the second mark
    /// stops.
    /// </summary>
    public void ReloadDone() {
        enemyLockOn.StopMarker();
        enemyLockOn.HideLockOn();
        LineOfSight(10f, true);
        if (attackCounter % 2 != 0 && targetInSight) {
            PlayAnimation("RangeAttack", false);
        }
    }
    /// <summary>
    /// Each finished attack counts toward exhaustion. The wait is skipped when Exhausted has
    /// already put the unit into Wait.
    /// </summary>
    public void AttackEnd() {
        ChaseExhaust();
        if (GetEnemyState() != Enemy.EnemyState.Wait) {
            base.StartCoroutine(WaitBeforeNextAttack(true));
        }
    }
    /// <summary>
    /// The counter is incremented here, once per mark, which is what ReloadDone's odd or even check
    /// reads. The coroutine is stored before it starts so StopMark can cancel it.
    /// </summary>
    private void InitMarker() {
        if (!ValidAttack()) {
            return;
        }
        enemyLockOn.LoadMarker(eStats.lockOnSpeed, this, ObjectPooler.PrefabName.Spotter);
        attackCounter++;
        coroutine = MarkCounter();
        base.StartCoroutine(coroutine);
    }
    /// <summary>
    /// Any real state change cancels a pending MarkCounter, so an interrupted aim does not fire
    /// later. Setting the same state again keeps the timer running.
    /// </summary>
    public override void StateChanger(Enemy.EnemyState newState) {
        if (newState != eState) {
            eState = newState;
            StopMark();
        }
    }
    private void StopMark() {
        if (coroutine != null) {
            base.StopCoroutine(coroutine);
        }
    }
    /// <summary>
    /// When no lock-on arrives within 1.5 seconds, the unit shoots anyway.
    /// </summary>
    private System.Collections.IEnumerator MarkCounter() {
        yield return base.StartCoroutine(WaitForSecondsPausable(1.5f, false));
        enemyLockOn.StopMarker();
        Shoot(true);
    }
    /// <summary>
    /// The timer is stopped first so this shot and the MarkCounter shot cannot both fire.
    /// </summary>
    public override void TargetAquired() {
        if (!ValidAttack()) {
            return;
        }
        StopMark();
        enemyLockOn.lockOn = true;
        Shoot(true);
    }
    private System.Collections.IEnumerator DelayLockOff() {
        enemyLockOn.ShowLockOn();
        yield return new UnityEngine.WaitForSeconds(0.3f);
        enemyLockOn.HideLockOn();
    }
    /// <summary>
    /// Without a lock, rotation stops so the shot leaves along the current facing; with a lock, the
    /// lock-on display flashes for 0.3 seconds instead.
    /// </summary>
    private void Shoot(bool animate = true) {
        if (!enemyLockOn.lockOn) {
            StopRotation();
        } else {
            base.StartCoroutine(DelayLockOff());
        }
        if (animate) {
            if (enemyLockOn.lockOn && crossBowElite) {
                PlayAnimation("RapidAttackEnd", false);
            } else {
                PlayAnimation("RangeAttackEnd", false);
            }
        }
    }
    /// <summary>
    /// Resets chaseTimer and rests for 3.5 pausable seconds. Chase resumes only if nothing moved
    /// the unit out of Wait during the rest.
    /// </summary>
    public override System.Collections.IEnumerator Exhausted() {
        PlayAnimation("Exhausted", false);
        StateChanger(Enemy.EnemyState.Wait);
        movementSpeed = 0f;
        chaseTimer = 0f;
        yield return base.StartCoroutine(WaitForSecondsPausable(3.5f, false));
        if (GetEnemyState() == Enemy.EnemyState.Wait) {
            PlayAnimation("Idle", false);
            StateChanger(Enemy.EnemyState.Chase);
        }
    }
    /// <summary>
    /// Example: with eStamina at 3, the third AttackEnd brings chaseTimer to 3, which triggers
    /// Exhausted and rolls a new stamina.
    /// </summary>
    public override void ChaseExhaust() {
        chaseTimer++;
        if (chaseTimer >= eStamina) {
            eStamina = TelriTor.OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
            base.StartCoroutine(Exhausted());
        }
    }
}
