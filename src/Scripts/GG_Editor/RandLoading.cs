/*
 * Shows one random object from loadTextStr each time the component is enabled, and hides all the
 * others.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class RandLoading : MonoBehaviour
{
	GameObject randStr;
	
	[SerializeField ]
	List<GameObject> loadTextStr;
	
	/// <summary>
	/// Holds the objects not yet shown; it is refilled from loadTextStr once it is empty.
	/// </summary>
	List<GameObject> tempList;
	
	void OnEnable()
	{
		RandText();
	}
	
	void RandText()
	{
		Init();
			
		randStr = tempList[OgreUltis.SystemRandValue(tempList.Count)];
		tempList.Remove(randStr);
		
		randStr.SetActive(true);
	}
	
	/// <summary>
	/// Every object is hidden first, so only the one picked afterwards stays active.
	/// </summary>
	void Init()
	{
		if(tempList == null || tempList.Count == 0)
			tempList = new List<GameObject>(loadTextStr);
			
		foreach(GameObject _obj in loadTextStr)
		{
			_obj.SetActive(false);
		}
	}
}
