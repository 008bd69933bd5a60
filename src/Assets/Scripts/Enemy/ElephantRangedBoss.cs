/*
 * Runs a ranged elephant boss through a state machine: each frame Update either chases the player
 * or, once inside attack range, starts a shout or an attack and then hands off to states it skips
 * until an attack-end path resumes the loop. Lower health unlocks stronger attacks: the shout
 * below 80% health, the alternating fire and ice mine volleys below 75%, and the queued multi-shot
 * below 50%, each gated by a bool that a cooldown coroutine sets and later clears. Methods such as
 * ActivateGunCharge, PlayAttackSound, IceShot, Shout and AttackEnd are not called inside this
 * class; they fire the effects and projectiles of the attack in progress and decide the next step.
 * All damage goes through DepleteHP, which runs the death sequence once health reaches zero.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class ElephantRangedBoss : Enemy
{
    [Header("Boss")]
    public Transform cannonPos;
    /// <summary>
    /// Tween used by DropWeapon to slide the detached weapon from its current position straight
    /// down to ground height.
    /// </summary>
    public TweenPosition tpos;

    public Transform shoutPos;

    /// <summary>
    /// Shown while the cannon charges; DeactiveGunCharge, TurnOffParticles, StunTrigger and
    /// FreezeTrigger all hide it again.
    /// </summary>
    public GameObject gunCharge;
    public ParticleSystem gunShot;

    public ParticleSystem shoutParticle;

    public ParticleSystem iceMineShotParticle;
    public ParticleSystem fireMineShotParticle;

    [SerializeField]
    GameObject runDust;

    /// <summary>
    /// Death effects: charge is shown by DeathCharge and explode by DeathBlast, and Init hides
    /// both.
    /// </summary>
    [SerializeField]
    [Header("Death")]
    GameObject charge;
    [SerializeField]
    GameObject explode;

    /// <summary>
    /// Reset to zero whenever the IceShot animation starts and raised by each mine coroutine;
    /// shotCount picks the landing offset in GetVec, and both set how long a mine waits before
    /// falling.
    /// </summary>
    int shotIter;
    int shotCount;

    /// <summary>
    /// Each flag stays true while its cooldown coroutine (MineCD, FusRoDah) is waiting.
    /// </summary>
    bool mineCD = false;
    bool shoutCD = false;

    /// <summary>
    /// Counts plain attack ends in AttackEnd; every second one sends the boss into RunAround
    /// instead of a plain wait.
    /// </summary>
    public int shotCounter;
    bool multiShot;
    bool rapidShotCD;

    public override void PoolIt()
    {
        base.PoolIt();
        runDust.SetActive(false);
    }

    public override void MarkReady()
    {
        // The object must be active before StartCoroutine(Entry()) below, because Unity cannot
        // start coroutines on an inactive GameObject.
        gameObject.SetActive(true);
        base.MarkReady();

        // The display name is read from the enemy data under the "name" key for this unit, then
        // used for both the boss name label and the intro camera.
        string band = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        EnemyManager.eManager.UpdateBossName(band, enemyTrans, "");
        CutSceneCamera.cutScene.EnemyIntro(band);


        PlayAnimation("SpawnTaunt");
        StartCoroutine(Entry());
        // The entry walk runs at 85% of the normal move speed; Update keeps it moving toward the
        // player while the state is InitDelay.
        movementSpeed = GetMS() * 0.85f;
        NavMesh(false);
        Player.player.ActivateCutSceneRun(this, 5f);
    }

    public override void Init()
    {
        // Death effects are hidden and speed is zeroed so nothing shows or moves until MarkReady.
        charge.SetActive(false);
        explode.SetActive(false);
        enemyAnim = GetComponent<Animation>();
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        movementSpeed = 0f;
        SetAttributes();
        SetAnims();
        HideIt();
    }

    public override void SetAnims()
    {
        // When ValidAttack fails, every animation speed keeps its previous value, including the
        // zero that PrepareToLaunch sets on IceShotStart.
        if (ValidAttack() == false)
            return;

        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);

        enemyAnim["Idle"].speed = 1f;
        // Attack speed indexes must match those that PlayAnimation reapplies to queued copies: 3
        // for the ice shot, 4 for the multi-shot.
        enemyAnim["RangeAttack2"].speed = bossStats.GetAttackAnimSpeed(1) * bloodLustAS;

        enemyAnim["IceShotStart"].speed = bossStats.GetAttackAnimSpeed(3);
        enemyAnim["IceShotLoop"].speed = bossStats.GetAttackAnimSpeed(3);
        enemyAnim["IceShotEnd"].speed = bossStats.GetAttackAnimSpeed(3);

        enemyAnim["ChampAttack1"].speed = bossStats.GetAttackAnimSpeed(4);
        enemyAnim["ChampAttack2"].speed = bossStats.GetAttackAnimSpeed(4);
        enemyAnim["ChampAttack3"].speed = bossStats.GetAttackAnimSpeed(4);
    }

    public void Run()
    {
        EnemySFX.sfx.ElephantBossDashFootsteps(enemyTrans);
        FootStepScreenshake();
    }

    void ActivateGunCharge()
    {
        if (ValidAttack() == false)
            return;

        gunCharge.SetActive(true);
        EnemySFX.sfx.PyroCharge(enemyTrans);
    }

    void DeactiveGunCharge()
    {
        gunCharge.SetActive(false);
        gunShot.Play();
    }

    void ShoutEnd()
    {
        AttackEnd();
    }

    void MoveForward()
    {
        controller.enabled = true;
        movementSpeed = GetMS() * 0.7f;
    }

    void MoveBehind()
    {
        controller.enabled = true;
        // A negative speed makes the controller move the boss backwards along its forward axis at
        // 70% speed.
        movementSpeed = -GetMS() * 0.7f;
    }

    void ShoutParticle()
    {
        if (ValidAttack() == false)
            return;

        shoutParticle.Play();
    }

    void StopMove()
    {
        movementSpeed = 0f;
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        // A hit reaction interrupts the boss only when no multi-shot, shout or ice shot animation
        // is playing, unless spellHit forces it; TurnOffParticles then clears whatever charge
        // effects the interrupted attack left on.
        if (animName == "Reaction")
        {
            if((!enemyAnim.IsPlaying("ChampAttack1") && !enemyAnim.IsPlaying("ChampAttack2") &&
               !enemyAnim.IsPlaying("ChampAttack3") && !enemyAnim.IsPlaying("Shout") &&
               !enemyAnim.IsPlaying("IceShotStart") && !enemyAnim.IsPlaying("IceShotLoop") && !enemyAnim.IsPlaying("IceShotEnd")) || spellHit)
            {
                TurnOffParticles();
                React1Anim();
            }
        }
        else if (animName == "Run")
            enemyAnim.CrossFade("Run");
        else if (animName == "SpawnTaunt")
        {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Death")
        {
            enemyAnim.CrossFade("DeathReaction");
            enemyAnim.CrossFadeQueued("DeathLoop");
        }
        else if (animName == "DeathFall")
        {
            enemyAnim.CrossFade("Death");
            
        }
        else if (animName == "Shout")
            enemyAnim.CrossFade("Shout");
        else if (animName == "Idle")
            enemyAnim.CrossFade("Idle");
        else if (animName == "RangeAttack2")
            enemyAnim.CrossFade("RangeAttack2");
        else if (animName == "IceShot")
        {
            // Counters restart so the first mine of this volley lands in front of the boss
            // (GetVec(1)).
            shotIter = 0;
            shotCount = 0;
            enemyAnim.Play("IceShotStart");

            // PlayQueued returns a separate queued AnimationState, so the speed from SetAnims must
            // be set again on each of the three loops and on the end clip.
            for(int i = 0; i < 3; i ++)
            {
                AnimationState t = enemyAnim.PlayQueued("IceShotLoop");
                t.speed = bossStats.GetAttackAnimSpeed(3);
            }

            AnimationState temp2 = enemyAnim.PlayQueued("IceShotEnd");
            temp2.speed = bossStats.GetAttackAnimSpeed(3);
        }
        else if (animName == "MultiShot")
        {
            enemyAnim.CrossFade("ChampAttack1");

            // The same pattern builds the multi-shot: ChampAttack1, three ChampAttack2 repeats and
            // ChampAttack3, each queued copy given the index-4 speed.
            for(int i = 0; i < 3; i ++)
            {
                AnimationState s = enemyAnim.CrossFadeQueued("ChampAttack2");
                s.speed = bossStats.GetAttackAnimSpeed(4);
            }

            AnimationState temp = enemyAnim.CrossFadeQueued("ChampAttack3");
            temp.speed = bossStats.GetAttackAnimSpeed(4);
        }
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }

        else if (animName == "StunEnd")
            enemyAnim.CrossFade("StunEnd");
        
    }

    public override void StunTrigger()
    {
        gunCharge.SetActive(false);
    }

    public override void FreezeTrigger()
    {
        gunCharge.SetActive(false);
    }

    public void DropWeapon()
    {
        // The weapon is unparented so it stays put while the tween lowers it to y = 0 at its
        // current x and z.
        weapon1.parent = null;
        tpos.from = weapon1.position;
        tpos.to = new Vector3(weapon1.position.x, 0, weapon1.position.z);
        tpos.PlayForward();
    }

    void Update()
    {
        if (IsHidden() == true)
            return;

        if (sink)
            return;

        // The boss bar receives health as a fraction, e.g. 600 of 1000 gives 0.6.
        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        // During the fall animation the boss keeps turning toward the player and moving at
        // whatever speed is currently set.
        if (enemyAnim.IsPlaying("Death"))
        {
            NavMesh(false);
            SlerpTowards(playerTrans, 15f);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || isDead)
        {

            // During the entry the boss walks toward the player at the speed MarkReady set.
            if (eState == EnemyState.InitDelay)
            {
                NavMesh(false);
                SlerpTowards(playerTrans, 15f);
                controller.SimpleMove(enemyTrans.forward * movementSpeed);
            }

            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            return;
        }

        Vector3 diff = playerTrans.position - enemyTrans.position;
        float dSqr = diff.sqrMagnitude;

        if (sState == SpecialState.Stunned || sState == SpecialState.Frozen || isSpell)
        {
            movementSpeed = 0f;
            return;
        }

        StuckChecker();

        // Only states outside this list, such as Chase, reach the range check below, so an attack,
        // reaction or run in progress is never cut short here.
        if (eState == EnemyState.Charge || eState == EnemyState.Back || eState == EnemyState.Taunt ||
            eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run ||
            eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait ||
            eState == EnemyState.Wait2)
            return;
        ResumeRotation();
        // Squared distances avoid a square root: with an attack range of 10, the player is in
        // range when dSqr is below 100.
        if (dSqr < bStats.attackRange * bStats.attackRange)
        {
            // The shout needs its cooldown clear, health at or below 80% and the player more than
            // 2 units away (dSqr > 4); otherwise a chasing boss stops and attacks.
            if (shoutCD == false && attributes.health <= attributes.maxHealth * 0.8f && dSqr > 4f)
            {
                StartCoroutine(FusRoDah());
                eState = EnemyState.Attacking;
                movementSpeed = 0f;
                PlayAnimation("Shout");
            }
            else if (eState == EnemyState.Chase)
            {
                movementSpeed = 0f;
                eState = EnemyState.Attacking;
                Attack();
            }
            
        }

        else
        {
            // Out of range the boss chases at full speed and returns to Chase, which re-enables
            // the range check.
            movementSpeed = GetMS();
            PlayAnimation("Run");
            eState = EnemyState.Chase;
        }
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage())
            return;

		if (IsReady() == false)
			return;
		
        // The ice armor slows the player before the shield check, so it applies even when
        // DestroyShield ends the hit.
        if (GetEnemyParticles().IsIceArmorActive())
        {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        if (DestroyShield() == false)
            return;

        Blood(damage, isRange, dType);

        // Blood is still shown on a dead boss, but no reaction, status or damage is applied.
        if (eState == EnemyState.Dead)
            return;

        Reaction(rune, knockBack);
        // Any rune other than None applies its status for 3 seconds.
        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));

        InflictDamage(rune, dType, isRange);

        if (damage > 0f)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // The state check keeps the death sequence to a single run even if more hits land before
        // the state changes to Dead.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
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
        TurnOffParticles();
    }

    public void CannonShot()
    {
        // Pooled cannon shot spawned at the cannon, aimed along the boss's facing and marked as a
        // shatter shot.
        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossCannonShot);
        temp.transform.position = cannonPos.position;
        temp.GetComponent<Arrow>().SetParent(this);
        temp.transform.forward = enemyTrans.forward;
        temp.GetComponent<FireBall>().IsShatterShot();
    }

    IEnumerator IceRain()
    {
        iceMineShotParticle.Play();

        GameObject shell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.IceMineUp);
        shell.transform.position = cannonPos.position + new Vector3(0, 0.1f, 0);
        // The counters rise before GetVec, so successive mines land at 4 units forward, 4 right,
        // then 4 left, and any fourth lands at the boss's own position; the landing point is fixed
        // now, so later turning does not move it.
        shotIter ++;
        shotCount ++;
        Vector3 temp2 = GetVec(shotCount);

        EnemySFX.sfx.ElephantRangeBossMineLaunch(enemyTrans);

        // The wait grows per mine: 0.5 s for the first, 1.0 s for the second, 1.5 s for the third,
        // then a marker ring appears and 0.5 s later the mine drops from 60 units above.
        yield return StartCoroutine(WaitForSecondsPausable(.5f * (shotIter)));

        GameObject dropRing = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ElephantMineFreezeTracker);
        dropRing.transform.position = new Vector3(temp2.x, .6f, temp2.z);

        yield return StartCoroutine(WaitForSecondsPausable(.5f));

        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.IceMineDown);
        temp.transform.position = temp2 + new Vector3(0, 60, 0);
        temp.GetComponent<IceRain>().SetParent(this);
    }

    IEnumerator FireMineRain()
    {
        fireMineShotParticle.Play();

        GameObject shell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireMineUp);
        shell.transform.position = cannonPos.position + new Vector3(0, 0.1f, 0);
        shotIter ++;
        shotCount ++;
        Vector3 temp2 = GetVec(shotCount);

        EnemySFX.sfx.ElephantRangeBossMineLaunch(enemyTrans);

        // Here shotCount sets the delay; it always equals shotIter because both are reset and
        // raised together.
        yield return StartCoroutine(WaitForSecondsPausable(.5f * shotCount));

        GameObject dropRing = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ElephantFireMineTracker);
        dropRing.transform.position = new Vector3(temp2.x, .6f, temp2.z);

        yield return StartCoroutine(WaitForSecondsPausable(.5f));
        
        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireMineDown);
        temp.transform.position = temp2 + new Vector3(0, 60, 0);
        temp.GetComponent<IceRain>().SetParent(this);
    }

    public void IceShot()
    {
        if (ValidAttack() == false)
            return;
        
        // Attack raises attackCounter just before this volley, so the parity alternates fire
        // (even) and ice (odd) volleys.
        if(attackCounter % 2 == 0)
        {
            StartCoroutine(FireMineRain());
        }
        else
        {
            StartCoroutine(IceRain());
        }
    }

    Vector3 GetVec(int iter)
    {
        if (iter == 1)
        {
            return enemyTrans.position + (enemyTrans.forward * 4f);
        }
        else if (iter == 2)
        {
            return enemyTrans.position + (enemyTrans.right * 4f);
        }
        else if (iter == 3)
        {
            return enemyTrans.position + (enemyTrans.right * -4f);
        }
        else
            return enemyTrans.position;
    }

    IEnumerator MineCD()
    {
        mineCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(15f));
        mineCD = false;
    }
    public void PlayAttackSound()
    {
        if (ValidAttack() == false)
            return;

        // Besides playing sound, this hides the charge, plays the muzzle effect and spawns the
        // cannon shot.
        DeactiveGunCharge();
        CannonShot();
        EnemySFX.sfx.PyroShoot(enemyTrans);
    }

    IEnumerator FusRoDah()
    {
        shoutCD = true;
        yield return StartCoroutine(WaitForCoolDown(15f));
        shoutCD = false;
    }

    public void AttackEnd()
    {
        if (eState == EnemyState.Dead)
            return;

        // The multi-shot finale waits after the spell; a mine volley or shout waits before the
        // next attack; plain shots alternate, e.g. shotCounter 1 waits and 2 runs around.
        if(enemyAnim.IsPlaying("ChampAttack3"))
            StartCoroutine(WaitAfterSpell(true));
        else if(enemyAnim.IsPlaying("IceShotEnd") || enemyAnim.IsPlaying("Shout"))
            StartCoroutine(WaitBeforeNextAttack(false));
        else
        {
            shotCounter++;
            if (shotCounter % 2 == 0)
                StartCoroutine(RunAround(0f, 1.25f, attackDelay));
            else
                StartCoroutine(WaitBeforeNextAttack(false));
        }
    }

    public void AttackFinished()
    {
        AttackEnd();
    }

    IEnumerator MultiShotCD()
    {
        multiShot = true;
        yield return StartCoroutine(WaitForCoolDown(10f));
        multiShot = false;
    }

    void Attack()
    {
        PlayAnimation("Idle");
        // Mines take priority when both cooldowns are clear, below 75% health; the multi-shot
        // needs 50% or less; otherwise a single cannon shot is fired.
        if (mineCD == false && multiShot == false && attributes.health <= attributes.maxHealth * 0.75f)
        {
            attackCounter ++;
            StartCoroutine(MineCD());
            PlayAnimation("IceShot");
        }
        else if(multiShot == false && attributes.health <= attributes.maxHealth * 0.5f)
        {
            PlayAnimation("MultiShot");
            StartCoroutine(MultiShotCD());
        }
        else
        {
            PlayAnimation("RangeAttack2");
        }
    }

    public void FreezeLaunch()
    {
        if (ValidAttack() == false)
            return;

        StartCoroutine(PrepareToLaunch());
    }

    IEnumerator PrepareToLaunch()
    {
        // Zero speed holds the ice shot windup for delayBeforeAttack seconds; SetAnims then
        // restores the normal speeds.
        enemyAnim["IceShotStart"].speed = 0f;

        yield return StartCoroutine(WaitForSecondsPausable(bStats.delayBeforeAttack));

        SetAnims();
    }

    IEnumerator RapidShotCD()
    {
        rapidShotCD = true;
        yield return StartCoroutine(WaitForCoolDown(15f));
        rapidShotCD = false;
    }

    void ShoutSFX()
    {
        EnemySFX.sfx.ElephantBossFearAttackElephantSound(enemyTrans);
    }

    /// <summary>
    /// Shuts off every attack effect so none lingers after an interrupt or death.
    /// </summary>
    void TurnOffParticles()
    {
        gunCharge.SetActive(false);
        gunShot.Stop();
        shoutParticle.Stop();
        iceMineShotParticle.Stop();
        fireMineShotParticle.Stop();
    }

    public void Shout()
    {
        if (ValidAttack() == false)
            return;

        ShoutSFX();
        // The fear missile launches from the shout point along the boss's facing, linked back to
        // this boss as parent and caster.
        StartCoroutine(ColorFlicker(Color.magenta, 0.25f));
        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FearMissile);
        temp.transform.position = shoutPos.position;
        temp.GetComponent<Arrow>().SetParent(this);
        temp.transform.forward = enemyTrans.forward;
        temp.GetComponent<Shout>().SetEnemy(this);
        EnemySFX.sfx.ElephantBossFearAttackEnergyRelease(temp.transform);
    }

    public void DeathCharge()
    {
        GameCam.cam.DeathBossShakeCam();
        charge.SetActive(true);
    }

    public override void DeathBlast()
    {
        // The base blast runs first; then the explosion replaces the charge glow shown by
        // DeathCharge.
        base.DeathBlast();
        explode.SetActive(true);
        charge.SetActive(false);
    }
}
