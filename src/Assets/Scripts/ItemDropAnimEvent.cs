/*
 * Passes the landing animation event to the scavenge drop's ReachedGround.
 */
using UnityEngine;


public class ItemDropAnimEvent : OgreBehaviour 
{
	[SerializeField]
	ScavengeDrop scavenge;
	
	public void Ground()
	{
		scavenge.ReachedGround();
	}
}
