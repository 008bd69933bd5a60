/*
 * Turns the monkey boss's animation events into gameplay effects, as the "Call During An Anim"
 * note says. Most methods only forward to the MonkeyBoss in boss, which holds the fight state. The
 * rest act here directly: they switch the third weapon trail, place pooled ground-hit particles at
 * the serialized transforms, or play a sound at this object's transform. A few forwards add a
 * guard or a fixed order, such as Shake checking ValidAttack first and DeathBlast turning the
 * charge effect off before the explosion.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Belongs on the object whose Animation fires the events, with boss set to the MonkeyBoss they
/// drive; PauseAnim reads that Animation from this same object.
/// </summary>
public class MonkeyBossAnimationEvents : OgreBehaviour {
    public MonkeyBoss boss;
    /// <summary>
    /// Third weapon trail, switched here by TrailOn3 and TrailOff3, while the first two trails are
    /// switched through the boss.
    /// </summary>
    [SerializeField] private MeleeWeaponTrail trail3;
    [SerializeField] private Transform hammerHitTrans;
    [SerializeField] private Transform transformHitPos;
    [SerializeField] private Transform pickTrans;
      

    public void AttackStarted() {
    }

    /// <summary>
    /// Spawns the demon-monkey ground hit at pickTrans and a rock burst on the same spot; the
    /// second effect copies the first one's position, so the two always coincide.
    /// </summary>
    public void PickUp() {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitDemonMonkey);
            temp.transform.position = pickTrans.position;
        GameObject temp2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitRock);
            temp2.transform.position = temp.transform.position;
    }

    /// <summary>
    /// Shakes the screen first, then the boss spawns its entrance particle and plays the landing
    /// sound.
    /// </summary>
    public void Land() {
        boss.ScreenShake();
        boss.Land();
    }

    public void LeftSlam() {
        boss.LeftSlam();
    }

    public void DeathCharge() {
        boss.DeathCharge();
    }

    public void Collision() {
        boss.Collisions(true);
    }

    public void Reinforce() {
        boss.Reinforcements();
    }

    public void RightSlam() {
        boss.RightSlam();
    }

    private void GroundSlam() {
       EnemySFX.sfx.VanaraMainBossGroundSlam(transform);
    }

    private void Punch() {
        EnemySFX.sfx.VanaraMainBossPunch(transform);
    }

    // Call During An Anim
    #region ATTACK

    public void AttackFinished() {
        boss.AttackFinished();
    }

    #endregion // ATTACK

    #region MOVEMENT
    public void MoveAhead() {
        boss.MoveAhead();
    }

    public void Stop() {
        boss.Stop();
    }

    public void Reaction() {
        boss.ReactionEnd();
    }

    public void StopRot() {
        boss.StopRotation();
    }

    /// <summary>
    /// The 4 is passed straight to the boss's AnimMoveBack.
    /// </summary>
    public void MoveBack() {
        boss.AnimMoveBack(4);
    }

    public void Halt() {
        boss.Halt();
    }

    public void Slam() {
        boss.DemonSlam();
    }

    public void BolderRain() {
        boss.BolderRain();
    }

    public void BolderRainStart() {
        boss.BolderRainStart();
    }

    public void BolderRainEnd() {
        boss.BolderRainEnd();
    }

    #endregion // MOVEMENT

    #region WEAPONS

    public void TrailOn() {
        boss.WeaponTrailOn();
    }

    public void TrailOff() {
        boss.WeaponTrailOff();
    }

    public void TrailOn2() {
        boss.WeaponTrail2On();
    }

    public void TrailOff2() {
        boss.WeaponTrail2Off();
    }

    /// <summary>
    /// Emit stays true until TrailOff3 runs; MonkeyBoss never touches this trail.
    /// </summary>
    public void TrailOn3() {
        trail3.Emit = true;
    }

    public void TrailOff3() {
        trail3.Emit = false;
    }
    #endregion // WEAPONS

    #region GROWTH

    public void OverGrowth() {
        boss.OverGrowth();
    }
    #endregion // GROWTH

    #region FOG

    public void FogOfWar() {
        boss.FogOfWarOn();
    }

    #endregion // FOG

    #region PARTICLES
    public void LeftHandAttackParticle() {
        boss.DemonLeftAttackParticle();
    }

    public void LeftHandAttackParticleEnd() {
        boss.DemonLeftAttackParticleEnd();
    }

    public void RightHandAttackParticle() {
        boss.DemonRightAttackParticle();
    }

    public void RightHandAttackParticleEnd() {
        boss.DemonRightAttackParticleEnd();
    }

    public void AttackParticleOff() {
        boss.AttackParticleOff();
    }
    #endregion // PARTICLES

    /// <summary>
    /// Unlike ScreenShake, this shakes the camera only when boss.ValidAttack() passes, and it calls
    /// GameCam directly rather than the boss's ScreenShake.
    /// </summary>
    public void Shake() {
        if(!boss.ValidAttack()) {
            return;
        }
        GameCam.cam.ShakeCam();
    }

    /// <summary>
    /// Sets every state of this object's Animation to speed 0 for 0.6 seconds of scaled time, then
    /// back to 1. After that, boss.SetAnims reapplies the stat-based speeds to the boss's current
    /// Animation.
    /// </summary>
    private IEnumerator PauseAnim() {
        foreach (AnimationState anim in GetComponent<Animation>()) {
            anim.speed = 0;
        }
            yield return new WaitForSeconds(0.6f);
        foreach (AnimationState anim in GetComponent<Animation>()) {
            anim.speed = 1;
        }
        boss.SetAnims();
    }

    public void ScaleUP() {
        boss.ScaleUP();
    }

    public void Attack() {
        boss.PlayAttackSound();
    }

    public void DemonAttack() {
        boss.DemonPlayAttackSound();
    }

    public void AttackParticle() {
        boss.AttackParticle();
    }

    public void Explode() {
        boss.FinishHimSooner();
    }

    public void Exp() {
        boss.OrbDrop();
    }

    public void ThrowPrepare() {
        boss.ThrowStart();
    }

    public void Throw() {
        boss.Throw();
    }

    public void FrontFoot() {
        boss.RandVanaraFootStepFront();
    }

    public void BackFoot() {
        boss.RandVanaraFootStepBack();
    }

    public void DeathAnticipationSFX() {
        boss.DeathAnticipationSFX();
    }

    public void DeathSFX() {
        boss.DeathSFX();
    }

    /// <summary>
    /// Runs in this order: the charge effect goes off, the explosion object comes on, and then the
    /// boss's own DeathBlast runs.
    /// </summary>
    public void DeathBlast() {
        boss.DeathChargeOff();
        boss.DeathExplode();
        boss.DeathBlast();
    }

    public void ScreenShake() {
        boss.ScreenShake();
    }

    /// <summary>
    /// Shakes the screen, then drops a pooled boss ground hit and a rock burst at transformHitPos.
    /// </summary>
    public void TransformHit() {
        ScreenShake();
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MonkeyBossGroundHit);
            temp.transform.position = transformHitPos.position;
        GameObject temp2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitRock);
            temp2.transform.position = temp.transform.position;
    }

    /// <summary>
    /// The ground hit comes from ObjectPooler, not ParticlePooler, so it is a pooled object; the
    /// two particle bursts are placed at its position near the hammer.
    /// </summary>
    public void HitTrans() {
        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.GroundHit);
            temp.transform.position = hammerHitTrans.position;
        GameObject temp2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
            temp2.transform.position = temp.transform.position;
        GameObject temp3 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitRock);
            temp3.transform.position = temp.transform.position;
    }

    private void BodyThud() {
        EnemySFX.sfx.VanaraMainBossSummonMonkeyBodyThud(transform);
    }

    /// <summary>
    /// Damages through the boss's InflictDamage with no rune and no damage type, then flashes white
    /// for 0.25 seconds. The flicker coroutine runs on this component, so it stops if this object
    /// is deactivated.
    /// </summary>
    public void BossInflictDamage() {
        ScreenShake();
        boss.InflictDamage(RuneManager.RuneType.None, Player.DamageType.None);
        StartCoroutine(boss.ColorFlicker(Color.white, .25f));
    }

    /// <summary>
    /// Cry and Screem both shake the screen before their sound.
    /// </summary>
    private void Cry() {
        ScreenShake();
        EnemySFX.sfx.VanaraMainBossSummonMonkeyMonkeyCry(transform);
    }

    private void Screem() {
        ScreenShake();
        EnemySFX.sfx.VanaraMainBossTransformationMonkeyScream(transform);
    }

    private void DemonTransform() {
        EnemySFX.sfx.VanaraMainBossTransformationTransform(transform);
    }

    private void VanaraMainbossTransformationGroundHit() {
        EnemySFX.sfx.VanaraMainbossTransformationGroundHit(transform);
    }

    /// <summary>
    /// Reuses the elephant hammer slam sound for the ground swing.
    /// </summary>
    private void GroundSwing() {
        EnemySFX.sfx.ElephantHammerSlam(transform);
    }

    private void NormalSwing() {
        EnemySFX.sfx.HammerWoosh(transform);
    }
}
