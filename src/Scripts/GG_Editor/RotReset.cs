/*
 * Forces a fixed rotation every frame, either local or in world space.
 */
using UnityEngine;

public class RotReset : MonoBehaviour 
{
	public Vector3 rot = Vector3.zero;
	public bool local = true;

	void Update () 
	{
		if(local)
			transform.localEulerAngles = rot;
		else
			transform.eulerAngles = rot;
	}
}
