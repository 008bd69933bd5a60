using UnityEngine;
using System.Collections;
using TelriTor;

// An orb of xp (ObjectPooler's "Orb", that PlayerProgression.DropOrbs lets out of the dead, pots and chests): it
// bursts out, flies into the Asura and gives him its quarter of an xp point.
public class ExpOrb : OrbObject
{
	[SerializeField]
	private float xp = 0.25f;

	protected override IEnumerator RandDir()
	{
		animate = true;
		targetLock = false;
		turnSpeed = 0f;
		speed = startSpeed.GetRand();
		rotInc = 60f;
		target = playerTrans.position + playerTrans.up * 1;
		orbTrans.forward = -(target - orbTrans.position).normalized;
		orbTrans.localEulerAngles = new Vector3(OgreUltis.SystemRandValue(-45, -15), OgreUltis.SystemRandValue(0, 180), orbTrans.localEulerAngles.z);
		yield return new WaitForSeconds(delay.GetRand());
		rotInc = 100f;
		speed = endSpeed.GetRand();
		targetLock = true;
	}

	protected override void Interaction()
	{
		PlayerProgression.progress.CalculateXp(xp);
	}
}
