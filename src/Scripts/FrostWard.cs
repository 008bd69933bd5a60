/*
 * Runs the player's freeze ward. On enable it reads the ward duration, reports it to the skills
 * along with the FreezeWard upgrade state, flashes, and starts applying Cold to room enemies in
 * range. Off stops this, lifts Cold from every filtered enemy in the room, flashes again and
 * disables the object after 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FrostWard : OgreBehaviour {

	float duration;

	[SerializeField] Renderer render;
	[SerializeField] Material flash;
	[SerializeField] Material ward;
	[SerializeField] Transform endParticle;
	[SerializeField] float range = 5f;

	public override void EnableMore(){
		duration = Player.player.GetAttribute ().FreezeWardDuration;
		RuneManager.RuneType Bronze = RuneManager.rManager.GetUpgrade ().UpgradeStatusCheck (RuneManager.RuneType.FreezeWard);
		Player.player.GetSkills ().TriggerDuration (Bronze, duration);
		StartCoroutine (Flash ());
		StartCoroutine (FreezeUpdate ());
	}

	void FreezeEnemies(){
		if (Player.player.GetRoom () == null)
			return;

		List<Enemy> enemies = Player.player.GetRoom ().FilteredEnemies ();
		// Compares squared distances to skip a square root; with range 5, an enemy counts when
		// sqrMagnitude is below 25.
		var freezeEnemies = enemies.Where (enemy => (transform.position - enemy.transform.position).sqrMagnitude < range * range);
		if (freezeEnemies != null) {
			var freezeList = freezeEnemies.ToList ();
			foreach (var freezeEnemy in freezeList) {
				freezeEnemy.StatusUpdate (RuneManager.RuneType.Cold, duration);
			}
		}
	}

	IEnumerator FreezeUpdate(){
		yield return StartCoroutine(WaitForSecondsPausable(.05f));	
		// Reapplies Cold every 0.1 seconds, so enemies that walk in later freeze too. A duration
		// of 3 gives 300 passes, about 30 seconds, unless Off stops the loop first.
		for (int i = 0; i < duration * 100f; i++) {
			FreezeEnemies ();
			yield return StartCoroutine(WaitForSecondsPausable(.1f));	
		}
	}

	IEnumerator Flash(){
		yield return StartCoroutine(WaitForSecondsPausable(.1f));	
		Transform go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AbhizittaActivate).transform;
		go.transform.position = endParticle.position;
		// Toggling the pooled particle off and on restarts it even when it was already active.
		go.gameObject.SetActive (false);
		go.gameObject.SetActive (true);
		render.material = flash;
		yield return new WaitForSeconds (.2f);
		render.material = ward;
	}

	public void Off(){
		StopAllCoroutines ();
		if (Player.player.GetRoom () != null) {
			List<Enemy> enemies = Player.player.GetRoom ().FilteredEnemies ();
			foreach (var enemy in enemies) {
				enemy.StatusRemove (RuneManager.RuneType.Cold);
			}
		}
		StartCoroutine (DelayOff ());
	}

	IEnumerator DelayOff(){
		StartCoroutine (Flash ());
		Player.player.GetSFX ().FrostwardTurnOff ();
		yield return new WaitForSeconds (.2f);
		gameObject.SetActive (false);
	}

}
