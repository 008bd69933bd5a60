/*
 * A spike tile that both the player and enemies can touch, switched by Collider. Enabling it opens
 * a 0.2 second window in which entering enemies take spike damage, then turns on the nav obstacle.
 * The player takes damage every second while inside unless a trap-escape charge is held. WarningOn
 * and WarningOff tint the tile.
 */
using TelriTor;
using System.Collections;
using Tags;
using UnityEngine;

public class Spike : TrapBase
{
    private bool isPlayerInside = false;
    public TweenColor dangerTween;
    /// <summary>
    /// True only during the 0.2 s after the spikes rise; enemies that enter in that time are
    /// damaged.
    /// </summary>
    private bool enemyKB = false;
    private Coroutine damageRoutine;
    public Enemy.SpecialAttack specialAttack = Enemy.SpecialAttack.None;
    public override void Start()
    {
        AssignPlayerTrans();
        // Always armed, so the collider state alone turns the spike on and off.
        isTrapActive = true;
    }
    /// <summary>
    /// Disabling stops every coroutine on this object, ending both the rise window and the damage
    /// loop, and clears the flags so the next rise starts fresh.
    /// </summary>
    public void Collider(bool enable)
    {
        bCollider.enabled = enable;
        if (enable)
        {
            StartCoroutine(DelayOn());
        }
        else
        {
            enemyKB = false;
            isPlayerInside = false;
            StopAllCoroutines();
            navObstacle.enabled = false;
        }
    }
    public void WarningOn()
    {
        if (dangerTween != null)
        {
            dangerTween.PlayForward();
        }
    }
    public void WarningOff()
    {
        if (dangerTween != null)
        {
            dangerTween.PlayReverse();
        }
    }
    /// <summary>
    /// The nav obstacle is enabled only after the enemy damage window closes.
    /// </summary>
    private IEnumerator DelayOn()
    {
        enemyKB = true;
        yield return new WaitForSeconds(0.2f);
        enemyKB = false;
        navObstacle.enabled = true;
    }
    /// <summary>
    /// The same one-second loop as in LevelTrap, applying poison for None and burn for Pyro.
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
                damageRoutine = StartCoroutine(DelayDamage());
            }
        }
    }
    public override void OnTriggerEnter(Collider other)
    {
        // Trap escape blocks only player damage; the enemy damage below still applies.
        if (ArmoryManager.aManager.GetTrapEscape() <= 0)
        {
            if (other.gameObject.CompareTag(Tag.Player.ToString()))
            {
                if (IsSpike())
                {
                    if (isTrapActive)
                    {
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
            }
        }
        if (other.gameObject.CompareTag(Tag.Enemy.ToString()))
        {
            if (enemyKB)
            {
                float dmg = TrapManager.trapManager.GetSpikeEnemyDamage();
                // A non-positive configured damage is passed to DepleteHP as -1.
                if (dmg <= 0)
                {
                    dmg = -1;
                }
                other.GetComponent<Enemy>().DepleteHP(
                    RuneManager.RuneType.None, Player.DamageType.None,
                    dmg, true, false, false, Player.Hand.None);
            }
        }
    }
    /// <summary>
    /// Ends the damage loop at its next tick.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(Tag.Player.ToString()))
        {
            isPlayerInside = false;
        }
    }
}
