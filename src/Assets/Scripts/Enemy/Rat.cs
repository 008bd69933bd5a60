/*
 * A short-lived rat enemy that runs straight at the player and bursts on contact or when its
 * lifetime ends. Init gathers components, damage and speed, then calls MarkReady, which starts the
 * Run animation, the Death timer and the tail trail. In each unpaused Update the rat faces the
 * player and moves forward; closer than one unit, or on touching the Player-tagged trigger, Blow
 * hurts the player, spawns particles and pools the rat. Damage through DepleteHP skips Blow: it
 * cancels the timer, spawns one particle and pools the rat without hurting the player.
 */
using UnityEngine;
using System.Collections;

public class Rat : Enemy 
{
	[SerializeField] private float lifeTime;
	[SerializeField]private GameObject tailTrail;
	private CountStat squeak;
	private float ratdamage = 1f;
	
	public override void PoolIt()
	{
		base.PoolIt(); 
	}	

	public override void MarkReady()
	{
		base.MarkReady();
		InstaReady();
		squeak = new CountStat(3, 9, false, false);
		PlayAnimation("Run", false);
		StartCoroutine(Death());
		tailTrail.SetActive(true);
	}
	
	public void RunSound()
	{
		EnemySFX.sfx.MouseRun(enemyTrans);
	}
	
	public void MouseSqueak()
	{
		// The null check covers calls made before MarkReady has created the counter; the sound
		// plays only when Increment returns true.
		if(squeak != null && squeak.Increment())
		{
			EnemySFX.sfx.MouseSqueak(enemyTrans);
		}
	}

	public override void PlayAnimation(string animName, bool spellHit)
	{
		if(animName == "Run")
		{
			enemyAnim.CrossFade("Run");
		}
	}

	public override void Init()
	{
		base.Init();
		enemyAnim= GetComponent<Animation>();
		int level = LevelManager.levelManager.GetLevelNumber();
		ratdamage = GetDamage();
		enemyTrans = transform;
		playerTrans = Player.player.transform;
		enemyAnim= GetComponent<Animation>();
		movementSpeed = stats.moveSpeed;
		NavMesh(true);
		gameObject.layer = 8;
		navMesh.speed = stats.moveSpeed;
		MarkReady();	
	}
	
	private IEnumerator Death()
	{
		yield return StartCoroutine(WaitForSecondsPausable(lifeTime, false));
		Blow(false);
	}

	public void Update()
	{
		NavMesh(false);
		if(isPaused)
			return;

		Vector3 cDist = playerTrans.position - enemyTrans.position;
		// Squared length avoids a square root: an offset of (0.6, 0, 0.7) gives 0.36 + 0.49 =
		// 0.85, which is below 1, so the rat bursts.
		if(cDist.sqrMagnitude < 1f)
		{
			Blow(true);
		}

		if(!isPaused && !isSpell)
		{
			// The target keeps the rat's own height, so the rat turns only about the vertical axis
			// and never tilts.
			enemyTrans.LookAt(new Vector3(playerTrans.position.x, enemyTrans.position.y, playerTrans.position.z));
			// Moves movementSpeed units per second along the facing direction in world space,
			// straight at the player rather than along a nav path.
			enemyTrans.Translate(enemyTrans.forward * Time.deltaTime * movementSpeed, Space.World);
		}
	}

	public override void HightLight(bool enable) {}

	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage=0, bool knockBack=true, bool isRange=false, bool explosionDeath=false, Player.Hand hand = Player.Hand.None)
	{
		// Cancels the Death coroutine, so the lifetime timer cannot call Blow on a rat that has
		// already been pooled.
		StopAllCoroutines();
		GameObject blood = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
		blood.transform.position = new Vector3(enemyTrans.position.x,1.3f,enemyTrans.position.z);
		tailTrail.SetActive(false);
		ForcePool();		
	}

	private void Blow(bool hit)
	{
		tailTrail.SetActive(false);

		Vector3 cDist = playerTrans.position - enemyTrans.position;
		// Damage depends only on this distance check, so a Blow from the lifetime timer hurts the
		// player only if the rat is within one unit at that moment.
		if(cDist.sqrMagnitude < 1f)
		{
			Player.player.HPLoss(parentBoss, ratdamage, Enemy.SpecialAttack.None, playerTrans.forward, 5, 1);
		}

		GameObject blood = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
		blood.transform.position = new Vector3(enemyTrans.position.x,1.3f,enemyTrans.position.z);
		GameObject dust = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
		dust.transform.position = new Vector3(enemyTrans.position.x,0.55f,enemyTrans.position.z);

		ForcePool();
	}

	public override void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == Tags.Tag.Player.ToString())
		{
			Blow(true);
		}
	}
}
