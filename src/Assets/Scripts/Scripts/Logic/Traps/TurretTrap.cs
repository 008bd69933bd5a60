/*
 * Runs an arrow-firing trap. For the Turret type, OnEnable resets it to inactive and starts an
 * endless loop that fires a pooled knockback arrow from shootPos after each turret delay while
 * isTrapActive is set, and LoadTrap turns it active. Other types get a health bar and their
 * objects when loaded.
 */
using System.Collections;
using UnityEngine;

public class TurretTrap : TrapBase
{
    [SerializeField] [Header("Turrent Data")] private Transform shootPos;
    [SerializeField] private ParticleSystem turretShoot;

    private void OnEnable()
    {
        if(obType == ObstacleType.Turret)
        {
            ResetTrap();
            isTrapActive = false;
            // Each loop step checks isTrapActive before shooting, so the loop idles until LoadTrap
            // and again after death.
            StartCoroutine(DelayTurret());
        }
        trapHP = maxHp;
        foreach (GameObject o in offObjects)
        {
            o.SetActive(true);
        }
    }

    private void Update()
    {
        HpUpdate();
    }

    public override BuffType LoadTrap()
    {
        isTrapActive = true;
        if (obType == ObstacleType.Turret)
        {
            highlight.Ready(true);
        }
        else
        {
            LoadHpBar(true);
            foreach (GameObject o in offObjects)
            {
                o.SetActive(true);
            }
        }
        return bType;
    }

    void ShootArrow()
    {
        turretShoot.Play();
        GameObject temp = null;
        temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.TrapArrow);
        temp.transform.position = shootPos.position;
        temp.GetComponent<Arrow>().AssinKnockBack(5);
        temp.transform.forward = shootPos.forward;
    }

    IEnumerator DelayTurret()
    {
        if(isTrapActive) ShootArrow();
        yield return new WaitForSeconds(TrapManager.trapManager.GetTurretDelay());
        StartCoroutine(DelayTurret());
    }
}
