/*
 * When enabled, shows a movie on a UI texture, restarts it along with its audio, and once a fixed
 * duration has passed reports the game as won and disables itself. In hack mode, pressing Space
 * ends it early in the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiteToStudio;

public class PlayMovie : OgreBehaviour
{
	[SerializeField]
	private UITexture texture;
	[SerializeField]
	private MovieTexture movie;
	[SerializeField]
	private TweenAlpha flash;
	[SerializeField]
	private AudioSource audioFile;

	[SerializeField]
	private float duration = 77;
	public override void EnableMore()
	{
		texture.mainTexture = movie as Texture;


		// Stop before Play rewinds the movie, so each enable starts it from the beginning.
		movie.Stop();
		movie.Play();
		audioFile.Play();

		StartCoroutine(DelayChange());
	}

	public override void Update()
	{
		if(HackManager.hack.GetHackMode() && Input.GetKeyDown(KeyCode.Space))
		{
			End();
		}
	}

	private void End()
	{
		EndScreenUI.endScreen.GameWon();
		
		gameObject.SetActive(false);
	}

	private IEnumerator DelayChange()
	{
		yield return new WaitForSeconds(duration);

		EndScreenUI.endScreen.GameWon();
		
		gameObject.SetActive(false);
	}
}
