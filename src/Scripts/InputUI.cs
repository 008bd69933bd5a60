using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * This class stores all of the UI references that corresponds to their respected input.
 **/
[Serializable]
public class InputUI 
{
	/* Input type */
	public InputSources.InputSource input;
	public List<GameObject> uiList;

	/**
	 * Activates all UI associated with an input type.
	 **/
	public void Activate()
	{
		foreach(GameObject l in uiList)
			l.SetActive(true);
	}
	
	/**
	 * Deactivates all UI associated with an input type.
	 **/
	public void Deactivate()
	{
		foreach(GameObject l in uiList)
			l.SetActive(false);
	}
}
