/*
 * Drives a loading label. It shows a random tip from loadTextStr and, unless randOnce is set,
 * swaps the tip every randDelay seconds without repeating one until all have been shown. It can
 * also add a dot animation, and FinishLoading stops both timers.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class Loading : MonoBehaviour
{
	UILabel load;
    string randStr;

	[SerializeField]
	float randDelay = 1.0f;

	[SerializeField]
	bool dotAnim = true;
	
	[SerializeField ]
	List<string> loadTextStr;
	
	[SerializeField]
	string finishedText;

	[SerializeField]
	bool randOnce = false;
	
	/// <summary>
	/// Serialized, so the remaining tips carry over between enables; it is refilled only when it is
	/// empty.
	/// </summary>
	[SerializeField]
	List<string> tempList;
	
	void OnEnable()
	{
		if(tempList == null || tempList.Count == 0)
			tempList = new List<string>(loadTextStr);
			
		load = GetComponent<UILabel>();
		
		
		RandText();
		if(!randOnce)
			InvokeRepeating("RandText", 0f, randDelay);
		
		if(dotAnim)
			InvokeRepeating("LoadText", 0f, 0.5f);
			
		
		// Turns the two characters backslash and n, as typed in the inspector, into a real line
		// break.
		load.text = randStr.Replace("\\n", "\n");
	}

	/// <summary>
	/// Also disables the component, so the timers stay stopped until OnEnable runs again.
	/// </summary>
	public void FinishLoading()
	{
		CancelInvoke();
		
		if(load != null)
			load.text = finishedText;
			
		enabled = false;
	}

	void LoadText()
	{
        if (load != null && load.text != null && randStr != null && dotAnim)
        {
            // Makes the dots cycle from one to four. For "Loading" (7 characters), the text grows
            // to "Loading....", which is 11 characters; the next tick resets it to "Loading" and
            // adds one dot.
            if (load.text.Length >= randStr.Length + 4)
			{
                load.text = randStr;
			}

			load.text += ".";
        }
		
		load.text = load.text.Replace("\\n", "\n");
	}
	
	void RandText()
	{
		if(tempList.Count > 0)
		{
			randStr = tempList[OgreUltis.SystemRandValue(tempList.Count)];
			tempList.Remove(randStr);
		}
		else
		{
			// Refilling does not pick a new tip, so the current one stays up for one more
			// interval.
			tempList = new List<string>(loadTextStr);
		}
		
		load.text = randStr.Replace("\\n", "\n");
	}
	
	void OnDisable()
	{
		CancelInvoke();
	}
	
}
