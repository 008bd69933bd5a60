/*
 * Moves the object forward in world space at 30 units per second every frame.
 */
using UnityEngine;

public class MenuShot : MonoBehaviour 
{
	Transform menuTrans;
	
	void Awake ()
	{
		menuTrans = transform;
	}
	
	void Update ()
	{
		menuTrans.Translate(menuTrans.forward * 30f * Time.deltaTime, Space.World);
	}
}
