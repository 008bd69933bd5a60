/*
 * Runs a boss enemy that chases the player, strikes them with lightning and reacts to damage, stun
 * and freeze. Init and MarkReady bring the unit in with a jump-in animation, and InitDelay then
 * enables collisions and switches it to Chase. From then on, Update runs every frame: it checks
 * hidden, sinking, dead, paused, spell and stun or freeze states, then chooses to chase or attack
 * by squared distance and by targetInSight, which LineOfSight sets. Attack only plays
 * ElectrocuteAttack; the charge, shock, strike and end steps live in separate methods.
 * DisableAllParticles, FreezeTrigger and StunTrigger all route through TurnOffParticles to clear
 * the shock visuals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class ElectricMagi : Enemy {
    /// <summary>
    /// Charge visuals: ShockParticle turns them on, and CastShock and TurnOffParticles turn them
    /// off.
    /// </summary>
    [SerializeField]
    [Header("ElectricMagi")]
    private GameObject shockParticle1, shockParticle2;
    [SerializeField]
    private LineRenderer enemyElectrocute;
    [SerializeField]
    private Transform shockLaunch;
    public Transform shotPos;
    /// <summary>
    /// Spawn point of the latest ball, copied from shotPos in PlayAttackSound.
    /// </summary>
    private Vector3 ballpos;


    public override void PoolIt() {
        base.PoolIt();
    }

    /// <summary>
    /// Keeps eState at InitDelay for delay seconds, then enables collisions and starts chasing. If
    /// anything changed eState during the wait, the coroutine leaves it as it is.
    /// </summary>
    public override IEnumerator InitDelay(float delay = 0.1f) {
        eState = Enemy.EnemyState.InitDelay;
        yield return new WaitForSeconds(delay);

        if(eState == Enemy.EnemyState.InitDelay) {
            Collisions(true);
            eState = Enemy.EnemyState.Chase;
        }
    }

	public override void MarkReady() {
        base.MarkReady();

        // Champions fetch and show their boss name, play an intro cut scene and start with
        // collisions off until InitDelay turns them on.
        if(IsChamp()) {
            string enemyBossName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
            EnemyManager.eManager.UpdateBossName(enemyBossName, null, champName);
            CutSceneCamera.cutScene.EnemyIntro(enemyBossName);
            gameObject.SetActive(true);
            Collisions(false);
        }

        // Reinforcements, champions and arena spawns jump in and wait 2.5 seconds with collisions
        // off; every other spawn uses the default 0.1 seconds.
        if(EnemyManager.eManager.IsReinforcement() || IsChamp() 
        || EnemyManager.eManager.IsArena())
        {
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.5f));
        }   
        else
            StartCoroutine(InitDelay());
    }

    

   public override void Init() {
        base.Init();

        // Uses enemyTrans as it stands after base.Init, before the reassignment below.
        if(enemyElectrocute != null)
            enemyElectrocute.transform.parent = enemyTrans.parent;

        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();

        SetAttributes();
        movementSpeed = GetMS();
        SetAnims();
        PlayAnimation("JumpIn");
        StartCoroutine(LookChecker());
        TurnOffParticles();
    }

    public override void IdleLook() {
        // Skipped while either look clip is playing, so one look never cuts off the other.
        if(!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2")) {
            // Picks 1 or 2, with the upper bound included.
            int r = OgreUltis.SystemRandValueMaxInclusive(1, 2);

            if(r == 1)
                PlayAnimation("IdleLook1");
            else if(r == 2)
                PlayAnimation("IdleLook2");
        }
    }

    /// <summary>
    /// Ticks once per 0.1 pausable seconds, BleedDuration times after truncation to int. A duration
    /// of 30.7 gives 30 ticks, about 3 seconds.
    /// </summary>
    public override IEnumerator Bleed() {
        attributes.isRakthor = true;
        enemyParticles.LoadBleedBuff();

        int duration = (int)ArmoryManager.aManager.GetWeaponBuff().BleedDuration;

        for(int i = 0; i < duration; i++) {
            yield return StartCoroutine(WaitForSecondsPausable(0.1f));
            // A tick deals 1 spell damage only while Run is playing and the rakthorCD cooldown is
            // clear, so a standing boss takes no bleed damage.
            if(enemyAnim.IsPlaying("Run") && !attributes.rakthorCD) {
                StartCoroutine(RakthorCD());
                enemyParticles.BleedHit();
                DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, 1, false);
            }
        }

        attributes.isRakthor = false;
        enemyParticles.BleedOff();
    }

    public void ElectrocutePlayer(Enemy e) {
        // ValidAttack gates the whole strike; when it fails, nothing spawns.
        if(!ValidAttack()) return;
        StartCoroutine(Electrocute(e));
    }

    private IEnumerator Electrocute(Enemy e) {
        // Turning the effect off and then on restarts it, even if an earlier strike left it
        // active.
        enemyElectrocute.gameObject.SetActive(false);
        enemyElectrocute.gameObject.SetActive(true);
        enemyElectrocute.transform.position = playerTrans.position;
        EnemySFX.sfx.Electrocute(playerTrans);

        GameObject lightningInstantiate;
        lightningInstantiate = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MageLightningStrike, false).gameObject;
        lightningInstantiate.transform.position = playerTrans.position + playerTrans.up * 1f;

        GameObject clone;
        clone = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ElectricBall, false);
        // The ball spawns 8 units above the player, and SetEnemy links it to e, the caster passed
        // in.
        clone.transform.position = playerTrans.position + new Vector3(0, 8, 0);
        clone.GetComponent<FireRain>().SetEnemy(e);
        
        // A pausable wait, so the line stays visible for 0.4 seconds of unpaused play.
        yield return StartCoroutine(WaitForSecondsPausable(0.4f));
        enemyElectrocute.gameObject.SetActive(false);
    }

    //----------------------them particles------------------
    private void ChargeParticles() {

    }
    private void ChargeFlyParticles() {

    }
    private void ShockParticle() {
       
        shockParticle1.SetActive(true);
        shockParticle2.SetActive(true);
    }
    /// <summary>
    /// Spawns a shock projectile, the line flash and a lightning strike, all at shockLaunch.
    /// </summary>
    private void LaunchShock() {

        EnemySFX.sfx.MageCharge(enemyTrans, sAttack, false, false);

        GameObject clone;
        clone = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MageShock, false);
        clone.transform.position = shockLaunch.position;

        enemyElectrocute.gameObject.SetActive(false);
        enemyElectrocute.gameObject.SetActive(true);
        enemyElectrocute.transform.position = shockLaunch.position;

        GameObject lightningInstantiate;
        lightningInstantiate = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MageLightningStrike, false).gameObject;
        lightningInstantiate.transform.position = shockLaunch.position;
        StartCoroutine(PostLaunch());
    }
    /// <summary>
    /// Uses plain WaitForSeconds, unlike the pausable wait in Electrocute.
    /// </summary>
    private IEnumerator PostLaunch () {
        yield return new WaitForSeconds(0.2f);
        enemyElectrocute.gameObject.SetActive(false);     
    }
    /// <summary>
    /// Clears the charge particles before the strike fires at the player.
    /// </summary>
    private void CastShock() {

        shockParticle1.SetActive(false);
        shockParticle2.SetActive(false);

        ElectrocutePlayer(this);
    }
    
    public override void SetAnims() {
        // The attack clip speed is the stat value multiplied by bloodLustAS, so a blood-lust bonus
        // speeds up the whole attack animation.
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Idle"].speed = 1;
        enemyAnim["ElectrocuteAttack"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
    }
    
    public override void PlayAnimation(string animName, bool spellHit = false) {
        // No branch of the chain below matches Reaction, so this block handles it completely:
        // movement stops, the reaction plays and particles are cleared.
        if(animName == "Reaction") {
            movementSpeed = 0;
            hitBySpell = spellHit;
            ReactAnim();

            DisableAllParticles();
        }

        if(animName == "Run")
            enemyAnim.CrossFade("Run");
        else if(animName == "Absorb")
            enemyAnim.CrossFade("Absorb");
        else if(animName == "Death")
            DeathRandAnim();
        else if(animName == "JumpIn") {
            // Idle is queued so the boss settles once the jump-in clip ends.
            enemyAnim.CrossFade("JumpIn");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if(animName == "Idle")
            enemyAnim.CrossFade("Idle");
        else if(animName == "ElectrocuteAttack") {
            // Stop clears any queued clips first, so the attack starts at once and Idle follows
            // it.
            enemyAnim.Stop();
            enemyAnim.CrossFade("ElectrocuteAttack");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if(animName == "Incinerate")
            enemyAnim.CrossFade("Incinerate");
        else if(animName == "Stun") {
            // Plays a reaction, then the stun clip, then a looping stun; StunEnd is requested
            // separately when the stun ends.
            enemyAnim.Stop();
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if(animName == "StunEnd")
            enemyAnim.CrossFade("StunEnd");
        else if(animName == "Electrocute")
            enemyAnim.CrossFade("Electrocute");
        else if(animName == "IdleLook1")
            enemyAnim.CrossFade("IdleLook1");
        else if(animName == "IdleLook2")
            enemyAnim.CrossFade("IdleLook2");
    }

    private void FlyLoop() {
        if(sState == Enemy.SpecialState.None)
            PlayAnimation("FlyAttackLoop");
    }

    private void Update() {
        if(IsHidden()) return;

        // A sinking body moves down 0.5 units per second and skips all other logic.
        if(sink) {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
        }
            
        // Sends the ratio of health to maxHealth to the boss health display every frame.
        if(IsChamp()) EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        // A dead unit whose controller is still enabled keeps sliding forward at its current
        // movementSpeed.
        if(eState == Enemy.EnemyState.Dead && controller.enabled) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }
            
        if(VisionCheck() || ChaseCheck()) {
            WaitIdleCheck();
            return;
        }
        
        if(eState == Enemy.EnemyState.Dead || eState == Enemy.EnemyState.InitDelay || !IsReady())
            return;

        if(isSpell) {
            StuckChecker();
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }

        if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;

        // Squared distance is compared with squared thresholds, which avoids a square root. The
        // flee radius 1.8 becomes 3.24.
        Vector3 raycast = playerTrans.position - enemyTrans.position; 
        float sqrLength = raycast.sqrMagnitude;

        if(sState == Enemy.SpecialState.Stunned) {
            StuckChecker();
            movementSpeed = 0;
            return;
        }
        
        if(sState == Enemy.SpecialState.Frozen) {
            movementSpeed = 0;
            return;
        }
        
        //flee
        if(GetUnitName() != EnemyEnums.EnemyEnum.DevaFlyPyro && !IsChamp() && !fleeCD && eState != Enemy.EnemyState.Run
        && eState != Enemy.EnemyState.Attacking && eState != Enemy.EnemyState.Wait && !enemyAnim.IsPlaying("Reaction1")
        && !enemyAnim.IsPlaying("Reaction2") && sqrLength < 1.8f * 1.8f) {
            FleeCoolDown();
            AttackParticleOff();
            StartCoroutine(RunAround(0, 1.25f, 0));
        }
            
        StuckChecker();

        // In these states a coroutine or animation drives the boss, so Update stops here and
        // leaves movement to them.
        if(eState == Enemy.EnemyState.Taunt || eState == Enemy.EnemyState.Idle || eState == Enemy.EnemyState.Reaction
        || eState == Enemy.EnemyState.Run || eState == Enemy.EnemyState.Frenzy || eState == Enemy.EnemyState.Attacking
        || eState == Enemy.EnemyState.Wait || eState == Enemy.EnemyState.Wait2
        || eState == Enemy.EnemyState.Ulti2)
            return;

        ResumeRotation();

        // With attackRange 4, the boss attacks when sqrLength is under 16 and a ray has seen the
        // player, but only from Chase; otherwise it keeps chasing at full speed.
        if(sqrLength < eStats.attackRange * eStats.attackRange && targetInSight) {
            if(eState == Enemy.EnemyState.Chase) {
                movementSpeed = 0;
                StateChanger(Enemy.EnemyState.Attacking);
                Attack();
            }
        }
        else {
            movementSpeed = GetMS();
            PlayAnimation("Run");
            StateChanger(Enemy.EnemyState.Chase);
        }
    }

    /// <summary>
    /// Sets targetInSight, which Update needs before it will attack.
    /// </summary>
    public override void LineOfSight(float distance = 10, bool force = false) {
        // When the special attack is Electric, sight is forced to true and no rays are cast.
        if(sAttack == Enemy.SpecialAttack.Electric) {
            distance = 5;
            targetInSight = true;
            return;
        }
            
        if(GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro)
            distance = eStats.attackRange;

        // Casts three parallel forward rays 0.2 units up, at -0.4, 0 and 0.4 along the right axis.
        // Any ray that hits the player sets sight to true.
        if(eState == Enemy.EnemyState.Chase) {
            RaycastHit hit;

            Vector3 pos1 = enemyTrans.position + new Vector3(0, 0.2f, 0) + enemyTrans.right * -0.4f;
            Vector3 pos2 = enemyTrans.position + new Vector3(0, 0.2f, 0) + enemyTrans.right * 0.4f;
            Vector3 pos3 = enemyTrans.position + new Vector3(0, 0.2f, 0);
            
            targetInSight = false;
            // Rays stop only on the player or air walls, so other geometry does not block sight.
            int layerMask = (1 << (int)Layers.Layer.Player | 1 << (int)Layers.Layer.AirWall);
            
            if(Physics.Raycast(pos3, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, layerMask)
            && hit.transform != transform) {
                if(hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;
                    
                // For DevaFlyPyro, an air wall hit clears sight, and a later ray can overrule an
                // earlier one.
                if(hit.transform.gameObject.layer == (int)Layers.Layer.AirWall && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro)
                    targetInSight = false;
            }
                
            if(Physics.Raycast(pos1, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, layerMask)
            && hit.transform != transform) {
                if(hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;
                
                if(hit.transform.gameObject.layer == (int)Layers.Layer.AirWall && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro)
                    targetInSight = false;
            }

            if(Physics.Raycast(pos2, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, layerMask)
            && hit.transform != transform) {
                if(hit.transform.tag == Tags.Tag.Player.ToString())
                    targetInSight = true;
                    
                if(hit.transform.gameObject.layer == (int)Layers.Layer.AirWall && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro)
                    targetInSight = false;
            }
        }
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, 
    float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if(IgnoreDamage() || !IsReady()) return;
        // Resistance reduces only positive spell damage.
        if(damage > 0 && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true);

        // Hitting a boss whose ice armor is active slows the player.
        if(GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        rangeAttack = isRange;

        // A shield that DestroyShield does not let through absorbs the whole hit.
        if(!DestroyShield()) return;

        // Only physical melee hits can miss, and true strike or a special rune buff bypasses the
        // evade roll.
        if(!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && dType == Player.DamageType.Physical
        && !isRange && GetEStats().EvadeChance()) {
            ShowMiss();
            return;
        }

        // Knockback applies only to melee hits on units other than DevaFlyPyro.
        if(GetUnitName() != EnemyEnums.EnemyEnum.DevaFlyPyro && knockBack) {
            if(!isRange) EnemyKB(6);
        }

        if(eState == Enemy.EnemyState.Dead) return;
        Blood(damage, isRange, dType);
        Reaction(rune, knockBack);

        // A rune hit applies that rune's status with the argument 3.
        if(rune != RuneManager.RuneType.None) StartCoroutine(Status(rune, 3));

        InflictDamage(rune, dType, isRange);

        if(damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // The death check skips units already dead, so DeathTrigger runs once even when further
        // hits arrive.
        if(attributes.health <= 0 && eState != Enemy.EnemyState.Dead) {
            DisableAllParticles();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override void DisableAllParticles() {
        base.DisableAllParticles();

        if(enemyElectrocute != null)
            enemyElectrocute.gameObject.SetActive(false);
        TurnOffParticles();
    }


   /// <summary>
   /// Spawns a ColdBall for the Cold special attack and a PyroBall otherwise, at shotPos and facing
   /// the boss's forward.
   /// </summary>
   public void PlayAttackSound() {
        if(!ValidAttack()) return;

        ballpos = shotPos.position;
        GameObject fireBall;
        if(sAttack == SpecialAttack.Cold)
            fireBall = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdBall, false);
        else 
            fireBall = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);

        fireBall.transform.position = ballpos;
        fireBall.GetComponent <FireBall>().SetParent(this);
        fireBall.transform.forward = enemyTrans.forward;
    }
    
    /// <summary>
    /// Ignored unless the boss is Attacking. It resets sight and layer, then waits before the next
    /// attack, passing whether the last hit failed.
    /// </summary>
    public void AttackEnd() {
        if(eState != Enemy.EnemyState.Attacking) return;
        ResumeRotation();
        targetInSight = false;
        ChangeLayer(Layers.Layer.Enemy);
        movementSpeed = 0;
        StartCoroutine(WaitBeforeNextAttack(!successHit));
    }


    private void Attack() {
        if(eState == Enemy.EnemyState.Attacking) 
            PlayAnimation("ElectrocuteAttack");
    }

    public override void RemoveStun() {
        base.RemoveStun();
    }

    /// <summary>
    /// Clears the shock particles without calling the base version.
    /// </summary>
    public override void FreezeTrigger() {
        TurnOffParticles();
    }
   
    public override void StunTrigger() {
        TurnOffParticles();
    }

    /// <summary>
    /// The null checks let this run from Init and DisableAllParticles even when the particle fields
    /// are unassigned.
    /// </summary>
    private void TurnOffParticles() {
        if (shockParticle1 != null) shockParticle1.SetActive(false);
        if (shockParticle2 != null)shockParticle2.SetActive(false);
    }
    
}
