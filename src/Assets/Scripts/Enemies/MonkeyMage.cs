/*
 * Runs a ranged enemy that teleports. Update chases until the player is within attackRange; then
 * TPAttack shows the demon particle and plays PortalExit, and TP moves the enemy to the nearest
 * flee point and plays PortalEntry. FireShot launches pooled fireballs from one of two spawn
 * points, chosen by which portal clip is playing. InvulOn and InvulOff bracket phases in which the
 * enemy takes no damage and Update keeps nav and controller off. AttackEnd, React1Anim and
 * DisableAllParticles re-enable the flee point that TP hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class MonkeyMage : Enemy {


    /// <summary>
    /// Fireball spawn points: cannonPos for normal shots, cannonPos2 for direct shots fired during
    /// PortalEntry.
    /// </summary>
    public Transform cannonPos;
    public Transform cannonPos2;

    /// <summary>
    /// Portal effect placed at the enemy's position at height 0.6 for each teleport. While it is
    /// active, Update zeroes its local rotation every frame.
    /// </summary>
    public GameObject demonParticle;

    public ParticleSystem shootParticle;



    public override void PoolIt() {
        base.PoolIt();
    }

    public override void MarkReady() {
        base.MarkReady();

        // Reinforcement and arena spawns jump in with collisions off. The 1.2 second delay applies
        // only if JumpIn is not playing when InitDelay starts.
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena()) {
            Collisions(false); // Must disable collisions after the reinforcements finish jumping into position

            PlayAnimation("JumpIn");

            StartCoroutine(InitDelay(1.20f));
        } else {
            StartCoroutine(InitDelay(0.10f));
        }

    }


    public override void Init() {
        base.Init();

        // Starts vulnerable, so DepleteHP and Update run normally.
        attributes.invul = false;

        enemyTrans = this.transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();


        SetAttributes();

        movementSpeed = 0;

        PlayAnimation("JumpIn");

        SetAnims();


        // Hidden until TPAttack or TP places it.
        demonParticle.SetActive(false);



        StartCoroutine(LookChecker());
    }


    public override void IdleLook() {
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



    /// <summary>
    /// Skipped during reaction or stun clips. Otherwise it sets invul and disables the controller,
    /// and Update then also keeps the nav off every frame.
    /// </summary>
    public void InvulOn() {

        if (!enemyAnim.IsPlaying("Reaction") &&
            !enemyAnim.IsPlaying("Stun") && !enemyAnim.IsPlaying("StunLoop") ) {
            attributes.invul = true;
            controller.enabled = false;
        }
    }

    public void XRayOn() {
        EnableXray(true);
    }

    public void XRayOff() {
        EnemySFX.sfx.MonkeyJumpDown(enemyTrans);
        EnableXray(false);
    }

    /// <summary>
    /// Restores damage, nav and controller; React1Anim calls it as well.
    /// </summary>
    public void InvulOff() {
        attributes.invul = false;
        NavMesh(true);
        controller.enabled = true;
    }




    /// <summary>
    /// Clears the stun before waiting for the next attack.
    /// </summary>
    public override void ReactionEnd() {
        RemoveStun();
        StartCoroutine(WaitBeforeNextAttack(true));
    }




    /// <summary>
    /// The portal clips take the attack speeds (1 for PortalEntry, 2 for PortalExit) scaled by
    /// bloodLustAS.
    /// </summary>
    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Idle"].speed = 1;
        enemyAnim["PortalEntry"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["PortalExit"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
    }

    /// <summary>
    /// Re-enables the flee point even when frozen or stunned, then returns in those states without
    /// playing a reaction. Otherwise it sets Reaction unless mid-attack, ends invulnerability,
    /// stops movement and both weapon trails, and plays Reaction at speed 1.
    /// </summary>
    public override void React1Anim() {

        if (fleePoint != null) {
            fleePoint.gameObject.SetActive(true);
        }

        if (sState == SpecialState.Frozen || sState == SpecialState.Stunned) {
            return;
        }

        if (eState != EnemyState.Attacking) {
            eState = EnemyState.Reaction;
        }

        InvulOff();


        StopRotation();
        movementSpeed = 0;

        WeaponTrailOff();

        WeaponTrail2Off();

        enemyAnim["Reaction"].speed = 1f;

        enemyAnim.CrossFade("Reaction");
    }

    public override void PlayAnimation(string animName, bool spellHit = false) {
        // Reaction requests do nothing here; React1Anim plays that clip directly.
        if (animName == "Reaction") {
        } else if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        }  else if (animName == "Absorb") {
            enemyAnim.CrossFade("Absorb");

        } else if (animName == "SpawnTaunt") {
            enemyAnim.CrossFade("SpawnTaunt");
            enemyAnim.CrossFadeQueued("Idle");

        } else if (animName == "JumpIn") {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }

        else if (animName == "Death") {
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Death1");
            } else {
                enemyAnim.CrossFade("Death2");
            }
        } else if (animName == "Idle") {
            enemyAnim.CrossFade("Idle");
        } else if (animName == "PortalEntry") {
            enemyAnim.CrossFade("PortalEntry");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "PortalExit") {
            enemyAnim.CrossFade("PortalExit");
        } else if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");
        }else if (animName == "Stun") {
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


    }

    public override void RemoveStun() {
        base.RemoveStun();
    }

    void Update() {

        if (IsHidden()) {
            return;
        }

        if (sink) {

            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        // While invulnerable the enemy is held in place: nav and controller are forced off every
        // frame and nothing below runs.
        if(attributes.invul) {
            NavMesh(false);
            controller.enabled = false;
            return;
        }

        // A dead enemy whose controller is still enabled keeps moving toward the player at its
        // last movementSpeed.
        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {

            if (eState == EnemyState.Dead && controller.enabled) {
                enemyTrans.LookAt(playerTrans);
                controller.SimpleMove(enemyTrans.forward * movementSpeed);
            }
            return;
        }
        Vector3 toPlayer = playerTrans.position - enemyTrans.position;
        float dist = toPlayer.sqrMagnitude;


        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) {
            return;
        }



        if (sState == SpecialState.Stunned || sState == SpecialState.Frozen) {
            return;
        }

        if(demonParticle.activeInHierarchy) {
            demonParticle.transform.localEulerAngles = Vector3.zero;
        }

        if (isSpell) {
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }



        StuckChecker();

        // These states are left alone; only Chase and states not listed reach the range check.
        if (
             eState == EnemyState.Taunt ||
             eState == EnemyState.Charge || eState == EnemyState.Idle ||
            eState == EnemyState.Reaction || eState == EnemyState.Run || eState == EnemyState.Frenzy ||
            eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2) {
            return;
        }

        ResumeRotation();

        if (dist < eStats.attackRange*eStats.attackRange) {


            // In range, only Chase starts a teleport attack. The state becomes Attacking before
            // TPAttack, so the filter above skips the following frames.
            if (eState == EnemyState.Chase) {
                movementSpeed = 0;
                eState = EnemyState.Attacking;

                TPAttack();
            }
        } else {

            // Out of range always forces Chase, whatever unlisted state led here.
            movementSpeed = GetMS();
            eState = EnemyState.Chase;
            PlayAnimation("Run");
        }

    }


    /// <summary>
    /// Enters Attacking, stops and starts TP.
    /// </summary>
    void TPOut() {
        eState = EnemyState.Attacking;
        movementSpeed = 0;
        StartCoroutine(TP());
    }
    

    /// <summary>
    /// Empty override, so stun triggers do nothing for this enemy.
    /// </summary>
    public override void StunTrigger() {

    }

    void TpIn() {
    }

    /// <summary>
    /// Waits 0.2 pausable seconds and moves to the chosen flee point at height 0.5. It shows the
    /// portal effect there and hides the flee point, then waits 0.5 seconds and plays PortalEntry
    /// with Idle queued.
    /// </summary>
    IEnumerator TP() {


        ResumeRotation();
        yield return StartCoroutine(WaitForSecondsPausable(0.20f));

        // fleePoint is read right after this call, so it must be assigned by the time this
        // returns.
        GetNearestFleePointToAsura();

        MoveEnemy(new Vector3(fleePoint.position.x, 0.5f, fleePoint.position.z));

        demonParticle.transform.position = new Vector3(enemyTrans.position.x, .60f, enemyTrans.position.z);
        demonParticle.SetActive(true);

        fleePoint.gameObject.SetActive(false);

        yield return StartCoroutine(WaitForSecondsPausable(0.5f));


        PlayAnimation("PortalEntry");

        EnemySFX.sfx.MonkeyJumpUp(enemyTrans);
    }

    public void OffDemonParticle() {
        demonParticle.SetActive(false);
    }

    /// <summary>
    /// Shows the portal effect at the current position, disables the nav and plays PortalExit,
    /// which has no Idle queued.
    /// </summary>
    void TPAttack() {
        demonParticle.transform.position = new Vector3(enemyTrans.position.x, .60f, enemyTrans.position.z);
        demonParticle.SetActive(true);

        ResumeRotation();
        NavMesh(false);

        PlayAnimation("PortalExit");
    }



    /// <summary>
    /// Hits while invulnerable exit before any effect. Status runes and the ice-armor slow apply
    /// before DestroyShield, so a hit that DestroyShield stops still applies them. Past the shield,
    /// any knockBack hit, ranged or not, calls EnemyKB, and the dead check comes only after the
    /// knockback.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {

        if (IgnoreDamage() || !IsReady()) {

            return;
        }

        if (attributes.invul) {
            return;
        }

        if (damage > 0 && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true);
        }

        if (rune != RuneManager.RuneType.None) {
            StartCoroutine(Status(rune, 3.0f));

        }

        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }


        if (!DestroyShield()) {
            return;
        }

        Blood(damage, isRange, dType);

        if (knockBack) {

            if (isRange) {
                EnemyKB();
            
            } else {
                if (!isRange) {

                    EnemyKB();
                }
            }
        }

        if (eState == EnemyState.Dead) {
            return;
        }


        Reaction(rune, knockBack);

        InflictDamage(rune, dType, isRange);

        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        if (attributes.health <= 0 && eState != EnemyState.Dead) {
            DisableAllParticles();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override void DisableAllParticles() {
        base.DisableAllParticles();

        if(fleePoint != null) {
            fleePoint.gameObject.SetActive(true);
        }

        OffDemonParticle();
    }

    /// <summary>
    /// Fires on every valid attack with no range check, then plays the blast sound.
    /// </summary>
    public void PlayAttackSound() {

        if (!ValidAttack())
            return;

        FireShot();


        EnemySFX.sfx.MonkeyFireBlast(enemyTrans);

    }


    /// <summary>
    /// Re-shows the flee point that TP hid, then waits for the next attack.
    /// </summary>
    public void AttackEnd () {


        if (fleePoint != null) {
            fleePoint.gameObject.SetActive(true);
        }

        StartCoroutine(WaitBeforeNextAttack(true));
    }

    /// <summary>
    /// During PortalEntry the shot is made direct and spawns at cannonPos2; otherwise it spawns at
    /// cannonPos. The shot always faces along the enemy's forward and is given this enemy through
    /// SetParent.
    /// </summary>
    void FireShot() {
        GameObject shot = null;

        if (shootParticle != null) {
            shootParticle.Play();
        }

        shot = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DemonPyroBall);

        if (enemyAnim.IsPlaying("PortalEntry")) {
            shot.GetComponent<FireBall>().SetDirectShot();

            shot.transform.position = cannonPos2.position;
        } else {
            shot.transform.position = cannonPos.position;
        }

        shot.GetComponent<FireBall>().SetParent(this);
        shot.transform.forward = enemyTrans.forward;
    }





}
