/*
 * Runs a boss enemy through a per-frame Update plus callback methods that this class never calls
 * itself. Update refreshes the boss health bar and sets enemyHitRange from the player's distance,
 * using a separate range during Attack4. When the boss is chasing, Update picks a Tremour spell, a
 * leap, a super attack or a normal attack. That choice depends on two 15-second cooldown flags,
 * specialSpellCD and superCD, and on health thresholds. Callbacks such as HighAttack,
 * PlayAttackSound, Shockwave, GroundSlam and JumpFinished deal damage, spawn pooled effects and
 * projectiles, and end in AttackFinished. DepleteHP applies incoming damage and starts the death
 * sequence once health reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiteToStudio;

public class ElephantInfantryBoss : Enemy {

    [Header("Boss")]
    [SerializeField]
    TweenPosition leapTween;
    [SerializeField]
    GameObject tremorCharge;
    /// <summary>
    /// Created on first use by ParticlePool and grown only when every stored Tremor instance is
    /// active.
    /// </summary>
    List<GameObject> tremorList;
    [SerializeField]
    Transform groundHiTrans;
    [SerializeField]
    Transform startGroundHiTrans;

    /// <summary>
    /// Each Shockwave appends its projectile here, and StunTrigger and FreezeTrigger deactivate
    /// every non-null entry.
    /// </summary>
    [SerializeField]
    List<GameObject> fireWaveList;

    [SerializeField]
    ParticleSystem jumpWarning;
    [SerializeField]
    GameObject runDust;

    [Header("Death")]
    [SerializeField]
    GameObject charge;
    [SerializeField]
    GameObject explode;

    public Transform shockPos;
    public Transform critPos;

    /// <summary>
    /// Set by GroundSlam when the player was within stunRange. While it is set, AttackFinished does
    /// nothing, until GroundSlam or ResetStun clears it.
    /// </summary>
    bool didStun;
    [Header("Stun range")]
    [SerializeField]
    float stunRange = 3f;


    /// <summary>
    /// Starts true so Tremour cannot fire before the first SpellCD run ends. superCD starts false,
    /// but MarkReady starts SuperCD at once, so neither special is available in the first 15
    /// seconds.
    /// </summary>
    bool specialSpellCD = true;
    bool superCD;

    public override void PoolIt()
    {
        base.PoolIt();

        runDust.SetActive(false);
    }
    /// <summary>
    /// Turns off both weapon trails, the attack particle and the tremor charge. Reactions, stun,
    /// freeze and DisableAllParticles all use it.
    /// </summary>
    void OffParticles()
    {
        WeaponTrailOff();
        WeaponTrail2Off();

        AttackParticleOff();
        tremorCharge.SetActive(false);
    }
    public void Run()
    {
        EnemySFX.sfx.ElephantBossDashFootsteps(enemyTrans);
        FootStepScreenshake();
    }
    /// <summary>
    /// Activates the object before base.MarkReady, then plays the intro taunt, shows the boss name
    /// and runs Entry. Both cooldown coroutines start here.
    /// </summary>
    public override void MarkReady()
    {
        gameObject.SetActive(true);
        base.MarkReady();

        PlayAnimation("SpawnTaunt");

        string enemyName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        EnemyManager.eManager.UpdateBossName(enemyName, enemyTrans, string.Empty);
        CutSceneCamera.cutScene.EnemyIntro(enemyName);
        StartCoroutine(Entry());
        Player.player.ActivateCutSceneRun(this, 5f);
        StartCoroutine(SuperCD());
        StartCoroutine(SpellCD());
    }
    public void JumpParticle()
    {
        jumpWarning.Play();
    }
    public override void Init()
    {
        base.Init();
        charge.SetActive(false);
        explode.SetActive(false);
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        // Half speed is the speed used while in InitDelay, when Update walks the boss toward the
        // player.
        movementSpeed = GetMS() * 0.5f;
        SetAnims();
        HideIt();
    }
    void TremorChargeOn()
    {
        // ValidAttack gates several callbacks here; when it is false the callback has no effect at
        // all.
        if (!ValidAttack()) return;
       
        tremorCharge.SetActive(true);
        EnemySFX.sfx.ElephantMeleeBossPunchCharge(enemyTrans);
    }
    void TremorChargeOff()
    {
        tremorCharge.SetActive(false);
    }
  
    /// <summary>
    /// Only the "Tremor" key is handled, and any other key returns null. The first inactive stored
    /// instance is reused; if none exists, a new one is loaded from Resources and kept in
    /// tremorList.
    /// </summary>
    public override GameObject ParticlePool(string fetchParticle)
    {
        if (tremorList == null)
            tremorList = new List<GameObject>();
        
        switch (fetchParticle)
        {
            case "Tremor":
                foreach (GameObject pS in tremorList)
                {
                    if (!pS.activeInHierarchy)
                    {
                        return pS;
                    }
                }
                GameObject t = Instantiate(Resources.Load("Tremor_thorn")) as GameObject;
                tremorList.Add(t);
                return t;
        }

        return null;
    }
    public override void TargetHit()
    {
        // Restores the full dash multiplier, which SuperAttack lowers to 0.5.
        dashMS = 1f;
        StartCoroutine(WaitBeforeAttack());
    }
    public override void ReactAnim()
    {       
        enemyAnim["Reaction1"].speed = 1.3f;
        enemyAnim["Reaction2"].speed = 1.3f;
        base.ReactAnim();
    }
    /// <summary>
    /// Attack4 reads stat index 3 and Attack3 reads index 4, the same mapping as SetAnims. Unlike
    /// SetAnims, these values are not multiplied by bloodLustAS, so the Attack and SuperAttack
    /// cases replace the scaled speeds for these four clips.
    /// </summary>
    public void SetAttackSpeed()
    {
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2);
        enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeed(3);
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeed(4);
    }
    /// <summary>
    /// Uses the same clip-to-index mapping as SetAttackSpeed, but with the boost values.
    /// </summary>
    public void BoostSpeed()
    {
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeedBoost(1);
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeedBoost(2);
        enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeedBoost(3);
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeedBoost(4);
    }
    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        // A reaction does not interrupt Tremour, HammerTime or BossJump unless spellHit is true.
        // "Reaction" has no case in the switch below, so nothing else runs for it.
        if (animName == "Reaction")
        {
            if ((!enemyAnim.IsPlaying("Tremour") && !enemyAnim.IsPlaying("HammerTime") && !enemyAnim.IsPlaying("BossJump")) || spellHit)
            {
                OffParticles();
                ReactAnim();
            }
        }

        switch (animName)
        {
            case "Run":
                enemyAnim.CrossFade("Run");
                break;
            case "Stun":
                enemyAnim.CrossFade("Stun");
                enemyAnim.CrossFadeQueued("StunLoop");
                break;
            case "StunEnd":
                enemyAnim.CrossFade("StunEnd");
                break;
            case "Death":
                enemyAnim.CrossFade("DeathReaction");
                enemyAnim.CrossFadeQueued("DeathLoop");
                break;
            case "DeathFall":
                enemyAnim.CrossFade("Death");
                break;
            case "SpawnTaunt":
                enemyAnim.CrossFade("SpawnTaunt");
                enemyAnim.CrossFadeQueued("Idle");
                break;
            case "Idle":
                enemyAnim.CrossFade("Idle");
                break;
            case "Attack":
                SetAttackSpeed();
                // Values above 66 pick Attack2, values above 33 pick Attack4, and the rest pick
                // Attack1. For example, a = 50 gives Attack4.
                int a = OgreUltis.SystemRandValue(0, 100);
                if (a > 66)
                {
                    enemyAnim.CrossFade("Attack2", 0.3f, PlayMode.StopAll);
                }
                else if (a > 33)
                {
                    enemyAnim.CrossFade("Attack4", 0.3f, PlayMode.StopAll);
                }
                else
                {
                    enemyAnim.CrossFade("Attack1", 0.3f, PlayMode.StopAll);
                }
                break;
            case "Leap":
              
                // At or below 40% health the leap becomes HammerTime with a slightly longer tween.
                // For example, with maxHealth 1000, health 400 picks HammerTime and health 401
                // picks BossJump.
                if (attributes.health <= attributes.maxHealth * 0.4f)
                {
                    leapTween.duration = 0.62f;                  
                    enemyAnim.CrossFade("HammerTime");                
                } 
                else
                {
                    leapTween.duration = 0.6f;                
                    enemyAnim.CrossFade("BossJump");                
                }
                break;
            case "SuperAttack":
                SetAttackSpeed();
                enemyAnim.CrossFade("Attack3");
                // Halved during the super attack; TargetHit and AttackFinished set it back to 1.
                dashMS = 0.5f;
                break;
            case "Tremour":
                enemyAnim.CrossFade("Tremour");
                break;
        }
    }
    /// <summary>
    /// HammerTime (index 7) is the only attack clip here not scaled by bloodLustAS. Tremour and
    /// BossJump use indexes 5 and 6.
    /// </summary>
    public override void SetAnims()
    {
        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
        enemyAnim["Attack1"].speed = bossStats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["Attack2"].speed = bossStats.GetAttackAnimSpeed(2) * bloodLustAS;
        enemyAnim["Attack4"].speed = bossStats.GetAttackAnimSpeed(3) * bloodLustAS;

        enemyAnim["Tremour"].speed = bossStats.GetAttackAnimSpeed(5) * bloodLustAS;
        enemyAnim["Attack3"].speed = bossStats.GetAttackAnimSpeed(4) * bloodLustAS;
        enemyAnim["BossJump"].speed = bossStats.GetAttackAnimSpeed(6) * bloodLustAS;
        enemyAnim["HammerTime"].speed = bossStats.GetAttackAnimSpeed(7);
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["Death"].speed = 1f;
        
    }
    public void StunPlayer()
    {
        if (CanDamagePlayer())
        {
            Player.player.GetPlayerEffects().Stun(this);
        }
    }
    void SpawnMove()
    {
        movementSpeed = GetMS() * 0.5f;
    }
    /// <summary>
    /// Re-enables the controller and uses a negative speed, so the forward SimpleMove in Update
    /// drives the boss backward.
    /// </summary>
    void MoveBehind()
    {
        controller.enabled = true;
        movementSpeed = -GetMS() * 0.5f;
    }
    void StopMove()
    {
        movementSpeed = 0;
    }
    /// <summary>
    /// Turns off the NavMesh so the tween alone moves the boss. The target is one unit short of the
    /// player along the boss-to-player line, at a fixed height of 0.5. For example, a boss at
    /// (0,0,0) and a player at (5,0,0) give (4,0.5,0).
    /// </summary>
    public void MoveForward()
    {
        if (!ValidAttack()) return;
     
        NavMesh(false);
        Vector3 directionPlayer = playerTrans.position - enemyTrans.position;
        Vector3 placeToLeap = playerTrans.position + (directionPlayer.normalized * -1);

        leapTween.from = enemyTrans.position;
        leapTween.to = new Vector3(placeToLeap.x, 0.5f, placeToLeap.z);
        leapTween.ResetToBeginning();
        leapTween.PlayForward();
    }
    //This method handles all health depletions
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        // Hits before the boss is ready, or while damage is ignored, have no effect at all.
        if (IgnoreDamage() || !IsReady())
        {            
            return;
        }
        // Resistance reduces only positive spell damage.
        if (damage > 0 && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true);

        // The frost slow comes before the Dead check, so hits on a dead boss still slow the player
        // while ice armor is active.
        if (GetEnemyParticles().IsIceArmorActive())
        {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        if (GetEnemyState() == EnemyState.Dead)
            return;


        Blood(damage, isRange, dType);
        Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));

        	
        InflictDamage(rune, dType, isRange);

        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType); 
        }
        
        // The state check stops the death sequence from starting while the state is already Dead.
        // The sequence stops movement and navigation, calls KillAll, starts the death camera and
        // then runs the death triggers.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
            
            DisableAllParticles();
            navMesh.speed = 0f;
            movementSpeed = 0;
            NavMesh(false);
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);          
            DeathTrigger(RuneManager.RuneType.None, false, false, false, true, hand:hand);
            BossDeath();
        }
    }
    public override void DisableAllParticles()
    {
        base.DisableAllParticles();
        OffParticles();
    }
    /// <summary>
    /// Places a pooled shockwave 2 units ahead of the boss and 0.1 to its right at height 0.6,
    /// facing the boss's forward direction.
    /// </summary>
    void HammerShockwave()
    {
        if (!ValidAttack()) return;
       
        GameObject goB = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MahabalaShockwave, false);
        goB.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z) +
            enemyTrans.forward * 2 + enemyTrans.right * 0.1f;
        
        goB.transform.forward = enemyTrans.forward;
        goB.GetComponent<FireBall>().SetParent(this);
        goB.GetComponent<FireBall>().IsHammerSmash();
    }
    /// <summary>
    /// Damage needs the player within attackRange plus one and inside the arc. For example,
    /// attackRange 3 allows up to 4 units (squared 16). The slam effect and shockwave spawn whether
    /// or not the player is hit.
    /// </summary>
    public void HighAttack()
    {
        if (!ValidAttack()) return;
 
        Vector3 directionPlayer = playerTrans.position - enemyTrans.position;
        float sqrDist = directionPlayer.sqrMagnitude;
        bool attackStance = false;
        
        if (sqrDist < (bStats.attackRange + 1) * (bStats.attackRange + 1))
        {
            attackStance = true;
        }

       GameObject go = 
            ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossHammerSlam).
             transform.gameObject;

        go.transform.position = new Vector3(enemyTrans.position.x, 0.55f, enemyTrans.position.z) + enemyTrans.forward * 3 + enemyTrans.right * 0.1f;

        HammerShockwave();

        EnemySFX.sfx.ElephantHammerSlam(enemyTrans);

        if (attackStance &&  IsInArc())
        {


            int points = 7;
            int pushForce = 2;

            float damage = GetDamage();

            // Attack3 stuns the player and pushes with force 100 for 10 points. HammerTime pushes
            // with force 100 for 20 points and shows a crit. Other clips use 7 points and force 2.
            if (enemyAnim.IsPlaying("Attack3"))
            {
                points = 10;
                Player.player.GetPlayerEffects().Stun(this);
                pushForce = 100;
            }
            else if (enemyAnim.IsPlaying("HammerTime"))
            {
                pushForce = 100;
                points = 20;
                ShowCrit(true);
                damage = GetDamage();
            }          

            Player.player.HPLoss(this, damage, sAttack, enemyTrans.position - Player.player.transform.position, points, pushForce);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            // Clears the special attack after it has been passed to HPLoss, so it applies to one
            // hit only.
            sAttack = SpecialAttack.None;
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }

    }
    /// <summary>
    /// Same hit rules as HighAttack, but the range test is enemyHitRange, which Update computes.
    /// </summary>
    public void PlayAttackSound()
    {
        if (!ValidAttack()) return;
     
        EnemySFX.sfx.ElephantMeleeSwing(enemyTrans);

        if (CanDamagePlayer() && IsInArc())
        {
            
            int points = 7;
            int pushForce = 2;

            float damage = GetDamage();

            if (enemyAnim.IsPlaying("Attack3"))
            {
                points = 10;
                Player.player.GetPlayerEffects().Stun(this);
                pushForce = 100;
            }
            else if (enemyAnim.IsPlaying("HammerTime"))
            {               
                    pushForce = 100;
                    points = 20;
                    ShowCrit(true);
                    damage = GetDamage();
            }
          
            Player.player.HPLoss(this, damage, sAttack, enemyTrans.position - Player.player.transform.position, points, pushForce);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            sAttack = SpecialAttack.None;
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }
    /// <summary>
    /// After Tremour, false is always passed; after other attacks, the value is the inverse of
    /// successHit.
    /// </summary>
    public void AttackFinished()
    {
        if (didStun) return;
        attackCounter++;
        dashMS = 1f;
      
        if (enemyAnim.IsPlaying("Tremour"))
        {            
            StartCoroutine(WaitBeforeNextAttack(false));
        }
        else
        {
            StartCoroutine(WaitBeforeNextAttack(!successHit));
        }
    }
    /// <summary>
    /// Spawns the tremor effects at shockPos and fires a HammerProjectile. LookAt replaces the
    /// forward direction set just before it, so the projectile aims at the player.
    /// </summary>
    void Shockwave()
    {
        if (!ValidAttack()) return;
     
        GameCam.cam.ShakeCam();

        EnemySFX.sfx.ElephantBossGroundPunch(enemyTrans);

        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossTremorStart).transform.gameObject;
        go.transform.position = shockPos.position;

        GameObject groundEffect = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
        groundEffect.transform.position = shockPos.position;

        GameObject goB = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HammerProjectile, false);
        goB.transform.position = shockPos.position;
        goB.transform.forward = enemyTrans.forward;        
        goB.GetComponent<FireBall>().SetParent(this);
        goB.GetComponent<FireBall>().IsTremor();
        goB.transform.LookAt(playerTrans);
        fireWaveList.Add(goB);
    }
    public void ResetStun()
    {
        didStun = false;
    }
    /// <summary>
    /// When the player was stunned, Attack1 follows directly. AttackFinished then returns early
    /// because didStun is still set, so no WaitBeforeNextAttack starts in that case.
    /// </summary>
    public void JumpFinished()
    {
        if (didStun)
        {
            enemyAnim.CrossFade("Attack1");
        }
        else
        {
            enemyAnim.CrossFade("Idle");
        }
        AttackFinished();
    }
    public void GroundSlam()
    {
        // Cleared first so only this slam's distance decides the stun. With stunRange 3, the
        // player must be closer than 3 units (squared 9).
        didStun = false;
        WeaponTrailOff();
        WeaponTrail2Off();
        Vector3 directionPlayer = playerTrans.position - enemyTrans.position;
        float sqrDist = directionPlayer.sqrMagnitude;
        if (sqrDist < stunRange*stunRange)
        {
            successHit = true;
            ResumeRotation();
            didStun = true;
            Player.player.GetPlayerEffects().Stun(this);
        }
        EnemySFX.sfx.ElephantMeleeBossGroundSlam(enemyTrans);
        GameCam.cam.ShakeCam();
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossJumpLand).transform.gameObject;
        go.transform.position = new Vector3(enemyTrans.position.x, 0.55f, enemyTrans.position.z);
    }
    /// <summary>
    /// Spawns the slam effect and ground effect at critPos, at height 0.53.
    /// </summary>
    void CritSlam()
    {
        GameCam.cam.ShakeCam();
        EnemySFX.sfx.ElephantMeleeBossGroundSlam(enemyTrans);
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossHammerSlam).transform.gameObject;

        go.transform.position = new Vector3(critPos.position.x, 0.53f, critPos.position.z);

        GameObject groundEffect = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
        groundEffect.transform.position = go.transform.position;
    }

    /// <summary>
    /// Keeps superCD true for 15 seconds. Leap and SuperAttack share this cooldown, so using one
    /// blocks the other.
    /// </summary>
    IEnumerator SuperCD()
    {
        superCD = true;
        yield return StartCoroutine(WaitForCoolDown(15f));
        superCD = false;
    }
    public void GroundHit()
    {
        GameObject groundEffect = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
        groundEffect.transform.position = new Vector3(groundHiTrans.position.x, 0.55f, groundHiTrans.position.z);
    }
    public void GroundHitStart()
    {
        EnemySFX.sfx.ElephantHammerSlam(enemyTrans);
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossEntrance);
        go.transform.position = new Vector3(startGroundHiTrans.position.x, 0.65f, startGroundHiTrans.position.z);
    }
    /// <summary>
    /// Uses the super attack when it is off cooldown and restarts the cooldown; otherwise plays a
    /// normal attack.
    /// </summary>
    void Attack()
    {
        StateChanger(EnemyState.Attacking);
        if (!superCD)
        {
            StartCoroutine(SuperCD());
            PlayAnimation("SuperAttack");
        }
        else
        {
            PlayAnimation("Attack");
        }
    }
    public void DropWeapon()
    {
        weapon1.parent = null;
    }
    public void EnableAxeCollider()
    {
    }
    /// <summary>
    /// Returns the flag Update sets each frame from distance and the current clip.
    /// </summary>
    public override bool CanDamagePlayer()
    {
        return enemyHitRange;
    }

    public void MoveAhead()
    {
        movementSpeed = GetMS();
    }
    public void Stop()
    {
        movementSpeed = 0f;
    }
    /// <summary>
    /// Keeps Tremour unavailable for 15 seconds after each use.
    /// </summary>
    IEnumerator SpellCD()
    {
        specialSpellCD = true;
        yield return StartCoroutine(WaitForCoolDown(15f));
        specialSpellCD = false;
    }
    public override void ReactionEnd()
    {
        RemoveStun();
        StartCoroutine(DelayChasePlayer());
    }
    /// <summary>
    /// The order of checks matters: hidden or sinking bosses skip everything, and the health bar
    /// updates before the pause check, so it still refreshes while paused.
    /// </summary>
    void Update()
    {
        if (IsHidden()) return;
        if (sink) return;

        EnemyManager.eManager.UpdateBossHp(attributes.health/attributes.maxHealth);
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) return;

        // During the Death clip the boss keeps sliding forward at movementSpeed, which DepleteHP
        // set to zero on death.
        if (enemyAnim.IsPlaying("Death"))
        {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || IsDead())
        {
            // In InitDelay the boss turns toward the player and walks at whatever movementSpeed
            // holds, half speed after Init.
            if (GetEnemyState() == EnemyState.InitDelay)
            {
                NavMesh(false);
                SlerpTowards(playerTrans, 15f);
                controller.SimpleMove(enemyTrans.forward * movementSpeed);
            }
            return;
        }

        Vector3 directionPlayer = playerTrans.position - enemyTrans.position;
        float sqrDist = directionPlayer.sqrMagnitude;

        // Attack4 tests damageRange2; every other clip tests damageRange1.
        if (enemyAnim.IsPlaying("Attack4"))
        {
            if (sqrDist < bossStats.damageRange2 * bossStats.damageRange2)
            {
                enemyHitRange = true;
            }
            else
            {
                enemyHitRange = false;
            }
        }
        else
        {
            if (sqrDist < bossStats.damageRange1 *bossStats.damageRange1)
            {
                enemyHitRange = true;
            }
            else
            {
                enemyHitRange = false;
            }
        }
        // Attack3 is a forward charge: NavMesh is off, the controller moves the boss, and the
        // chase logic below is skipped.
        if (enemyAnim.IsPlaying("Attack3"))
        {
            NavMesh(false);
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        StuckChecker();

        if (sState == SpecialState.Frozen ||
            sState == SpecialState.Stunned ||
            isSpell)
        {          
            movementSpeed = 0f;
            return;
        }

        // Any of these states returns here, so only Chase and unlisted states reach the choice
        // below.
        if (GetEnemyState() == EnemyState.Charge ||
            GetEnemyState() == EnemyState.Back ||
            GetEnemyState() == EnemyState.Taunt ||
            GetEnemyState() == EnemyState.Idle ||
            GetEnemyState() == EnemyState.Reaction ||
            GetEnemyState() == EnemyState.Run ||
            GetEnemyState() == EnemyState.Frenzy ||
            GetEnemyState() == EnemyState.Attacking ||
            GetEnemyState() == EnemyState.Wait ||
            GetEnemyState() == EnemyState.Wait2 ||
            GetEnemyState() == EnemyState.Stunned)
            return;

            ResumeRotation();
        //target is in attack range
        if (sqrDist < bStats.attackRange * bStats.attackRange && GetEnemyState() == EnemyState.Chase)
        {
            movementSpeed = 0;
            StateChanger(EnemyState.Attacking);
           
            if (!specialSpellCD)
            {
                StartCoroutine(SpellCD());
                PlayAnimation("Tremour");
            }
            else
            {
                PlayAnimation("Idle");
                Attack();
            }
        }
        //target is outside attack range
        else
        {
            movementSpeed = GetMS();
            
            PlayAnimation("Run");
            if (GetEnemyState() == EnemyState.Chase)
            {
                // 12.25 is 3.5 squared, so a leap needs the player farther than 3.5 units, superCD
                // clear, and health at or below 80%. For example, with maxHealth 1000, health 800
                // qualifies.
                if (!superCD && sqrDist > 12.25f && attributes.health <= attributes.maxHealth * 0.8f)
                {                   
                    StateChanger(EnemyState.Attacking);
                    movementSpeed = 0;
                    StartCoroutine(SuperCD());
                    PlayAnimation("Leap");
                }
                else
                {
                    if (!specialSpellCD)
                    {
                        StartCoroutine(SpellCD());                        
                        movementSpeed = 0f;
                        StateChanger(EnemyState.Attacking);
                        PlayAnimation("Tremour");
                    }
                }
            }
            else
            {
                // Any other state that reaches this point is switched to Chase.
                StateChanger(EnemyState.Chase);
            }
        }
    }
    /// <summary>
    /// Also hides every projectile created by Shockwave, so a stunned boss leaves none active;
    /// FreezeTrigger does the same.
    /// </summary>
    public override void StunTrigger()
    {
        OffParticles();
        foreach (var item in fireWaveList)
        {
            if (item != null)
                item.SetActive(false);
        }
    }
    public override void FreezeTrigger()
    {
        OffParticles();
        foreach (var item in fireWaveList)
        {
            if (item != null)
                item.SetActive(false);
        }
    }
    public void ShoutSFX()
    {
        EnemySFX.sfx.ElephantBossFearAttackElephantSound(enemyTrans);
    }
    /// <summary>
    /// Shakes the camera and shows the charge effect. DeathBlast later swaps this effect for the
    /// explosion.
    /// </summary>
    public void DeathCharge()
    {
        GameCam.cam.DeathBossShakeCam();
        charge.SetActive(true);
    }
    public override void DeathBlast()
    {
        base.DeathBlast();
        explode.SetActive(true);
        charge.SetActive(false);
    }
}
