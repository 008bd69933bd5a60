/*
 * Moves a dropped item from its current position to a nearby spot on the floor. DropItem picks a
 * clear outward direction with SetDirections, aims one unit ahead, and drops that aim point onto
 * the Floor layer. Chest and Loot drops then play the "Drop0" animation, and other drops run
 * SimulateProjectile to arc there. ReachedGround levels the rotation and keeps the height at or
 * above 0.5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScavengeDropling : OgreBehaviour
{
	[SerializeField]
	protected Animation animate;
	[SerializeField]
	protected Transform trans;
	protected bool reachedGround;
	protected Transform playerTrans;
	protected Vector3 targetPos;
	[SerializeField]
	protected ItemEnums.DropType dropType;
	[SerializeField]private List<Transform> targetList;
	protected float gravity = 50;
	protected float firingAngle = 45.0f;

	private void Awake()
	{		
		playerTrans = Player.player.transform;
	}

	public override void EnableMore(){}

	/// <summary>
	/// Tests eight horizontal directions 45 degrees apart with 2-unit rays cast from height 1, and
	/// sets trans.forward to the first one that hits nothing; if all eight hit, forward is left
	/// unchanged.
	/// </summary>
	private void SetDirections(Vector3 dropPos)
	{
		//Adjust Directions
		List<Vector3>dirs = new List<Vector3>();

		float angle = 0;

		for(int i = 0; i < 8; i++)
		{
			// Degrees are converted to radians, so i = 2 gives angle 90 and direction (0, 0, 1).
			Vector3 dir = new Vector3(Mathf.Cos(angle*Mathf.PI/180), 0, Mathf.Sin(angle*Mathf.PI/180));
			dirs.Add(dir);
			angle += 45;
		}

		foreach(Vector3 dir in dirs)
		{
			Vector3 pos = dropPos;
			pos.y = 1;
			RaycastHit hit;
			float range = 2;
			if(Physics.Raycast(pos, dir, out hit, range))
			{
				if(hit.transform != transform)
					continue;
			}
			else
			{
				trans.forward = dir;
				break;
			}
		}
	}

	public virtual void DropItem()
	{
		SetDirections(trans.position);
		reachedGround = false;
		targetPos = trans.position + trans.forward * 1f;
		RaycastHit boxHit = new RaycastHit();
		// This layer mask limits the downward ray to Floor colliders.
		int mask = 1 << (int)Layers.Layer.Floor;

		if(Physics.Raycast(targetPos, -trans.up, out boxHit, 1000f, mask))
		{
			targetPos = boxHit.point;
			if(targetPos.y <= 0.5f)
				targetPos.y = 0.5f;
		}
		if(dropType == ItemEnums.DropType.Chest || dropType == ItemEnums.DropType.Loot)
			animate.Play("Drop0");
		else
			StartCoroutine(SimulateProjectile());
	}
	
	private IEnumerator SimulateProjectile()
	{
		yield return new WaitForSeconds(0.001f);
		// Short delay added before Projectile is thrown
		// Calculate distance to target
		float target_Distance = Vector3.Distance(trans.position, targetPos);
		
		// Calculate the velocity needed to throw the object to the target at specified angle.
		float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);
		
		// Extract the X  Y componenent of the velocity
		float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		// At 45 degrees, sin(90) is 1, so a 1-unit distance with gravity 50 gives 50. Its square
		// root is about 7.07, which makes Vx and Vy each about 5.
		float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
		
		// Calculate flight time.
		float flightDuration = target_Distance / Vx;
		
		// Rotate projectile to face the target.
		trans.rotation = Quaternion.LookRotation(targetPos - trans.position); 
		
		float elapse_time = 0;
		
		float dist = Vector3.Distance(trans.position, targetPos);

		// The flight stops within 0.2 of the target or at height 0.5, and the object is then
		// snapped exactly onto targetPos.
		while (dist > 0.2f && trans.position.y > 0.5f)
		{
			//use D = V * T
			dist = Vector3.Distance(trans.position, targetPos);
			// Translate moves in local space, and the LookRotation above points local z at the
			// target. Vertical speed falls by gravity times the elapsed time.
			Vector3 dir = new Vector3(0, (Vy- (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
			trans.Translate(dir);
			
			elapse_time += Time.deltaTime;
			
			yield return null;
		}
				
		trans.position = targetPos;
		
		ReachedGround();
	}

	public virtual void ReachedGround()
	{
		reachedGround = true;
		// Only the yaw is kept, so the item rests upright.
		trans.localEulerAngles = new Vector3(0,trans.localEulerAngles.y,0);
		if(trans.position.y < 0.5f)
			trans.position = new Vector3(trans.position.x, 0.5f,trans.position.z);
	}
}
