/*
 * A melee enemy that chases the player and, depending on distance and two cooldown flags, picks a
 * two-swing melee attack or a hammer throw. Update runs the decisions each frame from the shared
 * eState/sState fields, the distance to the player and the flags. Animation events (the methods
 * tagged [Animation]) call back in to spawn the pooled hammer, apply melee damage and change speed
 * or layer. AttackFinished then hands control to the wait coroutines, which return the state to
 * Chase. A stamina timer forces a short Exhausted pause after a random stretch of continuous
 * chasing.
 */
using System.Collections;
using UnityEngine;
using TelriTor;

public class HammerInfantry : Enemy 
{
  #region fields
  /// <summary>
  /// Starts at 1, so PlayAnimation("Attack") plays Attack2, then Attack1, then Attack2, and so on.
  /// </summary>
  private int basicAttack = 1;
  /// <summary>
  /// Seconds of continuous chasing allowed before Exhausted; it is re-rolled between stats.stamina
  /// and staminaMax on ready and after each exhaustion.
  /// </summary>
  private float eStamina;
  /// <summary>
  /// The NavMesh destination that StuckChecker picks each frame: a flee point or the player.
  /// </summary>
  private Vector3 lastSpotPos;
  /// <summary>
  /// specialSpellCD starts true, so the long-range throw stays blocked until the first SpellCD run
  /// clears it.
  /// </summary>
  private bool freezeSight = false, specialSpellCD = true;
  public GameObject throwCharge;
  /// <summary>
  /// While false, reaching melee range makes Update throw instead of starting a melee Attack.
  /// </summary>
  private bool tharCD;
  public Transform hammerPos;
  public float bonusDetection;
  public ParticleSystem spellParticle;
  private GameObject throwTharHammer;

  #endregion

  public override void PoolIt()
  {
    base.PoolIt();
  }

  /// <summary>
  /// The state check after the wait keeps a reaction, stun or death set during the delay from being
  /// overwritten with Chase.
  /// </summary>
  public override IEnumerator InitDelay(float delay = 0.1f)
  {
    eState = EnemyState.InitDelay;
    yield return new WaitForSeconds(delay);
    if (eState == EnemyState.InitDelay)
    {
      Collisions(true);
      eState = EnemyState.Chase;
    }
  }

  public override void ReachedGround()
  {
    base.ReachedGround();
  }

  /// <summary>
  /// Calls base.MarkReady directly and skips this class's MarkReady, so no champion intro, jump-in
  /// or cooldown coroutines start; the flags keep their current values.
  /// </summary>
  public override void InstaReady()
  {
    base.InstaReady();    
    base.MarkReady();
    eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
    PlayAnimation("Idle");
    StartCoroutine(InitDelay(1.0f));
  }

  public override void MarkReady()
  {
    base.MarkReady();
    eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
    freezeSight = false;

    // Champions get the boss-name update and the intro cutscene, and their collisions are turned
    // off until InitDelay turns them back on.
    if (IsChamp())
    {
      string enemyName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
      EnemyManager.eManager.UpdateBossName(enemyName, null,  champName);
      CutSceneCamera.cutScene.EnemyIntro(enemyName);
      Collisions(false);
    }

    // Reinforcements, champions and arena spawns play JumpIn with collisions off and wait 2.5 s
    // before chasing; others wait 0.1 s.
    if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena())
    {
      Collisions(false);
      PlayAnimation("JumpIn");
      StartCoroutine(InitDelay(2.5f));
    }
    else
    {
      StartCoroutine(InitDelay(0.1f));
    }    

    // Starting both cooldowns here means a fresh unit can't throw at close range for 10 s, or at
    // long range for 6 or 15 s.
    StartCoroutine(SpellCD());    
    StartCoroutine(TharCD());
  }

  public void SlowAnimSpeed()
  {

  }

  /// <summary>
  /// Only base readiness and a short delay; stamina and the cooldowns are left as they were.
  /// </summary>
  public override void TauntReady()
  {
    base.MarkReady();
    StartCoroutine(InitDelay(0.1f));
  }

  public override void Init()
  {
    base.Init();
    SpellCastParticleOff();
    if (spellParticle != null)
    {
      spellParticle.Stop();
    }
    enemyTrans = transform;
    playerTrans = Player.player.transform;
    enemyAnim = GetComponent<Animation>();
    chaseTimer = 0f;
    SetAttributes();    
    movementSpeed = GetMS();
    SetAnims();

    // Champions stay hidden, and Update returns early while hidden, until MarkReady reveals them
    // through the intro path; others start LookChecker at once.
    if (IsChamp())
    {
      HideIt();
    }
    else
    {
      StartCoroutine(LookChecker());
    }
  }

  private void SpellCastParticleOn()
  {
  }

  public override void StunTrigger()
  {
    SpellCastParticleOff();
  }

  public override void FreezeTrigger()
  {
    SpellCastParticleOff();
  }

  /// <summary>
  /// Resets the same sound object that InfantrySpell adds the spirit-orb loop to, so stun, freeze
  /// and reactions cut that sound.
  /// </summary>
  private void SpellCastParticleOff()
  {
    GetSound().Reset();
  }

  public void AttackGlowParticle1()
  {

  }

  public void AttackGlowParticle2()
  {

  }

  //[Animation]
  public void InfantrySpell()
  {
    // Animation event: starts the spell particle and looping sound, and shows the throwCharge
    // object that ChargeOff hides again.
    spellParticle.Play();
    GetSound().AddSoundFile(EnemySFX.sfx.SpiritOrbsLoop(enemyTrans));
    ThrowCharge();
  }

  //[Animation]
  public override void Land()
  {
    // Both impact effects are placed under the enemy's x/z at a fixed height of 0.5.
    GameObject hitParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitFire).gameObject;
    hitParticle.transform.position = new Vector3(enemyTrans.position.x, GameConst.ZEROPOINTFIVE, enemyTrans.position.z);

    GameObject iceHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
    iceHit.transform.position = new Vector3(enemyTrans.position.x, GameConst.ZEROPOINTFIVE, enemyTrans.position.z);
  }

  //[Animation]
  public void MoveAhead()
  {
    // Speed burst for the leap, 2.5 times the normal move speed; LeapAttack brings it back to
    // normal and Stop sets it to zero.
    movementSpeed = GetMS() * 2.5f;
  }

  //[Animation]
  public void LeapAttack()
  {
    // The Charger layer lasts until Stop or AttackFinished puts the unit back on the Enemy layer.
    ChangeLayer(Layers.Layer.Charger);
    movementSpeed = GetMS();
  }

  //[Animation]
  public void GoBehind(float speedFactor)
  {
    // The scale comes from the animation event, for example 0.5 for half speed.
    movementSpeed = GetMS() * speedFactor;
  }

  //[Animation]
  public void Stop()
  {
    ChangeLayer(Layers.Layer.Enemy);
    movementSpeed = 0f;
  }

  //[Animation]
  private void ChargeOn()
  {
    SpellCastParticleOn();
  }

  private IEnumerator TharCD()
  {
    // The close-range throw cooldown is a fixed 10 s, and the wait goes through the base
    // WaitForCoolDown.
    tharCD = true;
    yield return StartCoroutine(WaitForCoolDown(10f));
    tharCD = false;
  }

  private IEnumerator SpellCD()
  {
    specialSpellCD = true;
    // A coin flip: 50% of the time the long-range throw is ready again after 6 s, otherwise after
    // 15 s.
    int randCD =  15;
    if (OgreUltis.SystemRand(50))
    {
      randCD = 6;
    }
    yield return StartCoroutine(WaitForCoolDown(randCD));
    specialSpellCD = false;
  }

  //[Animation]
  private void Hammer()
  {
    // Animation event for the throw: skipped when ValidAttack fails, otherwise spawns a pooled
    // InfantryHammer at hammerPos, facing the enemy's forward direction.
    if (ValidAttack() == false)
    {
      return;
    }
    EnemySFX.sfx.ElephantMeleeSwing(enemyTrans);
    GetSound().Reset();

    GameObject hammer = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.InfantryHammer);
    hammer.transform.position = hammerPos.position;
    // SetParent ties the projectile to this enemy.
    hammer.GetComponent<Arrow>().SetParent(this);
    hammer.transform.forward = enemyTrans.forward;
  }

  //[Animation]
  public void FreezeSight()
  {
    freezeSight = true;
  }

  public override void PlayAnimation(string animName, bool spellHit = false)
  {
    // "Attack" is checked on its own, outside the chain below; names that match no branch play
    // nothing.
    if (animName == "Attack")
    {
      if (basicAttack == 2)
      {
        enemyAnim.CrossFade("Attack1");
        basicAttack = 1;
      }
      else
      {
        basicAttack = 2;
        enemyAnim.CrossFade("Attack2");
      }
    }

    if (animName == "Reaction")
    {
      freezeSight = false;
      hitBySpell = spellHit;
      ReactAnim();
      SpellCastParticleOff();
    }
    else if (animName == "JumpIn")
    {
      enemyAnim.Play("JumpIn");
      enemyAnim.PlayQueued("Idle");
    }
    else if (animName == "BlinkStrike")
    {
      enemyAnim.CrossFade("Crit");
    }
    else if (animName == "Absorb")
    {
      enemyAnim.CrossFade("Absorb");
    }
    else if (animName == "Exhausted")
    {
      // The Exhausted state uses the Taunt clip, whose speed SetAnims sets to 1.2.
      enemyAnim.CrossFade("Taunt");
    }
    else if (animName == "Run")
    {
      enemyAnim.CrossFade("Run");
    }
    else if (animName == "Shockwave")
    {
      enemyAnim.CrossFade("Shockwave");
    }
    else if (animName == "Throw")
    {
      enemyAnim.CrossFade("Throw");
    }
    else if (animName == "ThrowEnd")
    {
      enemyAnim.CrossFade("ThrowEnd");
    }
    else if (animName == "Death")
    {
      DeathRandAnim();
    }
    else if (animName == "Idle")
    {
      enemyAnim.CrossFade("Idle");
    }
    else if (animName == "Incinerate")
    {
      enemyAnim.CrossFade("Incinerate");
    }
    else if (animName == "Stun")
    {
      // The three stun clips are queued so the reaction flows into the stun and then the loop,
      // which lasts until "StunEnd" is requested.
      enemyAnim.CrossFade("StunReaction");
      enemyAnim.CrossFadeQueued("Stun");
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
    else if (animName == "IdleLook")
    {
      enemyAnim.CrossFade("IdleLook");
    }
  }

  public override void SetAnims()
  {
    enemyAnim["Run"].speed = stats.GetRunAnimSpeed(GameConst.ONE);
    // Both melee clips scale with the attack-speed stat times bloodLustAS, so a blood-lust buff
    // speeds up the swings.
    enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed(GameConst.ONE) * bloodLustAS;
    enemyAnim["Attack2"].speed = stats.GetAttackAnimSpeed(GameConst.ONE) * bloodLustAS;
    enemyAnim["Taunt"].speed = 1.2f;
    enemyAnim["Idle"].speed = GameConst.ONE;
    // The Crit clip speed is changed only for units whose stats allow teleporting.
    if (eStats.canTp)
    {
      enemyAnim["Crit"].speed = 2.0f;
    }
  }

  public IEnumerator HitAttackPlayer()
  {
    // Idles for hitDelay, then chases again only if nothing else changed the state while it
    // waited.
    eState = EnemyState.Idle;
    PlayAnimation("Idle");
    yield return StartCoroutine(WaitForSecondsPausable(hitDelay));
    if (eState == EnemyState.Idle)
    {
      eState = EnemyState.Chase;
    }
  }

  //[Animation]
  public override void ReactionEnd()
  {
    RemoveStun();
    // Tier 2 and Tier 3 units recover through DelayChasePlayer; all others go through
    // HitAttackPlayer.
    if (GetTier() == CharStats.Tier.Tier2 || GetTier() == CharStats.Tier.Tier3)
    {
      StartCoroutine(DelayChasePlayer());
    }
    else
    {
      StartCoroutine(HitAttackPlayer());
    }
  }

  public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, 
    bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
  {
    // Order matters: resistance is applied before the evade roll, and health is reduced before the
    // death check, so one hit can trigger both its reaction and death.
    if (IgnoreDamage() || !IsReady())
    {
      return;
    }

    if (damage > 0 && IsSpellDamage(dType))
    {
      damage = ResistanceReduction(damage, isRange);
    }
    rangeAttack = isRange;

    if (GetEnemyParticles().IsIceArmorActive())
    {
      Player.player.GetPlayerEffects().FrostSlowPlayer();
    }

    if (eState == EnemyState.Dead)
    {
      return;
    }

    // Only physical melee hits can miss, and only when the rune is not a special buff and the
    // player's true strike is off; ranged and spell hits always land.
    if (IsSpecialBuff(rune) == false && Player.player.GetSpell().IsTrueStrike() == false && dType == Player.DamageType.Physical && isRange == false && GetEStats().EvadeChance())
    {
      ShowMiss();
      return;
    }

    if (knockBack)
    {
      // Knockback applies only to melee hits, even when knockBack is requested.
      if (isRange == false)
      {
        EnemyKB();
      }      
    }
   
    Blood(damage, isRange, dType);

    Reaction(rune, knockBack);
    
    if (rune != RuneManager.RuneType.None)
    {
      StartCoroutine(Status(rune));
    }

    InflictDamage(rune, dType, isRange);
    if (damage > 0)
    {
      attributes.health -= damage;
      ShowDamage(damage, isRange, dType);
    }

    if (attributes.health <= 0f && eState != EnemyState.Dead)
    { 
      // Hides the throw charge and the base particles before DeathTrigger runs.
      DisableAllParticles();        
      DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
    }
  }

  public override void DisableAllParticles()
  {
    base.DisableAllParticles();
    if (throwTharHammer != null)
    {
      throwTharHammer.SetActive(false);
    }
    
    ChargeOff();
  }

  public override bool CanDamagePlayer()
  {
    // enemyHitRange is recomputed each frame in Update, so this reflects the distance at the
    // moment of the swing.
    return enemyHitRange;
  }

  #region attacks
  //[Animation]
  public void PlayAttackSound()
  {
    if (ValidAttack() == false)
    {
      return;
    }
    EnemySFX.sfx.ElephantMeleeSwing(enemyTrans);
    EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
    // The swing sound always plays, but damage, the slash effect and the hit sound happen only if
    // the player is in range on this frame.
    if (CanDamagePlayer())
    {
      StatusEffectCheck();

      Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 1, 1);

      Player.player.GetPlayerEffects().ArrowSlashHit(this);
      EnemySFX.sfx.InfantryHit(enemyTrans);
    }
  }

  //[Animation]
  public void AttackFinished()
  {
    freezeSight = false;
    // After a throw the unit uses WaitAfterSpell; after a melee swing the wait gets !successHit.
    if (enemyAnim.IsPlaying("Shockwave") || enemyAnim.IsPlaying("Throw"))
    {
      StartCoroutine(WaitAfterSpell());
    }
    else
    {
      StartCoroutine(WaitBeforeNextAttack(!successHit));
    }
    // Restores the normal layer in case LeapAttack switched it to Charger.
    ChangeLayer(Layers.Layer.Enemy);         
  }

  //[Animation]
  public void AttackStarted()
  {
    
  }

  private IEnumerator Attack()
  {
    // Stops movement and resets the chase timer, so time spent attacking doesn't count toward
    // exhaustion.
    movementSpeed = 0f;
    chaseTimer = 0f;
    eState = EnemyState.Attacking;
    yield return StartCoroutine(WaitForSecondsPausable(eStats.delayBeforeAttack));
    // After delayBeforeAttack the swing starts unless the unit died; the state is set to Attacking
    // again.
    if (eState != EnemyState.Dead)
    {
      eState = EnemyState.Attacking;
      PlayAnimation("Attack");
    }
  }
  #endregion

  public override void StuckChecker()
  {
    if (navMesh != null)
    {
      // The NavMesh agent is turned back on, and given the current speed, unless a knockback is in
      // progress without the run clip playing.
      if (knockBacked == false || enemyAnim.IsPlaying("Run"))
      {
        NavMesh(true);
        navMesh.speed = movementSpeed;
      }
    }

    if (GetEnemyState() == EnemyState.Run && fleePoint != null)
    {
      Vector3 diff = fleePoint.position - enemyTrans.position;
      float fleeDiffSqrMag = diff.sqrMagnitude;
      // Reaching within 0.8 units of the flee point (0.64 is 0.8 squared) switches the target to
      // the player and ends the run with a wait.
      if (fleeDiffSqrMag < 0.64f)
      {
        lastSpotPos = playerTrans.position;
        if (enemyAnim.IsPlaying("Run"))
        {
          StartCoroutine(WaitBeforeNextAttack(false));
        }
      }
      else
      {
        lastSpotPos = fleePoint.position;
      }
    }
    else
    {  
      // keep Chasing
      lastSpotPos = playerTrans.position;  
    }

    // Only an enabled agent gets a destination.
    if (navMesh != null && navMesh.enabled)
    {
      navMesh.SetDestination(lastSpotPos);
    }
    EnemyRotation();
  }

  private void Update()
  {
    if (IsHidden())
    {
      return;
    }

    Vector3 diff = playerTrans.position - enemyTrans.position;
    float diffSqrMag = diff.sqrMagnitude;

    if (sink)
    {
      // While sinking, the body moves down 0.5 units per second and skips all AI.
      enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
      return;
    }

    // While the vision or chase checks report activity, only WaitIdleCheck runs this frame.
    if (VisionCheck() || ChaseCheck())
    {
      WaitIdleCheck();
      return;
    }

    if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause || attributes.bossSpell)
    {
      return;
    }

    // A dead unit that still has an active controller keeps sliding forward at its last speed.
    if (eState == EnemyState.Dead && controller.enabled)
    {
      controller.SimpleMove(enemyTrans.forward * movementSpeed);
      return;
    }

    if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || IsReady() == false)
    {
      return;
    }

    // While casting, only StuckChecker runs (for rotation and destination) and all movement is
    // held at zero.
    if (isSpell)
    {
      StuckChecker();
      navMesh.speed = GameConst.ZERO;
      movementSpeed = GameConst.ZERO;
      return;
    }
    if (enemyAnim.IsPlaying("Crit"))
    {
      // During Crit the hit range is a fixed 1.75 units (3.0625 is 1.75 squared); otherwise it is
      // asuraAttackRange.
      if (diffSqrMag < 3.0625f)
      {
        enemyHitRange = true;
      }
      else
      {
        enemyHitRange = false;
      }
    }
    else if (diffSqrMag < (eStats.asuraAttackRange * eStats.asuraAttackRange))
    {
      enemyHitRange = true;
    }
    else
    {
      enemyHitRange = false;
    }

    if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
    {
      return;
    }

    // Stunned units still update their NavMesh target and rotation through StuckChecker, while
    // frozen units skip even that; both stand still.
    if (sState == SpecialState.Stunned)
    {      
      StuckChecker();
      movementSpeed = GameConst.ZERO;
      return;
    }
    else if (sState == SpecialState.Frozen)
    {      
      movementSpeed = GameConst.ZERO;
      return;
    }
    else
    {
      StuckChecker();
      
      ChaseExhaust();

      // These states are driven by coroutines or animation events, so the chase decisions below
      // run only in Chase or another unlisted state.
      if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction ||
      eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking ||
      eState == EnemyState.Wait || eState == EnemyState.Wait2)
      {
        return;
      }

      ResumeRotation();

      if (eState == EnemyState.Chase && diffSqrMag < (eStats.attackRange * eStats.attackRange)) // within attacking range
      {
        // Inside attackRange the close-range throw takes priority while off cooldown; otherwise a
        // melee Attack starts.
        if (tharCD == false)
        {          
          movementSpeed = GameConst.ZERO;
          eState = EnemyState.Attacking;
          StartCoroutine(TharCD());          
          PlayAnimation("Throw");
        }
        else
        {
          StartCoroutine(Attack());
        }
      }
      else if (eState == EnemyState.Chase) // chasing player
      {
        // Beyond 3 units (9 is 3 squared), the long-range throw fires whenever its cooldown is
        // clear.
        if (specialSpellCD == false && diffSqrMag > 9)
        {
          StartCoroutine(SpellCD());
          movementSpeed = GameConst.ZERO;
          eState = EnemyState.Attacking;
          PlayAnimation("Throw");
        }
        else
        {
          movementSpeed = GetMS();
          PlayAnimation("Run");        
        }        
      }
      else  // not chasing yet
      {
        // Any other state restarts the chase at normal speed.
        movementSpeed = GetMS();
        PlayAnimation("Run");
        eState = EnemyState.Chase;
      }
    }
  }

  public override IEnumerator Exhausted()
  {
    // A 2-second pause in the Wait state; it returns to Chase only if nothing else took over the
    // state.
    PlayAnimation("Exhausted");
    StateChanger(EnemyState.Wait);
    movementSpeed = GameConst.ZERO;
    chaseTimer = 0f;
    yield return StartCoroutine(WaitForSecondsPausable(2f));
    if (GetEnemyState() == EnemyState.Wait)
    {
      PlayAnimation("Idle");
      StateChanger(EnemyState.Chase);
    }
  }

  public override void ChaseExhaust()
  {
    // The timer runs only while chasing, not stunned or frozen, and not a champion; for example,
    // with eStamina 4 the unit is exhausted after 4 s of unbroken chasing.
    if (chaseTimer >= 0f && eState == EnemyState.Chase && sState == SpecialState.None && IsChamp() == false) // no exhaust for Boss
    {
      chaseTimer += Time.deltaTime;
      if (chaseTimer > eStamina)
      {
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        StartCoroutine(Exhausted());
      }
    }
  }

  public void ThrowCharge()
  {
    // Shown by InfantrySpell and hidden by ChargeOff through DisableAllParticles.
    throwCharge.SetActive(true);
  }

  public void ChargeOff()
  {
    throwCharge.SetActive(false);
  }
}
