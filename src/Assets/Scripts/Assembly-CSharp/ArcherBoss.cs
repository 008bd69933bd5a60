/// <summary>
/// Runs a stationary ranged boss. It plays a named intro, then chooses between charged shots, a
/// fixed-length rapid volley and an arrow-rain sequence, depending on how much health it has left.
/// Init keeps it hidden and still until MarkReady starts the intro. Entry, and then either
/// DelayAttack or FinishConversation, moves it into Chase, after which Update decides each frame
/// whether to reposition, chase or call Attack. Two cooldown coroutines set and clear rapidShotCD
/// and arrowRainCD. The arrow-rain lock-on sequence ends through DisableArrowRain, either when
/// TargetAquired reports a lock or when MarkCounter times out.
/// </summary>
public class ArcherBoss : Enemy {
    [UnityEngine.HeaderAttribute("Boss")]
    [UnityEngine.SerializeField]
    private UnityEngine.Transform cannonPos;
    /// <summary>
    /// True for 25 seconds after Attack chooses the rapid volley, which blocks Attack from choosing
    /// it again in that time.
    /// </summary>
    private bool rapidShotCD;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject arrow;
    [UnityEngine.SerializeField]
    private UnityEngine.ParticleSystem pyroOneShot;
    [UnityEngine.SerializeField]
    private UnityEngine.ParticleSystem prepareFireParticle;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject arrowRainSummon;
    public UnityEngine.Transform chargePos;
    /// <summary>
    /// True for 20 seconds after Attack starts the arrow rain; the timer runs from the start of the
    /// sequence, not from its end.
    /// </summary>
    private bool arrowRainCD;
    public ArcherBoss() {
    }
    /// <summary>
    /// Zeroes both movementSpeed and the nav mesh speed and turns off hit detection, so the hidden
    /// boss neither moves nor takes hits before MarkReady.
    /// </summary>
    public override void Init() {
        base.Init();
        enemyTrans = base.transform;
        playerTrans = Player.player.transform;
        enemyAnim = base.GetComponent<UnityEngine.Animation>();
        SetAttributes();
        movementSpeed = 0f;
        navMesh.speed = 0f;
        NavMesh(false);
        SetAnims();
        HideIt();
        HitEnable(false, false);
    }
    /// <summary>
    /// Shared cleanup for interrupting reactions and for death, so the charge effects and the
    /// summon object do not outlive the attack that started them.
    /// </summary>
    private void TurnOffParticles() {
        pyroOneShot.Stop();
        prepareFireParticle.Stop();
        arrowRainSummon.SetActive(false);
    }
    /// <summary>
    /// Clears the sound list that InitMarker appends to, so a reused boss starts without sounds
    /// left over from its last life.
    /// </summary>
    public override void PoolIt() {
        base.PoolIt();
        GetSound().Reset();
    }
    public override void ReachedGround() {
        EnemySFX.sfx.DevaEntrance(enemyTrans);
    }
    private void StopMove() {
        controller.enabled = false;
        movementSpeed = 0f;
    }
    public void Pull() {
        EnemySFX.sfx.RangePull(enemyTrans);
    }
    /// <summary>
    /// Shows the object and runs the base setup first. It then fetches the display name once, by
    /// unit name, and uses it for both the intro card and the boss bar.
    /// </summary>
    public override void MarkReady() {
        base.gameObject.SetActive(true);
        HightLight(false);
        base.MarkReady();
        Player.player.ActivateCutSceneRun(this, 5f);
        string bossName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        CutSceneCamera.cutScene.EnemyIntro(bossName);
        EnemyManager.eManager.UpdateBossName(bossName, enemyTrans, string.Empty);
        PlayAnimation("SpawnTaunt", false);
        base.StartCoroutine(Entry());
    }
    /// <summary>
    /// Holds the InitDelay state for 2.5 pausable seconds, during which Update only turns the boss
    /// toward the player. With dialogs enabled, combat waits for FinishConversation instead of
    /// starting here.
    /// </summary>
    public override System.Collections.IEnumerator Entry() {
        StateChanger(Enemy.EnemyState.InitDelay);
        movementSpeed = 0f;
        yield return base.StartCoroutine(WaitForSecondsPausable(2.5f, false));
        if (!DialogueManager.dManager.UseDialogs()) {
            base.StartCoroutine(DelayAttack());
        }
        FadeOut();
    }
    public override void FinishConversation() {
        base.StartCoroutine(DelayAttack());
    }
    /// <summary>
    /// Wait makes Update return before any range check. After 0.5 seconds the boss moves to Chase
    /// only if it is still waiting, so a reaction or death in the meantime is not overwritten.
    /// </summary>
    private System.Collections.IEnumerator DelayAttack() {
        movementSpeed = 0f;
        StateChanger(Enemy.EnemyState.Wait);
        yield return base.StartCoroutine(WaitForSecondsPausable(0.5f, false));
        if (GetEnemyState() == Enemy.EnemyState.Wait && ValidAttack()) {
            StateChanger(Enemy.EnemyState.Chase);
        }
    }
    public void Draw() {
        arrow.SetActive(true);
    }
    public void ChargeAttack() {
        if (ValidAttack()) {
            base.StartCoroutine(PrepareToFire());
        }
    }
    public void SwitchOnCharge() {
        prepareFireParticle.Play();
    }
    /// <summary>
    /// The special state is checked only once, before the loop, so a stun or freeze that lands
    /// mid-loop does not stop the remaining drops. The summon points are collected at call time.
    /// Example: five tagged objects give five rings at height 0.6 and five arrows 15 units above
    /// them, about 0.1 seconds apart.
    /// </summary>
    private System.Collections.IEnumerator ArrowRain() {
        if (sState == Enemy.SpecialState.None) {
            System.Collections.Generic.List<UnityEngine.GameObject> objList = System.Linq.Enumerable.ToList(UnityEngine.GameObject.FindGameObjectsWithTag(Tags.Tag.ArrowSummon.ToString()));
            int i = 0;
            while (i < objList.Count) {
                UnityEngine.GameObject tempRing = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossDropRing, false);
                tempRing.transform.position = new UnityEngine.Vector3(objList[i].transform.position.x, 0.6f, objList[i].transform.position.z);
                EnemySFX.sfx.RangeShoot(enemyTrans);
                // This local shadows the arrow field, so the drawn-arrow model is not affected
                // here.
                UnityEngine.GameObject arrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrowrain, false);
                arrow.GetComponent<FireRain>().SetEnemy(this);
                arrow.transform.position = tempRing.transform.position + new UnityEngine.Vector3(0f, 15f, 0f);
                yield return base.StartCoroutine(WaitForSecondsPausable(0.1f, false));
                i++;
            }
        }
    }
    /// <summary>
    /// Setting the charge and focus clip speeds to zero holds the current pose while the charge
    /// effect plays for bStats.delayBeforeAttack. If the attack is no longer valid afterwards,
    /// these clips stay frozen until SetAnims runs again.
    /// </summary>
    private System.Collections.IEnumerator PrepareToFire() {
        enemyAnim["ChargeAttack"].speed = 0f;
        enemyAnim["ChargeAttack2"].speed = 0f;
        enemyAnim["FocusIdle"].speed = 0f;
        prepareFireParticle.Play();
        EnemySFX.sfx.VarjunCharge(enemyTrans);
        yield return base.StartCoroutine(WaitForSecondsPausable(bStats.delayBeforeAttack, false));
        if (ValidAttack()) {
            SetAnims();
        }
    }
    /// <summary>
    /// Run and both charge clips use speed index 1, the three focus clips use index 2, and Idle is
    /// always played at normal speed.
    /// </summary>
    public override void SetAnims() {
        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
        enemyAnim["ChargeAttack"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["ChargeAttack2"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["FocusIdle"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["FocusLoop"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["FocusEnd"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["Idle"].speed = 1f;
    }
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction") {
            // A hit interrupts the boss only when no arrow-rain or focus clip is playing, unless
            // it came from a spell. This clause is not part of the else-if chain, so Reaction
            // plays no clip here apart from ReactAnim.
            if (!enemyAnim.IsPlaying("ArrowRainStart") && !enemyAnim.IsPlaying("ArrowRainLoop") && !enemyAnim.IsPlaying("ArrowRainEnd") && !enemyAnim.IsPlaying("FocusIdle") && !enemyAnim.IsPlaying("FocusLoop") && !enemyAnim.IsPlaying("FocusEnd") || spellHit) {
                TurnOffParticles();
                ReactAnim();
            }
        }
        if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        } else if (animName == "SpawnTaunt") {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "Death") {
            enemyAnim.CrossFade("DeathReaction");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "DeathFall") {
            enemyAnim.CrossFade("Death");
        } else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");
        } else if (animName == "ChargeAttack") {
            enemyAnim.CrossFade("ChargeAttack");
        } else if (animName == "ChargeAttack2") {
            enemyAnim.CrossFade("ChargeAttack2");
        } else if (animName == "ArrowRainStart") {
            enemyAnim.CrossFade("ArrowRainStart");
            enemyAnim.CrossFadeQueued("ArrowRainLoop");
        } else if (animName == "ArrowRainEnd") {
            enemyAnim.CrossFade("ArrowRainEnd");
        } else if (animName == "FocusFire") {
            // The volley is FocusIdle, then seven queued FocusLoop passes, then FocusEnd. The
            // volley length is therefore set by how many FocusLoop entries are queued here.
            enemyAnim.CrossFade("FocusIdle");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusLoop");
            enemyAnim.CrossFadeQueued("FocusEnd");
        } else if (animName == "Stun") {
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        }
    }
    public void MutliAttack() {
        PlayAnimation("ChargeAttack", false);
    }
    private System.Collections.IEnumerator RapidShotCD() {
        rapidShotCD = true;
        yield return base.StartCoroutine(WaitForCoolDown(25f));
        rapidShotCD = false;
    }
    /// <summary>
    /// The boss bar receives the health fraction on every visible frame, including during the intro
    /// and death. For example, 300 of 1200 health sends 0.25.
    /// </summary>
    private void Update() {
        if (IsHidden()) {
            return;
        }
        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
        if (GetEnemyState() == Enemy.EnemyState.InitDelay) {
            SlerpTowards(playerTrans.position, 15f);
            return;
        }
        // While the death clip plays, the boss keeps turning toward the player and slides along
        // its facing at whatever movementSpeed was last set.
        if (enemyAnim.IsPlaying("Death")) {
            SlerpTowards(playerTrans, 15f);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }
        // Distances are compared as squares, so ranges below are squared before comparison instead
        // of taking a square root.
        UnityEngine.Vector3 toPlayer = playerTrans.position - enemyTrans.position;
        float sqrDistance = toPlayer.sqrMagnitude;
        if (GetEnemyState() == Enemy.EnemyState.Dead || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene) {
            return;
        }
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }
        if (sState == Enemy.SpecialState.Frozen || sState == Enemy.SpecialState.Stunned || isSpell) {
            movementSpeed = 0f;
            return;
        }
        enemyLockOn.AsuraMarker();
        if (enemyAnim.IsPlaying("FocusIdle")) {
            // This negative speed is set only here, while the boss holds the focus wind-up.
            movementSpeed = -0.4f;
        }
        // 2.25 is 1.5 squared, so the player coming within 1.5 units starts a RunAround. This does
        // not happen during any attack or focus clip or in the listed states, and FleeCoolDown
        // keeps it from repeating at once.
        if (!fleeCD && sqrDistance < 2.25f && GetEnemyState() != Enemy.EnemyState.Reaction && GetEnemyState() != Enemy.EnemyState.Wait && GetEnemyState() != Enemy.EnemyState.Run && !enemyAnim.IsPlaying("FocusLoop") && !enemyAnim.IsPlaying("FocusEnd") && !enemyAnim.IsPlaying("FocusIdle") && !enemyAnim.IsPlaying("ArrowRainStart") && !enemyAnim.IsPlaying("ArrowRainLoop") && !enemyAnim.IsPlaying("ArrowRainEnd") && !enemyAnim.IsPlaying("ChargeAttack") && !enemyAnim.IsPlaying("ChargeAttack2")) {
            FleeCoolDown();
            base.StartCoroutine(RunAround(0f, 1.25f, 0.5f));
        }
        ResumeRotation();
        StuckChecker();
        // Every state listed returns here. Chase is one state that falls through to the range
        // check below.
        if (GetEnemyState() == Enemy.EnemyState.Taunt || GetEnemyState() == Enemy.EnemyState.Idle || GetEnemyState() == Enemy.EnemyState.Reaction || GetEnemyState() == Enemy.EnemyState.Run || GetEnemyState() == Enemy.EnemyState.Frenzy || GetEnemyState() == Enemy.EnemyState.Attacking || GetEnemyState() == Enemy.EnemyState.Wait || GetEnemyState() == Enemy.EnemyState.Wait2) {
            return;
        }
        // Attack runs only on the frame Chase turns into Attacking; Attacking returns early above,
        // so Attack is not repeated on later frames.
        if (sqrDistance < bStats.attackRange * bStats.attackRange) {
            if (GetEnemyState() == Enemy.EnemyState.Chase) {
                movementSpeed = 0f;
                StateChanger(Enemy.EnemyState.Attacking);
                Attack();
            }
        } else {
            movementSpeed = GetMS();
            PlayAnimation("Run", false);
            StateChanger(Enemy.EnemyState.Chase);
        }
    }
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || !IsReady()) {
            return;
        }
        // Resistance reduces only spell damage, and only when there is damage to reduce.
        if (damage > 0f && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true, false);
        }
        // The player is slowed while ice armor is active, even if the shield then absorbs the hit.
        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        if (!DestroyShield()) {
            return;
        }
        // Only melee physical hits can miss, and only when neither a special rune buff nor True
        // Strike applies; ranged and spell hits always connect.
        if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && dType == Player.DamageType.Physical && !isRange && GetEStats().EvadeChance()) {
            ShowMiss();
            return;
        }
        Blood(damage, isRange, dType);
        // Blood still shows on a dead boss, but no reaction, status or further damage is applied.
        if (GetEnemyState() == Enemy.EnemyState.Dead) {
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
        // The Dead check makes the death sequence run once even if several hits take health below
        // zero. The sequence stops movement, then calls KillAll with this boss, the death camera
        // and DeathTrigger.
        if (attributes.health <= 0f && GetEnemyState() != Enemy.EnemyState.Dead) {
            DisableAllParticles();
            navMesh.speed = 0f;
            NavMesh(false);
            movementSpeed = 0f;
            BossDeath();
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);
            DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
        }
    }
    public override void DisableAllParticles() {
        base.DisableAllParticles();
        TurnOffParticles();
    }
    /// <summary>
    /// Arrows start at chargePos while a charge clip plays and at cannonPos otherwise, and always
    /// fly along the boss's current facing. Shots made during FocusLoop call SetDamage2.
    /// </summary>
    private void ArrowShot(bool special = false) {
        UnityEngine.GameObject arrowObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossArrow, false);
        if (enemyAnim.IsPlaying("ChargeAttack") || enemyAnim.IsPlaying("ChargeAttack2")) {
            arrowObj.transform.position = chargePos.position;
        } else {
            arrowObj.transform.position = cannonPos.position;
        }
        arrowObj.GetComponent<Arrow>().SetParent(this);
        arrowObj.transform.forward = enemyTrans.forward;
        if (enemyAnim.IsPlaying("FocusLoop")) {
            arrowObj.GetComponent<Arrow>().SetDamage2();
            pyroOneShot.Play();
        }
    }
    /// <summary>
    /// Charge shots and other shots use different sound calls; the ValidAttack check stops a shot
    /// after the attack has been invalidated.
    /// </summary>
    public void PlayAttackSound() {
        if (!ValidAttack()) {
            return;
        }
        movementSpeed = 0f;
        arrow.SetActive(false);
        EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
        if (enemyAnim.IsPlaying("ChargeAttack") || enemyAnim.IsPlaying("ChargeAttack2")) {
            EnemySFX.sfx.RangeShoot(enemyTrans);
            ArrowShot(true);
        } else {
            EnemySFX.sfx.VarjunShoot(enemyTrans);
            ArrowShot(false);
        }
        pyroOneShot.Play();
    }
    public void OffFogOfWar() {
    }
    /// <summary>
    /// After a full volley the boss waits through WaitAfterSpell; any other attack ends in a
    /// RunAround reposition.
    /// </summary>
    public void AttackEnd() {
        if (enemyAnim.IsPlaying("FocusEnd")) {
            base.StartCoroutine(WaitAfterSpell(true));
        } else {
            base.StartCoroutine(RunAround(0f, 1.25f, 0.5f));
        }
    }
    /// <summary>
    /// Options are tried in priority order: the rapid volley at or below 75% health, then arrow
    /// rain at or below 50%, then a coin flip between the two charge clips. Example: with 1000 max
    /// health and 450 current, the volley is chosen if it is off cooldown, otherwise arrow rain,
    /// and if both are cooling down the result is random.
    /// </summary>
    private void Attack() {
        PlayAnimation("Idle", false);
        if (!rapidShotCD && attributes.health <= attributes.maxHealth * 0.75f) {
            PlayAnimation("FocusFire", false);
            base.StartCoroutine(RapidShotCD());
        } else if (!arrowRainCD && attributes.health <= attributes.maxHealth * 0.5f) {
            base.StartCoroutine(ArrowRainCD());
            PlayAnimation("ArrowRainStart", false);
            arrowRainSummon.SetActive(true);
        } else if (TelriTor.OgreUltis.SystemRand(50)) {
            PlayAnimation("ChargeAttack2", false);
        } else {
            PlayAnimation("ChargeAttack", false);
        }
    }
    private System.Collections.IEnumerator ArrowRainCD() {
        arrowRainCD = true;
        yield return base.StartCoroutine(WaitForCoolDown(20f));
        arrowRainCD = false;
    }
    /// <summary>
    /// Loads the ArcherBossSpotter marker at bStats.lockSpeed and starts the 4-second MarkCounter.
    /// The sound is added to the sound list so that a later Reset can cut it short.
    /// </summary>
    private void InitMarker() {
        if (!ValidAttack()) {
            return;
        }
        enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.ArcherBossSpotter);
        base.StartCoroutine(MarkCounter());
        GetSound().AddSoundFile(EnemySFX.sfx.InfantryBossHammerThrow(enemyTrans));
    }
    /// <summary>
    /// If the arrow-rain loop is still running after 4 seconds and the boss is alive and attacking,
    /// the sequence ends with no end clip and the boss runs off.
    /// </summary>
    private System.Collections.IEnumerator MarkCounter() {
        yield return base.StartCoroutine(WaitForSecondsPausable(4f, false));
        if (enemyAnim.IsPlaying("ArrowRainLoop") && !isDead && GetEnemyState() == Enemy.EnemyState.Attacking && ValidAttack()) {
            DisableArrowRain(false);
        }
    }
    /// <summary>
    /// The lockOn flag stops repeated acquisitions from ending the arrow rain twice;
    /// DisableArrowRain clears the flag for the next sequence.
    /// </summary>
    public override void TargetAquired() {
        if (GetEnemyState() == Enemy.EnemyState.Dead || enemyLockOn.lockOn || IsHidden()) {
            return;
        }
        enemyLockOn.lockOn = true;
        DisableArrowRain(true);
    }
    /// <summary>
    /// Speed is 60% of the move speed, negated. For example, a move speed of 5 gives -3.
    /// </summary>
    private void MoveBehind() {
        controller.enabled = true;
        movementSpeed = -GetMS() * 0.6f;
    }
    private void DisableController() {
        base.gameObject.tag = Tags.Tag.Enemy.ToString();
        eBox.enabled = true;
        movementSpeed = 0f;
        eBox.enabled = true;
    }
    /// <summary>
    /// Common exit for the arrow-rain sequence. It clears lockOn so the next TargetAquired can act,
    /// and either plays the end clip or drops straight to Idle and runs around.
    /// </summary>
    private void DisableArrowRain(bool animate = false) {
        if (IsHidden()) {
            return;
        }
        GetSound().Reset();
        AttackParticleOff();
        enemyLockOn.StopMarker();
        enemyLockOn.lockOn = false;
        arrowRainSummon.SetActive(false);
        if (animate) {
            PlayAnimation("ArrowRainEnd", false);
        } else {
            PlayAnimation("Idle", false);
            base.StartCoroutine(RunAround(0f, 1.25f, 0.5f));
        }
    }
}
