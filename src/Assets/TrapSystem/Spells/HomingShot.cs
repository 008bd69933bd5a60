using UnityEngine;

// A shot of the Asura's spells that homes in on one enemy: Agni Prana's fire bolts, Shrapit Rekha's hammer, the
// Damage Steal dagger (its rune says which). It turns after its target, strikes it once when it reaches it and goes
// back to its pool; a target that dies first takes the shot with it.
public class HomingShot : OgreBehaviour
{
	[SerializeField]
	private RuneManager.RuneType rune = RuneManager.RuneType.AgniPrana;
	[SerializeField]
	private float speed = 12f;
	[SerializeField]
	private float turnSpeed = 8f;
	[SerializeField]
	private float hitDistance = 0.75f;
	[SerializeField]
	private float lifeTime = 5f;

	protected Enemy target;
	// the shot has not struck yet
	protected bool attackOnce;
	private float life;

	public override void EnableMore()
	{
		attackOnce = false;
		life = 0f;
	}

	public void SetTarget(Enemy e)
	{
		target = e;
		attackOnce = e != null;
		life = 0f;
	}

	public override void Update()
	{
		if (target == null || target.IsDead() || !target.gameObject.activeInHierarchy)
		{
			DestroyProjectile();
			return;
		}

		Vector3 toTarget = target.transform.position + Vector3.up - transform.position;
		float reach = Mathf.Max(hitDistance, speed * Time.deltaTime);
		if (attackOnce && toTarget.sqrMagnitude < reach * reach)
		{
			PlayerAttack(target);
			DestroyProjectile();
			return;
		}

		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(toTarget), Mathf.Clamp01(turnSpeed * Time.deltaTime));
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);

		life += Time.deltaTime;
		if (life >= lifeTime)
		{
			DestroyProjectile();
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (!attackOnce || other.gameObject.tag != Tags.Tag.Enemy.ToString() || other.GetComponent<Enemy>() != target)
		{
			return;
		}
		PlayerAttack(target);
		DestroyProjectile();
	}

	// the Asura's strike on the enemy it reached
	protected virtual void PlayerAttack(Enemy attackedEnemy)
	{
		attackOnce = false;
		PlayerAttributes attribute = Player.player.GetAttribute();
		ParticlePooler.PrefabName hit = ParticlePooler.PrefabName.SpellHitParticle;

		if (rune == RuneManager.RuneType.AgniPrana)
		{
			attackedEnemy.DepleteHP(RuneManager.RuneType.AgniPrana, Player.DamageType.Fire, attribute.AgniPranaDamage, false);
			hit = ParticlePooler.PrefabName.AgniPranaFireHitParticle;
		}
		else if (rune == RuneManager.RuneType.ShrapitRekha)
		{
			attackedEnemy.DepleteHP(RuneManager.RuneType.ShrapitRekha, Player.DamageType.Spell, attribute.ShrapitRekhaDamage, true);
			Player.player.GetSpell().SwastiyaHathoda(attackedEnemy.transform.position);
			hit = ParticlePooler.PrefabName.ShrapitRekhaHit;
		}
		else if (rune == RuneManager.RuneType.DamageSteal)
		{
			attackedEnemy.DepleteHP(RuneManager.RuneType.DamageSteal, Player.DamageType.Spell, Player.player.GetDamage(), true);
			GameObject orb = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DamageStealOrb);
			orb.transform.position = attackedEnemy.transform.position + Vector3.up;
			Player.player.GetSpell().DamageStealHit(attackedEnemy.IsDead());
			hit = ParticlePooler.PrefabName.DamageStealHit;
		}
		else
		{
			attackedEnemy.DepleteHP(rune, Player.DamageType.Spell, Player.player.GetDamage(), true);
		}

		GameObject particle = ParticlePooler.poolManager.LoadParticleGo(hit);
		particle.transform.position = attackedEnemy.transform.position + Vector3.up;
	}

	protected virtual void DestroyProjectile()
	{
		// the dagger's target was gone before it struck: the spell's camera comes back all the same
		if (attackOnce && rune == RuneManager.RuneType.DamageSteal)
		{
			Player.player.GetSpell().DamageStealHit(true);
		}
		attackOnce = false;
		target = null;
		gameObject.SetActive(false);
	}
}
