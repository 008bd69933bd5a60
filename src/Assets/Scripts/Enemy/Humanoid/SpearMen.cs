/*
 * Drives a spear-carrying enemy that chases the player and, once in range with a clear forward
 * view, winds up and then charges in a straight line with its spear collider live. Update sets the
 * per-frame behaviour from the enemy state. The charge runs through Attack (wind-up), the Attack
 * animation, Slide (speed boost, Charger layer, collider on), Stop (everything reset) and
 * AttackFinished (navmesh back on, next attack scheduled). Those steps share movementSpeed,
 * dashMS, the object's layer and spearCollider. A wall ray in FixedUpdate, a wall trigger or a hit
 * reaction can cut the charge short through Stop.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class SpearMen : Enemy
{

    /// <summary>
    /// Optional: SpearTrailOn and SpearTrailOff check for null before toggling it.
    /// </summary>
    public TrailRenderer spearTrail;
    /// <summary>
    /// Optional dust effect, shown only while the dash branch in Update moves the body and hidden
    /// in every other frame and on death.
    /// </summary>
    public GameObject runDust;
    /// <summary>
    /// Live only between Slide and Stop, OffCollider or death. It is used without a null check, so
    /// it must be assigned.
    /// </summary>
    public BoxCollider spearCollider;


    public override void PoolIt()
    {
        base.PoolIt();
    }


    /// <summary>
    /// Champion, reinforcement and arena spawns play JumpIn with collisions off and wait 2.5 s
    /// before acting. Other spawns start after 0.1 s. Champions also fetch their display name for
    /// the boss bar and the intro camera.
    /// </summary>
    public override void MarkReady()
    {
        base.MarkReady();

        if (IsChamp())
        {
            string name = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
            EnemyManager.eManager.UpdateBossName(name, null, champName);
            CutSceneCamera.cutScene.EnemyIntro(name);
        }

        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena())
        {
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.5f));
        }
        else
            StartCoroutine(InitDelay(0.1f));

        // A dashSpeed of -1 marks it as unset and defaults it to 2.5, so a unit with GetMS() 4
        // charges at 10.
        if (stats.dashSpeed == -1)
            stats.dashSpeed = 2.5f;

        navMesh.updateRotation = false;


    }


    /// <summary>
    /// Turning the spear off after a landed hit means a charge stays harmless until the next Slide
    /// re-enables it.
    /// </summary>
    public override void PlayerHitDetected()
    {
        base.PlayerHitDetected();
        OffCollider();
    }


    public void SpearTrailOn()
    {
        if (spearTrail != null)
            spearTrail.enabled = true;
    }


    public void SpearTrailOff()
    {
        if (spearTrail != null)
            spearTrail.enabled = false;
    }


    /// <summary>
    /// Runs BleedDuration (truncated to int) ticks of 0.1 s each, so a duration of 30 lasts about 3
    /// s. A tick deals 1 spell damage only while SpearRun plays and rakthorCD is clear, and each
    /// hit starts RakthorCD to gate the next one.
    /// </summary>
    public override IEnumerator Bleed()
    {
        attributes.isRakthor = true;
        enemyParticles.LoadBleedBuff();

        int duration = (int)ArmoryManager.aManager.GetWeaponBuff().BleedDuration;
        for (int i = 0; i < duration; i++)
        {
            yield return StartCoroutine(WaitForSecondsPausable(0.1f));
            if (enemyAnim.IsPlaying("SpearRun") && !attributes.rakthorCD)
            {
                StartCoroutine(RakthorCD());
                enemyParticles.BleedHit();
                DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, 1f);
            }
        }

        attributes.isRakthor = false;
        enemyParticles.BleedOff();
    }


    /// <summary>
    /// enemyAnim must be assigned before PlayAnimation and SetAnims, which both index into it.
    /// </summary>
    public override void Init()
    {
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();

        SetAttributes();
        movementSpeed = GetMS();
        PlayAnimation("JumpIn");
        SetAnims();
        StartCoroutine(LookChecker());
    }


    /// <summary>
    /// Picks IdleLook1 or IdleLook2 at random, but only when neither is already playing, so a look
    /// in progress is never restarted.
    /// </summary>
    public override void IdleLook()
    {

        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
        {
            int look = OgreUltis.SystemRandValueMaxInclusive(1, 2);
            if (look == 1)
                PlayAnimation("IdleLook1");
            else if (look == 2)
                PlayAnimation("IdleLook2");
        }
    }


    /// <summary>
    /// Starts the dash itself. The navmesh is switched off so the CharacterController moves the
    /// body, and speed becomes GetMS() times dashSpeed. A dead unit never gets a live spear.
    /// </summary>
    public void Slide()
    {

        if (!ValidAttack())
            return;

        NavMesh(false);
        EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
        ChangeLayer(Layers.Layer.Charger);
        dashMS = 1f;
        movementSpeed = GetMS() * stats.dashSpeed;
        if (!IsDead())
            spearCollider.enabled = true;
    }


    public override void FreezeTrigger()
    {
        Stop();
    }


    public override void StunTrigger()
    {
        PlayAnimation("Idle");
        Stop();
    }


    /// <summary>
    /// Resets every piece of charge state: layer back to Enemy, speed 0, spear collider, trails and
    /// attack particles off. It can be called at any point in the charge.
    /// </summary>
    public void Stop()
    {
        SpearTrailOff();
        ChangeLayer(Layers.Layer.Enemy);
        dashMS = 1f;
        spearCollider.enabled = false;
        movementSpeed = 0f;
        AttackParticleOff();
        WeaponTrailOff();
    }


    /// <summary>
    /// Champions always count as seeing the target. Outside Chase the flag is left as it was.
    /// </summary>
    public override void LineOfSight(float distance = 5f, bool force = false)
    {

        if (IsChamp())
        {
            targetInSight = true;
            return;
        }

        if (GetEnemyState() == EnemyState.Chase)
        {
            RaycastHit hit;
            // Three parallel forward rays, 0.2 up, centred and 0.4 to each side, so a narrow
            // obstacle can't hide the player from all three.
            Vector3 origin = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * -0.4f;
            Vector3 origin2 = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * 0.4f;
            Vector3 origin3 = enemyTrans.position + new Vector3(0f, 0.2f, 0f);
            // Cleared first so a frame in which no ray hits the player ends with no sight.
            targetInSight = false;

            // The rays are checked in order centre, left, right, and each can overwrite the flag.
            // A player hit sets it and a layer 23 hit clears it, so the last ray that hits either
            // decides the result.
            if (Physics.Raycast(origin3, enemyTrans.TransformDirection(Vector3.forward), out hit, distance) && hit.transform != transform)
            {
                if (hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;

                if (hit.transform.gameObject.layer == 23)
                    targetInSight = false;
            }

            if (Physics.Raycast(origin, enemyTrans.TransformDirection(Vector3.forward), out hit, distance) && hit.transform != transform)
            {
                if (hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;

                if (hit.transform.gameObject.layer == 23)
                    targetInSight = false;
            }

            if (Physics.Raycast(origin2, enemyTrans.TransformDirection(Vector3.forward), out hit, distance) && hit.transform != transform)
            {
                if (hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;

                if (hit.transform.gameObject.layer == 23)
                    targetInSight = false;
            }
        }
    }


    public override void ReactionEnd()
    {
        RemoveStun();
        StartCoroutine(DelayChasePlayer());
    }


    /// <summary>
    /// Hands control to the base RunAround coroutine once the taunt animation ends.
    /// </summary>
    public void TauntEnd()
    {
        StartCoroutine(RunAround(0.25f, 1.25f, 0));
    }


    /// <summary>
    /// Only an active SpearRun is cross-faded to SpearEnd, so a wall hit during the wind-up doesn't
    /// skip ahead.
    /// </summary>
    void PaglaEnd()
    {
        if (enemyAnim.IsPlaying("SpearRun"))
            enemyAnim.CrossFade("SpearEnd");
    }


    /// <summary>
    /// Maps logical animation names to clips; names not listed are ignored.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        if (animName == "Attack")
        {
            // The attack is the SpearStart wind-up with SpearRun queued behind it.
            enemyAnim.CrossFade("SpearStart");
            enemyAnim.CrossFadeQueued("SpearRun");
        }
        else if (animName == "Absorb")
            enemyAnim.CrossFade("Absorb");
        else if (animName == "JumpIn")
        {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }
        else if (animName == "Reaction")
        {
            // Champions ignore reactions while charging. Others stop the charge before reacting,
            // so no dash continues under a hit animation.
            if (IsChamp() && GetEnemyState() == EnemyState.Attacking)
                return;

            hitBySpell = spellHit;
            Stop();
            React1Anim();
        }
        else if (animName == "Run")
            enemyAnim.CrossFade("Run");
        else if (animName == "Taunt")
            enemyAnim.CrossFade("Taunt");
        else if (animName == "Death")
            DeathRandAnim();
        else if (animName == "Idle")
            enemyAnim.CrossFade("Idle");
        else if (animName == "Incinerate")
            enemyAnim.CrossFade("Incinerate");
        else if (animName == "Stun")
        {
            // Plays the stun hit, then the stun, then the looping clip until StunEnd is requested.
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
            enemyAnim.CrossFade("StunEnd");
        else if (animName == "Electrocute")
            enemyAnim.CrossFade("Electrocute");
        else if (animName == "IdleLook1")
            enemyAnim.CrossFade("IdleLook1");
        else if (animName == "IdleLook2")
            enemyAnim.CrossFade("IdleLook2");
    }


    public void OffCollider()
    {
        spearCollider.enabled = false;
    }


    /// <summary>
    /// All three spear clips share the attack speed, so wind-up, run and end scale together.
    /// </summary>
    public override void SetAnims()
    {
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        enemyAnim["SpearStart"].speed = stats.GetAttackAnimSpeed();
        enemyAnim["SpearRun"].speed = stats.GetAttackAnimSpeed();
        enemyAnim["SpearEnd"].speed = stats.GetAttackAnimSpeed();
    }


    public override void PrepDeath()
    {
        OffCollider();
    }


    /// <summary>
    /// Misses are rolled only for physical melee hits without a special rune buff or the player's
    /// true strike. Spell damage is reduced by resistance before anything else uses it.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
            return;

        // evade
        if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && dType == Player.DamageType.Physical && !isRange && GetEStats().EvadeChance())
        {
            ShowMiss();
            return;
        }

        if (damage > 0 && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true);

        rangeAttack = isRange;

        if (GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        // The ice-armor slow above still applies to hits on a dead body; everything after this
        // point does not.
        if (GetEnemyState() == EnemyState.Dead)
            return;

        Blood(damage, isRange, dType);

        // On layer 8 the knockback and normal reaction are skipped in favour of Tier2Reaction.
        if (gameObject.layer != 8)
        {
            if (knockBack && !isRange)
                EnemyKB(6f);

            Reaction(rune, knockBack);
        }
        else
            Tier2Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));

        InflictDamage(rune, dType, isRange);


        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // Death hides the dust and disables the spear, so a dying charger can't keep damaging the
        // player.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
            if (runDust != null)
                runDust.SetActive(false);
            spearCollider.enabled = false;
            AttackParticleOff();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }


    /// <summary>
    /// Champions rest 1 s after every second attack: attackCounter 1 goes to WaitBeforeNextAttack,
    /// 2 goes to IdleDuration(1), 3 to the wait again. Non-champions always wait.
    /// </summary>
    public void AttackFinished()
    {
        SpearTrailOff();
        NavMesh(true);
        targetInSight = false;
        stopRotation = false;
        attackCounter++;

        if (IsChamp() && attackCounter % 2 == 0)
            StartCoroutine(IdleDuration(1));
        else
            StartCoroutine(WaitBeforeNextAttack(true));
    }


    /// <summary>
    /// Returns to Chase only if still in Wait, so a stun or reaction during the pause is not
    /// overridden.
    /// </summary>
    IEnumerator IdleDuration(float dur)
    {
        ResumeRotation();
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        PlayAnimation("Idle");
        yield return StartCoroutine(WaitForSecondsPausable(dur));

        if (GetEnemyState() == EnemyState.Wait)
        {
            StunEffect(false);
            StateChanger(EnemyState.Chase);
        }
    }


    /// <summary>
    /// Wind-up: enters Attacking with the navmesh off and attack particles on, then plays the
    /// charge only if nothing changed the state during the pausable delay.
    /// </summary>
    IEnumerator Attack()
    {
        PlayAnimation("Idle");
        stopRotation = false;
        StateChanger(EnemyState.Attacking);
        AttackParticle();
        NavMesh(false);
        yield return StartCoroutine(WaitForSecondsPausable(eStats.delayBeforeAttack));

        if (GetEnemyState() == EnemyState.Attacking)
            PlayAnimation("Attack");
    }


    public override void FixedUpdate()
    {
        base.FixedUpdate();
        DetectCollision();
    }


    /// <summary>
    /// While attacking, a 2.5-unit forward ray at 0.5 height against the Wall and CollisionCheck
    /// layers ends the charge before it reaches the obstacle. WallCollision runs on any hit, but
    /// the charge is only stopped during SpearRun.
    /// </summary>
    void DetectCollision()
    {
        if (GetEnemyState() == EnemyState.Attacking)
        {
            Vector3 origin = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
            RaycastHit hit;
            int firstLayerMask = 1 << (int)Layers.Layer.Wall;
            int secondLayerMask = 1 << (int)Layers.Layer.CollisionCheck;
            int mask = firstLayerMask | secondLayerMask;

            if (Physics.Raycast(origin, enemyTrans.forward, out hit, 2.5f, mask))
            {
                WallCollision();
                if (GetEnemyState() == EnemyState.Attacking && enemyAnim.IsPlaying("SpearRun") && !enemyAnim.IsPlaying("SpearEnd"))
                {
                    PaglaEnd();
                    Stop();
                    WeaponTrailOff();
                }
            }
        }
    }


    /// <summary>
    /// Trigger contact with wall- or collision-tagged objects ends the charge the same way as the
    /// ray in DetectCollision.
    /// </summary>
    public override void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
        {
            WallCollision();
            if (GetEnemyState() == EnemyState.Attacking && enemyAnim.IsPlaying("SpearRun") && !enemyAnim.IsPlaying("SpearEnd"))
            {
                PaglaEnd();
                Stop();
                WeaponTrailOff();
            }
        }
    }


    /// <summary>
    /// Does nothing while chasing or attacking. Otherwise it idles for hitDelay, then resumes the
    /// chase unless an attack began in the meantime.
    /// </summary>
    public override IEnumerator DelayChasePlayer()
    {
        if (GetEnemyState() != EnemyState.Chase && GetEnemyState() != EnemyState.Attacking)
        {
            StateChanger(EnemyState.Idle);
            StunEffect(false);
            PlayAnimation("Idle");
            yield return StartCoroutine(WaitForSecondsPausable(hitDelay));

            if (GetEnemyState() != EnemyState.Attacking)
            {
                StunEffect(false);
                StateChanger(EnemyState.Chase);
            }
        }
    }


    /// <summary>
    /// Early returns are ordered: hidden, sinking, paused or boss spell, dead, not ready, casting.
    /// Only then does the dash or chase logic run.
    /// </summary>
    void Update()
    {

        if (IsHidden())
            return;

        if (sink)
        {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause || attributes.bossSpell)
            return;

        // A dead body keeps sliding forward at its last movementSpeed while its controller is
        // enabled.
        if (GetEnemyState() == EnemyState.Dead && controller.enabled)
        {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || !IsReady())
            return;

        // Override others while casting a tier 1+
        if (isSpell)
        {
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }

        // Squared distance is compared with squared range, avoiding a square root: range 3 gives
        // 9, so a player 2.5 away (6.25) is in range.
        Vector3 distanceVector = playerTrans.position - enemyTrans.position;
        // square magnitude for speed
        float sqrLen = distanceVector.sqrMagnitude;



        // The dash moves the body directly every frame at GetMS() times dashSpeed, ignoring
        // movementSpeed, until SpearEnd or Reaction plays or the state leaves Attacking.
        if (gameObject.layer == 8 && !enemyAnim.IsPlaying("SpearEnd") && !enemyAnim.IsPlaying("Reaction") && GetEnemyState() == EnemyState.Attacking)
        {
            if (runDust != null)
                runDust.SetActive(true);

            NavMesh(false);
            controller.SimpleMove(enemyTrans.forward * GetMS() * stats.dashSpeed);
            return;
        }
        else
        {
            if (runDust != null)
                runDust.SetActive(false);
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            return;
        }

        // stop if not attacking
        if (sState == SpecialState.Stunned)
        {
            StuckChecker();
            movementSpeed = 0f;
            return;
        }
        else if (sState == SpecialState.Frozen)
        {
            movementSpeed = 0f;
            return;
        }

        StuckChecker();
        // These states are driven by coroutines and animations, so only the rest, such as Chase,
        // reach the decision below.
        if (GetEnemyState() == EnemyState.Taunt || GetEnemyState() == EnemyState.Idle || GetEnemyState() == EnemyState.Reaction ||
            GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy || GetEnemyState() == EnemyState.Attacking || GetEnemyState() == EnemyState.Wait
            || GetEnemyState() == EnemyState.Wait2)
            return;

        ResumeRotation();
        // An attack needs Chase, range and sight together. Any other case runs toward the player
        // and forces Chase.
        if (GetEnemyState() == EnemyState.Chase && sqrLen < eStats.attackRange * eStats.attackRange && targetInSight)
        {
            PlayAnimation("Idle");
            movementSpeed = 0;
            StartCoroutine(Attack());
        }
        else
        {
            movementSpeed = GetMS();
            PlayAnimation("Run");
            StateChanger(EnemyState.Chase);
        }
    }
}
