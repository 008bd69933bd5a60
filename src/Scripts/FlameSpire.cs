/*
 * Fires a homing AgniPrana shot at a random enemy in the player's current room every delayShots
 * seconds of pausable time, for as long as the object stays enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiteToStudio;

public class FlameSpire : OgreBehaviour {
	[SerializeField] ParticleSystem oneShot;
	Enemy target;
	[SerializeField] float delayShots = 1.0f;

	public override void EnableMore(){
		// Clears any loop left from an earlier enable, so re-enabling never runs two firing loops.
		StopAllCoroutines ();
		StartCoroutine (DelayShots ());
	}

	IEnumerator DelayShots(){
		yield return StartCoroutine(WaitForSecondsPausable(delayShots));
		Shoot ();
	}

	void Shoot(){
		if (Player.player.GetRoom () != null) {
			List<Enemy> enemies = new List<Enemy> (Player.player.GetRoom ().FilteredEnemies ());
			if (enemies.Count > 0) {
				target = enemies [OgreUltis.SystemRandValue (enemies.Count)];
				Shot ();		
			}
		}

		// Restarts the wait even when no room or enemy was found, which keeps the loop alive.
		StartCoroutine (DelayShots ());
	}

	public void Shot(){		
		oneShot.Play ();
		EnemySFX.sfx.MageCharge (transform, Enemy.SpecialAttack.Pyro, false, false);
		GameObject go = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.AgniPrana);
		go.GetComponent<HomingShot> ().SetTarget (target);
		go.transform.position = transform.position;
	}
}
