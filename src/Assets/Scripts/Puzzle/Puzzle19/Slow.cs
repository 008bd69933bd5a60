/*
 * Lives for lifeTime seconds after being enabled, timed with a pausable wait, then deactivates
 * itself; while active, a player entering its trigger gets the Frozen effect.
 */
using UnityEngine;
using System.Collections;

public class Slow : OgreBehaviour {

	bool isAsuraInside;
	public float lifeTime = 5f;
	public float slow = 0.4f;

	public override void EnableMore () 
	{
		StartCoroutine(Smoked());
	}

	IEnumerator Smoked()
	{
		yield return StartCoroutine(WaitForSecondsPausable(lifeTime));

		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(Tags.Tag.Player.ToString()))
		{
			Player.player.GetPlayerEffects().Frozen();
		}
	}
}
