using UnityEngine;

// Turns its object round an axis while it is enabled (a trap's blade, a spinning projectile).
public class Spin : MonoBehaviour
{
	[SerializeField]
	private Vector3 axis = Vector3.up;
	// degrees a second
	[SerializeField]
	private float speed = 360f;

	private void Update()
	{
		transform.RotateAround(transform.position, axis, speed * Time.deltaTime);
	}
}
