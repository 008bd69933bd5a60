/*
 * Plays the assigned particle system whenever Particle is called.
 */
using UnityEngine;

public class ParticlePlay : OgreBehaviour {

    [SerializeField]
    ParticleSystem particleOneShot;

    public ParticlePlay()
    {

    }

    public void Particle()
    {
        particleOneShot.Play();
    }
}
