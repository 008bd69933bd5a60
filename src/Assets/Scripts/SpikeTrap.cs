/*
 * A simpler spike trap that only damages the player. Entering an armed spike starts a one-second
 * damage loop that runs until the player leaves or gains trap escape. OnEnable restores HP and
 * offObjects, and Update re-arms spike types every frame.
 */
using System.Collections;
using Tags;
using UnityEngine;

public class SpikeTrap : TrapBase
{
    private float minMax = 0;
    private bool isPlayerInside = false;
    private Coroutine damageRoutine;
    public TweenColor dangerTween;

    private void Start()
    {
        AssignPlayerTrans();
    }
    public ObstacleType GetObType()
    {
        return obType;
    }
    private void ResetTrap()
    {
        base.ResetTrap();
    }

    /// <summary>
    /// Runs on every activation, so a reused trap starts at full HP with offObjects shown.
    /// </summary>
    private void OnEnable()
    {
        trapHP = maxHp;
        
        foreach (GameObject g in offObjects)
        {
            g.SetActive(true);
        }
    }
    public override void Update()
    {
        HpUpdate();
        if (IsSpike())
        {
            isTrapActive = true;
        }
    }
    /// <summary>
    /// Arms the trap, shows offObjects and returns the buff type. No HP bar or firing loop starts
    /// here.
    /// </summary>
    public override BuffType LoadTrap()
    {
        isTrapActive = true;


        foreach (GameObject g in offObjects)
        {
            g.SetActive(true);
        }
        
        return bType;
    }
    /// <summary>
    /// Hits once per pausable second while the player is inside, with no poison or burn.
    /// </summary>
    private IEnumerator DelayDamage()
    {
        if (isPlayerInside)
        {
            if (ArmoryManager.aManager.GetTrapEscape() <= 0)
            {
                Player.player.GetPlayerEffects().ArrowSlashHit(null);
                Player.player.HPLoss(null, TrapManager.trapManager.GetSpikeDamage(),
                    Enemy.SpecialAttack.None, 
                    Player.player.transform.forward, 5, 1);
                EndScreenUI.endScreen.KilledUnit(this);
                yield return StartCoroutine(WaitForSecondsPausable(1));
                damageRoutine = StartCoroutine(DelayDamage());
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // With trap escape active, all trigger handling is skipped for every collider, including
        // the base handler.
        if (ArmoryManager.aManager.GetTrapEscape() > 0)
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
            // Set for every player entry, even when no damage loop started.
            isPlayerInside = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Tag.Player.ToString())
        {
            isPlayerInside = false;
            if (obType == ObstacleType.WaterPit)
            {
                Player.player.GetPlayerEffects().FrostSlow(false);
            }
        }
    }
}
