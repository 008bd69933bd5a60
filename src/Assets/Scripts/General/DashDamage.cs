/*
 * Deals an enemy's dash damage on player contact, then blocks further hits for one second through
 * a coroutine-reset flag; re-enabling clears any running cooldown.
 */
using UnityEngine;
using System.Collections;

public class DashDamage : MonoBehaviour {

	public Enemy e;
	private bool canDamage;

    private void OnEnable() {
        // Stops a cooldown still running from before, so the dash can hit at once.
        StopAllCoroutines();
        canDamage = true;
    }

    public virtual void OnTriggerEnter(Collider other) {
		if(canDamage && other.gameObject.CompareTag(Tags.Tag.Player.ToString())) {
            e.DashColliderHit();
            EnemySFX.sfx.InfantryHit(e.transform);
            Player.player.GetPlayerEffects().ArrowSlashHit(e);
            // Bosses use a separate damage value with the player's facing as direction; other
            // enemies get a status check and a direction from player to collider.
            if(e.IsBoss())
                Player.player.HPLoss(e, e.GetDamage4(), Enemy.SpecialAttack.None, Player.player.transform.forward, 10, 1);
            else {
                e.StatusEffectCheck();
                Player.player.HPLoss(e, e.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 5, 1);
            }
            StartCoroutine(DelayDamage());
        }
	}

    private IEnumerator DelayDamage() {
        canDamage = false;
        yield return new WaitForSeconds(1f);
        canDamage = true;
    }
}
