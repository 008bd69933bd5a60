/*
 * Plays the assigned particle system on each frame the configured key (Alpha6 by default) goes
 * down.
 */
using UnityEngine;

/**
 * Tests Particle Systems.
 **/
public class ParticleTester : MonoBehaviour 
{
	[SerializeField] private ParticleSystem particle;
	[SerializeField] private KeyCode key = KeyCode.Alpha6;

	/**
	 * Update
	 **/
	void Update () 
	{
		if(Input.GetKeyDown(key))
			particle.Play();
	}
}
