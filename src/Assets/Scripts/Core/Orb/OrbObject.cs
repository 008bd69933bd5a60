using UnityEngine;
using System.Collections;

// An orb that bursts out of something and flies into the Asura. Its kind first throws it out (RandDir: a direction,
// a speed, a delay), then locks it on the Asura: it turns towards him ever faster until it reaches him, does its
// thing (Interaction) and goes back to its pool.
public abstract class OrbObject : OgreBehaviour
{
	[Header("Flight")]
	[SerializeField]
	protected MinMax startSpeed = new MinMax { min = 5f, max = 10f };
	[SerializeField]
	protected MinMax endSpeed = new MinMax { min = 30f, max = 50f };
	[SerializeField]
	protected MinMax delay = new MinMax { min = 0.05f, max = 0.1f };
	[SerializeField]
	private float reachDistance = 0.5f;

	protected Transform orbTrans;
	protected Transform playerTrans;
	protected Vector3 target;
	protected float speed;
	protected float turnSpeed;
	// how much faster it turns towards the Asura each second
	protected float rotInc;
	protected bool targetLock;
	protected bool animate;

	public override void EnableMore()
	{
		orbTrans = transform;
		playerTrans = Player.player.transform;
		animate = false;
		targetLock = false;
		StartCoroutine(RandDir());
	}

	protected abstract IEnumerator RandDir();

	// what reaching the Asura does
	protected abstract void Interaction();

	public override void Update()
	{
		if (!animate)
		{
			return;
		}

		if (targetLock)
		{
			target = playerTrans.position + playerTrans.up * 1;
			turnSpeed += rotInc * Time.deltaTime;
			Vector3 toTarget = target - orbTrans.position;
			float reach = Mathf.Max(reachDistance, speed * Time.deltaTime);
			if (toTarget.sqrMagnitude < reach * reach)
			{
				animate = false;
				Interaction();
				gameObject.SetActive(false);
				return;
			}
			orbTrans.rotation = Quaternion.Slerp(orbTrans.rotation, Quaternion.LookRotation(toTarget), Mathf.Clamp01(turnSpeed * Time.deltaTime));
		}

		orbTrans.Translate(orbTrans.forward * speed * Time.deltaTime, Space.World);
	}
}
