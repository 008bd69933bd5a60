/*
 * Swings two tweened doors open when an Enemy-tagged collider enters, and closes them two seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class OpenSaysMe : MonoBehaviour {

	public TweenRotation door1;
	public TweenRotation door2;


	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Enemy"){
			door1.PlayForward();
			door2.PlayForward();
            // Restarting resets the close timer on each new entry.
            StopCoroutine("ScheduleClose");
			StartCoroutine("ScheduleClose");
		}
	}

	IEnumerator ScheduleClose(){
		yield return new WaitForSeconds(2f);
		door1.PlayReverse();
		door2.PlayReverse();
	}
}
