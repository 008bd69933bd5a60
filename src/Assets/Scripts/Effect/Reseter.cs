/*
 * Puts this object back at its parent's origin every LateUpdate.
 */
using UnityEngine;

public class Reseter : MonoBehaviour 
{

	void Start () 
	{
	
	}
	
	void LateUpdate () 
	{
		transform.localPosition = new Vector3(0,0,0);
	}
}
