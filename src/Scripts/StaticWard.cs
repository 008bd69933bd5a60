using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Vidyuanaka, the static ward the Asura plants: while it stands it strikes the enemies around it with lightning,
// again and again, with the ward's damage. PlayerSpell ends it after its time.
public class StaticWard : OgreBehaviour
{
	[SerializeField]
	private float range = 3f;
	[SerializeField]
	private float strikeDelay = 1f;

	public override void EnableMore()
	{
		StopAllCoroutines();
		StartCoroutine(Strikes());
	}

	private IEnumerator Strikes()
	{
		while (true)
		{
			yield return StartCoroutine(WaitForSecondsPausable(strikeDelay));
			Strike();
		}
	}

	private void Strike()
	{
		if (Player.player.GetRoom() == null)
		{
			return;
		}
		bool struck = false;
		foreach (Enemy enemy in new List<Enemy>(Player.player.GetRoom().FilteredEnemies()))
		{
			Vector3 offset = enemy.transform.position - transform.position;
			offset.y = 0f;
			if (offset.sqrMagnitude < range * range)
			{
				enemy.LightningStrike(RuneManager.RuneType.ElectricWard, Player.player.GetAttribute().ElectricWardDmg);
				struck = true;
			}
		}
		if (struck)
		{
			Player.player.GetSFX().Electocute();
		}
	}

	// its time is up: it strikes no more
	public void EndEffect()
	{
		StopAllCoroutines();
	}
}
