/*
 * Turns its own game object off whenever its trigger touches a collider tagged Room, RoomBase or
 * Tower; ActivateTower turns it back on.
 */
using UnityEngine;
using TelriTor;

public class Cliff : OgreBehaviour 
{
	public void ActivateTower()
	{
		this.gameObject.SetActive(true);
	}
	public void DeactivateTower()
	{
		this.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag(Tags.Tag.Room.ToString()))
		{
			DeactivateTower();
		}
		if (other.gameObject.CompareTag(Tags.Tag.RoomBase.ToString()))
		{
			DeactivateTower();
		}
		if (other.gameObject.CompareTag(Tags.Tag.Tower.ToString()))
		{
			DeactivateTower();
		}
	}
}
