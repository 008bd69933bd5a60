using UnityEngine;

// A projectile shot at the Asura: an enemy's arrow (its parent is the shooter) or a trap's (no parent). It flies
// straight on at its speed, breaks on walls and hurts the Asura it meets with the shooter's damage, its own special
// attack and the knock-back it was given. FireBall, Boomerang and DeflectProjectile are its kinds, flying and hitting their own ways.
public class Arrow : OgreBehaviour
{
	[Header("Flight")]
	[SerializeField]
	protected float speed = 15f;
	// how fast a spinning kind turns its mesh
	[SerializeField]
	protected float rotSpeed = 10f;
	// speeds up as it flies
	[SerializeField]
	protected bool incSpeed;
	// flies through walls
	[SerializeField]
	protected bool wallInvu;
	// aims straight at the Asura
	[SerializeField]
	protected bool directShooter;
	// seconds a plain arrow flies before it falls
	[SerializeField]
	private float flightTime = 5f;
	// what the shot carries (fire, cold, a heal for an ally, ...): one shooter fires several kinds
	[SerializeField]
	protected Enemy.SpecialAttack attackType = Enemy.SpecialAttack.None;

	protected Enemy parent;
	protected Transform arrowTrans;
	protected bool canDamage;
	protected float defSpeed;

	/// <summary>
	/// Keeps the inspector value of directShooter, so a pooled arrow that was given SetDirectShot
	/// goes back to it on its next OnEnable.
	/// </summary>
	private bool shotDirect;
	/// <summary>
	/// Two is the default knock-back. OnEnable puts it back for every shot, because a value set by
	/// AssinKnockBack would otherwise carry over to the next shot of the pooled arrow.
	/// </summary>
	private int knockBack = 2;
	private bool useDamage2;
	private bool invulCheck;
	private float flown;

	private void Awake()
	{
		arrowTrans = transform;
		defSpeed = speed;
		shotDirect = directShooter;
	}

	// each shot starts afresh; the shooter sets it up right after (SetParent, AssinKnockBack, ...)
	public new virtual void OnEnable()
	{
		base.OnEnable();
		speed = defSpeed;
		directShooter = shotDirect;
		canDamage = true;
		knockBack = 2;
		useDamage2 = false;
		invulCheck = false;
		flown = 0f;
	}

	public virtual void SetParent(Enemy e)
	{
		parent = e;
	}

	public void AssinKnockBack(int value)
	{
		knockBack = value;
	}

	// the shooter's second (heavier) damage
	public void SetDamage2()
	{
		useDamage2 = true;
	}

	public void SetDirectShot()
	{
		directShooter = true;
	}

	// a rolling Asura dodges it
	public void SetInvulCheck()
	{
		invulCheck = true;
	}

	protected bool CanHitPlayer()
	{
		if (Player.player.IsDead())
		{
			return false;
		}
		return !invulCheck || Player.player.GetAsuraMove().GetCharState() != AsuraMove.CharacterState.Roll;
	}

	protected void HitParticle()
	{
		GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle);
		particle.transform.position = arrowTrans.position;
	}

	public override void Update()
	{
		// The arrow moves along its own forward at speed units per second. At the defaults it
		// covers 15 * 5 = 75 units before flightTime runs out.
		arrowTrans.Translate(arrowTrans.forward * speed * Time.deltaTime, Space.World);
		flown += Time.deltaTime;
		if (flown >= flightTime)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
		{
			if (!wallInvu)
			{
				HitParticle();
				gameObject.SetActive(false);
			}
			return;
		}

		if (!canDamage || other.gameObject.tag != Tags.Tag.Player.ToString() || !CanHitPlayer())
		{
			return;
		}
		// This is cleared before any outcome, so the arrow deals at most one hit per flight. A hit
		// the Asura evades also clears it, and the arrow then flies on harmless.
		canDamage = false;

		if (parent == null)
		{
			// A trap arrow has no shooter, so its damage comes from the trap manager and it skips
			// evasion, maim and status checks.
			Player.player.HPLoss(null, TrapManager.trapManager.GetTurretDamage(), attackType, arrowTrans.position - Player.player.transform.position, knockBack, 1);
		}
		else
		{
			if (Player.player.GetAttribute().GetEvasion())
			{
				Player.player.EvasionTriggered(parent);
				return;
			}
			if (parent.CanMaim())
			{
				Player.player.GetPlayerEffects().MaimAsura();
			}
			parent.StatusEffectCheck();
			float damage = useDamage2 ? parent.GetDamage2() : parent.GetDamage();
			// The direction runs from the Asura towards the arrow. It is the same vector the trap
			// branch passes.
			Player.player.HPLoss(parent, damage, attackType, arrowTrans.position - Player.player.transform.position, knockBack, 1);
		}
		Player.player.GetPlayerEffects().ArrowSlashHit(parent);
		gameObject.SetActive(false);
	}
}
