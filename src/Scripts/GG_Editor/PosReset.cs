/*
 * Pins the object to the position captured on enable, rewriting it every frame, even in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PosReset : MonoBehaviour 
{
	public Vector3 pos = Vector3.zero;
	public bool local = true;

	void OnEnable () 
	{
		pos = local ? transform.localPosition : transform.position;
	}
	
	void Update () 
	{
		// Toggling local after enable applies the captured pos in the other coordinate space.
		if(local)
			transform.localPosition = pos;
		else
			transform.position = pos;
	}
}
