/*
 * Turns this tower off when its trigger meets a RoomTower, or a Room or RoomBase whose PathNode is
 * not its own path. It also turns off on any RoomBase if it has no path, or on a Tower from a
 * higher-numbered room.
 */
using UnityEngine;

public class FloorTower : OgreBehaviour {

	public PathNode path;

	public void ActivateTower(){
		gameObject.SetActive (true);
	}

	public void DeactivateTower(){
		gameObject.SetActive (false);
	}

	public int GetRoomNumber(){
		return path.GetRoomNumber ();
	}

	void OnTriggerEnter(Collider other){
		// With this tower in room 2 and another in room 5, 2 < 5, so only this one turns off.
		if (other.gameObject.CompareTag (Tags.Tag.RoomTower.ToString())|| 
			(path == null && other.gameObject.CompareTag(Tags.Tag.RoomBase.ToString())) ||
			(other.gameObject.CompareTag(Tags.Tag.Tower.ToString()) && path != null && 
			other.GetComponent<FloorTower>() != null && 
			GetRoomNumber() < other.GetComponent<FloorTower>().GetRoomNumber())||
			(other.gameObject.CompareTag (Tags.Tag.Room.ToString())) && path != null &&
			path != other.GetComponent<PathNode>() ||
			(path != null && other.gameObject.CompareTag(Tags.Tag.RoomBase.ToString()) && 
			path != other.GetComponent<PathNode>()))
			DeactivateTower ();
	}


}
