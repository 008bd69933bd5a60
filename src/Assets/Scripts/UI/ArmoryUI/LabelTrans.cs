/*
 * When enabled, hands this transform to the linked ScavengeDrop's LabelTrans.
 */
using UnityEngine;

public class LabelTrans : OgreBehaviour
{
	[SerializeField] ScavengeDrop	scavengeDrop;
	
	public override void EnableMore ()
	{
		scavengeDrop.LabelTrans(transform);	
	}
}
