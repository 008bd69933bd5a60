/*
 * Runs several kinds of level trap from one component and branches on obType: blades, turrets,
 * spike tiles, choppers, water pits, barricades, and fire, cold and spread totems. EnableMore
 * restores health and starts the turret firing loop. LoadTrap arms the trap and starts the
 * matching totem loop or the heal loop. Update keeps the shot origin aimed at the player, while
 * the trigger callbacks apply damage or effects. The loops are coroutines that start themselves
 * again after each wait, and isTrapActive, which they share, gates most damage and firing.
 */
using TelriTor;
using System.Collections;
using System.Collections.Generic;
using Tags;
using UnityEngine;

public class LevelTrap : TrapBase
{
    /// <summary>
    /// Seconds the turret waits between shots after reloading. EnableMore sets it from TrapManager
    /// and DelayTurret reads it.
    /// </summary>
    private float minMax = 0;
    /// <summary>
    /// Muzzle for totem shots. When it is set, Update turns it toward the player every frame,
    /// keeping it at its own height.
    /// </summary>
    public Transform shootPos = null;
    /// <summary>
    /// True between the player's trigger enter and exit. DelayDamage repeats only while it stays
    /// true.
    /// </summary>
    private bool isPlayerInside = false;
    /// <summary>
    /// Handle to the running spike damage loop, so a fresh entry can stop the old loop before
    /// starting another.
    /// </summary>
    private Coroutine damageRoutine;

    [Header("Blade")]
    public Spin spinBlade = null;
    public TweenPosition tPos1 = null;
    public TweenPosition tPos2 = null;

    [Header("Turret")]
    public Transform turretShootPos;
    /// <summary>
    /// The visible loaded arrow. ShootArrow hides it and DelayTurret shows it again 0.2 seconds
    /// later.
    /// </summary>
    public GameObject arrowOn;
    /// <summary>
    /// Muzzle effect played on each shot. Its position is also where heal balls spawn.
    /// </summary>
    public ParticleSystem turretShoot;

    [Header("SpikePattern")]
    public TweenColor dangerTween;

    [Header("Chopper")]
    public Transform chopperRot;
    /// <summary>
    /// Chopper spin rate, multiplied by Time.deltaTime each frame so the spin does not depend on
    /// frame rate.
    /// </summary>
    public float rotSpeed;

    /// <summary>
    /// Chooses the extra status from spike contact: None poisons, Pyro burns, and any other value
    /// adds nothing.
    /// </summary>
    public Enemy.SpecialAttack specialAttack = Enemy.SpecialAttack.None;

    /// <summary>
    /// Eight ground-plane vectors that SetDirections rebuilds before each spread shot.
    /// </summary>
    private List<Vector3> directions = new List<Vector3>();

    /// <summary>
    /// Blades start moving at once only when an EnemyManager exists. Every type then caches the
    /// player transform used for aiming and range checks.
    /// </summary>
    public override void Start()
    {
        if (obType == ObstacleType.Blade)
        {
            if (EnemyManager.eManager != null)
            {
                isTrapActive = true;
                tPos1.enabled = true;
                spinBlade.enabled = true;
            }
        }
        AssignPlayerTrans();
    }
    /// <summary>
    /// Arms a spike tile. It restarts the warning tint from its beginning, then enables the nav
    /// obstacle and collider so enemies path around the tile and the player can trigger it.
    /// </summary>
    public void SpikeOn()
    {
        dangerTween.ResetToBeginning();
        dangerTween.PlayForward();
        isTrapActive = true;
        if (navObstacle != null)
            navObstacle.enabled = true;
        bCollider.enabled = true;
        if (spikeAnim != null)
        {
            spikeAnim.Play("SpikeOn");
        }
    }
    /// <summary>
    /// The retract animation plays only if the spike was armed, so a second call does not replay
    /// it. The collider and nav obstacle are switched off either way.
    /// </summary>
    public void SpikeOff()
    {
        if (isTrapActive)
        {
            if (spikeAnim != null)
            {
                spikeAnim.Play("SpikeOff");
            }
        }
        dangerTween.PlayReverse();
        isTrapActive = false;
        if (navObstacle != null)
            navObstacle.enabled = false;
        bCollider.enabled = false;
    }
    public override void ResetTrap()
    {
        // A negative speed plays TurretStart backwards, folding the turret to its start pose
        // before the base reset runs.
        spikeAnim["TurretStart"].speed = -1;
        spikeAnim.Play("TurretStart");
        base.ResetTrap();
    }
    private void ChopperRot()
    {
        if (chopperRot != null)
        {
            if (isTrapActive && visible)
            {
                // Spins about the chopper's own forward axis by deltaTime times rotSpeed, and only
                // while the trap is active and visible.
                chopperRot.RotateAround(chopperRot.forward,
                    Time.deltaTime * rotSpeed);
            }
        }
    }
    /// <summary>
    /// Only turrets that have an animation take the first branch: they fold, disarm, read a fresh
    /// shot delay and start the endless firing loop. Every call then restores full HP and shows
    /// offObjects again.
    /// </summary>
    public override void EnableMore()
    {
        if (obType == ObstacleType.Turret)
        {
            if (spikeAnim != null)
            {
                ResetTrap();
                isTrapActive = false;
                minMax = TrapManager.trapManager.GetTurretDelay();
                StartCoroutine(DelayTurret());
            }
        }

        trapHP = maxHp;

        foreach (GameObject g in offObjects)
        {
            g.SetActive(true);
        }

        // Totems vibrate and buff traps play Hit. Neither step checks spikeAnim for null, so these
        // types need an Animation component.
        if (obType == ObstacleType.FireTotem || obType == ObstacleType.ColdTotem
            || obType == ObstacleType.SpreadTotem)
        {
            spikeAnim.Play("Vibrate1");
        }
        
        if (bType != BuffType.None)
        {
            spikeAnim.Play("Hit");
        }
    }
    /// <summary>
    /// Flattens the target to the muzzle's height so the turn stays horizontal. Each call covers
    /// deltaTime times rotSpeed of the remaining angle; for example, a 0.016 s frame at speed 10
    /// closes about 16% of the gap.
    /// </summary>
    public void SlerpTowards(Transform target, float rotSpeed = 10)
    {
        Vector3 relativePos = new Vector3(target.position.x, shootPos.position.y, target.position.z)
            - shootPos.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        shootPos.rotation = Quaternion.Slerp(shootPos.rotation, rotation, Time.deltaTime * rotSpeed);
    }
    public override void Update()
    {
        HpUpdate();
        if (obType == ObstacleType.Chopper)
        {
            ChopperRot();
        }
        if (shootPos != null)
        {
            SlerpTowards(playerTrans);
        }
        // Whenever IsSpike reports true, the trap is re-armed every frame.
        if (IsSpike())
        {
            isTrapActive = true;
        }
        
        // Unbuffed turrets are skipped. For any other armed trap, the HP bar is hidden once no
        // creatures remain, unless the highlight is hovered.
        if (!(obType == ObstacleType.Turret && bType == BuffType.None))
        {
            if (isTrapActive)
            {
                if (EnemyManager.eManager.GetCreatureCount() <= 0)
                {            
                    if (highlight != null && !highlight.IsHovered())
                    {
                        LoadHpBar(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only totems with HP left can fire, and only with the player within 9 units. Comparing the
    /// squared distance to 81 avoids a square root.
    /// </summary>
    public override bool CanShoot()
    {
        Vector3 dirVec = playerTrans.position - transform.position;
        float sqrMagnitude = dirVec.sqrMagnitude;

        if (trapHP > 0 && sqrMagnitude < 81f)
        {
            if (obType == ObstacleType.FireTotem || obType == ObstacleType.SpreadTotem
                || obType == ObstacleType.ColdTotem)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Arms the trap and returns its buff type. Turrets play TurretStart forwards, undoing
    /// ResetTrap's reverse, while other types show their HP bar and offObjects. Each call starts a
    /// new totem or heal loop, so a second call runs two at once.
    /// </summary>
    public override BuffType LoadTrap()
    {
        isTrapActive = true;
        if (obType == ObstacleType.Turret)
        {
            highlight.Ready(true);
            spikeAnim["TurretStart"].speed = 1;
            spikeAnim.Play("TurretStart");
        }
        else
        {
            LoadHpBar(true);
            foreach (GameObject g in offObjects)
            {
                g.SetActive(true);
            }
        }

        if (obType == ObstacleType.FireTotem)
        {
            StartCoroutine(DelayFireTotem());
        }
        else if (obType == ObstacleType.ColdTotem)
        {
            StartCoroutine(DelayColdTotem());
        }
        else if (obType == ObstacleType.SpreadTotem)
        {
            StartCoroutine(DelaySpreadTotem());
        }

        if (bType == BuffType.RegenBuff)
        {
            StartCoroutine(CheckForHeal());
        }

        return bType;
    }
    /// <summary>
    /// Once a second while the trap is active, sends a pooled heal ball from the muzzle toward one
    /// random healable enemy in the player's current room. With no room or no healable enemy, it
    /// only waits and checks again.
    /// </summary>
    private IEnumerator CheckForHeal()
    {
        if (Player.player.GetRoom() != null)
        {
            List<Enemy> enemyList = Player.player.GetRoom().FilteredEnemies();
            List<Enemy> enemies = new List<Enemy>();
            foreach (Enemy e in enemyList)
            {
                if (e.CanBeHealed())
                {
                    enemies.Add(e);
                }
            }
            if (enemies.Count > 0)
            {
                int randE = OgreUltis.SystemRandValue(enemies.Count);
                Enemy targetEnemy = enemies[randE];

                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HealBall, false);
                temp.transform.position = turretShoot.transform.position;
                temp.GetComponent<FireBall>().TargetEnemy(targetEnemy);
            }
        }
        yield return new WaitForSeconds(1);
        if (isTrapActive)
        {
            StartCoroutine(CheckForHeal());
        }
    }
    /// <summary>
    /// Fires one pooled arrow from turretShootPos along its facing with knockback 5, and hides the
    /// loaded arrow until DelayTurret restores it.
    /// </summary>
    private void ShootArrow()
    {
        turretShoot.Play();
        arrowOn.SetActive(false);
        GameObject tempArrow = null;
        tempArrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.TrapArrow, false);
        tempArrow.transform.position = turretShootPos.position;
        tempArrow.GetComponent<Arrow>().AssinKnockBack(5);
        tempArrow.transform.forward = turretShootPos.forward;
    }
    /// <summary>
    /// Runs the spike damage loop while the player is inside with no trap-escape charge. Each tick
    /// applies a hit effect, poison or burn per specialAttack, and spike damage along the player's
    /// facing. It then records the trap on the end screen, waits one pausable second and restarts.
    /// Leaving or gaining trap escape ends the chain at the next tick.
    /// </summary>
    private IEnumerator DelayDamage()
    {
        if (isPlayerInside)
        {
            if (ArmoryManager.aManager.GetTrapEscape() <= 0)
            {
                Player.player.GetPlayerEffects().ArrowSlashHit(null);
                if (specialAttack == Enemy.SpecialAttack.None)
                {
                    Player.player.GetPlayerEffects().Poisonned(null);
                }
                else if(specialAttack == Enemy.SpecialAttack.Pyro)
                {
                    Player.player.GetPlayerEffects().Burnt(null);
                }
                Player.player.HPLoss(null, 
                    TrapManager.trapManager.GetSpikeDamage(), 
                    Enemy.SpecialAttack.None,
                    Player.player.transform.forward, 5, 1);
                EndScreenUI.endScreen.KilledUnit(this);
                yield return StartCoroutine(WaitForSecondsPausable(1));
                // Stores the new handle so that a re-entry can stop this chain.
                damageRoutine = StartCoroutine(DelayDamage());
            }
        }
    }
    public override void OnTriggerEnter(Collider other)
    {
        // With trap escape active, the player's entry is ignored before the base handler runs.
        if (ArmoryManager.aManager.GetTrapEscape() > 0
            && other.gameObject.tag == Tag.Player.ToString())
        {
            return;
        }

        base.OnTriggerEnter(other);
        if (other.gameObject.tag == Tag.Player.ToString()) 
        {
            if (IsSpike())
            {
                if (isTrapActive)
                {
                    // Entering again while already inside does not start a second damage loop.
                    if (!isPlayerInside)
                    {
                        isPlayerInside = true;
                        if (damageRoutine != null)
                        {
                            StopCoroutine(damageRoutine);
                        }
                        damageRoutine = StartCoroutine(DelayDamage());
                    }
                }
            }
            // Choppers hit on every entry, with no cooldown.
            if (obType == ObstacleType.Chopper)
            {
                if (isTrapActive)
                {
                    Player.player.GetPlayerEffects().ArrowSlashHit(null);
                    EnemySFX.sfx.InfantryHit(transform);
                    Player.player.HPLoss(null, 
                        TrapManager.trapManager.GetSpikeDamage(), 
                        Enemy.SpecialAttack.None,
                        Player.player.transform.forward, 5, 1);
                    EndScreenUI.endScreen.KilledUnit(this);
                }
            }
            // SpikePattern deals one hit per entry. OnTriggerExit must clear isPlayerInside before
            // it can hit again.
            if (obType == ObstacleType.SpikePattern)
            {
                if (isTrapActive)
                {
                    if (!isPlayerInside)
                    {
                        isPlayerInside = true;
                        Player.player.GetPlayerEffects().ArrowSlashHit(null);
                        Player.player.HPLoss(null, 
                            TrapManager.trapManager.GetSpikeDamage(),
                            Enemy.SpecialAttack.None,
                            Player.player.transform.forward, 5, 1);
                    }
                }
            }
            // Set for every trap type, so the spike and SpikePattern checks see the player as
            // present until exit.
            isPlayerInside = true;
            // Water pits slow the player instead of damaging them; OnTriggerExit lifts the slow.
            if (obType == ObstacleType.WaterPit)
            {
                Player.player.GetPlayerEffects().FrostSlow(true);
            }
            else
            {
                if (ArmoryManager.aManager.GetTrapEscape() > 0)
                {
                    return;
                }
                if (obType == ObstacleType.Turret)
                {
                    // Turrets without an animation act as contact hazards, dealing turret damage
                    // with no knockback direction.
                    if (spikeAnim == null)
                    {
                        Player.player.GetPlayerEffects().ArrowSlashHit(null);
                        Player.player.HPLoss(null,
                            TrapManager.trapManager.GetTurretDamage(),
                            Enemy.SpecialAttack.None,
                            Vector3.zero, 0, 1);
                    }
                }
                else if (obType == ObstacleType.Blade)
                {
                    if (isTrapActive)
                    {
                        Player.player.GetPlayerEffects().ArrowSlashHit(null);
                        EnemySFX.sfx.InfantryHit(transform);
                        Player.player.HPLoss(null,
                            TrapManager.trapManager.GetBladeDamage(),
                            Enemy.SpecialAttack.None,
                            Vector3.zero, 0, 1);
                        EndScreenUI.endScreen.KilledUnit(this);
                    }
                }
            }
        }
        // Barricades absorb player arrows. Each arrow is deactivated and costs one HP, and at zero
        // HP the barricade disables itself.
        if (other.gameObject.tag == Tag.PlayerArrow.ToString())
        {
            if (obType == ObstacleType.Barricade)
            {
                other.gameObject.SetActive(false);
                --trapHP;
                if (trapHP <= 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Flips the blade's travel. If the tween rests at its end it plays back, otherwise it plays
    /// forward, so a call made mid-travel plays forward.
    /// </summary>
    public void Reverse()
    {
        if (obType == ObstacleType.Blade)
        {
            if (tPos1.value == tPos1.to)
            {
                tPos1.PlayReverse();
            }
            else
            {
                tPos1.PlayForward();
            }
        }
    }
    /// <summary>
    /// Clearing the flag ends DelayDamage at its next tick and lets SpikePattern hit again on the
    /// next entry.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Tag.Player.ToString())
        {
            isPlayerInside = false;
            if(obType == ObstacleType.WaterPit)
            {
                Player.player.GetPlayerEffects().FrostSlow(false);
            }
        }
    }
    /// <summary>
    /// Firing loop that never ends by itself. It fires when active, reloads the arrow after 0.2 s,
    /// then waits minMax seconds; for example, minMax 2 gives one shot every 2.2 s. An inactive
    /// turret keeps cycling without firing.
    /// </summary>
    private IEnumerator DelayTurret()
    {
        if (isTrapActive)
        {
            ShootArrow();
        }
        yield return new WaitForSeconds(0.2f);
        arrowOn.SetActive(true);
        yield return new WaitForSeconds(minMax);
        StartCoroutine(DelayTurret());
    }
    /// <summary>
    /// After each zero-length pausable wait, runs the blades while creatures remain and stops them
    /// once the count reaches zero.
    /// </summary>
    private IEnumerator Blades()
    {
        yield return StartCoroutine(WaitForSecondsPausable(0));
        if (EnemyManager.eManager.GetCreatureCount() > 0)
        {
            isTrapActive = true;
            tPos1.enabled = true;
            spinBlade.enabled = true;
        }
        else
        {
            isTrapActive = false;
            tPos1.enabled = false;
            spinBlade.enabled = false;
        }
        StartCoroutine(Blades());
    }
    /// <summary>
    /// Waits the fire-totem attack interval, fires one pooled ball along the muzzle if CanShoot
    /// allows, and repeats until trapHP reaches zero.
    /// </summary>
    private IEnumerator DelayFireTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetFireTotemAS()));
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                turretShoot.Play();
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireTotemBall, false);
                temp.transform.position = shootPos.position;
                temp.transform.forward = shootPos.forward;
            }
            StartCoroutine(DelayFireTotem());
        }
    }
    /// <summary>
    /// Same loop as the fire totem, with the cold-totem interval and projectile.
    /// </summary>
    private IEnumerator DelayColdTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetColdTotemAS()));
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                turretShoot.Play();
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdTotemBall, false);
                temp.transform.position = shootPos.position;
                temp.transform.forward = shootPos.forward;
            }
            StartCoroutine(DelayColdTotem());
        }
    }
    /// <summary>
    /// Same loop again, but each shot is SpreadShot's ring of eight balls, timed by the spread
    /// interval.
    /// </summary>
    private IEnumerator DelaySpreadTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetSpreadFireTotemAS()));
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                SpreadShot();
            }
            StartCoroutine(DelaySpreadTotem());
        }
    }
    /// <summary>
    /// Builds eight unit vectors 45 degrees apart in the XZ plane, starting at +X: (1,0,0), then
    /// about (0.71,0,0.71), then (0,0,1), and so on.
    /// </summary>
    private void SetDirections()
    {
        directions.Clear();
        float angle = 0;
        for (int i = 0; i < 8; ++i)
        {
            Vector3 newDirection = new Vector3(Mathf.Cos(angle * Mathf.PI / 180),
                0, Mathf.Sin(angle * Mathf.PI / 180));
            directions.Add(newDirection);
            angle += 45;
        }
    }
    /// <summary>
    /// Each ball faces shootPos.forward plus one ring vector, not the ring vector alone. For
    /// example, forward (0,0,1) plus (1,0,0) points that ball along (1,0,1).
    /// </summary>
    private void SpreadShot()
    {
        turretShoot.Play();
        SetDirections();
        for (int i = 0; i < directions.Count; ++i)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireTotemBall, false);
            temp.transform.position = shootPos.position;
            temp.transform.forward = shootPos.forward + directions[i];
        }
    }
}
