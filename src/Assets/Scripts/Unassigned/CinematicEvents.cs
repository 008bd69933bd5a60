/*
 * Steps through a list of screen objects, showing one at a time, and advances the paired text
 * sequence on every step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MiteToStudio;

public class CinematicEvents : OgreBehaviour 
{
	[SerializeField]
	[Header("Screens")]
	private List<GameObject> screens;
	[SerializeField]
	private TextEvents text;
	[SerializeField]
	private AudioEvents audio;

	private int index;

	public void NextScreen()
	{
		foreach(GameObject go in screens)
		{
			go.SetActive(false);
		}

		// Index starts at zero and is raised before showing, so the first call shows the second
		// screen and calls past the end only hide everything.
		index++;

		if(index < screens.Count)
		{
			screens[index].SetActive(true);
		}


		text.NextText();
	}
}
