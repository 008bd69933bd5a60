/*
 * Calls NeighbourPeek on the linked path node when the player enters this trigger.
 */
using UnityEngine;

public class RoomPeeked : OgreBehaviour 
{
	[SerializeField]private PathNode pNode;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag(Tags.Tag.Player.ToString()))
		{
			pNode.NeighbourPeek();
		}
	}
}
