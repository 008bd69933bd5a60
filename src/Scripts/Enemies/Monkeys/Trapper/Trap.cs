using UnityEngine;
using System.Collections;

// The snare a Monkey Trapper lays on the ground. The Asura who walks into it (not rolling over it) is caught: it
// snaps, hurts him with the trapper's damage and holds him stunned. A sprung trap, or one that lay too long, goes
// back to the pool and off its trapper's list.
public class Trap : OgreBehaviour
{
	[SerializeField]
	private float lifeTime = 15f;

	private Enemy parent;

	public void SetParent(Enemy e)
	{
		parent = e;
		StopAllCoroutines();
		StartCoroutine(Life());
	}

	private IEnumerator Life()
	{
		yield return StartCoroutine(WaitForSecondsPausable(lifeTime));
		Remove();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (parent == null || other.gameObject.tag != Tags.Tag.Player.ToString())
		{
			return;
		}
		if (Player.player.IsDead() || Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
		{
			return;
		}

		EnemySFX.sfx.MonkeyTrapperTrapActivate(transform);
		Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 0, 1);
		Player.player.GetPlayerEffects().Stun(parent);
		Remove();
	}

	private void Remove()
	{
		if (parent != null)
		{
			parent.RemoveTrap(this);
			parent = null;
		}
		gameObject.SetActive(false);
	}
}
