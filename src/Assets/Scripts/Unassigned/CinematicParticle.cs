/*
 * When enabled, hides a particle object, shows it once a delay has passed, and hides it again
 * after a set duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiteToStudio;

public class CinematicParticle : OgreBehaviour 
{
	[SerializeField]
	private GameObject particle;

	[SerializeField]
	private float duration;

	[SerializeField]
	private float delay;

	public override void EnableMore()
	{
		StartCoroutine(Duration());
	}


	private IEnumerator Duration()
	{
		// Forced off first so each enable runs the cycle from the hidden state, even if it was
		// left visible.
		particle.SetActive(false);

		yield return new WaitForSeconds(delay);

		particle.SetActive(true);

		yield return new WaitForSeconds(duration);

		particle.SetActive(false);
	}

}
