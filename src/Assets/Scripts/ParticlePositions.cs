using UnityEngine;

[System.Serializable]
public class ParticlePositions
{
	[Header ("Chest")]
	public Transform chestPos;
	[Header ("Heal")]
	public Transform healParticleTriggerPos;
	public Transform healParticlePos; //visual particle pos
	[Header ("TP")]
	public Transform teleportParticlePos; //used for naga / door placement for visual at random times
	[Header ("Naga")]
	public Transform bloodLustParticle;
	public Transform iceArmorParticle;

	public void EditorChestAssign(Transform t)
	{
		chestPos = t;
	}
}
