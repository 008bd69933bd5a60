/*
 * Shows or hides a room's mesh renderer on the map.
 */
using UnityEngine;

public class RoomExplored : MonoBehaviour
{
	public Renderer mesh;
	
	public void RevealNode()
	{
		mesh.enabled = true;
	}
	
	public void HidelNode()
	{
		mesh.enabled = false;
	}
}
