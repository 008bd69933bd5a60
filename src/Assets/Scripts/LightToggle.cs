/*
 * Stores this object's Light component in a public field on Awake.
 */
using UnityEngine;

public class LightToggle : MonoBehaviour 
{
	public Light light;
	
	void Awake ()
	{
		light = GetComponent<Light>();
	}
}
