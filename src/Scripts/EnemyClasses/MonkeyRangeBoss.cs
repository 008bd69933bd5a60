/*
 * Runs a ranged boss that chases the player and, once in range, picks a melee tail strike, a
 * three-arrow spread or a thrown boomerang. Animation events call back into public methods such as
 * PlayAttackSound, TailParticle and AttackEnd, which fire the projectiles, apply hits and choose
 * whether to wait or run around before the next attack. The stunSuccess flag links the attacks: if
 * a melee hit or a returning projectile leaves the player stunned, the next Attack forces the
 * multi-shot and Update skips the summon thump. BossCounter keeps rescheduling itself and arms
 * summonReady whenever the manager reports one creature, and Update then plays the thump before
 * any new attack.
 */
#pragma warning disable 0618
using UnityEngine;
using System.Collections;
using TelriTor;

public class MonkeyRangeBoss : Enemy
{
    [SerializeField] [Header("Other")] private Transform shootPos;
    [SerializeField]
    private GameObject boomerang;

    /// <summary>
    /// Pooled boomerang instance. Init loads one so the activeInHierarchy check in PlayAttackSound
    /// and the hide in ParticleOff always have an object, and each BoomerangShot replaces it with a
    /// newly loaded one.
    /// </summary>
    private GameObject boomerangShot;
    [SerializeField] private MeleeWeaponTrail tailTrail;
    [SerializeField] private GameObject tailTrailParticle;
    [SerializeField] private ParticleSystem tailParticle;
    [SerializeField] private ParticleSystem bowShootParticle;
    [SerializeField] private ParticleSystem boomerangParticle;
    [SerializeField] private GameObject runDust;
    [SerializeField] private GameObject groundSlamPos;

    [SerializeField] [Header("Explode")]
    private GameObject charge;

    [SerializeField] private GameObject explode;

    /// <summary>
    /// Set by MeleeHit and ProjectileReturned from the player's stun state, and cleared by
    /// MarkReady and when Attack uses it.
    /// </summary>
    private bool stunSuccess;
    /// <summary>
    /// True during the five-second cooldown that starts when the boomerang attack is chosen, and
    /// while it is set Attack cannot pick RangeAttack2.
    /// </summary>
    private bool boomCD;
    /// <summary>
    /// Counts attack ends that are not melee or boomerang ends, and every second one triggers
    /// RunAround in AttackEnd.
    /// </summary>
    private int fleeCounter;

    public override void MonkeyReachedGround()
    {
        GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
        // The effect sits at a fixed height of 0.6 under the boss's horizontal position, so it
        // lands on the ground wherever the boss stands.
        particle.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
        EnemySFX.sfx.VanaraEntrance(enemyTrans);
    }


    public override void PoolIt()
    {
        base.PoolIt();
        runDust.SetActive(false);
    }

    public override void MarkReady()
    {
        // Reset before base.MarkReady so a stun recorded in an earlier life cannot force a
        // multi-shot or block the summon thump.
        stunSuccess = false;
        gameObject.SetActive(true);
        base.MarkReady();
        Collisions(true);
        // The display name comes from the unit name and labels both the boss health bar and the
        // intro camera.
        string enemyName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        EnemyManager.eManager.UpdateBossName(enemyName, enemyTrans, "");
        CutSceneCamera.cutScene.EnemyIntro(enemyName);
        PlayAnimation("SpawnTaunt");
        Player.player.ActivateCutSceneRun(this, 5);
        StartCoroutine(Entry());
    }

    private void GroundSlam()
    {
        GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
        // The particle is placed at the groundSlamPos marker, not at the boss's root.
        particle.transform.position = groundSlamPos.transform.position;
        ScreenShake();
        EnemySFX.sfx.VanaraMainBossGroundSlam(transform);
    }

    private void BodyThud()
    {

        EnemySFX.sfx.VanaraRangeBossSummonMonkeyChestThud(transform);
    }

    private void Cry()
    {
        EnemySFX.sfx.VanaraRangeBossSummonMonkeyMonkeyCry(transform);
    }


    public override void Init()
    {
        base.Init();
        charge.SetActive(false);
        explode.SetActive(false);
        DisableAllParticles();

        // Loaded and parked inactive so later checks on boomerangShot never see null before the
        // first throw.
        boomerangShot = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Boomerang);
        boomerangShot.GetComponent<Boomerang>().SetParent(this);
        boomerangShot.SetActive(false);

        enemyTrans = transform;
        playerTrans = Player.player.transform;
        // enemyAnim must be assigned before SetAnims below, which indexes its clips.
        enemyAnim = GetComponent<Animation>();
        movementSpeed = 0f;
        fleeCounter = 0;
        boomCD = false;
        SetAttributes();
        SetAnims();
        HideIt();
    }

    /// <summary>
    /// Freezes every clip for 0.3 pausable seconds. It then calls SetAnims, because the loop below
    /// sets all speeds back to 1 and would lose the per-clip speeds.
    /// </summary>
    public IEnumerator DelayShoot()
    {
        foreach (AnimationState state in enemyAnim)
        {
            state.speed = 0;
        }

        yield return StartCoroutine(WaitForSecondsPausable(0.3f));

        foreach (AnimationState state in enemyAnim)
        {
            state.speed = 1;
        }

        SetAnims();
    }

    /// <summary>
    /// The wait goes through WaitForCoolDown with 5, and boomCD stays true until it finishes.
    /// </summary>
    IEnumerator BoomerangCD()
    {
        boomCD = true;
        yield return StartCoroutine(WaitForCoolDown(5));
        boomCD = false;
    }

    public override IEnumerator Entry()
    {
        // While in InitDelay, Update only turns the boss toward the player and skips all AI.
        StateChanger(EnemyState.InitDelay);
        yield return StartCoroutine(WaitForSecondsPausable(2.5f));

        // With dialogues on, the state stays InitDelay, so something outside this method has to
        // start the chase. FadeOut runs in both cases.
        if (!DialogueManager.dManager.UseDialogs())
        {
            StateChanger(EnemyState.Chase);
        }

        FadeOut();
    }

    void MoveForward()
    {
        controller.enabled = true;

        // Drives the controller at 70% of move speed, so a GetMS of 10 gives 7 and MoveBehind
        // gives -7 to back away.
        movementSpeed = GetMS() * 0.7f;
    }

    void MoveBehind()
    {
        controller.enabled = true;

        movementSpeed = -GetMS() * 0.7f;
    }

    void StopMove()
    {
        movementSpeed = 0f;
    }

    public override void SetAnims()
    {
        // Clip speeds come from boss stats. BoomerangThrow and BoomerangFast change RangeAttack2
        // in mid-swing, and calling this again restores it.
        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
        enemyAnim["RangeAttackStart"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["RangeAttackLoop"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["RangeAttackEnd1"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["RangeAttackEnd2"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["Attack"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["RangeAttack2"].speed = bossStats.GetAttackAnimSpeed(3);
        enemyAnim["BackFlip"].speed = 1.25f;
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        if (animName == "Reaction")
        {
            // A hit reaction does not cut off the melee, boomerang or thump animations unless it
            // comes from a spell. When it plays, attack effects are cleared first.
            if ((!enemyAnim.IsPlaying("RangeAttack2") && !enemyAnim.IsPlaying("Attack") && !enemyAnim.IsPlaying("Thump")) || spellHit)
            {
                ParticleOff();
                React1Anim();
            }
        }
        else if (animName == "Run")
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "SpawnTaunt")
        {
            enemyAnim.CrossFade("SpawnTaunt");
            // CrossFadeQueued starts Idle only after the taunt finishes, so the boss does not
            // freeze on the taunt's last frame.
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Thump")
        {
            enemyAnim.CrossFade("Thump");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Death")
        {
            enemyAnim.CrossFade("DeathReaction");
            enemyAnim.CrossFadeQueued("DeathLoop");
        }
        else if (animName == "DeathFall")
        {
            enemyAnim.CrossFade("DeathFall");
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle", 0.3f, PlayMode.StopAll);
        }
        else if (animName == "RangeAttack")
        {
            enemyAnim.CrossFade("RangeAttack", 0.3f, PlayMode.StopAll);
        }
        else if (animName == "BackFlip")
        {
            enemyAnim.CrossFade("BackFlip");
        }
        else if (animName == "Attack")
        {
            enemyAnim.CrossFade("Attack", 0.3f, PlayMode.StopAll);
        }
        else if (animName == "RangeAttack2")
        {
            enemyAnim.CrossFade("RangeAttack2", 0.3f, PlayMode.StopAll);
        }
        else if (animName == "MultiShot")
        {
            enemyAnim.CrossFade("RangeAttackStart", 0.3f, PlayMode.StopAll);
            // The loop keeps playing until Shoot plays RangeAttackEndOnce, either when a lock-on
            // is reached or when MarkCounter times out.
            enemyAnim.CrossFadeQueued("RangeAttackLoop");
        }
        else if (animName == "RangeAttackEnd")
        {
            enemyAnim.CrossFade("RangeAttackEnd1", 0.3f, PlayMode.StopAll);
            enemyAnim.CrossFadeQueued("RangeAttackEnd2");
        }
        else if (animName == "RangeAttackEndOnce")
        {
            enemyAnim.CrossFade("RangeAttackEnd2", 0.3f, PlayMode.StopAll);
        }
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
        {
            enemyAnim.CrossFade("StunEnd", 0.3f, PlayMode.StopAll);
        }
    }

    public void ActivateTailTrail()
    {
        // Refuses to start the trail when ValidAttack fails, so an interrupted attack shows no
        // trail. Only the trail itself is null-checked here.
        if (!ValidAttack())
            return;

        if (tailTrail != null)
            tailTrail.Emit = true;

        tailTrailParticle.SetActive(true);
    }

    public void DeactivateTailTrail()
    {
        if (tailTrail != null)
            tailTrail.Emit = false;

        tailTrailParticle.SetActive(false);
        TailParticleEnd();
    }

    public override void Reinforcements()
    {
        // summonReady is used up whether or not a summon happened, so each arming gives at most
        // one reinforcement call.
        if (summonReady)
        {
            EnemyManager.eManager.BossReinforcement();
        }

        summonReady = false;
    }

    public override IEnumerator BossCounter(int delay)
    {
        yield return StartCoroutine(WaitForReinforcement(delay));

        // Arms the summon only when the manager counts exactly one creature. The recursive call
        // below keeps this check running with a new random delay each time.
        if (EnemyManager.eManager.GetCreatureCount() == 1 && !summonReady)
            summonReady = true;

        StartCoroutine(BossCounter(bossStats.RandomSummon()));
    }


    void Update()
    {
        if (IsHidden())
            return;

        // Health and max health are floats here, so 750 of 1000 sends 0.75 to the boss bar.
        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        // During death, the intro delay or before ready, the boss only turns toward the player,
        // and only while it is not dead.
        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
        {
            if (!IsDead())
            {
                SlerpTowards(playerTrans.position, 15f);
            }

            return;
        }

        Vector3 dist = playerTrans.position - enemyTrans.position;
        float currDist = dist.sqrMagnitude;

        // Compares squared distances to avoid a square root, so an attack range of 3 is tested
        // against 9.
        if (currDist < bStats.asuraAttackRange * bStats.asuraAttackRange)
        {
            enemyHitRange = true;
        }
        else
        {
            enemyHitRange = false;
        }

        // Stunned, frozen or spell-locked bosses are held still at both the controller speed and
        // the NavMesh speed.
        if (isSpell || sState == SpecialState.Stunned || sState == SpecialState.Frozen)
        {
            movementSpeed = 0f;
            navMesh.speed = 0;
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            return;
        }

        if (enemyAnim.IsPlaying("Run"))
        {
            runDust.SetActive(true);
        }
        else
        {
            runDust.SetActive(false);
        }

        enemyLockOn.AsuraMarker();
        StuckChecker();

        // These states belong to an action already in progress, so no new decision is made until
        // something moves the state back to Chase or another state not listed here.
        if ((eState == EnemyState.Back) || (eState == EnemyState.Taunt) ||
            (eState == EnemyState.Idle) || (eState == EnemyState.Reaction) ||
            (eState == EnemyState.Run) || (eState == EnemyState.Frenzy) ||
            (eState == EnemyState.Attacking) || (eState == EnemyState.Wait) || (eState == EnemyState.Wait2))
        {
            return;
        }

        // A pending summon takes priority over attacking, unless the player was just stunned.
        if (summonReady && !stunSuccess)
        {
            Thump();
            return;
        }

        ResumeRotation();

        if (currDist < bStats.attackRange * bStats.attackRange)
        {
            // An attack starts only from Chase. A boss in range but in any other unlisted state
            // does nothing this frame.
            if (eState == EnemyState.Chase)
            {
                movementSpeed = 0f;
                StateChanger(EnemyState.Attacking);
                Attack();
            }
        }
        else
        {
            // Out of range, the boss always goes back to chasing at full move speed.
            movementSpeed = GetMS();
            StateChanger(EnemyState.Chase);
            PlayAnimation("Run");
        }
    }


    public override void Thump()
    {
        if (enemyAnim != null && controller.enabled && ValidAttackWithoutRun())
        {
            movementSpeed = 0;
            StopRotation();
            // Sets the state directly instead of calling StateChanger, which blocks Update
            // decisions until the thump is over.
            eState = EnemyState.Attacking;
            PlayAnimation("Thump");
        }
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true,
        bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
        {
            return;
        }

        // Resistance applies only to spell-type damage above zero.
        if (damage > 0 && IsSpellDamage(dType))
        {
            damage = ResistanceReduction(damage, isRange);
        }

        // The frost slow on the player happens before the shield check, so it applies even to hits
        // the shield absorbs.
        if (GetEnemyParticles().IsIceArmorActive())
        {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        // When DestroyShield returns false the hit stops here, with no blood, reaction or health
        // loss.
        if (!DestroyShield())
        {
            return;
        }

        Blood(damage, isRange, dType);

        // Blood still shows on a dead boss, but reactions and damage stop.
        if (eState == EnemyState.Dead)
        {
            return;
        }

        Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
        {
            StartCoroutine(Status(rune, 3));
        }

        InflictDamage(rune, dType, isRange);

        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // The Dead check stops a second lethal hit from running the death sequence again.
        if (attributes.health <= 0 && eState != EnemyState.Dead)
        {
            movementSpeed = 0;
            navMesh.speed = 0;

            DisableAllParticles();
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);
            DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
            BossDeath();
        }
    }


    public override void DisableAllParticles()
    {
        base.DisableAllParticles();
        ParticleOff();
    }


    void ParticleOff()
    {
        // Hides the boomerang in flight along with the marker, lock-on and tail effects, so an
        // interrupted attack leaves nothing active.
        if (boomerangShot != null)
            boomerangShot.SetActive(false);

        enemyLockOn.StopMarker();
        AttackParticleOff();
        enemyLockOn.HideLockOn();


        TailParticleEnd();
        AttackParticleOff();
		DeactivateTailTrail ();
    }

    public void Anti()
    {
        EnemySFX.sfx.MonkeyBasherAntiTail(enemyTrans);
    }

    public void AttackSFX()
    {
        EnemySFX.sfx.MonkeyBasherTail(enemyTrans);
    }

    private void MeleeHit()
    {
        if (CanDamagePlayer())
        {
            // The stun is applied first. IsStunned is then read to record whether it actually took
            // hold, and that result drives the next Attack choice.
            Player.player.GetPlayerEffects().Stun(this);
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 10, 1);
            Player.player.GetPlayerEffects().ArrowSlashHit();

            EnemySFX.sfx.InfantryHit(enemyTrans);

            if (Player.player.GetPlayerEffects().IsStunned())
            {
                stunSuccess = true;
            }
            else
            {
                stunSuccess = false;
            }
        }
    }

    public void AttackStarted()
    {
    }


    public void AttackFinished()
    {
        AttackEnd();
    }

    public void BowShootParticle()
    {
        bowShootParticle.Play();
    }

    public void BoomerangShootParticle()
    {
        boomerangParticle.Play();
    }

    public void PlayAttackSound()
    {
        if (!ValidAttack())
            return;

        // The playing clip decides the result: Attack gives a melee hit, RangeAttack2 throws only
        // if no boomerang is active, and anything else, including RangeAttack2 with a boomerang
        // already out, fires the split shot.
        if (enemyAnim.IsPlaying("Attack"))
            MeleeHit();
        else if (enemyAnim.IsPlaying("RangeAttack2") && !boomerangShot.activeInHierarchy)
        {
            EnemySFX.sfx.HammerWoosh(enemyTrans);
            BoomerangShot();
        }
        else
        {
            EnemySFX.sfx.CrossBowShoot(enemyTrans);
            SplitShot();
        }
    }

    public override bool CanDamagePlayer()
    {
        return enemyHitRange;
    }

    public void AttackEnd()
    {
        // Melee and boomerang ends always just wait. A back flip playing sends the end down the
        // counting branch instead.
        if ((enemyAnim.IsPlaying("RangeAttack2") || enemyAnim.IsPlaying("Attack")) && !enemyAnim.IsPlaying("BackFlip"))
        {
            StartCoroutine(WaitBeforeNextAttack(false));
        }
        else
        {
            fleeCounter++;
            tiredFrequency++;

            // With fleeCounter going 1, 2, 3, 4, the boss waits, runs, waits, runs. On a run where
            // tiredFrequency is a multiple of bossStats.tiredFrequency (for example 6 with 3), it
            // runs for the tired duration instead of attackDelay.
            if (fleeCounter % 2 == 0 && !enemyAnim.IsPlaying("BackFlip"))
            {
                if (bossStats != null && tiredFrequency % bossStats.tiredFrequency == 0)
                    StartCoroutine(RunAround(0, 1.25f, bossStats.tiredDuration));
                else
                    StartCoroutine(RunAround(0, 1.25f, attackDelay));
            }
            else
            {
                StartCoroutine(WaitBeforeNextAttack(false));
            }
        }
    }

    public void BoomerangThrow()
    {
        // Slows the swing at the throw, and BoomerangFast then speeds up the recovery. SetAnims
        // restores the normal speed.
        enemyAnim["RangeAttack2"].speed = 0.5f;
    }

    public void BoomerangFast()
    {
        enemyAnim["RangeAttack2"].speed = 2f;
    }

    public void TailParticle()
    {
        if (!ValidAttack())
        {
            return;
        }

        tailParticle.gameObject.SetActive(true);
    }

    public void TailParticleEnd()
    {
        tailParticle.gameObject.SetActive(false);
    }

    private void Attack()
    {
        // Idle is crossfaded first so the chosen attack blends from a neutral pose.
        PlayAnimation("Idle");

        int ranAttack = OgreUltis.SystemRandValue(0, 100);

        // A successful stun always produces the multi-shot, and the flag is used up.
        if (stunSuccess)
        {
            PlayAnimation("MultiShot");
            stunSuccess = false;
        }
        else if (attributes.health < attributes.maxHealth * 0.75f)
        {
            // Below 75% health a roll above 66 gives melee, above 33 gives the boomerang if off
            // cooldown, and otherwise multi-shot. A roll of 50 during the cooldown falls through
            // to multi-shot.
            if (ranAttack > 66)
            {
                PlayAnimation("Attack");
            }
            else if (ranAttack > 33 && !boomCD)
            {
                StartCoroutine(BoomerangCD());
                PlayAnimation("RangeAttack2");
            }
            else
            {
                PlayAnimation("MultiShot");
            }
        }
        else
        {
            // Above 75% health the boomerang is never chosen, and SystemRand(50) picks between
            // melee and multi-shot.
            if (OgreUltis.SystemRand(50))
            {
                PlayAnimation("Attack");
            }
            else
            {
                PlayAnimation("MultiShot");
            }
        }
    }

    private IEnumerator DelaySwitchOn()
    {
        // Hides the boomerang held in the boss's hand for one pausable second while the thrown
        // copy is in flight.
        boomerang.SetActive(false);
        yield return StartCoroutine(WaitForSecondsPausable(1));
        boomerang.SetActive(true);
    }

    /// <summary>
    /// Called when a thrown projectile comes back. It records whether the player is stunned at that
    /// moment, just as MeleeHit does.
    /// </summary>
    public override void ProjectileReturned()
    {
        fogOfWar.SetActive(false);
        if (Player.player.GetPlayerEffects().IsStunned())
        {
            stunSuccess = true;
        }
        else
        {
            stunSuccess = false;
        }
    }

    private void SplitShot()
    {
        GameObject arrow1 = null;
        GameObject arrow2 = null;
        GameObject arrow3 = null;

        arrow1 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MonkeyBossArrow);
        arrow1.transform.forward = shootPos.forward;
        arrow1.transform.position = shootPos.position;
        arrow1.GetComponent<Arrow>().SetParent(this);

        arrow2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MonkeyBossArrow);
        // A quarter of the right vector offsets each side arrow by about 14 degrees from the
        // centre one, since the forward setter normalizes the direction.
        arrow2.transform.forward = shootPos.forward - (shootPos.right / 4);
        arrow2.transform.position = shootPos.position;
        arrow2.GetComponent<Arrow>().SetParent(this);

        arrow3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MonkeyBossArrow);
        arrow3.transform.forward = shootPos.forward + (shootPos.right / 4);
        arrow3.transform.position = shootPos.position;
        arrow3.GetComponent<Arrow>().SetParent(this);
    }

    private void BoomerangShot()
    {
        StartCoroutine(DelaySwitchOn());
        // Overwrites boomerangShot with the new instance, so the in-flight check in
        // PlayAttackSound follows this throw.
        boomerangShot = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Boomerang);
        boomerangShot.transform.position = shootPos.position;
        boomerangShot.GetComponent<Boomerang>().SetParent(this);
        boomerangShot.transform.forward = enemyTrans.forward;
    }

    private void InitMarker()
    {
        if (!ValidAttack())
        {
            return;
        }

        enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.Spotter);
        ResumeRotation();
        // Tags this marker, so MarkCounter can tell whether a newer marker has started since.
        attackCounter++;
        StartCoroutine(MarkCounter());
    }

    private IEnumerator MarkCounter()
    {
        int savedAttackCounter = attackCounter;
        yield return StartCoroutine(WaitForSecondsPausable(1.5f));

        // After 1.5 seconds this is the fallback shot. It fires only if the boss is still looping,
        // no lock-on happened, no newer marker began and the attack is still valid.
        if (enemyAnim.IsPlaying("RangeAttackLoop") && !enemyLockOn.lockOn && savedAttackCounter == attackCounter && ValidAttack())
        {
            enemyLockOn.lockOn = false;
            Shoot();
        }
    }

    public override void TargetAquired()
    {
        if (!ValidAttack())
        {
            return;
        }

        // The lock flag is set before Shoot, so Shoot keeps rotation and flashes the lock-on
        // indicator.
        enemyLockOn.lockOn = true;
        Shoot();
    }

    private IEnumerator DelayLockOff()
    {
        enemyLockOn.ShowLockOn();
        yield return StartCoroutine(WaitForSecondsPausable(0.3f));
        enemyLockOn.HideLockOn();
    }

    private void Shoot()
    {
        // Without a lock, rotation is stopped so the shot keeps its current aim. With a lock, the
        // indicator shows for 0.3 seconds.
        if (!enemyLockOn.lockOn)
        {
            StopRotation();
        }
        else
        {
            StartCoroutine(DelayLockOff());
        }

        enemyLockOn.StopMarker();
        AttackParticleOff();
        PlayAnimation("RangeAttackEndOnce");
    }


    public override void StunTrigger()
    {
        DeactivateTailTrail();
    }

    public override void FreezeTrigger()
    {
        DeactivateTailTrail();
    }


    public void BossInflictDamage()
    {
        ScreenShake();
        // Deals damage with no rune and no damage type, with screen shake and a white flash.
        InflictDamage(RuneManager.RuneType.None, Player.DamageType.None);
        StartCoroutine(ColorFlicker(Color.white, 0.25f, false));
    }

    public void DeathCharge()
    {
        // The charge effect stays on until DeathBlast swaps it for the explosion.
        charge.SetActive(true);
        GameCam.cam.DeathBossShakeCam();
		
    }

    public override void DeathBlast()
    {
        base.DeathBlast();
        explode.SetActive(true);
        charge.SetActive(false);
    }

    public override void EnemyRotation()
    {
        // While running, the boss turns toward the flee point at the faster rate. Otherwise it
        // faces the player, except during the thump, when it keeps its facing.
        if (eState == EnemyState.Run)
            SlerpTowards(fleePoint.position, 20f);
        else if (!enemyAnim.IsPlaying("Thump"))
            SlerpTowards(playerTrans, 10f);
    }
}
