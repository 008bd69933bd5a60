using UnityEngine;

// The stone the Asura's stun shield calls down on an enemy that hit it: it falls on the enemy, following it, and
// turns it to stone for as long as the shield says.
public class StunMeteor : OgreBehaviour
{
	[SerializeField]
	private float fallSpeed = 30f;

	private Enemy target;
	private float stunDuration;

	// the shield may break before the stone lands: it keeps the stun it was called with
	public void SetTarget(Enemy e)
	{
		target = e;
		stunDuration = Player.player.GetAttribute().StunShield;
	}

	public override void Update()
	{
		if (target == null || target.IsDead())
		{
			target = null;
			gameObject.SetActive(false);
			return;
		}

		Vector3 aim = target.transform.position;
		Vector3 pos = transform.position;
		pos.x = aim.x;
		pos.z = aim.z;
		pos.y -= fallSpeed * Time.deltaTime;
		transform.position = pos;

		if (pos.y <= aim.y + 1f)
		{
			target.StatusUpdate(RuneManager.RuneType.Stone, stunDuration);
			GameCam.cam.ShakeCam();
			GameObject hit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HammerStunGroundEffect);
			hit.transform.position = new Vector3(aim.x, 0.55f, aim.z);
			target = null;
			gameObject.SetActive(false);
		}
	}
}
