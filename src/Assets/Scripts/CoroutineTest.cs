/*
 * Logs a message about every 0.2 seconds after a left click and stops on a right click. The wait
 * adds Time.deltaTime frame by frame, so it does not advance while timeScale is zero.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

public class CoroutineTest : OgreBehaviour { 
     IEnumerator coroutine; 

	public override void Update () 
	{ 
		if (Input.GetMouseButtonDown(0)) 
		{ 
			coroutine = Test(); 
			StartCoroutine(coroutine); 
		}  
		if(Input.GetMouseButtonDown(1)) 
		{ 
   			StopCoroutine(coroutine); 
		} 
	} 
 
	IEnumerator Test()
	{
		int i=0;
		while(i<100000000)
		{
			yield return StartCoroutine(WaitForSecondsPausable(0.2f));
			Debug.Log("Hiii");
			i++;
		}
	} 

	/// <summary>
	/// Each pass adds the scaled frame time and yields one frame. At about 0.0167 seconds per frame
	/// (60 fps), 0.2 seconds takes about 12 frames.
	/// </summary>
	public override IEnumerator WaitForSecondsPausable (float numberOfSeconds) {
	    float t = 0.0f;
	    while (t < numberOfSeconds) {
	        t += Time.deltaTime;
	        yield return null;
	    }
	}
} 
