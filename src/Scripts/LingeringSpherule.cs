using System.Collections.Generic;
using UnityEngine;

// One of Sauraloka's revolving fire orbs: while the spell lasts it circles the Asura and burns the enemies it passes
// through (bosses with the spell's boss damage), each at most once in a while.
public class LingeringSpherule : MonoBehaviour
{
	// degrees a second round the Asura
	[SerializeField]
	private float orbitSpeed = 180f;
	[SerializeField]
	private float radius = 1f;
	[SerializeField]
	private float hitDelay = 0.5f;

	private readonly Dictionary<Enemy, float> nextHit = new Dictionary<Enemy, float>();

	public void Enable(bool enable)
	{
		nextHit.Clear();
		gameObject.SetActive(enable);
	}

	private void Update()
	{
		Transform asura = Player.player.transform;
		transform.RotateAround(asura.position, Vector3.up, orbitSpeed * Time.deltaTime);

		if (Player.player.GetRoom() == null)
		{
			return;
		}
		foreach (Enemy enemy in new List<Enemy>(Player.player.GetRoom().FilteredEnemies()))
		{
			Vector3 offset = enemy.transform.position - transform.position;
			offset.y = 0f;
			float due;
			if (offset.sqrMagnitude >= radius * radius || (nextHit.TryGetValue(enemy, out due) && Time.time < due))
			{
				continue;
			}
			nextHit[enemy] = Time.time + hitDelay;
			float damage = enemy.IsBoss() ? Player.player.GetAttribute().LingeringSpheruleBoss : Player.player.GetAttribute().LingeringSpherule;
			enemy.DepleteHP(RuneManager.RuneType.RevolvingOrbs, Player.DamageType.Fire, damage, false);
			Player.player.GetSFX().SaurolokaHit();
		}
	}
}
