/*
 * Orb that starts a slow motion when enabled and leaves at a random tilt. After a random delay it
 * speeds up and locks on, and its interaction reports the steal to the player's spell.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class DamageStealOrb : OrbObject 
{
	public override void EnableMore()
	{
		base.EnableMore();
		GameManager.gManager.SetSlowMo(0.2f, 1, 0);
	}

	override protected IEnumerator RandDir()
	{
		animate = true;
		targetLock = false;
		
		turnSpeed = 0f;

		speed = startSpeed.GetRand();
		rotInc = 60f;
		target = playerTrans.position+playerTrans.up*1;

		orbTrans.forward = -(target-orbTrans.position).normalized;
		
		// Overwrites the pitch and yaw that the forward assignment just set and keeps only roll:
		// pitch comes from -45..-15 and yaw from 0..180.
		orbTrans.localEulerAngles = new Vector3(OgreUltis.SystemRandValue(-45, -15), OgreUltis.SystemRandValue(0, 180), orbTrans.localEulerAngles.z);

		yield return new WaitForSeconds(delay.GetRand());
		
		rotInc = 100f;
		speed = endSpeed.GetRand();
		
		targetLock = true;
	}
	protected override void Interaction()
	{
		Player.player.GetSpell().DamageStolen();
	}
}
