using UnityEngine;
using System.Collections;

// The fire a fireball leaves where it bursts on the ground: for a while it burns the Asura who stands in it, once,
// with the shooter's damage. Then it goes back to its pool.
public class FireImpactSpread : OgreBehaviour
{
	[SerializeField]
	private float radius = 1.5f;
	[SerializeField]
	private float lifeTime = 2f;

	private float damage;
	private Enemy parent;

	public void SetDamage(float value, Enemy e)
	{
		damage = value;
		parent = e;
		// Stopping first lets a reused pooled fire restart its lifetime instead of running two
		// burns.
		StopAllCoroutines();
		StartCoroutine(Spread());
	}

	private IEnumerator Spread()
	{
		float t = 0f;
		bool burnt = false;
		while (t < lifeTime)
		{
			if (!burnt && PlayerInside())
			{
				burnt = true;
				Player.player.HPLoss(parent, damage, Enemy.SpecialAttack.Pyro, transform.position - Player.player.transform.position, 0, 1);
				Player.player.GetPlayerEffects().Burnt(parent);
			}
			// Time counts only while Running, so pausing lengthens the fire.
			if (GameManager.gManager.GetGameState() == GameStates.GameState.Running)
			{
				t += Time.deltaTime;
			}
			yield return null;
		}
		gameObject.SetActive(false);
	}

	private bool PlayerInside()
	{
		if (Player.player.IsDead() || Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
		{
			return false;
		}
		Vector3 offset = Player.player.transform.position - transform.position;
		// Height is ignored, so the check is a flat circle of the given radius.
		offset.y = 0f;
		return offset.sqrMagnitude < radius * radius;
	}
}
