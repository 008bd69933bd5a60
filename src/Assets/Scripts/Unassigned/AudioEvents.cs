/*
 * Holds a serialized list of audio clips, the audio source for them and an index into that list.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteToStudio;

public class AudioEvents : OgreBehaviour 
{
	[Header("Audio")]
	[SerializeField]
	private List<AudioClip> clips;
	[SerializeField]
	private AudioSource source;

	private int index;

	void Awake()
	{
	}

	void Play()
	{
	}

	public void NextAudio()
	{
	}
}
