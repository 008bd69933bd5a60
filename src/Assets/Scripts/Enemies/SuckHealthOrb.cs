using UnityEngine;

// The blood a Naga boss sucks out of the Asura: where it appears it takes the boss's damage from him, then it floats
// to the boss (its destination) and heals it there, and goes back to its pool.
public class SuckHealthOrb : MonoBehaviour
{
	[SerializeField]
	private float speed = 8f;
	// what it gives back to the boss (the Naga bosses heal by a share of their health)
	[SerializeField]
	private float healValue = 5f;

	private Transform dest;
	private Enemy owner;

	public void UpdateDest(Transform destination, Enemy e)
	{
		dest = destination;
		owner = e;
		if (!Player.player.IsDead())
		{
			Player.player.HPLoss(e, e.GetDamage(), Enemy.SpecialAttack.Blood, transform.position - Player.player.transform.position, 0, 1);
		}
	}

	private void Update()
	{
		if (dest == null || owner == null || owner.IsDead())
		{
			owner = null;
			gameObject.SetActive(false);
			return;
		}

		Vector3 toDest = dest.position - transform.position;
		float step = speed * Time.deltaTime;
		if (toDest.sqrMagnitude <= step * step)
		{
			owner.Heal(healValue);
			owner = null;
			gameObject.SetActive(false);
			return;
		}
		transform.position += toDest.normalized * step;
	}
}
