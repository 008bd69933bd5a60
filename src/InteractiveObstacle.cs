using UnityEngine;

// A breakable pot of the rooms (PotPooler sets them out). The Asura's swing or shot breaks it: it shatters with its
// sound and dust, drops what the pot's loot roll gives, and goes back to the pool.
public class InteractiveObstacle : MonoBehaviour
{
	// its number among the floor's pots; a numbered pot is a fresh one
	private int id;
	private bool broken;

	private void OnEnable()
	{
		broken = false;
	}

	public void SetID(int value)
	{
		id = value;
		broken = false;
	}

	public void PlayerInteract()
	{
		if (broken)
		{
			return;
		}
		broken = true;

		EnemySFX.sfx.PotBreak(transform);
		GameObject dust = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.PotBreak);
		dust.transform.position = transform.position;
		LootManager.manager.DropRoll(this);
		gameObject.SetActive(false);
	}
}
