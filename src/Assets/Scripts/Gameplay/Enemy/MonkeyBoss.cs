/*
 * Runs a melee boss enemy: a spawn entry, a chase, and a choice each frame between a normal
 * attack, a leap attack and a jump attack, based on distance to the player, remaining health and
 * two cooldown flags. Update makes that choice only when the state is not one of the busy states,
 * and the attack methods advance a move step by step. Those steps share hasJumped, jumpCD, leapCD,
 * dashMS, movementSpeed and enemyHitRange. Each move is closed through AttackFinished, which
 * starts a wait coroutine before the next choice. DepleteHP applies damage and handles death in
 * one of two ways, depending on whether this is the only boss left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class MonkeyMeleeBoss : Enemy
{
  [Header("Boss")]
  public GameObject dash;
  /// <summary>
  /// Set in Jump while the boss is in the air; Update returns early while it is true. JumpImpact,
  /// the Reaction animation and ResetState clear it.
  /// </summary>
  bool hasJumped;

  /// <summary>
  /// These are switched on and off together by ChargeParticlesOn and ChargeParticlesOff, and
  /// switched off on most exits from an attack.
  /// </summary>
  [SerializeField] List<GameObject> chargeParticles;
  [SerializeField] GameObject runDust;

  /// <summary>
  /// Death effects: both are hidden in Init, DeathCharge shows charge, and DeathBlast swaps charge
  /// for explode.
  /// </summary>
  [SerializeField] [Header("Explode")] GameObject charge;
  [SerializeField] GameObject explode;

  public override void PoolIt()
  {
    base.PoolIt();
  }

  public override void MonkeyReachedGround()
  {
    GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
    // Keeps the boss's x and z but sets a fixed height of 0.6, so the effect sits at ground level.
    particle.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
    EnemySFX.sfx.VanaraEntrance(enemyTrans);
  }

  public override void MarkReady()
  {
    gameObject.SetActive(true);
    base.MarkReady();
    Collisions(true);

    string enemyName = EnemyManager.eManager.FetchEnemyData("MonkeyMeleeBoss", "name");
    // The intro title joins both names as "name & name2", while the boss health bar receives only
    // the first name.
    string enemyName2 = " & " + EnemyManager.eManager.FetchEnemyData("MonkeyMeleeBoss", "name2");

    EnemyManager.eManager.UpdateBossName(enemyName, enemyTrans, string.Empty);
    CutSceneCamera.cutScene.EnemyIntro(enemyName + enemyName2);
    // The player runs in a cutscene for 5 seconds while Entry plays the spawn animations.
    Player.player.ActivateCutSceneRun(this, 5f);
    StartCoroutine(Entry());
  }

  public override void Init()
  {
    base.Init();
    charge.SetActive(false);
    explode.SetActive(false);
    attributes.invul = false;
    enemyTrans = transform;
    playerTrans = Player.player.transform;
    // The Animation component must be cached before SetAnims, which reads clip speeds from
    // enemyAnim.
    enemyAnim = GetComponent<Animation>();

    SetAttributes();
    // Keeps the boss still until Update's chase branch sets the speed from GetMS.
    movementSpeed = 0f;
    SetAnims();
    // While the boss is hidden, Update returns at its first check.
    HideIt();

    if (runDust != null) runDust.SetActive(false);
  }

  public override IEnumerator BossCounter(int delay)
  {
    yield return null;
  }

  public override IEnumerator Entry()
  {
    // InitDelay sends Update into its early branch, which only turns the boss toward the player.
    StateChanger(EnemyState.InitDelay);

    PlayAnimation("Spawn");
    yield return StartCoroutine(WaitForSecondsPausable(0.5f));

    PlayAnimation("SpawnTaunt");
    yield return StartCoroutine(WaitForSecondsPausable(2.5f));

    // When dialogs are in use, the state stays InitDelay and Update keeps only rotating the boss.
    // FadeOut runs in both cases.
    if (!DialogueManager.dManager.UseDialogs())
    {
      StateChanger(EnemyState.Chase);
    }

    FadeOut();
  }

  public void BolderRain()
  {
  }

  void MoveForward()
  {
    controller.enabled = true;
    // 70% of the base speed, for example 0.7 × 5 = 3.5. MoveBehind uses the same value negated.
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

  public void SlowAnim()
  {
    if (!ValidAttack()) return;
    // Halves the Attack clip speed until the next SetAnims call, which only runs while ValidAttack
    // is true.
    enemyAnim["Attack"].speed = 0.5f;
  }

  public override void PlayAnimation(string animName, bool spellHit = false)
  {
    switch (animName)
    {
      case "Reaction":
        // A hit reaction is ignored during the leap and jump clips unless spellHit is true. When
        // it plays, it cancels any charge and clears the airborne flag.
        if ((!enemyAnim.IsPlaying("LeapAttack") && !enemyAnim.IsPlaying("JumpUp") && !enemyAnim.IsPlaying("JumpDown")) || spellHit)
        {
          hasJumped = false;

          StopCharge();
          ChargeParticlesOff();
          React1Anim();
        }
        break;
      case "Run":
        enemyAnim.CrossFade("Run");
        break;
      case "Spawn":
        enemyAnim.CrossFade("Spawn");
        break;
      case "Death":
        // With one boss left, DeathReaction is followed by a looping DeathLoop. Otherwise Death1
        // plays when OgreUltis.SystemRand(50) returns true, and Death2 plays when it returns
        // false.
        if (EnemyManager.eManager.BossCount() == 1)
        {
          enemyAnim.CrossFade("DeathReaction");
          enemyAnim.CrossFadeQueued("DeathLoop");
        }
        else
        {
          enemyAnim.enabled = true;
          enemyAnim["Death1"].speed = 1f;
          enemyAnim["Death2"].speed = 1f;
          if (OgreUltis.SystemRand(50))
          {
            enemyAnim.CrossFade("Death1");
          }
          else
          {
            enemyAnim.CrossFade("Death2");
          }
        }
        break;
      case "DeathFall":
        enemyAnim.CrossFade("DeathFall");
        break;
      case "Idle":
        enemyAnim.CrossFade("Idle");
        break;
      case "SpawnTaunt":
        // Play starts the clip at once, without blending, and Idle is queued to follow it.
        enemyAnim.Play("SpawnTaunt");
        enemyAnim.PlayQueued("Idle");
        break;
      case "Attack":
        enemyAnim.CrossFade("Attack");
        break;
      case "LeapAttack":
        enemyAnim.CrossFade("LeapAttack");
        break;
      case "JumpStart":
        enemyAnim.CrossFade("JumpStart");
        // JumpLoop is queued after JumpStart; MarkCounter checks for this clip.
        enemyAnim.CrossFadeQueued("JumpLoop");
        break;
      case "JumpUp":
        enemyAnim.CrossFade("JumpUp");
        break;
      case "JumpDown":
        enemyAnim.CrossFade("JumpDown");
        break;
      case "Stun":
        enemyAnim.CrossFade("Stun");
        enemyAnim.CrossFadeQueued("StunLoop");
        break;
      case "StunEnd":
        enemyAnim.CrossFade("StunEnd");
        break;
    }
  }

  public override void SetAnims()
  {
    if (!ValidAttack()) return;
    enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
    // bloodLustAS scales only Attack and LeapAttack. The two jump clips use stat index 2 without
    // it.
    enemyAnim["Attack"].speed = bossStats.GetAttackAnimSpeed(1) * bloodLustAS;
    enemyAnim["JumpUp"].speed = bossStats.GetAttackAnimSpeed(2);
    enemyAnim["JumpDown"].speed = bossStats.GetAttackAnimSpeed(2);
    enemyAnim["LeapAttack"].speed = bossStats.GetAttackAnimSpeed(3) * bloodLustAS;
    enemyAnim["Idle"].speed = 1f;
  }

  public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType,
                          float damage = 0f, bool knockBack = true, bool isRange = false,
                          bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
  {
    if (IgnoreDamage() || !IsReady()) return;
    // The ice-armor slow is applied before the Wait check, so it still reaches the player while
    // the boss ignores damage in Wait.
    if (GetEnemyParticles().IsIceArmorActive()) Player.player.GetPlayerEffects().FrostSlowPlayer();

    if (GetEnemyState() == EnemyState.Wait) return;

    Reaction(rune, knockBack);
    Blood(damage, isRange, dType);

    if (rune != RuneManager.RuneType.None) StartCoroutine(Status(rune, 3.0f));

    InflictDamage(rune, dType, isRange);

    // Reaction, blood and status effects above still run when damage is 0; health only drops for
    // positive damage.
    if (damage > 0)
    {
      attributes.health -= damage;
      ShowDamage(damage, isRange, dType);
    }

    if (attributes.health <= 0f && GetEnemyState() != EnemyState.Wait)
    {
      movementSpeed = 0f;
      navMesh.speed = 0f;

      DisableAllParticles();

      // The last boss triggers the death camera and KillAll. Any other boss only calls
      // DeathTrigger, with true as its second argument.
      if (EnemyManager.eManager.BossCount() == 1)
      {
        BossDeath();
        EnemyManager.eManager.KillAll(this);
        CutSceneCamera.cutScene.DeathCam(this, true);
        DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
      }
      else
      {
        DeathTrigger(RuneManager.RuneType.None, true, false, true, true, false, true, hand);
      }
    }
  }

  public override void DisableAllParticles()
  {
    base.DisableAllParticles();
    ChargeParticlesOff();
  }

  public void PlayAttackSound()
  {
    if (!ValidAttack()) return;

    EnemySFX.sfx.Woosh(enemyTrans);

    // enemyHitRange is refreshed each frame in Update from the attack range.
    if (CanDamagePlayer())
    {
      Player.player.HPLoss(this, GetDamage(), sAttack,
      enemyTrans.position - Player.player.transform.position);

      Player.player.GetPlayerEffects().ArrowSlashHit(this);
      EnemySFX.sfx.InfantryHit(enemyTrans);
    }

  }

  public override bool CanDamagePlayer()
  {
    return enemyHitRange;
  }

  void AttackEnd()
  {
    AttackFinished();
  }

  public void AttackFinished()
  {
    ChargeParticlesOff();
    attackCounter++;

    // A move that ends in Charge restores the dash multiplier and the normal layer set by
    // ChargeForward.
    if (GetEnemyState() == EnemyState.Charge)
    {
      dashMS = 1f;
      ChangeLayer(Layers.Layer.Enemy);
      SetAnims();
    }

    // A landing from the jump waits with WaitAfterSpell. Every other move raises tiredFrequency
    // and waits with WaitBeforeNextAttack(!successHit).
    if (enemyAnim.IsPlaying("JumpDown"))
    {
      StartCoroutine(WaitAfterSpell(true));
    }
    else
    {
      tiredFrequency++;
      StartCoroutine(WaitBeforeNextAttack(!successHit));
    }
  }

  void Attack()
  {
    StateChanger(EnemyState.Attacking);
    // Stops every clip first, so Attack blends in from a stopped state.
    enemyAnim.Stop();
    PlayAnimation("Attack");
  }

  public void ChargeForward()
  {
    // The particles are switched off before the ValidAttack guard, so they still go off when the
    // charge is aborted.
    ChargeParticlesOff();
    if (!ValidAttack()) return;

    EnemySFX.sfx.MokeyMeleeBossDiveAttack(enemyTrans);
    dash.SetActive(true);
    StopRotation();
    StateChanger(EnemyState.Charge);
    ChangeLayer(Layers.Layer.Charger);
    NavMesh(false);
    // dashMS 1.35 is set before SetAnims and movementSpeed. With the NavMesh off, Update's Charge
    // branch moves the boss along its forward direction. StopCharge and AttackFinished return
    // dashMS to 1.
    dashMS = 1.35f;
    movementSpeed = GetMS();
    SetAnims();
  }

  public void DisableDashDamage()
  {
    dash.SetActive(false);
  }

  public void StopCharge()
  {
    ChargeParticlesOff();
    WeaponTrailOff();
    WeaponTrail2Off();
    dash.SetActive(false);
    dashMS = 1f;
    movementSpeed = 0f;
    SetAnims();
  }

  public override void FreezeTrigger()
  {
    ResetState();
  }

  public override void StunTrigger()
  {
    ResetState();
  }

  /// <summary>
  /// Shared by freeze and stun. It undoes the invulnerability, layer, airborne flag and charge
  /// state that an interrupted move may have left set.
  /// </summary>
  public void ResetState()
  {
    hasJumped = false;
    attributes.invul = false;
    dashMS = 1f;
    ChangeLayer(Layers.Layer.Enemy);
    SetAnims();
    StopCharge();
    ChargeParticlesOff();
  }

  bool jumpCD, leapCD;


  IEnumerator JumpCD()
  {
    // Update starts this 15-second cooldown when it chooses the jump; LeapAttack starts the
    // 10-second leap cooldown below.
    jumpCD = true;
    yield return StartCoroutine(WaitForCoolDown(15f));
    jumpCD = false;
  }

  IEnumerator LeapCD()
  {
    leapCD = true;
    yield return StartCoroutine(WaitForCoolDown(10f));
    leapCD = false;
  }

  void JumpStart()
  {
    if (!ValidAttack()) return;
    EnemySFX.sfx.VanaraMeleeBossDeathJump(enemyTrans);
    NavMesh(false);

    StateChanger(EnemyState.Attacking);
    movementSpeed = 0f;

    PlayAnimation("JumpUp");
  }

  public void Jump()
  {
    if (!ValidAttack()) return;
    // The boss stays invulnerable and on the Charger layer while in the air, until ResumeChase
    // clears both.
    attributes.invul = true;
    ChangeLayer(Layers.Layer.Charger);
    StartCoroutine(LeapDelay());

    hasJumped = true;
    GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HammerSlam).gameObject;
    temp.transform.position = new Vector3(enemyTrans.position.x, 0.5f, enemyTrans.position.z);
  }

  public void JumpImpact()
  {
    EnemySFX.sfx.VanaraMeleeBossDeathStomp(enemyTrans);

    NavMesh(true);
    hasJumped = false;

    // Measured from the boss's ground point at height 0.5. The squared distance is compared with
    // 1.5² = 2.25; for example, a player offset of (1.2, 0, 0) gives 1.44, so the landing deals
    // damage.
    Vector3 difference = playerTrans.position - new Vector3(enemyTrans.position.x, 0.5f, enemyTrans.position.z);
    float distance = difference.sqrMagnitude;

    if (distance < 1.5f * 1.5f)
    {
      Player.player.GetPlayerEffects().ArrowSlashHit(this);
      // Unlike PlayAttackSound, this passes a null source and pushes along the player's backward
      // direction.
      Player.player.HPLoss(null, GetDamage(), SpecialAttack.None, -playerTrans.forward, 10);
    }

    GameCam.cam.ShakeCam();
    GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MonkeyBossGroundHit).gameObject;
    temp.transform.position = new Vector3(enemyTrans.position.x, 0.55f, enemyTrans.position.z);
  }

  public void ResumeChase()
  {
    attributes.invul = false;
    ChangeLayer(Layers.Layer.Enemy);
    AttackFinished();
  }

  IEnumerator LeapDelay()
  {
    yield return StartCoroutine(WaitForSecondsPausable(bStats.leapWaitDelay));
    if (ValidAttack())
    {
      // The boss lands at the player's x and z from the moment the delay ends, and the drop ring
      // marks that spot.
      enemyTrans.position = new Vector3(playerTrans.position.x, 0.6f, playerTrans.position.z);
      GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DropRing);
      temp.transform.position = new Vector3(playerTrans.position.x, 0.6f, playerTrans.position.z);
      PlayAnimation("JumpDown");
    }
  }

  void LeapAttack()
  {
    StartCoroutine(LeapCD());
    StateChanger(EnemyState.Attacking);
    PlayAnimation("LeapAttack");
  }

  public override void OnTriggerEnter(Collider other)
  {
    // Touching a Wall-tagged collider returns the boss from the Charger layer to the normal Enemy
    // layer.
    if (other.gameObject.tag == Tags.Tag.Wall.ToString())
    {
      ChangeLayer(Layers.Layer.Enemy);
    }
  }

  void Update()
  {
    if (IsHidden()) return;

    if (sink) return;

    EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

    if (enemyAnim.IsPlaying("Run"))
    {
      if (runDust != null) runDust.SetActive(true);
    }
    else
    {
      if (runDust != null) runDust.SetActive(false);
    }

    // In waiting states, and before the boss is ready, it only turns toward the player at rate 15
    // and makes no decisions.
    if (GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.InitDelay || !IsReady())
    {
      if (!IsDead()) SlerpTowards(playerTrans.position, 15f);
      return;
    }
    enemyLockOn.AsuraMarker();
    Vector3 difference = playerTrans.position - enemyTrans.position;
    float distance = difference.sqrMagnitude;

    // Squared values avoid a square root: with attackRange 2, any squared distance below 4 counts
    // as in range.
    if (distance < bStats.attackRange * bStats.attackRange)
    {
      enemyHitRange = true;
    }
    else
    {
      enemyHitRange = false;
    }

    // During a charge the boss keeps sliding forward and skips every other decision.
    if (GetEnemyState() == EnemyState.Charge)
    {
      controller.SimpleMove(enemyTrans.forward * movementSpeed);
      return;
    }
    if (hasJumped) return;

    if (isSpell || sState == SpecialState.Frozen || sState == SpecialState.Stunned)
    {
      navMesh.speed = 0f;
      movementSpeed = 0f;
      return;
    }

    if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) return;

    StuckChecker();

    // Only Chase, and states not named here, fall through to the decision below.
    if (GetEnemyState() == EnemyState.Charge ||
        GetEnemyState() == EnemyState.Back ||
        GetEnemyState() == EnemyState.Taunt ||
        GetEnemyState() == EnemyState.Idle ||
        GetEnemyState() == EnemyState.Reaction ||
        GetEnemyState() == EnemyState.Run ||
        GetEnemyState() == EnemyState.Frenzy ||
        GetEnemyState() == EnemyState.Attacking ||
        GetEnemyState() == EnemyState.Wait ||
        GetEnemyState() == EnemyState.Wait2) return;


    hasJumped = false;
    WeaponTrailOff();
    WeaponTrail2Off();
    ResumeRotation();

    if (distance < bStats.attackRange * bStats.attackRange)
    {
      if (GetEnemyState() == EnemyState.Chase)
      {
        movementSpeed = 0f;
        // Leap needs health at or below 75%: with maxHealth 1000, health 700 ≤ 750 leaps unless
        // leapCD is set.
        if (!leapCD && attributes.health <= attributes.maxHealth * 0.75f)
        {
          LeapAttack();
        }
        else
        {
          Attack();
        }
      }
    }
    else
    {
      // Jump needs the Chase state, no jump cooldown and health at or below 50%. Otherwise the
      // boss runs, and any state that reached this point becomes Chase.
      if (GetEnemyState() == EnemyState.Chase && !jumpCD && attributes.health <= attributes.maxHealth * 0.5f)
      {
        StartCoroutine(JumpCD());
        StateChanger(EnemyState.Attacking);
        PlayAnimation("Idle");
        // Idle is played first, then JumpStart blends in and queues JumpLoop.
        PlayAnimation("JumpStart");
        movementSpeed = 0f;
        NavMesh(false);
        return;
      }

      movementSpeed = GetMS();
      PlayAnimation("Run");
      StateChanger(EnemyState.Chase);
      dashMS = 1f;

      return;
    }

  }

  public void ChargeParticlesOn()
  {
    foreach (GameObject particle in chargeParticles)
    {
      particle.SetActive(true);
    }

    EnemySFX.sfx.MokeyMeleeBossDiveAnticipation(enemyTrans);
  }

  public void ChargeParticlesOff()
  {
    foreach (GameObject particle in chargeParticles)
    {
      particle.SetActive(false);
    }
  }

  void InitMarker()
  {
    // Loads the red spotter marker. If the boss is still in JumpLoop after 4 seconds, MarkCounter
    // cancels the jump without attacking.
    enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.MonkeyRedSpotter);
    StartCoroutine(MarkCounter());
  }

  IEnumerator MarkCounter()
  {
    yield return StartCoroutine(WaitForSecondsPausable(4f));
    if (enemyAnim.IsPlaying("JumpLoop") && ValidAttack())
    {
      DisableJump();
    }
  }

  public override void TargetAquired()
  {
    enemyLockOn.StopMarker();
    // The Wait and lockOn checks keep a second acquisition from starting the jump twice.
    if (GetEnemyState() == EnemyState.Wait || enemyLockOn.lockOn) return;
    if (!ValidAttack()) return;
    enemyLockOn.lockOn = true;
    DisableJump(true);
    StopRotation();
  }

  IEnumerator DelayLockOff()
  {
    enemyLockOn.ShowLockOn();
    yield return new WaitForSeconds(0.3f);
    enemyLockOn.HideLockOn();
  }

  void DisableJump(bool animate = false)
  {
    enemyLockOn.StopMarker();
    AttackParticleOff();
    enemyLockOn.lockOn = false;
    // With animate set, the lock-on shows for 0.3 seconds and the jump begins. Without it, the
    // boss idles and closes the move through AttackFinished.
    if (animate)
    {
      StartCoroutine(DelayLockOff());
      JumpStart();
    }
    else
    {
      PlayAnimation("Idle");
      AttackFinished();
    }
  }

  public override void DeathBlast()
  {
    base.DeathBlast();
    // The charge effect is replaced by the explosion effect.
    explode.SetActive(true);
    charge.SetActive(false);
  }

  public void BossInflictDamage()
  {
    ScreenShake();
    InflictDamage(RuneManager.RuneType.None, Player.DamageType.None);
    // A 0.25 white flicker marks the hit.
    StartCoroutine(ColorFlicker(Color.white, 0.25f, false));
  }

  public void DeathCharge()
  {
    charge.SetActive(true);

    // Pairs the charge effect with the boss death camera shake; DeathBlast later replaces it.
    GameCam.cam.DeathBossShakeCam();
  }

}
