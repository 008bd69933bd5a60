/*
 * A float range from min to max that can return a random value.
 */
using UnityEngine;
using TelriTor;

[System.Serializable]
public class MinMax
{
	public float min;
	public float max;
	
	public float GetRand()
	{
		// Passes the width max - min and the offset min.
		return OgreUltis.SystemRandFloat(max - min, min);
	}
}
