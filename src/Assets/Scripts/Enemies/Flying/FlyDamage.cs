/*
 * Replaces the dash trigger so every player contact plays the hit sound and deals base damage,
 * with no cooldown or boss branch.
 */
using UnityEngine;

public class FlyDamage : DashDamage {

    public override void OnTriggerEnter(Collider other) {
        if(other.CompareTag(Tags.Tag.Player.ToString())) {
            EnemySFX.sfx.InfantryHit(e.transform);
            Player.player.HPLoss(e, e.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 1, 1);
        }
    }
}
