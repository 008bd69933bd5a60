/*
 * Shows the marker objects when enabled, unless the linked path node reports that the room next to
 * the path is already explored, and hides them once the player enters this trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomReveal : OgreBehaviour
{
	[SerializeField]private PathNode pNode;
	[SerializeField]private List<GameObject>markers;

	public override void EnableMore()
	{
		foreach(GameObject mark in markers)
		{
			mark.SetActive(true);
		}

		if(pNode.IsRoomNextToPathExplored())
		{
			foreach(GameObject mark in markers)
			{
				mark.SetActive(false);
			}
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.CompareTag(Tags.Tag.Player.ToString()))
		{
			foreach(GameObject mark in markers)
			{
				mark.SetActive(false);
			}
		}
	}
}
