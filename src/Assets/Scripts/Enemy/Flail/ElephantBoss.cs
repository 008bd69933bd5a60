/*
 * Runs an elephant boss enemy whose Update loop picks its next action each frame from its distance
 * to the player, its state and its health. Cooldown flags gate four special moves (leap, charge,
 * shout and rat summon) in a fixed priority order, and a plain melee attack is the fallback. Each
 * special move changes eState and plays a clip, then later calls such as Land, AttackFinished or a
 * wall hit during a charge hand control back. The boss is hidden after Init and only starts acting
 * once MarkReady has run.
 */
using TelriTor;
using System.Collections;
using UnityEngine;

public class ElephantBoss : Enemy {

    bool inCD;
    /// <summary>
    /// Reset to false at the start of every Charge.
    /// </summary>
    bool chargeHitPlayer;

	public Transform shoutPos;
    /// <summary>
    /// A point 50 units behind the boss, set when a charge ends against a wall; EnemyRotation turns
    /// toward it while the "Stop" clip plays.
    /// </summary>
    Vector3 lookBack;

    public BoxCollider bCollider;
    public ParticleSystem fearAOE, ratShoutParticle;
    public GameObject dash;
    public Transform hammerSmashPos;
    [SerializeField] GameObject runDust;

	[Header("Death")]
    [SerializeField] GameObject charge, explode;

    /// <summary>
    /// A true flag means that move is unavailable. MarkReady starts the shout, rats and leap
    /// cooldowns, so those moves stay locked for the first 20, 15 and 18 seconds. chargeCD starts
    /// false, so a charge can happen as soon as health reaches 60%.
    /// </summary>
    bool shoutCD, chargeCD, ratsCD;
    bool leapCD = true;

    /// <summary>
    /// Update returns before its dust toggle while the boss is hidden or sinking, so the run dust
    /// is switched off here explicitly.
    /// </summary>
    public override void PoolIt() {
        base.PoolIt();
        runDust.SetActive(false);
    }

    void HathiraEntranceSFX() {
        EnemySFX.sfx.HathiraEntrance(transform);
    }

    /// <summary>
    /// Starting the cooldown coroutines here, not in Init, makes the special-move timers count from
    /// the moment the boss appears. The fetched display name feeds both the boss name bar and the
    /// intro camera, and the player is put into a 5-second cutscene run.
    /// </summary>
    public override void MarkReady() {
        gameObject.SetActive(true);        
        base.MarkReady();
        StartCoroutine(RatsCD());
        StartCoroutine(ShoutCD());
        StartCoroutine(Entry());
        StartCoroutine(LeapCD());
        PlayAnimation("BossEntry");

        string name = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        EnemyManager.eManager.UpdateBossName(name, enemyTrans, string.Empty);
        CutSceneCamera.cutScene.EnemyIntro(name);
        Player.player.ActivateCutSceneRun(this, 5f);
    }

    /// <summary>
    /// Caches transforms and the Animation component, sets the clip speeds and then hides the boss.
    /// It stays idle with zero speed until MarkReady shows it.
    /// </summary>
    public override void Init() {
        base.Init();
        charge.SetActive(false);
        explode.SetActive(false);
        enemyTrans = this.transform;
        playerTrans = Player.player.transform;
        enemyAnim = this.GetComponent<Animation>();
        SetAttributes();
        movementSpeed = 0f;
        PlayAnimation("Idle");
        SetAnims();
        HideIt();
    }

    /// <summary>
    /// Plays the entry sound and places the landing particle under the boss at a fixed ground
    /// height of 0.6.
    /// </summary>
    void EntryParticle() {
        EnemySFX.sfx.HathiraEntrance(enemyTrans);
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantBossJumpLand).gameObject;
        temp.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
    }

    /// <summary>
    /// During the 2.5-second InitDelay, Update only turns the boss toward the player. The state
    /// only moves on to Chase when dialogs are not in use; otherwise it stays InitDelay here.
    /// </summary>
    public override IEnumerator Entry() {
        eState = EnemyState.InitDelay;
        yield return StartCoroutine(WaitForSecondsPausable(2.5f, false));
        if (!DialogueManager.dManager.UseDialogs()) {
            eState = EnemyState.Chase;
        }
        FadeOut();
    }

    public void HammerSmash() {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantBossHammerSlam).gameObject;
        temp.transform.position = new Vector3(hammerSmashPos.position.x, 0.6f, hammerSmashPos.position.z);
        EnemySFX.sfx.ElephantBossDashAxeThump(enemyTrans);
    }

    public void ResetStun() {
    }

    /// <summary>
    /// Clears the stun first, then starts the delayed return to chasing.
    /// </summary>
    public override void ReactionEnd() {
        RemoveStun();
        StartCoroutine(DelayChasePlayer());
    }

    public override void RemoveStun() {
        base.RemoveStun();
    }

    public void ShoutEnd() {
        AttackFinished();
    }

    /// <summary>
    /// Turning only happens while the nav agent has zero speed and rotation is not stopped. A
    /// "Stop" clip faces lookBack. Waiting, idle or entry states turn to a snapshot of the player
    /// position at rate 15, and all other states track the player transform at rate 10.
    /// </summary>
    public override void EnemyRotation() {
        if (navMesh.speed != 0f || stopRotation || eState == EnemyState.Dead || isDead) { return; }
        if (enemyAnim.IsPlaying("Stop")) {
            SlerpTowards(lookBack, 10f);
        } else if (eState == EnemyState.Wait || eState == EnemyState.Idle || eState == EnemyState.InitDelay) {
            SlerpTowards(playerTrans.position, 15f);
        } else {
            SlerpTowards(playerTrans, 10f);
        }
    }

    /// <summary>
    /// Maps logical animation names to clips, with a few special cases. A "Reaction" is ignored
    /// while a shout, rat summon, jump or charge anticipation plays, unless spellHit is true. "Run"
    /// only walks when dashMS is non-zero. "Dash" plays the "Run" clip, which Update relies on to
    /// detect charge movement and run dust.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction") {
            if ((!enemyAnim.IsPlaying("Shout") && !enemyAnim.IsPlaying("RatSummon") && !enemyAnim.IsPlaying("BossJumpUp") 
                && !enemyAnim.IsPlaying("BossJumpDown") && !enemyAnim.IsPlaying("BossAttackAnticipation")) || spellHit) {
                
                WeaponTrailOff();
                WeaponTrail2Off();
                ratShoutParticle.Stop();
                fearAOE.Stop();
				ReactAnim();
            }
        } else if (animName == "Run" && dashMS != 0f) {   
            enemyAnim.CrossFade("BossWalk");
        } else if(animName == "Dash"){
            enemyAnim.CrossFade("Run");
        }else if (animName == "Death") {
            enemyAnim.CrossFade("DeathReaction");
            enemyAnim.CrossFadeQueued("DeathLoop");
        } else if (animName == "DeathFall") {
            enemyAnim.CrossFade("Death");
        } else if(animName == "BossEntry"){
            enemyAnim.CrossFade("BossEntry");
            enemyAnim.CrossFadeQueued("Idle");
		} else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");            
        } else if (animName == "Stop") {
            enemyAnim.CrossFade("Stop");            
        } else if (animName == "Stun") {            
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "StunEnd") {            
            enemyAnim.CrossFade("StunEnd");
        } else if (animName == "Shout") {
            enemyAnim.CrossFade("Shout");            
        } else if (animName == "RatSummon") {
            enemyAnim.CrossFade("RatSummon");
        } else if(animName == "BossAttack"){
            // Restores the normal attack speeds before each melee, which undoes any earlier
            // BoostSpeed.
            SetAttackSpeed();
            // Two separate SystemRand(33) checks pick the clip: the first success gives Attack1,
            // the second gives Attack3, and Attack2 plays when both fail.
            if (OgreUltis.SystemRand(33)) {
                enemyAnim.CrossFade("Attack1");
            } else if (OgreUltis.SystemRand(33)) {
                enemyAnim.CrossFade("Attack3");
            } else {
                enemyAnim.CrossFade("Attack2");
            }
        } else if(animName == "BossJumpUp"){
            enemyAnim.CrossFade("BossJumpUp");
        } else if(animName == "BossJumpDown"){
			enemyAnim.CrossFade("BossJumpDown");
		}else if(animName == "BossAttackAnticipation"){
            enemyAnim.CrossFade("BossAttackAnticipation");
        }
    }

    public void EnableAxeCollider() {
        if (bCollider != null) {
            bCollider.enabled = true;
        }
    }

    /// <summary>
    /// Indices 1 to 3 are the melee clips, 4 is shout, 5 is rat summon and 6 is charge
    /// anticipation. Index 7 is shared by both jump clips.
    /// </summary>
    public override void SetAnims() {
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
        enemyAnim["Stop"].speed = 1.2f;
        enemyAnim["BossWalk"].speed = 1.5f;
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeed(3);
        enemyAnim["Shout"].speed = bossStats.GetAttackAnimSpeed(4);
        enemyAnim["RatSummon"].speed = bossStats.GetAttackAnimSpeed(5);
        enemyAnim["BossAttackAnticipation"].speed = bossStats.GetAttackAnimSpeed(6);
        enemyAnim["BossJumpUp"].speed = bossStats.GetAttackAnimSpeed(7);
		enemyAnim["BossJumpDown"].speed = bossStats.GetAttackAnimSpeed(7);
    }

    void AttackStarted() {}

    public void SetAttackSpeed() {
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeed(3);
    }

    /// <summary>
    /// The boosted speeds only last until the next "BossAttack" request, because PlayAnimation
    /// calls SetAttackSpeed before it picks a clip.
    /// </summary>
    public void BoostSpeed() {
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeedBoost(1);
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeedBoost(2);
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeedBoost(3);
    }

    public void Run() {
        EnemySFX.sfx.ElephantBossDashFootsteps(enemyTrans);
        FootStepScreenshake();
    }

    /// <summary>
    /// Damage is ignored while IgnoreDamage is true or the boss is not ready. Spell damage is
    /// reduced by resistance. An active ice armor slows the player even before the dead check. A
    /// zero-damage hit still bleeds, reacts and applies its rune status for 3 seconds, and only
    /// positive damage lowers health.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || !IsReady()) { return; }

        if (damage > 0f && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true, false);
        }

        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        if (eState == EnemyState.Dead) { return; }
        Blood(damage, isRange, dType);
        Reaction(rune, knockBack);
        if (rune != RuneManager.RuneType.None) { StartCoroutine(Status(rune, 3f)); }
        InflictDamage(rune, dType, isRange);

        if (damage > 0f) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // Death runs once, guarded by the Dead state. Active attacks are reset, the boss is
        // stopped, KillAll is called with this boss, and then the death camera, DeathTrigger and
        // BossDeath run in that order.
        if (attributes.health <= 0f && eState != EnemyState.Dead) {
            OffParticles();
            movementSpeed = 0f;
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);
            DeathTrigger(RuneManager.RuneType.None, false, false, false, true, false, true, hand);
            BossDeath();
        }
    }

    /// <summary>
    /// OffParticles cancels any charge, leap layer or shout first. The two reaction clips are sped
    /// up to 1.3 before the base reaction plays one of them.
    /// </summary>
    public override void ReactAnim() {
        OffParticles();
        NavMesh(true);
        enemyAnim["Reaction1"].speed = 1.3f;
        enemyAnim["Reaction2"].speed = 1.3f;
        base.ReactAnim();
    }

    public void DisableController() {
        controller.enabled = false;
    }

    public void StopMove() {
        movementSpeed = 0f;
    }

    /// <summary>
    /// The swing sound plays on every valid attack, but damage needs enemyHitRange, which Update
    /// recomputes each frame for the current clip, and the arc check. The hit direction passed is
    /// from the player to the boss.
    /// </summary>
    public void PlayAttackSound() {
        if (!ValidAttack()) { return; }
        EnemySFX.sfx.ElephantMeleeSwing(enemyTrans);
        if (CanDamagePlayer() && IsInArc()) {
            GameCam.cam.ShakeCam();
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 5, 1);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }

    public void KillEnemy() {
        FinishHimSooner();
    }

    /// <summary>
    /// After a jump-down, rat summon or shout the wait gets false; after a melee it gets the
    /// inverse of successHit.
    /// </summary>
    public void AttackFinished() {
        if (enemyAnim.IsPlaying("BossJumpDown") || enemyAnim.IsPlaying("RatSummon") || enemyAnim.IsPlaying("Shout") || enemyAnim.IsPlaying("RatSummon") || enemyAnim.IsPlaying("RatSummon")) {
            StartCoroutine(WaitBeforeNextAttack(false));
        } else {
            StartCoroutine(WaitBeforeNextAttack(!successHit));
        }
    }

    /// <summary>
    /// The boss stays invulnerable from takeoff until Land clears the flag.
    /// </summary>
    public void JumpUp() {
        if (!ValidAttack()) { return; }
        EnemySFX.sfx.ElephantBossJump(enemyTrans);
        attributes.invul = true;
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantBossJumpUp).gameObject;
        temp.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
    }

    /// <summary>
    /// Switching to the Charger layer and turning off the nav agent lets the leap move the boss
    /// directly, and JumpDelay handles the landing spot.
    /// </summary>
    void Jump() {
        eState = EnemyState.Attacking;
        movementSpeed = 0f;
        NavMesh(false);
        ChangeLayer(Layers.Layer.Charger);
        PlayAnimation("BossJumpUp");
        StartCoroutine(JumpDelay());
    }

    /// <summary>
    /// The target is a snapshot of the player position taken 0.75 seconds in, so the player has the
    /// next 0.5 seconds to move out of it. If the state is no longer Attacking by then, for example
    /// after a reaction, no teleport or jump-down happens.
    /// </summary>
    IEnumerator JumpDelay() {
        yield return StartCoroutine(WaitForSecondsPausable(0.75f, false));
        Vector3 temp = new Vector3(playerTrans.position.x, 0.5f, playerTrans.position.z);
        yield return StartCoroutine(WaitForSecondsPausable(0.5f, false));
        if (eState == EnemyState.Attacking) {
            enemyTrans.position = new Vector3(temp.x, 0.5f, temp.z);
            PlayAnimation("BossJumpDown");
        }
    }

    /// <summary>
    /// Undoes the leap setup and deals landing damage when the player is within 3 units, since 9 is
    /// 3 squared. successHit is set on a hit.
    /// </summary>
    public override void Land() {
        attributes.invul = false;
        ChangeLayer(Layers.Layer.Enemy);
        NavMesh(true);
        GameCam.cam.ShakeCam();
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantBossJumpLand).gameObject;
        temp.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
        EnemySFX.sfx.ElephantBossStompGround(enemyTrans);
        Vector3 dir = playerTrans.position - enemyTrans.position;
        float sqRLen = dir.sqrMagnitude;
        if (sqRLen < 9f) {
            successHit = true;
            Player.player.HPLoss(null, GetDamage(), SpecialAttack.None, playerTrans.forward, 15, 1);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
        }
    }

	/// <summary>
	/// Setting Attacking makes Update skip its decision step until the attack hands control back.
	/// </summary>
	void Attack() {
		eState = EnemyState.Attacking;
		PlayAnimation("Idle");
		PlayAnimation("BossAttack");
	}
    
    /// <summary>
    /// Ends a charge that hit a wall. dashMS goes back to 1 and the boss stops with rotation
    /// frozen. lookBack is placed 50 units behind so the boss can turn around once rotation
    /// resumes.
    /// </summary>
    void Wait() {
        NavMesh(true);
        stopRotation = true;
        dashMS = 1f;
        ChangeLayer(Layers.Layer.Enemy);
        movementSpeed = 0f;
        eState = EnemyState.Wait;
        PlayAnimation("Stop");
        EnemySFX.sfx.ElephantBossDashBangOnWall(enemyTrans);
        lookBack = enemyTrans.position + enemyTrans.forward * -50f;
    }

    void EnableDash() {
        if (!ValidAttack()) { return; }
        dash.SetActive(true);
    }

    void DisableDash() {
        dash.SetActive(false);
    }    

    IEnumerator CD() {
        inCD = true;
        yield return StartCoroutine(WaitForCoolDown(3f));
        inCD = false;
    }

    /// <summary>
    /// Ignored unless ValidAttack holds. The boss starts at bossStats.dashSpeed, and then MoveSpeed
    /// ramps it up while Update drives it along its facing through the controller.
    /// </summary>
    public void Charge() {
        if (!ValidAttack()) { return; }
        NavMesh(false);
        chargeHitPlayer = false;
        eState = EnemyState.Charge;
        ChangeLayer(Layers.Layer.Charger);
        PlayAnimation("Dash");
        movementSpeed = bossStats.dashSpeed;
        StartCoroutine(MoveSpeed());
    }

    IEnumerator LeapCD() {
        leapCD = true;
        yield return StartCoroutine(WaitForCoolDown(18f));
        leapCD = false;
    }

    IEnumerator ShoutCD() {
        shoutCD = true;
        yield return StartCoroutine(WaitForCoolDown(20f));
        shoutCD = false;
    }

    IEnumerator ChargeCD() {
        chargeCD = true;
        yield return StartCoroutine(WaitForCoolDown(20f));
        chargeCD = false;
    }

    IEnumerator RatsCD() {
        ratsCD = true;
        yield return StartCoroutine(WaitForCoolDown(15f));
        ratsCD = false;
    }

    /// <summary>
    /// Runs five 0.1-second steps; each step adds 0.5 to dashMS and recomputes speed through GetMS,
    /// but only while the state is still Charge. Starting from the 2.5 set in AttackVariation, a
    /// full run reaches dashMS 5.0 after half a second.
    /// </summary>
    IEnumerator MoveSpeed() {
        int i = 0;
        while (i < 5) {
            yield return StartCoroutine(WaitForSecondsPausable(0.1f, false));
            if (eState == EnemyState.Charge) {
                dashMS += 0.5f;
                movementSpeed = this.GetMS();
            }
            i++;
        }
    }

    /// <summary>
    /// Tries special moves in priority order: leap at 80% health or lower, charge at 60% or lower,
    /// then shout, then rat summon. For example, with maxHealth 1000 a leap needs health of 800 or
    /// less. Each branch starts its own cooldown, except rats, whose cooldown starts in RatSummon.
    /// Returns false when every move is unavailable.
    /// </summary>
    bool AttackVariation() {
        if (!leapCD && attributes.health <= attributes.maxHealth * 0.8f) {
            movementSpeed = 0f;
            StopRotation();
            eState = EnemyState.Attacking;
            StartCoroutine(LeapCD());
            Jump();
            return true;
        } else if (!chargeCD && attributes.health <= attributes.maxHealth * 0.6f) {
            ResumeRotation();            
            StartCoroutine(ChargeCD());
            eState = EnemyState.ChargePrep;
            movementSpeed = 0f;
			dashMS = 2.5f;
            PlayAnimation("BossAttackAnticipation");
            return true;
        } else if (!shoutCD) {
            movementSpeed = 0f;
            StartCoroutine(ShoutCD());
            ResumeRotation();
            eState = EnemyState.Attacking;
            PlayAnimation("Shout");
            return true;
        } else if (!ratsCD) {
            movementSpeed = 0f;
            ResumeRotation();
            eState = EnemyState.Attacking;
            PlayAnimation("RatSummon");
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// The rats cooldown restarts here rather than when the clip is chosen. If the summon clip is
    /// cut off before this runs, ratsCD stays false and rats can be picked again.
    /// </summary>
    public void RatSummon() {
        if (!ValidAttack()) return;

        EnemySFX.sfx.ElephantBossFearAttackElephantSound(enemyTrans);
        ratShoutParticle.Play();
        ScreenShake();
        StartCoroutine(SummonRats(4));
        StartCoroutine(RatsCD());
    }

    public void DeathZoom() { }

    public void FakeChuas() { }

    public void ChargeParticleGlow() { }

    /// <summary>
    /// Fear only lands when the player is within 4 units (16 squared distance); the particles and
    /// screen shake happen either way.
    /// </summary>
    public void ShoutParticle() {
        if (!ValidAttack()) { return; }
        fearAOE.Play();
        EnemySFX.sfx.ElephantBossFearAttackElephantSound(enemyTrans);
        Vector3 dir = playerTrans.position - enemyTrans.position;
        float sqRLen = dir.sqrMagnitude;        
        ScreenShake();
        if (sqRLen < 16f) {
            Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.FearElephantBossAsuraHitParticle, false);
            Player.player.GetPlayerEffects().Scare(false, this);
        }
    }

    public void Shout() { }

    /// <summary>
    /// Order matters here. Dust and the death slide run first, then the HP bar and the entry turn.
    /// Frozen, stunned and spell states zero the speed, and a charge moves the boss straight
    /// through the controller. After that the hit range for the current clip is updated. The pause,
    /// ultimate and state filters come last, before any new decision.
    /// </summary>
    void Update() {
        if (IsHidden()) { return; }
        if (sink) { return; }
        if (enemyAnim.IsPlaying("Run")) {
            runDust.SetActive(true);
        } else {
            runDust.SetActive(false);
        }

        if (enemyAnim.IsPlaying("Death")) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        if (eState == EnemyState.InitDelay) {
			SlerpTowards(playerTrans.position, 15f);
            return;
        }

        if (sState == SpecialState.Frozen || sState == SpecialState.Stunned || isSpell) {
            movementSpeed = 0f;            
            return;
        }

        if (enemyAnim.IsPlaying("Run") && eState == EnemyState.Charge) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if(eState == EnemyState.BossEntry || eState == EnemyState.CutScene || eState == EnemyState.InitDelay || isDead){
			return;
		}

        Vector3 sqDir = playerTrans.position - enemyTrans.position;
        float sqLen = sqDir.sqrMagnitude;
        
        // Attack1 uses damageRange1 and Attack2 uses damageRange2. Every other clip, including
        // Attack3, uses damageRange3.
        if (enemyAnim.IsPlaying("Attack1")) {
            if (sqLen < bossStats.damageRange1 * bossStats.damageRange1) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }
        } else if (enemyAnim.IsPlaying("Attack2")) {
            if (sqLen < bossStats.damageRange2 * bossStats.damageRange2) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }
        } else {
            if (sqLen < bossStats.damageRange3 * bossStats.damageRange3) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) { return; }

        if(eState == EnemyState.Ulti1 || eState == EnemyState.Ulti1Wait){
			return;
		}

        StuckChecker();

        if (eState == EnemyState.Dead || eState == EnemyState.CutScene) { return; }

        // Only Chase and the states not listed here reach the decision below, so any attack, wait
        // or reaction must change the state itself before the boss can choose again.
        if (eState == EnemyState.Charge || eState == EnemyState.Back || eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run ||
            eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2 || eState == EnemyState.Stunned || eState == EnemyState.Ulti1 || eState == EnemyState.Ulti1Wait 
			|| eState == EnemyState.Ulti2 || eState == EnemyState.ChargePrep || eState == EnemyState.Charge
        ) { return; }
		
        ResumeRotation();

        // Squared distances avoid a square root; for example, an attackRange of 4 means the player
        // must be closer than 16 squared units.
        if (sqLen < bStats.attackRange * bStats.attackRange) {            
            if (AttackVariation()) {            
            } else if (eState == EnemyState.Chase) {
                PlayAnimation("Idle");
                movementSpeed = 0f;
                Attack();
            }
            
        } else {
            // Outside attack range, special moves are only tried while already chasing. Any other
            // state first switches to Chase and runs.
            if (eState == EnemyState.Chase && AttackVariation()) {

			} else {
				eState = EnemyState.Chase;
				movementSpeed = this.GetMS();
				PlayAnimation("Run");
			}
        }
    }

    /// <summary>
    /// Only a wall hit during a charge ends it; walls are ignored in every other state.
    /// </summary>
    public override void OnTriggerEnter(Collider other) {
        base.OnTriggerEnter(other);
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() && GetEnemyState() == EnemyState.Charge) {
            Wait();            
        }
    }

    /// <summary>
    /// Resets everything an attack may have left on: dash multiplier, trails, the axe collider, the
    /// dash object, the nav agent, the layer and the shout particles. Reactions, freeze, stun and
    /// death all use it.
    /// </summary>
    void OffParticles() {
        dashMS = 1f;
        WeaponTrailOff();
        WeaponTrail2Off();
        bCollider.enabled = false;
        dash.SetActive(false);
        NavMesh(true);
        ChangeLayer(Layers.Layer.Enemy);
        ratShoutParticle.Stop();
        fearAOE.Stop();
    }

    public override void FreezeTrigger() {
        OffParticles();
    }

    public override void StunTrigger() {
        OffParticles();        
    }

    /// <summary>
    /// The negative half speed makes Update's death branch, which moves the boss along its facing
    /// by movementSpeed, slide it backward.
    /// </summary>
    void MoveBehind(){
        controller.enabled = true;
        movementSpeed = -GetMS() * 0.5f;
    }

    /// <summary>
    /// The charge effect shown here is hidden again by DeathBlast, which replaces it with the
    /// explosion.
    /// </summary>
    public void DeathCharge() {
        GameCam.cam.DeathBossShakeCam();
        charge.SetActive(true);
    }
    
    public override void DeathBlast() {
        base.DeathBlast();
        explode.SetActive(true);
        charge.SetActive(false);
    }
    
}
