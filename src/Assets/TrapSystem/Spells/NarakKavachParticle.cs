/*
 * Reuses the homing shot but deals shield damage equal to the player's melee damage and returns to
 * the pool instead of being destroyed, ignoring trigger contacts.
 */
using UnityEngine;

public class NarakKavachParticle : HomingShot
{
	public override void OnTriggerEnter(Collider other){}

	protected override void PlayerAttack(Enemy attackedEnemy)
	{
		attackOnce = false;
		attackedEnemy.DepleteHP(RuneManager.RuneType.DamageShield, Player.DamageType.Spell,
			Player.player.GetAttribute().MeleeDamage, true);
	}
	
	protected override void DestroyProjectile()
	{
		target = null;
		gameObject.SetActive(false);
	}
}
