/*
 * Drives a ranged monkey enemy. Each frame, Update runs a chain of early exits (hidden, sinking,
 * dead, spell, pause, stun, backflip), then either backflips away from a close player, chases, or
 * stops and attacks once the player is in range and in sight. Attack picks a regular shot, a multi
 * shot or a bola throw. Public handlers such as PlayAttackSound, AttackEnd and FlipFinished, which
 * nothing in this class calls itself, fire the projectiles and advance the state. shootNow links a
 * bola throw to a forced follow-up shot, chaseTimer and eStamina count attacks until the monkey
 * rests, and backFlipCD gates backflips.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class MonkeyRange : Enemy
{

    #region Variables
    // Gun Range Monkey Component Slots.
    [SerializeField] private Transform shotPos;                // Shooting point for both regular shot and bola
    [SerializeField] private Animation bolaAnim;               // Animations for the Bola shots
    [SerializeField] private Renderer bolaRender;              // Renderer of the Bola
    /// <summary>
    /// Set to 0 when a flip starts and later raised by SetBackflipSpeed; while in the Back state,
    /// Update moves the monkey backwards only while this is above 0.
    /// </summary>
    private float backFlipSpeed;                               // Backflip speed
    [SerializeField] private GameObject bolaParticle;          // Enemy particle associated with Bola throw
    [SerializeField] private ParticleSystem shotParticle;      // Particle upon shooting the normal arrow shot
    [SerializeField] private ParticleSystem bolaShotParticle;  // Particle upon shooting the bola shot
    /// <summary>
    /// Number of counted attacks before Exhausted runs; rolled from eStats.stamina and
    /// eStats.staminaMax here and again after each rest.
    /// </summary>
    private float eStamina;                                    // Attacks before getting exhausted
    /// <summary>
    /// Set when RangeAttack2 is chosen. The next Attack then forces RangeAttack and clears it, and
    /// ChaseExhaust skips counting while it is set, so a bola throw and its follow-up shot count as
    /// one attack.
    /// </summary>
    private bool shootNow;                                     // Follow up a bola throw with a regular shot
    /// <summary>
    /// True for 7 seconds after each FlipBack, through BackFlipCD; Update will not start another
    /// flip while it is set.
    /// </summary>
    private bool backFlipCD;                                   // Backflip on cooldown
    #endregion

    #region New Funcitons

    public override void Init()
    {
        // Identify base stats.
        base.Init();
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);

        // Setup objects and components.
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();

        //Health Accquire
        SetAttributes();
        //Speed Choosing
        speed = stats.moveSpeed;
        // Zero speed keeps the monkey in place during the JumpIn clip until InitDelay switches it
        // to Chase.
        movementSpeed = 0;

        //Disable the Bola!
        bolaAnim.gameObject.SetActive(false);


        // JumpIn plays with Idle queued behind it, so the monkey settles into Idle when the jump
        // ends.
        PlayAnimation("JumpIn", false);

        SetAnims();

        StartCoroutine(LookChecker());
    }

    public override void PoolIt()
    {
        base.PoolIt();
    }

    /// <summary>
    /// Ready the monkey after spawning.
    /// </summary>
    public override void MarkReady()
    {
        // Cleared on every respawn, so the first attack is chosen freely rather than forced to a
        // follow-up shot.
        shootNow = false;
        base.MarkReady();

        //Take Down Initial Collider to prevent auto aggro on self.
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
        {
            // Collisions stay off during the jump-in; InitDelay turns them back on when it moves
            // the monkey to Chase.
            Collisions(false);
            PlayAnimation("JumpIn");
            // Because JumpIn was just played, InitDelay waits for the clip's length, not this 1
            // second.
            StartCoroutine(InitDelay(1));
        }
        else
            StartCoroutine(InitDelay(0.1f));
    }

    /// <summary>
    /// Idle Looking.
    /// </summary>
    public override void IdleLook()
    {
        // A new look starts only when none of the four look clips is playing, so a running look is
        // never cut short.
        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2") &&
            !enemyAnim.IsPlaying("IdleLook3") && !enemyAnim.IsPlaying("IdleLook4"))
        {
            // Each value from 1 to 4 maps to the matching IdleLook clip.
            int n = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (n == 1)
                PlayAnimation("IdleLook1");
            else if (n == 2)
                PlayAnimation("IdleLook2");
            else if (n == 3)
                PlayAnimation("IdleLook3");
            else if (n == 4)
                PlayAnimation("IdleLook4");
        }
    }

    /// <summary>
    /// Play the fall body frop thud sound.
    /// </summary>
    void Thud()
    {
        EnemySFX.sfx.BodyFall(enemyTrans);
    }

    public override IEnumerator InitDelay(float delay = 2)
    {
        // While in InitDelay, Update returns early, so the monkey neither moves nor attacks.
        StateChanger(EnemyState.InitDelay);

        // The wait is the JumpIn clip's length when that clip is playing; otherwise it is the
        // delay argument.
        if (enemyAnim.IsPlaying("JumpIn"))
            yield return new WaitForSeconds(enemyAnim["JumpIn"].length);
        else
            yield return new WaitForSeconds(delay);

        // The state is checked again because it can change during the wait, for example on death.
        // Collisions and chasing resume only if nothing else has taken over.
        if (GetEnemyState() == EnemyState.InitDelay)
        {
            Collisions(true);
            StateChanger(EnemyState.Chase);
        }
    }

    #region Range Specific

    /// <summary>
    /// Bola throw wind up particle
    /// </summary>
    public void BolaThrowParticle()
    {
        bolaParticle.SetActive(true);
    }

    /// <summary>
    /// Backflip to get in shooting range easier.
    /// </summary>
    void FlipBack()
    {
        StopRotation();

        movementSpeed = 0;
        StateChanger(EnemyState.Back);
        // Starts at zero, so the flip has no backward motion until SetBackflipSpeed gives a
        // positive value.
        backFlipSpeed = 0;
        IdleSFX();

        PlayAnimation("BackFlip", false);
        // Starts the 7 second cooldown that blocks the proximity flip in Update.
        StartCoroutine(BackFlipCD());
    }

    /// <summary>
    /// Bola throw sound
    /// </summary>
    public void BolaThrow()
    {
        EnemySFX.sfx.BolaThrow(enemyTrans, false);
    }

    /// <summary>
    /// Bola spinning
    /// </summary>
    public void BolaRotation()
    {
        EnemySFX.sfx.BolaThrow(enemyTrans, true);
    }

    /// <summary>
    /// Backflip control.
    /// </summary>
    /// <param name="sp"></param>
    void SetBackflipSpeed(float sp)
    {
        backFlipSpeed = sp;
    }
    #endregion

    #endregion


    #region Inherited Functions

    /// <summary>
    /// Default signed animations
    /// </summary>
    public override void SetAnims()
    {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        // Both attack clips are scaled by bloodLustAS, so a higher value speeds up the whole
        // wind-up and release.
        enemyAnim["RangeAttack"].speed = stats.GetAttackAnimSpeed() * bloodLustAS;
        enemyAnim["Idle"].speed = 1;
        enemyAnim["RangeAttack2"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
        enemyAnim["BackFlip"].speed = 1.5f;
    }

    /// <summary>
    /// Determines if monkey can backflip away from player
    /// </summary>
    /// <param name="spellHit"></param>
    /// <returns></returns>
    bool CanBackFlip(bool spellHit)
    {
        // && binds tighter than ||, so spellHit alone returns true. Otherwise none of RangeAttack,
        // BackFlip or RangeAttack2 may be playing, and sState must be None.
        if (!enemyAnim.IsPlaying("RangeAttack") && !enemyAnim.IsPlaying("BackFlip") && 
            !enemyAnim.IsPlaying("RangeAttack2") && sState == SpecialState.None || 
             spellHit)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Play corresponding animations.
    /// </summary>
    /// <param name="animName"></param>
    /// <param name="spellHit"></param>
    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        if (animName == "Reaction")
        {
            // Hiding the held bola and its wind-up particle means an interrupted throw leaves no
            // bola showing.
            bolaAnim.gameObject.SetActive(false);
            bolaParticle.SetActive(false);
            StopRotation();
            hitBySpell = spellHit;
            React1Anim();
        }
        else if (animName == "Run")
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "Absorb")
        {
            enemyAnim.CrossFade("Absorb");
        }
        else if (animName == "JumpIn")
        {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }
        else if (animName == "SpawnTaunt")
        {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "BackFlip")
        {
            enemyAnim.CrossFade("BackFlip");
        }
        else if (animName == "Death")
        {
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            // A SystemRand(50) roll picks Death1; otherwise Death2 plays.
            if(OgreUltis.SystemRand(50))
                enemyAnim.CrossFade("Death1");
            else
                enemyAnim.CrossFade("Death2");
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "RangeAttack")
        {
            enemyAnim.CrossFade("RangeAttack");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "RangeAttack2")
        {
            enemyAnim.CrossFade("RangeAttack2");
            enemyAnim.CrossFadeQueued("Idle");
            bolaAnim.gameObject.SetActive(true);
            // The bola model plays the same clip at the body's speed, then queues Idle at the
            // body's Idle speed, so both stay in step.
            bolaAnim["RangeAttack2"].speed = enemyAnim["RangeAttack2"].speed;
            bolaAnim.Play("RangeAttack2");
            bolaAnim["Idle"].speed = enemyAnim["Idle"].speed;
            bolaAnim.PlayQueued("Idle");
        }
        else if (animName == "MultiShot")
        {
            // MultiShot uses the clips "RangeAttack 1" and "RangeAttack 2", which have spaces in
            // their names and are separate from RangeAttack and RangeAttack2.
            enemyAnim.CrossFade("RangeAttack 1");
            enemyAnim.CrossFadeQueued("RangeAttack 2");
        }
        else if (animName == "Incinerate")
        {
            enemyAnim.CrossFade("Incinerate");
        }
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
        {
            enemyAnim.CrossFade("StunEnd");
        }
        else if (animName == "Electrocute")
        {
            enemyAnim.CrossFade("Electrocute");
        }
        else if (animName == "IdleLook1")
        {
            enemyAnim.CrossFade("IdleLook1");
        }
        else if (animName == "IdleLook2")
        {
            enemyAnim.CrossFade("IdleLook2");
        }
        else if (animName == "IdleLook3")
        {
            enemyAnim.CrossFade("IdleLook3");
        }
        else if (animName == "IdleLook4")
        {
            enemyAnim.CrossFade("IdleLook4");
        }
        else if (animName == "Exhausted")
        {
            // Exhausted plays one of two taunts at random, each followed by Idle.
            if (OgreUltis.SystemRand(50))
            {
                enemyAnim.CrossFade("Taunt1");
                enemyAnim.CrossFadeQueued("Idle");
            }
            else
            {
                enemyAnim.CrossFade("Taunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        }
    }

    /// <summary>
    /// Main Update Loop.
    /// </summary>
    void Update()
    {
        if (IsHidden())
            return;

        if (sink)
        {
            // Sinking translates by -0.5 times the up vector per second and skips all other logic.
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        if (GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || !IsReady())
        {
            // A dead monkey whose controller is still enabled keeps facing the player and moving
            // at its current movementSpeed.
            if (GetEnemyState() == EnemyState.Dead && controller.enabled)
            {
                // Look at player and move forward.
                enemyTrans.LookAt(playerTrans);
                controller.SimpleMove(enemyTrans.forward * movementSpeed);
            }
            return;
        }

        // Distance check from player.
        Vector3 dist = playerTrans.position - enemyTrans.position;

        // During a spell the monkey is held in place, and none of the checks below run.
        if (isSpell)
        {
            movementSpeed = 0;
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;

        if (sState == SpecialState.Stunned || sState == SpecialState.Frozen)
            return;

        // In the Back state, NavMesh(false) runs each frame and the controller pushes the monkey
        // backwards by backFlipSpeed.
        if (GetEnemyState() == EnemyState.Back)
        {
            NavMesh(false);
            if (backFlipSpeed > 0)
                controller.SimpleMove(enemyTrans.forward * -backFlipSpeed);
            return;
        }
        else if ((dist.sqrMagnitude < 2.89f && IsInArc() && CanBackFlip(false) && !backFlipCD && GetEnemyState() == EnemyState.Wait))
        {
            // Reached when the squared distance is below 2.89 (about 1.7 units) and the player is
            // in the arc. CanBackFlip(false) must pass, the cooldown must be off, and the state
            // must be Wait.
            FlipBack();
        }

        StuckChecker();

        // The states listed here are left to their own coroutines and animation handlers; only
        // states not listed, such as Chase, reach the range test below.
        if (GetEnemyState() == EnemyState.Back || GetEnemyState() == EnemyState.Taunt ||
            GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Idle ||
            GetEnemyState() == EnemyState.Reaction || GetEnemyState() == EnemyState.Run ||
            GetEnemyState() == EnemyState.Frenzy || GetEnemyState() == EnemyState.Attacking || 
            GetEnemyState() == EnemyState.Wait  || GetEnemyState() == EnemyState.Wait2)
            return;

        // Resume Rotating.
        ResumeRotation();

        //Determine if attack or keep going
        if (dist.sqrMagnitude < eStats.attackRange * eStats.attackRange && targetInSight)
        {
            // Attacks start only from Chase. The switch to Attacking stops the next frame from
            // calling Attack again. For example, with attackRange 10 the test compares against
            // 100, so a player 8 units away (64) is in range.
            if (GetEnemyState() == EnemyState.Chase)
            {
                movementSpeed = 0;
                StateChanger(EnemyState.Attacking);
                Attack();
            }
        }
        else if (!(dist.sqrMagnitude < eStats.attackRange * eStats.attackRange) || !targetInSight)
        {
            // Out of range, or in range but out of sight, restarts the run at GetMS speed.
            movementSpeed = GetMS();
            PlayAnimation("Run");
            StateChanger(EnemyState.Chase);
        }
    }

    /// <summary>
    /// Missed shot.
    /// </summary>
    public override void ShowMiss()
    {
        base.ShowMiss();
        // Every miss triggers a flip, with no check of the cooldown or CanBackFlip.
        FlipBack();
    }

    /// <summary>
    /// Take Damage from player.
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="knockBack"></param>
    /// <param name="isRange"></param>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0,
        bool knockBack = true, bool isRange = false, bool explosionDeath = false, 
        Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
            return;

        // A random evade applies only to physical melee hits when the rune is not a special buff
        // and the player's true strike is off.
        if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && 
            dType == Player.DamageType.Physical && !isRange && GetEStats().EvadeChance())
        {//RANDOMEVADE.
            ShowMiss();
            return;
        }

        //Check Resistance against rune types.
        if(damage > 0 && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange);

        if(GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        //Check for shield.
        if (!DestroyShield())
            return;

        //Add effects at side of enemy
        Reaction(rune, knockBack);
        // Knockback strength is 6 whether the hit is ranged or not.
        if (knockBack)
        {
            if (isRange)
                EnemyKB(6f);
            else if (!isRange)
                EnemyKB(6f);
        }

        //Blood Effect only for non elements
        Blood(damage, isRange, dType);

        // Once Blood or Reaction has left the monkey Dead, status effects and damage are skipped.
        if (GetEnemyState() == EnemyState.Dead)
            return;
        //Status Effect
        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3));

        InflictDamage(rune, dType, isRange);

        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        //Check if reached zero HP or killed.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
            // Particles are cleared first so the bola and its effects do not linger through the
            // death.
            DisableAllParticles();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    /// <summary>
    /// Disable all particles associated to system
    /// </summary>
    public override void DisableAllParticles()
    {
        base.DisableAllParticles();
        bolaParticle.SetActive(false);
        bolaAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Play Attacking sounds
    /// </summary>
    public void PlayAttackSound()
    {
        // The wind-up particle is switched off as the shot fires, even if the attack turns out not
        // to be valid.
        bolaParticle.SetActive(false);

        if (!ValidAttack())
            return;

        EnemySFX.sfx.VanaraAttack(enemyTrans, GetEStats().minPitchLevel);

        if (attributes.health > 0)
        {
            // Which projectile fires depends on the clip playing at this moment: RangeAttack2
            // throws a bola, and any other clip fires the three-arrow spread.
            if(enemyAnim.IsPlaying("RangeAttack2"))
            {
                if (bolaShotParticle != null)
                    bolaShotParticle.Play();

                BolaShot();
            }
            else
            {
                if (shotParticle != null)
                    shotParticle.Play();

                SplitShot();
            }

            EnemySFX.sfx.RangeShoot(enemyTrans);
        }
    }

    /// <summary>
    /// Backflip finished, run around and get tired every few times.
    /// </summary>
    public void FlipFinished()
    {
        // This counter is shared with AttackEnd. With stats.tiredFrequency of 3, the third and
        // sixth calls run RunAround with tiredDuration, and the others pass 0.
        tiredFrequency++;

        if (stats != null && tiredFrequency % stats.tiredFrequency == 0)
            StartCoroutine(RunAround(0, 1.25f, stats.tiredDuration));
        else
            StartCoroutine(RunAround(0, 1.25f, 0));
    }

    /// <summary>
    /// Done Attacking Animation.
    /// </summary>
    public void AttackEnd()
    {
        // During a backflip the attack end is ignored, so the flip's own sequence keeps control.
        if (GetEnemyState() == EnemyState.Back)
            return;

        // ChaseExhaust may move the monkey into Wait, which the next check then respects.
        ChaseExhaust();

        if (GetEnemyState() != EnemyState.Wait)
        {
            // After a bola throw, WaitAfterSpell runs instead of RunAround, and tiredFrequency is
            // not advanced.
            if (enemyAnim.IsPlaying("RangeAttack2"))
                StartCoroutine(WaitAfterSpell());
            else
            {
                tiredFrequency++;

                if (stats != null && tiredFrequency % stats.tiredFrequency == 0)
                    StartCoroutine(RunAround(0, 1.25f, stats.tiredDuration));
                else
                    StartCoroutine(RunAround(0, 1.25f, 0));
            }
        }
    }

    public void ActivateAttack()
    {
        // This turns the bola renderer back on, as DelaySwitchOn does after its 1 second.
        bolaRender.enabled = true;
    }

    /// <summary>
    /// Final attack checker.
    /// </summary>
    void Attack()
    {
        // Stopping all clips and crossfading to Idle resets the body before the attack clip is
        // chosen.
        enemyAnim.Stop();
        PlayAnimation("Idle", false);



        // The order of choice is a forced follow-up shot first, then a multiShot roll when that
        // stat is above 0, otherwise a SystemRand(50) split between RangeAttack and the bola
        // throw.
        if (shootNow)
        {
            PlayAnimation("RangeAttack");
            shootNow = false;
        }else if (eStats.multiShot > 0)
        {
            if (OgreUltis.SystemRand(eStats.multiShot))
                PlayAnimation("MultiShot");
            else
                PlayAnimation("RangeAttack");
        }else if (OgreUltis.SystemRand(50))
            PlayAnimation("RangeAttack");
        else
         {
                PlayAnimation("RangeAttack2");
                shootNow = true;
         }
    }

    /// <summary>
    /// Splitshot arrow pool manager and projectile.
    /// </summary>
    void SplitShot()
    {
        if (!ValidAttack())
            return;

        GameObject arrow = null;
        GameObject arrow2 = null;
        GameObject arrow3 = null;

        EnemySFX.sfx.CrossBowShoot(enemyTrans);

        // Three pooled arrows leave shotPos: one straight ahead and two angled by a quarter of the
        // right vector. For example, with forward (0,0,1) and right (1,0,0), the side arrows aim
        // at (-0.25,0,1) and (0.25,0,1), about 14 degrees each side.
        arrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow);
        arrow.transform.forward = enemyTrans.forward;
        arrow.transform.position = shotPos.position;
        arrow.GetComponent<Arrow>().SetParent(this);

        arrow2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow);
        arrow2.transform.forward = enemyTrans.forward - ((enemyTrans.right) / 4);
        arrow2.transform.position = shotPos.position;
        arrow2.GetComponent<Arrow>().SetParent(this);

        arrow3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Arrow);
        arrow3.transform.forward = enemyTrans.forward + ((enemyTrans.right) / 4);
        arrow3.transform.position = shotPos.position;
        arrow3.GetComponent<Arrow>().SetParent(this);
    }

    /// <summary>
    /// Bola shot.
    /// </summary>
    void BolaShot()
    {
        if (!ValidAttack())
            return;
        // The held bola model is hidden as the projectile spawns, and DelaySwitchOn keeps its
        // renderer off for 1 second.
        bolaAnim.gameObject.SetActive(false);
        StartCoroutine(DelaySwitchOn());

        GameObject bola = null;

        if (GetUnitName() == EnemyEnums.EnemyEnum.MonkeyEliteRange)
            bola = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Bola);
        else
            bola = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Bola);

        bola.transform.position = shotPos.position;
        // SetParent links the projectile to this monkey, as the arrows are linked in SplitShot.
        bola.GetComponent<Bola>().SetParent(this);
        bola.transform.forward = enemyTrans.forward;
    }

    IEnumerator BackFlipCD()
    {
        backFlipCD = true;
        yield return new WaitForSeconds(7);
        backFlipCD = false;
    }

    /// <summary>
    /// Needed so that the bola animation will not be synced to the actual bola object
    /// the object itself will be delayed.
    /// </summary>
    /// <returns></returns>
    IEnumerator DelaySwitchOn()
    {
        bolaRender.enabled = false;
        yield return new WaitForSeconds(1);
        bolaRender.enabled = true;
    }

    /// <summary>
    /// Monkey needs to stop and exhaust after awhile to allow the player breath room.
    /// </summary>
    public override void ChaseExhaust()
    {
        if (!shootNow)
        {
            chaseTimer++;
            // For example, with eStamina 3 the third counted attack starts Exhausted, which resets
            // chaseTimer, and a new stamina value is rolled.
            if (chaseTimer >= eStamina)
            {
                eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
                StartCoroutine(Exhausted());
            }
        }
    }

    public override IEnumerator Exhausted()
    {
        PlayAnimation("Exhausted", false);
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0;
        yield return StartCoroutine(WaitForSecondsPausable(2));

        // Chasing resumes only if nothing, such as a hit or death, changed the state during the
        // pausable 2 second wait.
        if (GetEnemyState() == EnemyState.Wait)
        {
            PlayAnimation("Idle");
            StateChanger(EnemyState.Chase);
        }
    }
    #endregion
}
