/*
 * Plays a sequence of camera animation clips whose names join a prefix with each string in a list,
 * and writes a formatted timer into a label every frame. Cinematic is a serializable pairing of an
 * animation with a duration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiteToStudio;

[Serializable]
public class Cinematic
{
	[Header("Animation")]
	public Animation animate;
	[Header("Duration")]
	public float duration;
}

public class Director : OgreBehaviour 
{
	[Header("Animations")]
	[SerializeField]
	private Animation cinematicCam;
	[SerializeField]
	private Animation fadeScreen;

	[Header("Scene sequence")]
	[SerializeField]
	private List<string> sceneIndex;

	[Header("Time Stamp")]
	[SerializeField]
	private UILabel timeStamp;
	private float timer;

	[Header("Prefix")]
	[SerializeField]
	private string animName = "CameraAnim";


	public void Awake()
	{
	}
	
	public override void Start()
	{
		LoopAllAnimations();
	}

	public override void Update()
	{
		TimeSpan t = TimeSpan.FromSeconds( timer );
		// For example, timer 75.25 gives Minutes 1, Seconds 15 and Milliseconds 250, shown as
		// 01m:15s:250ms; D2 pads to at least two digits, so milliseconds can take three.
		string answer = string.Format("{0:D2}m:{1:D2}s:{2:D2}ms" , 
		                              t.Minutes, 
		                              t.Seconds, 
		                              t.Milliseconds);
		timeStamp.text = answer;
	}

	public void LoopAllAnimations()
	{
		for(int i = 0; i < sceneIndex.Count; i++)
		{
			string sceneNumber = sceneIndex[i];

			// The first clip starts at once and later ones queue, so entries "1" and "2" play
			// CameraAnim1 and then CameraAnim2.
			if( !cinematicCam.isPlaying )
			{
				cinematicCam.Play(animName + sceneNumber);
			}
			else 
			{
				cinematicCam.PlayQueued(animName + sceneNumber);
			}
		}
	}
}
