/*
 * A pooled burning patch. When enabled, it plays one audio source picked at random and turns off
 * after lifeTime seconds of pausable time. While canBurn is set, it burns the player on contact,
 * giving parent as the source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiteToStudio;

public class FireTrail : OgreBehaviour {
	public float lifeTime = 3.0f;

	[Header("Audio")]
	[SerializeField] List<AudioSource> randPlay;

	public bool canBurn;
	Enemy parent;

	public override void EnableMore(){
		foreach(var a in randPlay)
			a.enabled = false;
		randPlay [OgreUltis.SystemRandValue (randPlay.Count)].enabled = true;

		StartCoroutine (DelayDestroy());
	}

	IEnumerator DelayDestroy(){
		yield return StartCoroutine(WaitForSecondsPausable(lifeTime));
		gameObject.SetActive (false);
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag (Tags.Tag.Player.ToString()) && canBurn) {
			Player.player.GetPlayerEffects ().Burnt (parent);
		}
	}
}
