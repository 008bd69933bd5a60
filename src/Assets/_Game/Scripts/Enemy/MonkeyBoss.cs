/*
 * Runs a two-form monkey boss: a normal body that throws rocks, calls boulder showers and melees,
 * and a demon body it turns into once health falls to 60%. Update drives the per-frame loop of
 * range checks, chasing, attack choice and summons, while most attack effects fire when animation
 * events call public methods such as ThrowStart, Throw, DemonSlam and BolderRain. The active form
 * is tracked both by sForm and by which Animation enemyAnim points at. Init, PoolIt and OverGrowth
 * keep the two in step, because PlayAnimation and SetAnims choose clip names by sForm. meteorCD
 * and rockCD vary the attacks, and summonReady links BossCounter, Update's Thump and
 * Reinforcements.
 */
using System.Collections;
using UnityEngine;
using TelriTor;

public class MonkeyBoss : Enemy {
    /// <summary>
    /// monkeyNormal and monkeyDemon each carry their own Animation, and enemyAnim is reassigned to
    /// match whichever body is active.
    /// </summary>
    public GameObject monkeyNormal;
    public GameObject monkeyDemon;
    /// <summary>
    /// Rewound in MarkReady and played forward by ScaleUP.
    /// </summary>
    public TweenScale overGrowthScale;
    /// <summary>
    /// Held-rock visual, not the projectile. ThrowStart shows it; PoolIt, RockThrow,
    /// DisableAllParticles, StunTrigger and FreezeTrigger hide it. The thrown rock is a separate
    /// pooled object launched from rockPos.
    /// </summary>
    public GameObject rock;
    public Transform rockPos;
    public Renderer demonBody;
    /// <summary>
    /// Its x and z set the one spot where SlamRain drops all five meteors.
    /// </summary>
    public Transform demonSlam;
    public ParticleSystem leftSlam;
    public ParticleSystem rightSlam;
    public GameObject demonAttackParticle;
    public GameObject demonAttackParticle2;

    [SerializeField] private GameObject runDust;
    [Header("Death")]
    [SerializeField] private GameObject charge;
    [SerializeField] private GameObject explode;

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Set for a 10-second cooldown after each demon-form Attack1; while it is set, the demon form
    /// uses Attack2.
    /// </summary>
    private bool meteorCD;
    /// <summary>
    /// Set for a 15-second cooldown after a normal-form throw or boulder shower; in between, Update
    /// picks the plain Attack.
    /// </summary>
    private bool rockCD;
    #endregion // PRIVATE_VARIABLES

    #region UNITY_CALLS

    /// <summary>
    /// Points enemyAnim back at the normal body before base.PoolIt runs, and hides the held rock
    /// and the run dust.
    /// </summary>
    public override void PoolIt() {
        rock.SetActive(false);
        enemyAnim = monkeyNormal.GetComponent<Animation>();
        base.PoolIt();
        runDust.SetActive(false);
    }

    #region ENTRANCE
    /// <summary>
    /// Rewinds the growth tween before reactivating, so a reused boss starts at the tween's
    /// beginning. After the base setup it looks up the display name, shows it on the boss bar and
    /// in the cutscene intro, and plays the taunt queued into Idle. It then starts the player's
    /// cutscene run with 5 and the Entry coroutine.
    /// </summary>
    public override void MarkReady() {
        overGrowthScale.ResetToBeginning();
        gameObject.SetActive(true);
        base.MarkReady();
        string temp = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        EnemyManager.eManager.UpdateBossName(temp, enemyTrans);
        CutSceneCamera.cutScene.EnemyIntro(temp);
        PlayAnimation("SpawnTaunt");
        Player.player.ActivateCutSceneRun(this, 5);
        StartCoroutine(Entry());
    }

    /// <summary>
    /// The entrance particle sits at ground height .6 under the boss, whatever the boss's own y.
    /// </summary>
    public override void Land() {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
        temp.transform.position = new Vector3(enemyTrans.position.x, .6f, enemyTrans.position.z);
        EnemySFX.sfx.VanaraEntrance(enemyTrans);
    }

    /// <summary>
    /// The controller goes off at once. After 0.5 seconds sink turns true, which makes Update
    /// return early, and navigation stops. After another 0.5 seconds sink clears, the state becomes
    /// Chase and the boss is hidden.
    /// </summary>
    public override IEnumerator SinkDelay(float delay = 5) {
        controller.enabled = false;
        yield return new WaitForSeconds(.5f);
            sink = true;
            controller.enabled = false;
            NavMesh(false);
        yield return new WaitForSeconds(.5f);
            sink = false;
        StateChanger(EnemyState.Chase);
        HideIt();
    }

    #endregion // ENTRANCE

    /// <summary>
    /// Resets to the normal form before base.Init: death effects and demon particles off, normal
    /// body on, sForm None. enemyAnim is set to the normal body before SetAnims, because SetAnims
    /// looks up normal-form clip names on it.
    /// </summary>
    public override void Init() {
        charge.SetActive(false);
        explode.SetActive(false);
        AttackParticleOff();
        monkeyNormal.SetActive(true);
        monkeyDemon.SetActive(false);
        sForm = SpecialForm.None;
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = monkeyNormal.GetComponent<Animation>();
        SetAttributes();
        movementSpeed = 0;
        SetAnims();
        HideIt();
    }

    #region ATTACK

    /// <summary>
    /// Shows the held rock only while the attack is valid and the boss is in Attacking.
    /// </summary>
    public void ThrowStart() {
        if(!ValidAttack()) {
            return;
        }
        if(eState == EnemyState.Attacking) {
            rock.SetActive(true);
        }
    }

    public void Throw() {
        RockThrow();
    }

    /// <summary>
    /// LeftSlam and RightSlam differ only in which particle system plays.
    /// </summary>
    public void LeftSlam() {
        EnemySFX.sfx.GroundSmash();
        ScreenShake();
        leftSlam.Play();
    }

    public void RightSlam() {
        ScreenShake();
        EnemySFX.sfx.GroundSmash();
        rightSlam.Play();
    }

    /// <summary>
    /// GetMS() * 1 sets the regular movement speed; Stop zeroes it again.
    /// </summary>
    public void MoveAhead() {
        movementSpeed = GetMS() * 1;
    }

    public void Stop() {
        movementSpeed = 0;
    }

    /// <summary>
    /// Does nothing if the attack is no longer valid. Otherwise it stops rotation, shakes the
    /// screen and starts SlamRain at demonSlam.
    /// </summary>
    public void DemonSlam() {
        if(!ValidAttack()) {
            return;
        }
        StopRotation();
        ScreenShake();
        StartCoroutine(SlamRain());
    }

    /// <summary>
    /// Plays "Death", which PlayAnimation maps to Stun queued into StunLoop; the fall is the
    /// separate "DeathFall" name.
    /// </summary>
    public override void DeathAnim(RuneManager.RuneType rune) {
        HitEffect(false);
        PlayAnimation("Death");
    }

    /// <summary>
    /// Summons only when BossCounter has armed summonReady, passing "2" while the demon body is
    /// active. The flag is cleared even when nothing was summoned.
    /// </summary>
    public override void Reinforcements() {
        if(summonReady) {
            if(monkeyDemon.activeInHierarchy) {
                EnemyManager.eManager.BossReinforcement("2");
            } else {
                EnemyManager.eManager.BossReinforcement();
            }
        }
        summonReady = false;
    }

    /// <summary>
    /// Needs an Animation, an enabled controller and ValidAttackWithoutRun. It then stops movement
    /// and rotation and sets Attacking, so Update skips its chase logic until the state changes.
    /// </summary>
    public override void Thump() {
        if(enemyAnim != null && controller.enabled && ValidAttackWithoutRun()) {
            movementSpeed = 0;
            StopRotation();
            eState = EnemyState.Attacking;
            PlayAnimation("Thump");
        }
    }

    /// <summary>
    /// Places ground-hit particles at demonSlam's x and z at height .6. Then it repeats five times:
    /// a range marker, a pausable 0.5-second wait, and a BolderRain meteor 15 units above the
    /// marker, about 2.5 seconds in all on one spot. Each meteor gets this boss through SetEnemy
    /// before it is placed.
    /// </summary>
    private IEnumerator SlamRain() {
        Vector3 meteorPos = new Vector3(demonSlam.transform.position.x, .6f, demonSlam.transform.position.z);
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitDemonMonkey);
            temp.transform.position = meteorPos;
        GameObject temp2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitRock);
            temp2.transform.position = meteorPos;

        for(int i = 0; i < 5; i++) {
            GameObject range = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MokeyDemonBossRangeTracker);
                range.transform.position = meteorPos;
            yield return StartCoroutine(WaitForSecondsPausable(.5f));
            GameObject meteor = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BolderRain);
               meteor.GetComponent<FireRain>().SetEnemy(this);
               EnemySFX.sfx.VanaraMainBossSoulFlying(meteor.transform);
               meteor.transform.position = range.transform.position + new Vector3(0, 15, 0);
        }
    }

    public void DemonRightAttackParticle() {
        demonAttackParticle2.SetActive(true);
    }

    public void DemonRightAttackParticleEnd() {
        demonAttackParticle2.SetActive(false);
    }

    public void DemonLeftAttackParticle() {
        demonAttackParticle.SetActive(true);
    }

    public void DemonLeftAttackParticleEnd() {
        demonAttackParticle.SetActive(false);
    }

    /// <summary>
    /// Never ends: after each wait it starts a fresh copy of itself with a random delay from
    /// bossStats. summonReady is armed only when the creature count is exactly one; otherwise that
    /// round passes and the next wait begins.
    /// </summary>
    public override IEnumerator BossCounter(int delay) {
        yield return StartCoroutine(WaitForReinforcement(delay));
        if(EnemyManager.eManager.GetCreatureCount() == 1 && !summonReady) {
            summonReady = true;
        }
        StartCoroutine(BossCounter(bossStats.RandomSummon()));
    }

    public void BolderRainStart() {
    }

    /// <summary>
    /// Starts Rain only while the attack is valid.
    /// </summary>
    public void BolderRain() {
        if(!ValidAttack()) {
            return;
        }
        StartCoroutine(Rain());
    }

    /// <summary>
    /// Marks the player's position at the moment of the call, at height .6, waits a pausable 0.5
    /// seconds, and drops one meteor 15 units above that mark. A player who moves during that half
    /// second is not followed.
    /// </summary>
    private IEnumerator Rain() {
        GameObject range = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MokeyDemonBossRangeTracker);
            range.transform.position = new Vector3(playerTrans.position.x, .6f, playerTrans.position.z);
        yield return StartCoroutine(WaitForSecondsPausable(.5f));
        GameObject meteor = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BolderRain);
            meteor.GetComponent<FireRain>().SetEnemy(this);
            EnemySFX.sfx.VanaraMainBossSoulFlying(meteor.transform);
            meteor.transform.position = range.transform.position + new Vector3(0, 15, 0);
    }

    /// <summary>
    /// Ends the boulder shower through the shared AttackFinished path.
    /// </summary>
    public void BolderRainEnd() {
        AttackFinished();
    }

    /// <summary>
    /// Hides the held rock before the validity check, so it vanishes even when no rock is thrown.
    /// The target lies 3 units past the player, on the line from the boss. Example: boss at (0,0,0)
    /// and player at (10,0,0) give playerDist (-10,0,0), normalized (-1,0,0); times -3 that is
    /// (3,0,0), so the aim is (13,0,0).
    /// </summary>
    private void RockThrow() {
        rock.SetActive(false);
        if(!ValidAttack()) {
            return;
        }
        EnemySFX.sfx.VanaraMainBossStoneThrow(enemyTrans);
        GameObject rockInstance = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Rock);
            rockInstance.transform.position = rockPos.position;
            rockInstance.GetComponent<EnemyFireBall>().SetParent(this);
            rockInstance.GetComponent<EnemyFireBall>().RockGravity(15);
            Vector3 playerDist = enemyTrans.position - playerTrans.position;
            rockInstance.GetComponent<EnemyFireBall>().SetDestination(playerTrans.position + playerDist.normalized * -3, 45);
    }

    #endregion // ATTACK

    /// <summary>
    /// Stun and freeze both hide the held rock and the demon hand particles, so they are not left
    /// showing while the boss is held.
    /// </summary>
    public override void StunTrigger() {
        rock.SetActive(false);
        demonAttackParticle.gameObject.SetActive(false);
        demonAttackParticle2.gameObject.SetActive(false);
    }

    public override void FreezeTrigger() {
        rock.SetActive(false);
        demonAttackParticle.gameObject.SetActive(false);
        demonAttackParticle2.gameObject.SetActive(false);
    }


    public void ScaleUP() {
        overGrowthScale.PlayForward();
    }

    /// <summary>
    /// Maps attack and state names to clips on the current enemyAnim; Run and Idle pick the demon
    /// clips once sForm is not None. In normal form, Attack chooses Attack1 or Attack2 through
    /// SystemRand(50). In demon form, Attack1 plays only when meteorCD is clear and then starts
    /// that cooldown; otherwise Attack2 plays. Names not listed here play nothing.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if(animName == "Transform") {
            enemyAnim.CrossFade("Transform", .3f, PlayMode.StopAll);
        } else if(animName == "Throw") {
            enemyAnim.CrossFade("Throw", .3f, PlayMode.StopAll);
        } else if(animName == "BolderShower") {
            enemyAnim.CrossFade("BolderShower", .3f, PlayMode.StopAll);
            enemyAnim.CrossFadeQueued("DemonIdle");
        } else if(animName == "Run") {
            if(sForm == SpecialForm.None) {
                enemyAnim.CrossFade("Run");
            } else {
                enemyAnim.CrossFade("DemonRun");
            }
        } else if(animName == "SpawnTaunt") {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");
        } else if(animName == "Thump") {
            enemyAnim.CrossFade("Thump");
        } else if(animName == "Death") {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if(animName == "DeathFall") {
            enemyAnim.CrossFade("DemonDeath");
        } else if(animName == "Stun") {
            enemyAnim.CrossFade("Stun", .3f, PlayMode.StopAll);
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if(animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        } else if(animName == "Idle") {
            if(sForm == SpecialForm.None) {
                enemyAnim.CrossFade("Idle");
            } else {
                enemyAnim.CrossFade("DemonIdle");
            }
        } else if(animName == "Attack") {
            if(sForm == SpecialForm.None) {
                if(OgreUltis.SystemRand(50)){
                    enemyAnim.CrossFade("Attack1", .3f, PlayMode.StopAll);
                } else {
                    enemyAnim.CrossFade("Attack2", .3f, PlayMode.StopAll);
                }
            } else {
                if(!meteorCD) {
                    enemyAnim.CrossFade("Attack1", .3f, PlayMode.StopAll);
                    StartCoroutine(MeteorCD());
                } else {
                    enemyAnim.CrossFade("Attack2", .3f, PlayMode.StopAll);
                }
            } 
        }
    }

    /// <summary>
    /// Switches to the demon form. enemyAnim must point at the demon body before SetAnims, since
    /// SetAnims looks up demon clip names on it, and sForm must be set before PlayAnimation("Run")
    /// so that Run resolves to DemonRun. A fixed speed of 6 and a tiredFrequency of 0 replace the
    /// normal values, and the fog is cleared.
    /// </summary>
    public void OverGrowth() {
        AttackParticleOff();
        sState = SpecialState.None;
        enemyAnim = monkeyDemon.GetComponent<Animation>();
        sForm = SpecialForm.OverGrowth;
        speed = 6;
        tiredFrequency = 0;
        eState = EnemyState.Chase;
        SetAnims();
        monkeyDemon.SetActive(true);
        monkeyNormal.SetActive(false);
        EnemySFX.sfx.VanaraMainBossTransformationTransform(enemyTrans);
        PlayAnimation("Run");
        UIManager.manager.Flash(.3f);
        fogOfWar.SetActive(false);
    }

    /// <summary>
    /// Sets stat-driven speeds on the current form's clips. Every named state must exist on
    /// enemyAnim, because the Animation indexer returns null for a missing one. Only the normal
    /// form's attacks are scaled by bloodLustAS.
    /// </summary>
    public override void SetAnims() {
        if(sForm == SpecialForm.None) {
            enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
            enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(1) * bloodLustAS;            
            enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2) * bloodLustAS;
            enemyAnim["Idle"].speed = 1.0F;
        } else {
            enemyAnim["DemonRun"].speed = bossStats.GetRunAnimSpeed(2);
            enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(3);
            enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(4);
            enemyAnim["Throw"].speed = bossStats.GetAttackAnimSpeed(5);
            enemyAnim["BolderShower"].speed = bossStats.GetAttackAnimSpeed(6);
            enemyAnim["DemonIdle"].speed = 1.0F;
            enemyAnim["DemonDeath"].speed = 1.0F;
        }
    }

    #endregion // UNITY_CALLS

    #region HELPERS

    /// <summary>
    /// Ignored or not-ready hits stop first, and spell damage is reduced by resistance. Ice armor
    /// then calls FrostSlowPlayer, even when the dead or invulnerable checks below return. A
    /// zero-damage hit still bleeds and still calls InflictDamage.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if(IgnoreDamage() || !IsReady()) {
            return;
        }
        
        if(damage > 0 && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true);
        }
        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        if(eState == EnemyState.Dead) {
            return;
        }
        if (IsEnemyInvul()) {
            return;
        }

        Blood(damage, isRange, dType);
        if(rune != RuneManager.RuneType.None) {
            StartCoroutine(Status(rune));
        }

        InflictDamage(rune, dType, isRange);

        if(damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // Dropping to 60% or below while still in normal form plays Transform and returns; with
        // maxHealth 1000, a hit that leaves 590 qualifies. sForm changes only in OverGrowth, so
        // every hit until then replays Transform.
        if(attributes.health <= attributes.maxHealth * .6f && attributes.health > 0 && sForm == SpecialForm.None) {
            PlayAnimation("Transform");
            AttackParticleOff();
            return;
        }

        // On death: all particles stop, navigation halts, KillAll is called with this boss, and
        // the death camera starts. DeathTrigger and BossDeath then complete the kill.
        if(attributes.health <= 0 && eState != EnemyState.Dead) {
            DisableAllParticles();
            movementSpeed = 0;
            navMesh.speed = 0;
            NavMesh(false);
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);
            DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
            BossDeath();
        }
    }

    /// <summary>
    /// Bursts an orb explosion at the chest, drops orbs through PlayerProgression, and spawns a
    /// soul object at the chest with the boss's scale.
    /// </summary>
    public override void ReleaseSoul() {
        GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.OrbExplosion).gameObject;
            particle.transform.position = GetEnemyPositions().chestPos.position;
        PlayerProgression.progress.DropOrbs(this);
        GameObject soul = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.VanaraSoul);
            soul.transform.localScale = enemyTrans.localScale;
            soul.transform.position = GetEnemyPositions().chestPos.position;
    }

    public override void DisableAllParticles() {
        base.DisableAllParticles();
        DemonLeftAttackParticleEnd();
        DemonRightAttackParticleEnd();
        rock.SetActive(false);
    }

    /// <summary>
    /// Applies the melee hit only when the attack is valid, enemyHitRange is set and the player is
    /// inside the arc; a Pyro special attack also burns the player.
    /// </summary>
    public void DemonPlayAttackSound() {
        if(!ValidAttack()) {
            return;
        }
        if(CanDamagePlayer() && IsInArc()) {
            if(sAttack == SpecialAttack.Pyro) {
                Player.player.GetPlayerEffects().Burnt(this);
            }
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    /// <summary>
    /// Same as DemonPlayAttackSound except for the hammer hit sound.
    /// </summary>
    public void PlayAttackSound() {
        if(!ValidAttack()) {
            return;
        }
        if(CanDamagePlayer() && IsInArc()) {
            if(sAttack == SpecialAttack.Pyro) {
                Player.player.GetPlayerEffects().Burnt(this);
            }
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHammerHit(enemyTrans);
        }
    }

    /// <summary>
    /// Returns the flag Update sets each frame from the squared distance to the player.
    /// </summary>
    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }

    /// <summary>
    /// A boulder shower on the demon body waits through WaitAfterSpell. Every other attack,
    /// including a shower on the normal body, goes through WaitBeforeNextAttack.
    /// </summary>
    public void AttackFinished() {
        DemonLeftAttackParticleEnd();
        DemonRightAttackParticleEnd();
        if(enemyAnim.IsPlaying("BolderShower") && monkeyDemon.activeInHierarchy) {
            StartCoroutine(WaitAfterSpell(true));
        } else {
            StartCoroutine(WaitBeforeNextAttack(true));
        }
    }

    #endregion // HELPERS

    #region INTERNAL_SCRIPTS

    /// <summary>
    /// With throwRock set, Throw or BolderShower is chosen through SystemRand(50); Update passes
    /// true only in normal form while rockCD is clear.
    /// </summary>
    private void Attack(bool throwRock = false) {
        eState = EnemyState.Attacking;
        if(throwRock) {
            if(OgreUltis.SystemRand(50)) {
                PlayAnimation("Throw");
            } else {
                PlayAnimation("BolderShower");
            }
        } else {
            PlayAnimation("Attack");
        }
    }

    /// <summary>
    /// Hidden or sinking bosses do nothing. Otherwise the HP bar and run dust update first, and a
    /// playing DemonDeath clip keeps sliding the body forward at movementSpeed. Dead, delayed or
    /// not-ready bosses only turn toward the player.
    /// </summary>
    private void Update() {
        if(IsHidden()) {
            return;
        }
        if(sink) {
            return;
        }
        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        if(enemyAnim.IsPlaying("Run") || enemyAnim.IsPlaying("DemonRun") ) {
            if(runDust != null) {
                runDust.SetActive(true);
            }
        } else {
            if(runDust != null) {
                runDust.SetActive(false);
            }
        }

        if(enemyAnim.IsPlaying("DemonDeath")) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if(eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {
            if(!IsDead()){
                SlerpTowards(playerTrans.position);
            }
            return;
        }

        Vector3 playerDist = playerTrans.position - enemyTrans.position;
        float sqrLen = playerDist.sqrMagnitude;

        // While Transform plays, the boss stands still and skips the range and chase logic.
        if(enemyAnim.IsPlaying("Transform")) {
            movementSpeed = 0;
            navMesh.speed = 0;
            return;
        } 
        if(sForm == SpecialForm.None) {
            // Comparing squared lengths avoids a square root. With damageRange2 = 4 the threshold
            // is 16: a player 3 units away (9) is in range, one 5 units away (25) is not. This
            // runs before the pause check, so the flag stays current while paused.
            if(sqrLen < bossStats.damageRange2 * bossStats.damageRange2) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }
        } else {
            if(sqrLen < bossStats.damageRange2 * bossStats.damageRange2) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }
        }
        if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }
        if(isSpell || sState == SpecialState.Stunned || sState == SpecialState.Frozen) {
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }

        StuckChecker();

        // Any busy state returns here, so only Chase and the states not listed reach the attack
        // choice below.
        if(eState == EnemyState.Back || eState == EnemyState.Taunt ||
           eState == EnemyState.Idle || eState == EnemyState.Reaction ||
           eState == EnemyState.Run || eState == EnemyState.Frenzy ||
           eState == EnemyState.Attacking || eState == EnemyState.Wait  || eState == EnemyState.Wait2) {
            return;
        } 
        ResumeRotation();
        // Inside attack range the boss stops, and from Chase it attacks. In normal form with
        // rockCD clear it throws or showers and starts the 15-second rock cooldown; otherwise it
        // makes a plain Attack.
        if(sqrLen < bStats.attackRange * bStats.attackRange) {
            PlayAnimation("Idle");
            movementSpeed = 0;
            navMesh.updateRotation = false;
            if(eState == EnemyState.Chase && sForm == SpecialForm.None && !rockCD) {
                Attack(true);
                StartCoroutine(RockCD());
            } else if(eState == EnemyState.Chase) {
                Attack();
            } 
        } else if(summonReady && ValidAttack()) {
            Thump();
        }else {
            movementSpeed = GetMS();
            eState = EnemyState.Chase;
            PlayAnimation("Run");
        }
    }

    private IEnumerator MeteorCD() {
        meteorCD = true;
        yield return StartCoroutine(WaitForCoolDown(10));
        meteorCD = false;
    }

    private IEnumerator RockCD() {
        rockCD = true;
        yield return StartCoroutine(WaitForCoolDown(15));
        rockCD = false;
    }
    #endregion // INTERNAL_SCRIPTS

    #region FOG
    
    /// <summary>
    /// Switched off again by OverGrowth.
    /// </summary>
    public void FogOfWarOn() {
        fogOfWar.SetActive(true);
    }
    #endregion // FOG

    #region DEATH_CHARGE

    /// <summary>
    /// DeathCharge, DeathChargeOff and DeathExplode switch the death effects that Init hides;
    /// DeathBlast in the event component calls the last two in order.
    /// </summary>
    public void DeathCharge() {
        charge.SetActive(true);
        GameCam.cam.DeathBossShakeCam();
    }

    public void DeathChargeOff() {
        charge.SetActive(false);
    }

    public void DeathExplode() {
        explode.SetActive(true);
    }
    #endregion DEATH_CHARGE
}
