/*
 * Plays one randomly chosen AudioSource from randPlay each time the object is enabled, with its
 * volume set to maxVolume times the SFX volume. With keepRandomizing, each chosen source is
 * removed from the list, so sources are drawn without repeats; FixedUpdate draws the next one when
 * the current stops, and Refresh restores the full list from the Awake copy once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class PlaySound : OgreBehaviour
{
	[SerializeField]
	[Header("Audio")]
	private List<AudioSource> randPlay;
	private List<AudioSource> backUp;

	[SerializeField]
	private bool keepRandomizing;
	private AudioSource current;

	[SerializeField]
	private float maxVolume = 0.25f;



	private void Awake()
	{
		backUp = new List<AudioSource>(randPlay);
	}

	public override void EnableMore()
	{
		Refresh();
		if(keepRandomizing)
		{
			Play();
			randPlay.Remove(current);
			return;
		}

			Play();
	}

	private void Refresh()
	{
		if(randPlay.Count == 0)
		{
			randPlay = new List<AudioSource>(backUp);
		}
	}

	private void Play()
	{
		foreach(AudioSource audio in randPlay)
		{
			audio.enabled = false;
		}

		current = randPlay[OgreUltis.SystemRandValue(randPlay.Count)];
		current.volume = maxVolume * SFXHandler.sfx.GetSFXVolume();
		current.enabled = true;
	}

	private void FixedUpdate()
	{
		if(keepRandomizing && current != null && !current.isPlaying)
		{
			Refresh();
			Play();
			randPlay.Remove(current);
		}
	}


}
