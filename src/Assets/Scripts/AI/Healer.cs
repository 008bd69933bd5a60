/*
 * A support enemy that never strikes the player. It runs between random flee points, and on
 * reaching one it picks a random ally that can be healed and launches a heal projectile at it. Run
 * picks a point and sets Chase; StuckChecker detects arrival and calls HealStatus then HealAlly.
 * The Heal animation's event spawns the HealBall, and AttackEnd or ReactionEnd call Run again.
 * With no target, or while the 4-second heal cooldown runs, it waits attackDelay in Idle and then
 * runs on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class Healer : Enemy 
{
  /// <summary>
  /// Set by HealStatus and read both by the heal event and by rotation; cleared on each new
  /// selection and when a reaction ends.
  /// </summary>
  public Enemy targetEnemy;
  public Transform healStartPos;
  public ParticleSystem healShootParticle;
  private bool healCD;

  public override void PoolIt()
  {
    base.PoolIt();
  }

  public override void MarkReady()
  {
    base.MarkReady();
    // Reinforcement and arena spawns jump in with collisions off and wait 2.5 s; others wait 0.1
    // s.
    if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
    {
      Collisions(false);
      PlayAnimation("JumpIn");
      StartCoroutine(InitDelay(2.5f));
    }
    else
    {
      StartCoroutine(InitDelay(0.1f));
    }
  }

  public override IEnumerator InitDelay(float delay = 0.1f)
  {
    StateChanger(EnemyState.InitDelay);
    yield return new WaitForSeconds(delay);
    if (GetEnemyState() == EnemyState.InitDelay)
    {
      Collisions(true);
      // Calls Run rather than just setting Chase, so a flee point is picked before the unit moves.
      Run();
    }
  }

  public override void Init()
  {
    base.Init();

    healCD = false;
    targetEnemy = null;
    enemyTrans = transform;
    playerTrans = Player.player.transform;
    enemyAnim = GetComponent<Animation>();    
    SetAttributes();
    // Speed starts at zero; Run sets it once InitDelay finishes.
    movementSpeed = GameConst.ZERO;
    SetAnims();
    PlayAnimation("JumpIn");
    StartCoroutine(LookChecker());
  }

  public override void IdleLook()
  {
    // A new look is picked only when neither look clip is playing, so the current one plays to its
    // end; 1 or 2 are equally likely.
    if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
    {
      int randIdle = OgreUltis.SystemRandValueMaxInclusive(GameConst.ONE, 2);
      if (randIdle == 1)
      {
        PlayAnimation("IdleLook1");
      }
      else if (randIdle == 2)
      {
        PlayAnimation("IdleLook2");
      }
    }
  }

  private IEnumerator HealCD()
  {
    healCD = true;
    // Uses the pausable wait, so the 4-second heal cooldown does not run while the game is paused.
    yield return StartCoroutine(WaitForSecondsPausable(4));
    healCD = false;
  }

  public override void ReactionEnd()
  {
    RemoveStun();
    // Being hit cancels the current heal target, and the unit runs to a new point.
    targetEnemy = null;
    AttackEnd();
  }

  private void HealStatus()
  {
    // Cleared first, so with no room or no candidates the target stays null and HealAlly falls
    // back to waiting.
    targetEnemy = null;
    if (Player.player.GetRoom() != null)
    {
      List<Enemy> enemyList = Player.player.GetRoom().FilteredEnemies();
      List<Enemy> newEnemyList = new List<Enemy>();

      for (int i = 0; i < enemyList.Count; i++)
      {
        // Skips itself and any enemy whose CanBeHealed is false.
        if (enemyList[i].CanBeHealed() && enemyList[i] != this)
        {
          newEnemyList.Add(enemyList[i]);
        }
      }

      if (newEnemyList.Count > GameConst.ZERO)
      {
        // The random value is used as an index into the candidate list.
        int randInt = OgreUltis.SystemRandValue(newEnemyList.Count);
        targetEnemy = newEnemyList[randInt];

        StateChanger(EnemyState.Chase);
      }
    }
  }

  public void HealAlly()
  {
    // Does nothing while stunned or frozen; StuckChecker will call it again at the next arrival.
    if (sState == SpecialState.None)
    {
      if (targetEnemy != null && healCD == false)
      {
        StartCoroutine(HealCD());
        movementSpeed = GameConst.ZERO;
        StateChanger(EnemyState.Attacking);
        PlayAnimation("Heal");
      }
      else
      {
        // With no target or a heal still cooling down, the unit idles for attackDelay and then
        // runs again.
        StartCoroutine(WaitBeforeNextAttack());
      }
    }
  }

  public override void SetAnims()
  {
    enemyAnim["Run"].speed = stats.GetRunAnimSpeed(GameConst.ONE);
    // Both heal clips follow the attack-speed stat, so faster units heal sooner.
    enemyAnim["HealStart"].speed = stats.GetAttackAnimSpeed(GameConst.ONE);
    enemyAnim["HealEnd"].speed = stats.GetAttackAnimSpeed(GameConst.ONE);
    enemyAnim["Idle"].speed = GameConst.ONE;
  }

  public override void PlayAnimation(string animName, bool spellHit = false)
  {
    // "Reaction" is checked on its own, outside the chain below; names that match no branch play
    // nothing.
    if (animName == "Reaction")
    {
      hitBySpell = spellHit;
      ReactAnim();
    }  
    if (animName == "Run")
    {
      enemyAnim.CrossFade("Run");
    }
    else if (animName == "Death")
    {
      DeathRandAnim();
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
    else if (animName == "Idle")
    {
      enemyAnim.CrossFade("Idle");
    }
    else if (animName == "Heal")
    {
      // HealStart, HealEnd and Idle are queued so the cast returns to idle without another call.
      enemyAnim.CrossFade("HealStart");
      enemyAnim.CrossFadeQueued("HealEnd");
      enemyAnim.CrossFadeQueued("Idle");
    }
    else if (animName == "Incinerate")
    {
      enemyAnim.CrossFade("Incinerate");
    }
    else if (animName == "Stun")
    {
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
    else if (animName == "IdleLook1")
    {
      enemyAnim.CrossFade("IdleLook1");
    }
    else if (animName == "IdleLook2")
    {
      enemyAnim.CrossFade("IdleLook2");
    }
  }

  //[Animation]
  public void PlayAttackSound()
  {
    // Animation event during the heal; the spawned ball gets this unit as parent and targetEnemy
    // as its target.
    if (ValidAttack() == false)
    {
      return;
    }
    
    GameObject healBall = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HealBall);
    healBall.transform.position = healStartPos.position;
    healBall.GetComponent<FireBall>().SetParent(this);
    healBall.GetComponent<FireBall>().TargetEnemy(targetEnemy);
    healBall.transform.forward = enemyTrans.forward;

    EnemySFX.sfx.NagaMageBossBloodLustRelease(enemyTrans);
  }

  public override void EnemyRotation()
  {
    // Rotation happens only while the agent is stopped: while attacking it faces the heal target
    // (rate 10), otherwise the player (rate 15).
    if (navMesh.speed != 0f || stopRotation || eState == EnemyState.Dead)
    {
      return;
    }
    if (eState == EnemyState.Attacking)
    {
      if (targetEnemy != null)
      {
        SlerpTowards(targetEnemy.transform, 10f);
      }
    }
    else
    {
      SlerpTowards(playerTrans.position, 15f);
    }
  }
    
  private void Update()
  {
    if (IsHidden())
    {
      return;
    }

    if (eState == EnemyState.Dead && controller.enabled)
    {
      controller.SimpleMove(enemyTrans.forward * movementSpeed);
      return;
    }

    // While waiting to start or not yet ready, a living unit keeps turning toward the player.
    if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || IsReady() == false)
    {
      if (IsDead() == false)
      {
        SlerpTowards(playerTrans.position, 15f);
      }
      return;
    }

    if (isSpell)
    {
      navMesh.speed = GameConst.ZERO;
      movementSpeed = GameConst.ZERO;
      return;
    }

    if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
    {
      return;
    }

    // Stunned or frozen units skip StuckChecker, so their destination and rotation stay fixed.
    if (sState == SpecialState.Stunned || sState == SpecialState.Frozen)
    {
      return;
    }

    StuckChecker();

    // Busy states skip ResumeRotation; Run and Attacking are cleared by StuckChecker's arrival
    // check and by animation callbacks.
    if (eState == EnemyState.Wait || eState == EnemyState.Wait2 || eState == EnemyState.Run || eState == EnemyState.Attacking)
    {
      return;
    }

    ResumeRotation();
  }

  public override void StuckChecker()
  {
    if (navMesh != null)
    {
      if (knockBacked == false || enemyAnim.IsPlaying("Run"))
      {
        NavMesh(true);
        navMesh.speed = movementSpeed;
      }
    }
    if (eState == EnemyState.Chase && fleePoint != null)
    {
      Vector3 fleeDiff = fleePoint.position - enemyTrans.position;
      float fleeDiffSqrMag = fleeDiff.sqrMagnitude;

      // On arriving within 1 unit of the flee point, a running unit tries to heal; if the run clip
      // isn't playing it picks a new point instead.
      if (fleeDiffSqrMag < 1f)
      {
        if (enemyAnim.IsPlaying("Run"))
        {
          HealStatus();
          HealAlly();
        }
        else
        {
          Run();
        }        
      }
    }
    // The destination is always the flee point; this enemy never paths to the player.
    if (navMesh != null && navMesh.enabled && fleePoint != null)
    {
      navMesh.SetDestination(fleePoint.position);
    }
    EnemyRotation();
  }

  public override IEnumerator WaitBeforeNextAttack(bool attackCount = true)
  {
    // When stunned or frozen the coroutine ends at once with no state change.
    if (sState == SpecialState.None)
    {
      successHit = false;
      ResumeRotation();
      StateChanger(EnemyState.Wait);
      movementSpeed = GameConst.ZERO;
      PlayAnimation("Idle");
      yield return StartCoroutine(WaitForSecondsPausable(attackDelay));
      // Running resumes only if the unit is still waiting and unaffected, so a hit or stun during
      // the delay takes priority.
      if (GetEnemyState() == EnemyState.Wait && sState == SpecialState.None)
      {
        StunEffect(false);
        Run();
      }
    }
  }

  private void Run()
  {
    GetNewFleePoint(GameConst.NEGONE, 60);
    // Speed is set before the state change, so the next StuckChecker passes it to the NavMesh
    // agent.
    movementSpeed = GetMS();
    PlayAnimation("Run");
    StateChanger(EnemyState.Chase);
  }

  public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, 
    bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
  {
    if (IgnoreDamage() || !IsReady())
    {
      return;
    }

    if (damage > 0 && IsSpellDamage(dType))
    {
      damage = ResistanceReduction(damage, isRange);
    }

    if (GetEnemyParticles().IsIceArmorActive())
    {
      Player.player.GetPlayerEffects().FrostSlowPlayer();
    }

    // When DestroyShield returns false the hit stops here, after resistance and the ice-armor slow
    // but before blood, reaction or damage.
    if (DestroyShield() == false)
    {
      return;
    }

    // Blood appears even on an already-dead unit, because this runs before the death check; there
    // is no evade roll for this enemy.
    Blood(damage, isRange, dType);

    if (eState == EnemyState.Dead)
    {
      return;
    }

    // Knockback applies only to melee hits.
    if (!isRange && knockBack)
    {
      EnemyKB();
    }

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
      DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
    }    
  }

  public void AttackEnd()
  {
    // Ending a heal always sends the unit to a new flee point.
    Run();
  }
}
