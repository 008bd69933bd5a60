/*
 * Launches a dropped item at a random heading: Projectile pushes it up and forward, holds gravity
 * off 0.15 s and its collider off 0.5 s, then FixedUpdate adds extra downward force.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class Dropling : OgreBehaviour 
{
	private Rigidbody rBody;
	
	public BoxCollider bCollider;

	public string itemName;
	public bool itemRoomSpawn;
	public ItemEnums.ItemName item;

	public float fallSpeed = 300;

	public void Awake() 
	{
		rBody = GetComponent<Rigidbody>();
	}

	private IEnumerator DelayOn()
	{
		bCollider.enabled = false;
		yield return new WaitForSeconds(0.5f);
		bCollider.enabled = true;
	}

	void FixedUpdate ()
	{
		if (rBody.useGravity)
		{
			rBody.AddForce(-transform.up * 70);
		}
	}

	IEnumerator DelayGravity()
	{
		// The direction is forward/2 plus up, so with the default fallSpeed of 300 the force is
		// 150 forward and 300 up.
		rBody.AddForce((transform.forward/2+transform.up)*fallSpeed);
		rBody.useGravity = false;
		yield return new WaitForSeconds(0.15f);
		
		rBody.useGravity = true;
	}

	public void Projectile()
	{
		// Items spawned in a room, or with no collider assigned, are left where they are.
		if (!itemRoomSpawn && bCollider != null)
		{
			transform.localEulerAngles = new Vector3(0, TelriTor.OgreUltis.SystemRandValue(0, 360), 0);
			
			StartCoroutine(DelayOn());
			StartCoroutine(DelayGravity());
		}
	}
}
