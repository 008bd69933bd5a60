/*
 * Overrides the orb's launch so it first flies slowly in a random pitched direction, then locks
 * onto the player at higher speed; Interaction does nothing.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class ShrapitHealOrb : OrbObject
{
	protected override IEnumerator RandDir()
	{
		animate = true;
		targetLock = false;
		turnSpeed = 0f;
		speed = OgreUltis.SystemRandValue(5,10);
		rotInc = 60f;
		target = playerTrans.position + playerTrans.up * 1;
		orbTrans.forward = -(target - orbTrans.position).normalized;
		orbTrans.localEulerAngles = new Vector3(OgreUltis.SystemRandValue(-45,-15), OgreUltis.SystemRandValue(0,180), orbTrans.localEulerAngles.z);
		// Equal bounds make this pause a fixed 0.05 seconds.
		yield return new WaitForSeconds(OgreUltis.SystemRandFloat(0.05f,0.05f));
		rotInc = 100f;
		speed = OgreUltis.SystemRandValue(30,50);
		targetLock = true;
	}

	protected override void Interaction(){}
}
