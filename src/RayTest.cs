/*
 * Steers the object toward the world origin and away from obstacles. Three short forward rays each
 * add a heavily weighted surface normal to the desired direction when they hit. The object then
 * turns toward that direction and moves forward at two units per second.
 */
using UnityEngine;

public class RayTest : MonoBehaviour {
	Vector3 dir;
	Vector3 dirFull;
	float speed = 10;
	Vector3 target = new Vector3(0,0,0);

	void RayCast () {
		dir = (target - transform.position).normalized;

		RaycastHit hit;

		if(Physics.Raycast(transform.position,transform.forward, out hit, 1.0f))
		{
			if(hit.transform!=transform)
			{
				Debug.DrawLine(transform.position, hit.point, Color.white);

				// Scaling the normal by 20 lets any hit outweigh the unit-length direction to the
				// target, so avoidance dominates.
				dir += hit.normal * 20.0f;
			}
		}

		// The offsets are along world X, so the side rays do not turn with the object.
		Vector3 leftEye = transform.position + new Vector3(-1.5f,0,0);
		Vector3 rightEye = transform.position + new Vector3(1.5f,0,0);

		if(Physics.Raycast(leftEye, transform.forward, out hit, 1.0f))
		{
			if(hit.transform!=transform)
			{
				Debug.DrawLine(leftEye, hit.point, Color.red);
				dir += hit.normal * 20.0f;
			}
		}

		if(Physics.Raycast(rightEye,transform.forward, out hit, 1.0f))
		{
			if(hit.transform!=transform)
			{
				Debug.DrawLine(rightEye, hit.point, Color.green);
				dir += hit.normal * 20.0f;
			}
		}

		Quaternion targetRotation = Quaternion.LookRotation(dir);

		// Using deltaTime as the blend factor turns the object only a small fraction of the
		// remaining angle each frame.
		transform.rotation = Quaternion.Slerp(transform.rotation,targetRotation, Time.deltaTime);
		
		transform.position += transform.forward *  2.0f * Time.deltaTime;
	}

}
