/*
 * Arrow variant whose visible mesh matches the player's current ranged weapon, or a plain arrow if
 * none matches; hitting a wall or collision surface spawns an impact particle and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

using TelriTor;

public class DeflectProjectile : Arrow 
{
	[SerializeField]
	private List<GameObject> meshes;

	[SerializeField]
	private GameObject arrow;

	public override void OnEnable()
	{
		base.OnEnable();
		foreach(GameObject g in meshes)
		{
			g.SetActive(false);
		}
		arrow.SetActive(false);
		// Meshes are matched by GameObject name against the weapon enum's text; the first match
		// returns early, so the fallback arrow stays hidden.
		string currRanged = ArmoryManager.aManager.GetCurrentRangedWeapon().ToString();
		foreach(GameObject g in meshes)
		{
			if(g.name.Equals(currRanged))
			{
				g.SetActive(true);
				return;
			}
		}
		arrow.SetActive(true);
	}
	public override void OnTriggerEnter(Collider other)
	{	
		if (other.CompareTag(Tags.Tag.Wall.ToString()) || other.CompareTag(Tags.Tag.Collision.ToString()))
		{
			GameObject impactGo = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle).gameObject;
			impactGo.transform.position = transform.position;

			this.gameObject.SetActive(false);
		}
	}
}
