/*
 * Runs one melee enemy type by extending Enemy. Each frame, Update measures the squared distance
 * to the player and, while the enemy is chasing, picks a basic attack, a special move (teleport
 * strike, flame shockwave, hammer throw or the throw whose projectile comes back) or a run. Which
 * moves are possible depends on variant flags set in Init, on eStats and on cooldown flags. Each
 * cooldown coroutine sets its flag at the start and clears it when WaitForCoolDown ends. The ready
 * methods start InitDelay, which moves the state from InitDelay to Chase. Damage comes in through
 * DepleteHP, and ChaseExhaust stops a long chase with a short Exhausted pause.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class Infantry : Enemy {
    /// <summary>
    /// Trail objects are turned off in Init and turned on by Update each frame the enemy is in
    /// Chase while not stunned or frozen.
    /// </summary>
    public GameObject Trail1,Trail2;
    /// <summary>
    /// Variant flags are set only in Init, from the unit name. They choose the attack branches in
    /// Update and the clips picked in PlayAnimation and SetAnims.
    /// </summary>
    bool isFlame, isBlaze, isHammer, isMace;
    public float bonusDetection;
    public ParticleSystem spellParticle;
    public bool isThar;
    public GameObject tharHammer;
    /// <summary>
    /// Seconds of unbroken chasing allowed before Exhausted runs. It is rolled between
    /// eStats.stamina and eStats.staminaMax in InstaReady, MarkReady and ChaseExhaust.
    /// </summary>
    protected float eStamina;
    /// <summary>
    /// critValue multiplies the damage dealt in PlayAttackSound: it is 2 for the blaze variant's
    /// Crit swing and 1 otherwise. basicAttack records which of Attack1 or Attack2 played last so
    /// the two can alternate.
    /// </summary>
    private int critValue=1, basicAttack=1;
    public GameObject spellObject;
    /// <summary>
    /// Destination that StuckChecker passes to the nav mesh agent: the player, a flee point, or for
    /// the mace variant the last spot kept while sight is frozen.
    /// </summary>
    protected Vector3 lastSpotPos;
    /// <summary>
    /// While set, the mace variant keeps its old destination instead of following the player. It is
    /// cleared by MarkReady, by a Reaction animation and by AttackFinished.
    /// </summary>
    protected bool freezeSight;
	public Transform shockPos;
	/// <summary>
	/// Each flag is true while its move is cooling down. specialSpellCD starts true, so the flame
	/// and hammer specials stay blocked until a SpellCD coroutine has finished.
	/// </summary>
	private bool blinkStrikeCD, specialSpellCD=true, tharCD;
	public Transform hammerPos;
    GameObject throwTharHammer;
    public Transform groundPos;

    public override void PoolIt () {
        base.PoolIt ();
    }

	public override IEnumerator InitDelay (float delay = 0.1f) {
		eState = EnemyState.InitDelay;
		yield return new WaitForSeconds (delay);
        // The state is checked again after the wait so that a state set during the delay, such as
        // a reaction or death, is not overwritten with Chase.
        if (eState == EnemyState.InitDelay) {
            Collisions (true);
            eState = EnemyState.Chase;
		}
	}

    public override void ReachedGround () {
        base.ReachedGround ();
    }

    public override void InstaReady () {
        // Calls base.MarkReady rather than this class's MarkReady, so no intro and no cooldown
        // coroutines start here. The cooldown flags keep whatever values they already hold.
        base.InstaReady ();
        base.MarkReady ();
        eStamina = OgreUltis.SystemRandValue (eStats.stamina, eStats.staminaMax);
        PlayAnimation ("Idle");
        StartCoroutine (InitDelay (1.0f));
    }

    public override void MarkReady () {
        base.MarkReady ();
        eStamina = OgreUltis.SystemRandValue (eStats.stamina, eStats.staminaMax);
        freezeSight = false;
        // Champions and heroes take their buff name from the player's hero stats when those exist.
        // They push their nickname to the boss display, play the intro and have collisions turned
        // off.
        if (IsChamp () || IsHero ()) {
            if (Player.player.GetHeroStats () != null) {
                champName = Player.player.GetHeroStats ().buffType;
            }
            EnemyManager.eManager.UpdateBossName (GetNickName (), null, champName);
            CutSceneCamera.cutScene.EnemyIntro (GetNickName ());
            Collisions (false);
        }
        // Reinforcements, champions and arena spawns jump in with collisions off and wait 2.5 s
        // before chasing. Other spawns use the default 0.1 s delay.
        if (EnemyManager.eManager.IsReinforcement () || IsChamp () || EnemyManager.eManager.IsArena ()) {
            Collisions (false);
            PlayAnimation ("JumpIn");
            StartCoroutine (InitDelay (2.5f));
        } else
            StartCoroutine (InitDelay ());
        // All three cooldowns start on spawn, so no special move fires at once: the teleport
        // strike waits 4 s, the returning throw waits 10 s and the spell moves wait 6 or 15 s.
        StartCoroutine(SpellCD());
        StartCoroutine(BlinkStrikeCD());
        StartCoroutine(TharCD());
    }

    public void SlowAnimSpeed () {
    }

    public override void TauntReady () {
        // Like InstaReady, this skips the override of MarkReady, so stamina is not re-rolled and
        // no cooldowns start.
        base.MarkReady ();
        StartCoroutine (InitDelay (0.1f));
    }

    public override void Init () {
        base.Init ();
        SpellCastParticleOff ();
        critValue = 1;
        if (Trail1 != null) Trail1.SetActive (false);
        if (Trail2 != null) Trail2.SetActive (false);
        if (spellParticle != null) spellParticle.Stop ();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation> ();
        // The unit name is compared with four separate checks, so each matching name only sets its
        // own flag.
        if (GetUnitName () == EnemyEnums.EnemyEnum.DevaHammerInfantry) {
            isHammer = true;
        }
        if (GetUnitName () == EnemyEnums.EnemyEnum.DevaFlameInfantry) {
            isFlame = true;
        }
        if (GetUnitName () == EnemyEnums.EnemyEnum.DevaMace) {
            isMace = true;
        }
        if (GetUnitName () == EnemyEnums.EnemyEnum.DevaBlazeInfantry) {
            isBlaze = true;
        }
        chaseTimer = 0.0f;
        // SetAnims runs after the variant flags are set because it reads isFlame to set the
        // Shockwave clip speed.
        SetAttributes ();
        movementSpeed = GetMS ();
        SetAnims ();
        // Champions start hidden, and Update returns at once while IsHidden is true. Other enemies
        // start LookChecker.
        if (IsChamp ())
            HideIt ();
        else
            StartCoroutine (LookChecker ());
    }

    void SpellCastParticleOn () {
        if (spellObject != null) {
            spellObject.SetActive (true);
        }
    }

    public override void StunTrigger () {
        SpellCastParticleOff ();
    }

    public override void FreezeTrigger () {
        SpellCastParticleOff ();
    }

    void SpellCastParticleOff () {
        if (spellObject != null) {
            spellObject.SetActive (false);
        }
    }

    public void AttackGlowParticle1 () {
    }

    public void AttackGlowParticle2 () {
    }

    public void InfantrySpell () {
        spellParticle.Play ();
    }

    public override void Land () {
        // Places both ground effects at the enemy's x and z at a fixed height of 0.5.
        GameObject gObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitFire).gameObject;
        gObj.transform.position = new Vector3 (enemyTrans.position.x, 0.5f, enemyTrans.position.z);
        GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.GroundHitParticleLarge);
        groundHit.transform.position = new Vector3 (enemyTrans.position.x, 0.5f, enemyTrans.position.z);
    }

    void Shockwave () {

        // Spawns the flame shockwave at shockPos, facing the enemy's forward direction, and hands
        // this enemy to its FireBall component.
        EnemySFX.sfx.ElephantBossStompGround (enemyTrans);

        GameObject gObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
        gObj.transform.position = shockPos.position;

        GameObject fObj = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.FlameShockwave, false);
        fObj.transform.position = shockPos.position;
		fObj.transform.forward = enemyTrans.forward;
        fObj.GetComponent<FireBall>().SetParent(this);

        EnemySFX.sfx.HasiramaMeteorShower (fObj.transform);
    }

    void TutAttack () {
    }

    public void MoveAhead () {
        // Multiplies the base speed by 2.5: with GetMS() at 4, the enemy moves at 10 until another
        // call resets movementSpeed.
        movementSpeed = GetMS () * 2.5f;
    }

    public void LeapAttack () {
        // Moves to the Charger layer for the leap. AttackFinished and Stop put it back on the
        // Enemy layer.
        ChangeLayer (Layers.Layer.Charger);
        movementSpeed = GetMS ();
    }

    public void GoBehind (float speedFactor) {
        movementSpeed = GetMS () * speedFactor;
    }

    public void Stop () {
        ChangeLayer (Layers.Layer.Enemy);
        movementSpeed = 0.0f;
    }

    void ChargeOn () {
        SpellCastParticleOn ();
    }
    
    /// <summary>
    /// The cooldown pattern: the flag is true for the whole WaitForCoolDown (4 s here) and goes
    /// false only when the wait ends.
    /// </summary>
    protected IEnumerator BlinkStrikeCD(){
        blinkStrikeCD=true;
        yield return StartCoroutine(WaitForCoolDown(4.0f));
        blinkStrikeCD=false;
    }

	IEnumerator TharCD(){
		tharCD = true;
		yield return StartCoroutine(WaitForCoolDown(10.0f));
		tharCD = false;
	}	

	protected IEnumerator SpellCD(){
		specialSpellCD=true;
        int randCD=15;
        // The wait is 6 s when SystemRand(50) returns true and 15 s otherwise.
        if(OgreUltis.SystemRand(50)){
            randCD=6;
        }
		yield return StartCoroutine(WaitForCoolDown(randCD));
		specialSpellCD=false;
	}

	void BlinkStrike () {
        // Restarts its own cooldown, then teleports the enemy 0.7 units behind the player at
        // height 0.5. For a player at (10, 0, 5) facing +z, the enemy lands at (10, 0.5, 4.3). A
        // teleport-out effect plays at the old spot and a teleport-in effect at the new one.
        eState=EnemyState.Attacking;
        StartCoroutine(BlinkStrikeCD());
        movementSpeed = 0;
        EnemySFX.sfx.Teleport (enemyTrans);
        GameObject gObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GabarTeleportOut).gameObject;
        gObj.transform.position = enemyTrans.position + new Vector3(0, 0.5f, 0);
		enemyTrans.position = new Vector3(playerTrans.position.x, 0.5f, playerTrans.position.z) + (playerTrans.forward * -0.7f);
             gObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GabarTeleportIn).gameObject;
        gObj.transform.position = enemyTrans.position + new Vector3(0, 0.5f, 0);
        // Maps to the Crit clip. While Crit plays, Update uses a fixed hit range of 1.75 instead
        // of asuraAttackRange.
        PlayAnimation("BlinkStrike");
	}

    void Hammer () {
        // Does nothing when ValidAttack fails. Otherwise it launches the hammer projectile from
        // hammerPos along the enemy's forward direction.
        if(!ValidAttack()){
            return;
        }
        GameObject arrowGo = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.InfantryHammer, false);
        arrowGo.transform.position = hammerPos.position;
        arrowGo.GetComponent<Arrow> ().SetParent (this);
        arrowGo.transform.forward = enemyTrans.forward;
    }

    public void FreezeSight () {
        freezeSight = true;
    }

	public override void PlayAnimation (string animName, bool spellHit = false) {
        // "Attack" is handled here and matches none of the else-if branches below. The blaze
        // variant always plays Crit with a doubled crit value. The mace variant always plays
        // Attack1. The others alternate: basicAttack starts at 1, so the first swing is Attack2,
        // the next Attack1, and so on.
        if (animName == "Attack") {
            if (isBlaze) {
                critValue = 2;
                enemyAnim.CrossFade ("Crit");
            } else {
                critValue = 1;
                if (basicAttack == 2 || isMace) {
                    enemyAnim.CrossFade ("Attack1");
                    basicAttack = 1;
                } else {
                    basicAttack = 2;
                    enemyAnim.CrossFade ("Attack2");
                }
            }
        }
        // A Reaction records whether a spell caused the hit, releases frozen sight and turns off
        // the spell-cast effect.
        if (animName == "Reaction") {
            freezeSight = false;
            hitBySpell = spellHit;
            ReactAnim ();
            SpellCastParticleOff ();
        } else if (animName == "JumpIn") {
            enemyAnim.Play ("JumpIn");
            enemyAnim.PlayQueued ("Idle");
        } else if (animName == "BlinkStrike") {
            enemyAnim.CrossFade ("Crit");
        } else if (animName == "Absorb") {
            enemyAnim.CrossFade ("Absorb");
        } else if (animName == "Exhausted") {
            enemyAnim.CrossFade ("Taunt");
        } else if (animName == "Run") {
            enemyAnim.CrossFade ("Run");
        } else if (animName == "Shockwave") {
            enemyAnim.CrossFade ("Shockwave");
        } else if (animName == "Throw") {
            enemyAnim.CrossFade ("Throw");
            // The returning-throw variant queues ThrowLoop after Throw. ProjectileReturned ends it
            // with ThrowEnd.
            if (isThar) {
                enemyAnim.CrossFadeQueued ("ThrowLoop");
            }
        } else if (animName == "ThrowEnd") {
            enemyAnim.CrossFade ("ThrowEnd");
        } else if (animName == "Death") {
            DeathRandAnim ();
        } else if (animName == "Idle") {
            enemyAnim.CrossFade ("Idle");
        } else if (animName == "Incinerate") {
            enemyAnim.CrossFade ("Incinerate");
        } else if (animName == "Stun") {
            // Queues the stun clips to play one after another. StunEnd has to be requested
            // separately to leave the loop.
            enemyAnim.CrossFade ("StunReaction");
            enemyAnim.CrossFadeQueued ("Stun");
            enemyAnim.CrossFadeQueued ("StunLoop");            
        } else if (animName == "StunEnd") {
            enemyAnim.CrossFade ("StunEnd");
        }else if(animName == "Electrocute"){
            enemyAnim.CrossFade("Electrocute");
        }else if (animName == "IdleLook"){
            enemyAnim.CrossFade("IdleLook");
        }
    }

    public override void SetAnims () {
        // Attack clips are scaled by the bloodLustAS multiplier as well as the stats speed.
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed (1);
        enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed (1) * bloodLustAS;
        enemyAnim["Attack2"].speed = stats.GetAttackAnimSpeed (1) * bloodLustAS;
        enemyAnim["Taunt"].speed = 1.2f;
        enemyAnim["Idle"].speed = 1.0f;
        // Crit is doubled in speed only for units that can teleport, so the teleport strike swings
        // quickly.
        if(eStats.canTp){
            enemyAnim["Crit"].speed = 2.0f;
        }
        if(isFlame){
            enemyAnim["Shockwave"].speed = 1.5f;
        }

    }

    public IEnumerator HitAttackPlayer () {
        // Stands idle for hitDelay, counted by the pausable wait, then returns to Chase only if
        // nothing changed the state meanwhile.
        eState = EnemyState.Idle;
        PlayAnimation ("Idle");
        yield return StartCoroutine (WaitForSecondsPausable (hitDelay));
        if (eState == EnemyState.Idle) {
            eState = EnemyState.Chase;
        }
    }

    public override void ReactionEnd () {
            // Tier 2 and Tier 3 enemies resume through DelayChasePlayer. All other tiers take the
            // idle pause in HitAttackPlayer.
            RemoveStun ();
            if (GetTier () == CharStats.Tier.Tier2 || GetTier () == CharStats.Tier.Tier3) {
                StartCoroutine (DelayChasePlayer ());
            } else {
                StartCoroutine (HitAttackPlayer ());
            }
    }

	public override void DepleteHP (RuneManager.RuneType rune, Player.DamageType dType, float damage=0, bool knockBack=true, bool isRange=false, bool explosionDeath=false, Player.Hand hand=Player.Hand.None) {
        // Hits are ignored entirely while IgnoreDamage is true or the enemy is not ready.
        if (IgnoreDamage () || !IsReady ()) {
            return;
        }
        // Only physical melee hits can be evaded, and only when the rune gives no special buff and
        // the player's true strike is inactive. An evaded hit shows a miss and stops here.
        if (!IsSpecialBuff (rune) && !Player.player.GetSpell ().IsTrueStrike () && dType == Player.DamageType.Physical && !isRange && GetEStats ().EvadeChance ()) {
            ShowMiss ();
            return;
        }
        // Resistance reduces only positive spell damage. Physical damage keeps its full value.
        if (damage > 0 && IsSpellDamage (dType)) {
            damage = ResistanceReduction (damage, isRange, true);
        }
        this.rangeAttack = isRange;
        // An active ice armor slows the player on every hit that gets past the evade check.
        if (GetEnemyParticles ().IsIceArmorActive ()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }


        if (eState == EnemyState.Dead) {
            return;
        }
        // Only melee hits with knockBack set push the enemy back, using a force of 6.
        if (knockBack) {
            if (!isRange) {
                if (isHammer || isMace) {
                    EnemyKB (6.0f);
                } else {
                    EnemyKB (6.0f);
                }
            }
        }
        Blood (damage, isRange, dType);
        Reaction (rune, knockBack);
        // A rune hit starts a 3-second status effect. RuneType.None starts none.
        if (rune != RuneManager.RuneType.None) {
            StartCoroutine (Status (rune, 3.0f));
        }
        InflictDamage (rune, dType, isRange);
        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage (damage, isRange, dType);
        }
        // At zero or less health the thrown hammer object, if any, is hidden before the death
        // trigger runs.
        if (attributes.health <= 0 && eState != EnemyState.Dead) {
            if (throwTharHammer != null) {
                throwTharHammer.SetActive (false);
            }
            DeathTrigger (rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override bool CanDamagePlayer () {
        // enemyHitRange is refreshed each frame in Update from the distance to the player and the
        // current clip.
        return enemyHitRange;
    }

    public void PlayAttackSound () {
        // The sounds and damage are skipped when ValidAttack fails. Damage is applied only when
        // the player is inside enemyHitRange.
        if(!ValidAttack()){
            return;
        }
        EnemySFX.sfx.Woosh (enemyTrans);
        EnemySFX.sfx.DevaAttack (enemyTrans);
        if (CanDamagePlayer ()) {
            if(critValue==2){
                ShowCrit (true);
            }
            StatusEffectCheck();
            // Damage is GetDamage() times critValue: 20 becomes 40 on a blaze Crit. The last
            // argument is the vector from the player to the enemy.
            Player.player.HPLoss (this, GetDamage() * critValue, sAttack, enemyTrans.position- Player.player.transform.position);
            Player.player.GetPlayerEffects ().ArrowSlashHit (this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    public void AttackFinished () {
        freezeSight = false;
        // Shockwave and Throw hand off to WaitAfterSpell. Other attacks wait through
        // WaitBeforeNextAttack, passing whether the swing missed.
        if(enemyAnim.IsPlaying("Shockwave")|| enemyAnim.IsPlaying("Throw")){
            StartCoroutine(WaitAfterSpell());
        }else{
            StartCoroutine (WaitBeforeNextAttack (!successHit));
        }
        // Undoes the Charger layer set by LeapAttack.
        ChangeLayer (Layers.Layer.Enemy);
    }

    public void AttackStarted () {
    }

    IEnumerator Attack () {
        movementSpeed = 0.0f;
        chaseTimer = 0.0f;
        eState = EnemyState.Attacking;		
        // The mace variant idles during its wind-up instead of keeping its current clip.
        if (isMace) {
            PlayAnimation ("Idle");
        }
        // After the pausable delayBeforeAttack the swing plays only if the enemy has not died
        // meanwhile.
        yield return StartCoroutine (WaitForSecondsPausable (eStats.delayBeforeAttack));
        if (eState != EnemyState.Dead) {
            eState = EnemyState.Attacking;
            PlayAnimation ("Attack");
        }
    }

    public override void ProjectileReturned () {
        // Shows the held hammer again. ThrowEnd plays only when no special state, such as a stun,
        // is active.
        tharHammer.SetActive (true);
        if (sState == SpecialState.None) {
            PlayAnimation ("ThrowEnd");
        }
    }

    void GroundParticle () {
        GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.GroundHitParticleLarge);
        groundHit.transform.position = groundPos.position;
    }

    public override void StuckChecker () {
        if (navMesh != null) {
            // The agent is re-enabled and its speed synced unless the enemy is knocked back and
            // not running.
            if (!knockBacked || enemyAnim.IsPlaying ("Run")) {
                NavMesh (true);
                navMesh.speed = movementSpeed;
            }
        }
        if (GetEnemyState() == EnemyState.Run && fleePoint != null) {
            Vector3 dir = fleePoint.position - enemyTrans.position;
            float distance = dir.sqrMagnitude;
            // 0.64 is 0.8 squared. Within 0.8 units of the flee point the target goes back to the
            // player, and a running enemy starts WaitBeforeNextAttack.
            if (distance < 0.64f) {
                lastSpotPos = playerTrans.position;
                if (enemyAnim.IsPlaying ("Run")) {
                    StartCoroutine (WaitBeforeNextAttack (false));
                }
            } else {
                lastSpotPos = fleePoint.position;
            }
        }else if(isMace){
            // For the mace variant, frozen sight keeps the previous destination.
            if(!freezeSight){
            lastSpotPos = playerTrans.position;
            }
        } else {
            lastSpotPos = playerTrans.position;
        }
        if (navMesh != null && navMesh.enabled) {
            navMesh.SetDestination (lastSpotPos);
        }
        EnemyRotation ();
    }


    void Update () {
        if (IsHidden ()) {
            return;
        }
        // Distances are compared squared to avoid a square root, so each range below is squared
        // before the test.
        Vector3 dirToTarget = playerTrans.position - enemyTrans.position;
        float sqrDistanceToTarget = dirToTarget.sqrMagnitude;
        if (sink) {
            // A sinking body moves down 0.5 units per second and skips all other logic.
            enemyTrans.Translate (enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
        } else {
            // When either check succeeds, WaitIdleCheck is the only work done this frame.
            if (VisionCheck () || ChaseCheck ()) {
                WaitIdleCheck ();
            } else {
                if (IsReady ()) {
                    // Champions and heroes report their health fraction to the boss bar each frame
                    // while ready.
                    if (IsChamp () || IsHero ()) {
                        EnemyManager.eManager.UpdateBossHp (attributes.health / attributes.maxHealth);
                    }
                }
                    // Nothing below runs while the game is paused, a boss spell is active, or the
                    // tutorial is waiting or still typing.
                    if (GameManager.gManager.GetGameState () != GameStates.GameState.Pause&&!attributes.bossSpell&&!TutorialManager.tManager.IsWait()&&TutorialManager.tManager.IsTypingComplete()) {
                        if (eState == EnemyState.Dead && controller.enabled) {
                            // A dead enemy whose controller is enabled keeps moving along its
                            // forward direction at movementSpeed.
                            controller.SimpleMove (enemyTrans.forward * movementSpeed);
                        }
                        if (eState != EnemyState.Dead && eState != EnemyState.InitDelay && IsReady ()) {
                                // While a spell is active the destination keeps updating, but both
                                // speeds are held at zero.
                                if (isSpell){
                                    StuckChecker();
                                    navMesh.speed=0;
                                    movementSpeed=0; 
                                }else{
                                    if (enemyAnim.IsPlaying ("Crit")) {
                                        // During Crit the reach is a fixed 1.75: at a distance of
                                        // 1.5, 2.25 is less than 3.0625, so the hit lands.
                                        if(sqrDistanceToTarget < 1.75f*1.75f) {
                                            enemyHitRange = true;
                                        } else {
                                            enemyHitRange = false;
                                        }
                                    } else if (sqrDistanceToTarget < eStats.asuraAttackRange * eStats.asuraAttackRange) {
                                        enemyHitRange = true;
                                    } else {
                                        enemyHitRange = false;
                                    }
                                    if (isMace){
                                        if(enemyAnim.IsPlaying("Attack1")|| enemyAnim.IsPlaying("Attack2")){
                                            // During a moving mace swing, if dashing is allowed,
                                            // the agent is disabled and the controller dashes
                                            // forward at dashSpeed. The frame then ends early.
                                            if(eState==EnemyState.Attacking && movementSpeed > 0 && attributes.canDash){
                                                NavMesh(false);
                                                controller.SimpleMove(enemyTrans.forward * stats.dashSpeed);
                                                return;
                                            }
                                        }
                                    }
                                    if (GameManager.gManager.GetGameState () != GameStates.GameState.Pause) {

                                        // Stunned enemies still update their destination but stand
                                        // still. Frozen enemies only have their speed zeroed.
                                        if (sState != SpecialState.Stunned) {
                                            if (sState == SpecialState.Frozen) {
                                                movementSpeed = 0;
                                            } else {
                                                if (eState == EnemyState.Chase) {
                                                    if (Trail1 != null) Trail1.SetActive (true);
                                                    if (Trail2 != null) Trail2.SetActive (true);
                                                }
                                                StuckChecker ();
                                                ChaseExhaust ();
                                                // Decisions are made only outside the listed states.
                                                // Chase picks a move, and any state not listed falls
                                                // to the branch that resets to Chase.
                                                if (eState != EnemyState.Taunt && eState != EnemyState.Idle && eState != EnemyState.Reaction) {
                                                    if (eState != EnemyState.Run && eState != EnemyState.Frenzy) {
                                                        if (eState != EnemyState.Attacking && eState != EnemyState.Wait && eState != EnemyState.Wait2) {
                                                            ResumeRotation ();
                                                            if (eState == EnemyState.Chase) {
                                                                // In attack range the order is: returning throw,
                                                                // teleport strike, mace swing (only with the target
                                                                // in sight), then a basic attack for everyone else.
                                                                if (sqrDistanceToTarget < eStats.attackRange * eStats.attackRange) {
                                                                    if (isThar && !tharCD){
                                                                        movementSpeed=0;
                                                                        eState=EnemyState.Attacking;
                                                                        StartCoroutine(TharCD());
                                                                        PlayAnimation("Throw");
                                                                    } else if (eStats.canTp && !blinkStrikeCD){
                                                                        movementSpeed=0;
                                                                        BlinkStrike();
                                                                        } else if(isMace){
                                                                        if(targetInSight){
                                                                        StartCoroutine (Attack ());
                                                                        }
                                                                        }else{
                                                                        StartCoroutine (Attack ());
                                                                    }
                                                                } else {
                                                                    // Out of range the order is: teleport strike, flame
                                                                    // shockwave, returning throw, then the hammer throw
                                                                    // for non-champions more than 3 units away (9
                                                                    // squared). If none applies, the enemy runs.
                                                                    if (eStats.canTp && !blinkStrikeCD){
                                                                        BlinkStrike ();
                                                                    } else if (isFlame && !specialSpellCD){ 
                                                                        StartCoroutine(SpellCD());
                                                                        movementSpeed=0;
                                                                        eState=EnemyState.Attacking;
                                                                        PlayAnimation("Shockwave");
                                                                    } else if (isThar && !tharCD){
                                                                        eState = EnemyState.Attacking;
                                                                        StartCoroutine(TharCD());
                                                                        movementSpeed=0;
                                                                        PlayAnimation("Throw");
                                                                        }else if(isHammer && !specialSpellCD && !IsChamp() && sqrDistanceToTarget>(9.0f)){
                                                                        StartCoroutine(SpellCD());
                                                                        movementSpeed=0;
                                                                        eState=EnemyState.Attacking;
                                                                        PlayAnimation("Throw");
                                                                        }else{
                                                                        movementSpeed = GetMS ();
                                                                        PlayAnimation ("Run");
                                                                    }
                                                                }
                                                            } else {
                                                                // Any other state that reaches here, such as Dead
                                                                // being excluded earlier, is put back to running and
                                                                // chasing.
                                                                movementSpeed = GetMS ();
                                                                PlayAnimation ("Run");
                                                                eState = EnemyState.Chase;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } else {
                                            StuckChecker ();
                                            movementSpeed = 0.0f;
                                        }
                                    }
                                }
                        }
                    }
            }
        }
    }

    public override IEnumerator Exhausted () {
        // Plays the Taunt clip and waits 2 s with zero speed and a reset chase timer. It returns
        // to Chase only if the state is still Wait.
        PlayAnimation ("Exhausted");
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        chaseTimer = 0;
        yield return StartCoroutine (WaitForSecondsPausable (2));
        if (GetEnemyState () == EnemyState.Wait) {
            PlayAnimation ("Idle");
            StateChanger(EnemyState.Chase);
        }
    }

    public override void ChaseExhaust () {
        // Counts time only while chasing with no special state, for non-champions, and while
        // chaseTimer is not negative. With eStamina at 5, five seconds of chasing re-rolls stamina
        // and starts Exhausted. Exhausted sets Wait and resets the timer before its first yield,
        // so it cannot fire twice in a row.
        if (chaseTimer >= 0 && eState == EnemyState.Chase && !IsChamp () && sState == SpecialState.None) {
            chaseTimer += Time.deltaTime;
            if (chaseTimer > eStamina) {
                eStamina = OgreUltis.SystemRandValue (eStats.stamina, eStats.staminaMax);
                StartCoroutine (Exhausted ());
            }
        }
    }
}
