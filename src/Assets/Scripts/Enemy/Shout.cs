using UnityEngine;

// The fear an elephant boss's shout carries (its missile flies and hurts as an Arrow): the Asura it reaches is
// struck with fear of that boss.
public class Shout : MonoBehaviour
{
	private Enemy enemy;

	public void SetEnemy(Enemy e)
	{
		enemy = e;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (enemy != null && other.gameObject.tag == Tags.Tag.Player.ToString())
		{
			Player.player.GetPlayerEffects().Scare(false, enemy);
			// Cleared so one shout scares at most once; later trigger contacts are ignored.
			enemy = null;
		}
	}
}
