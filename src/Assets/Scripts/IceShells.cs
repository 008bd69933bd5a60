using UnityEngine;

// The spear a javelin thrower hurls up into the sky: it rises until it is out of sight and goes back to its pool.
// It hurts no one; it falls again as IceRain on the spot the thrower marked.
public class IceShells : MonoBehaviour
{
	[SerializeField]
	private float riseSpeed = 30f;
	[SerializeField]
	private float forwardSpeed = 3f;
	[SerializeField]
	private float outOfSight = 15f;

	private Enemy parent;

	public void SetParent(Enemy e)
	{
		parent = e;
	}

	private void Update()
	{
		transform.position += (Vector3.up * riseSpeed + transform.forward * forwardSpeed) * Time.deltaTime;
		if (transform.position.y > outOfSight || parent == null || parent.IsDead())
		{
			parent = null;
			gameObject.SetActive(false);
		}
	}
}
