/*
 * Holds an inspector-assigned list of particle GameObjects on a component.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Character particle list.
 **/
public class CharacterParticlesList : MonoBehaviour 
{
	public List<GameObject> particles;
}
