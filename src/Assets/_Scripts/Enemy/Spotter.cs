using UnityEngine;

// The marker an aiming enemy slides over the ground towards the Asura (EnemyLockon moves it). When it reaches him the
// enemy has its target and lets fly; switched off, the marker goes back to its pool.
public class Spotter : MonoBehaviour
{
	private Enemy boss;

	public void AssignBoss(Enemy e)
	{
		boss = e;
	}

	public void Off()
	{
		boss = null;
		Transform marker = transform.parent != null ? transform.parent : transform;
		marker.gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (boss != null && other.gameObject.tag == Tags.Tag.Player.ToString())
		{
			boss.TargetAquired();
		}
	}
}
