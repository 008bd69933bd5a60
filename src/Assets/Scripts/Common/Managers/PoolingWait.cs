using UnityEngine;

// Keeps a pooled object out of the pool for a while after it was put away, so that what it left behind (a trail, a
// sound) ends before it is used again.
public class PoolingWait : MonoBehaviour
{
	[SerializeField]
	private float waitTime = 1f;

	private float readyAt;

	private void OnDisable()
	{
		readyAt = Time.time + waitTime;
	}

	public bool IsReady()
	{
		return Time.time >= readyAt;
	}
}
