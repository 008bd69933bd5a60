/*
 * Publishes itself statically and manages the UISlider HP bars: it can hide them all, or hand out
 * the first inactive bar, or null if none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarManager : MonoBehaviour 
{
	public static BarManager bManager;
	public List<UISlider> hpBars;

	// Use this for initialization
	void Awake () 
	{
		bManager = this;
	}

	public void DisableAllBars()
	{
		foreach(UISlider u in hpBars)
		{
			u.gameObject.SetActive(false);
		}
	}

	public UISlider GetBar()
	{
		foreach(UISlider u in hpBars)
		{
			if(!u.gameObject.activeInHierarchy)
			{
				return u;
			}
		}
		return null;
	}
}
