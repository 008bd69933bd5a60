using UnityEngine;

// The bola a monkey throws: it flies on at its speed and wraps the Asura's legs, hurting and slowing him; it breaks
// on walls and drops after a while.
public class Bola : MonoBehaviour
{
	[SerializeField]
	private float speed = 12f;
	[SerializeField]
	private float lifeTime = 3f;

	private Enemy parent;
	private float flown;

	private void OnEnable()
	{
		flown = 0f;
	}

	public void SetParent(Enemy e)
	{
		parent = e;
		flown = 0f;
	}

	private void Update()
	{
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		flown += Time.deltaTime;
		if (flown >= lifeTime)
		{
			gameObject.SetActive(false);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
		{
			gameObject.SetActive(false);
			return;
		}
		if (parent == null || other.gameObject.tag != Tags.Tag.Player.ToString() || Player.player.IsDead()
			|| Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
		{
			return;
		}

		if (Player.player.GetAttribute().GetEvasion())
		{
			Player.player.EvasionTriggered(parent);
		}
		else
		{
			Player.player.HPLoss(parent, parent.GetDamage(), parent.GetSpecial(), transform.position - Player.player.transform.position, 0, 1);
			Player.player.GetPlayerEffects().MaimAsura();
			Player.player.GetPlayerEffects().ArrowSlashHit(parent);
		}
		gameObject.SetActive(false);
	}
}
