/*
 * Hides every text object and then shows the next one; the index starts at zero, so the first call
 * shows the second text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MiteToStudio;

public class TextEvents : OgreBehaviour 
{
	[Header("Texts")]
	[SerializeField]
	private List<GameObject> texts;

	private int textIndex;

	public void NextText()
	{
		foreach(GameObject go in texts)
		{
			go.SetActive(false);
		}

		textIndex++;

		if(textIndex < texts.Count)
		{
			texts[textIndex].SetActive(true);
		}
	}
}
