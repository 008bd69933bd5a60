/*
 * Moves a trap projectile straight ahead in world space while the game is running, having turned
 * once toward the player on enable unless spread mode is set. Spell pause events zero its speed
 * and resume restores the speed saved in Awake. On hitting a wall, collision or floor it plays a
 * cold or fire impact and deactivates. On hitting the player it applies freeze or burn, deals
 * damage if trap escape is not positive, and deactivates.
 */
using UnityEngine;

public class LevelTrapBall : OgreBehaviour 
{
	Transform trans;
	public Enemy.SpecialAttack sType = Enemy.SpecialAttack.None;
	public float speed = 10f;
	bool lockOn;
	bool isSpread;
	TrapBase tb;
	public float damage = 10f;

	float defSpeed;
	
	void Awake ()
	{
		trans = transform;
		// Kept so ResumeGame can restore the inspector speed after PauseGame set it to 0.
		defSpeed = speed;
	}
	
	public override void EnableMore ()
	{
		isSpread = false;
		// Arms a single aim for this activation; Update clears it after the first turn.
		LockOn();
		EventManager.spellPause += PauseGame;
		EventManager.spellResume += ResumeGame;
	}
	
	public override void DisableMore()
	{
		EventManager.spellPause -= PauseGame;
		EventManager.spellResume -= ResumeGame;
	}

	public void PauseGame()
	{
		speed = 0f;
	}
	
	public void ResumeGame()
	{
		speed = defSpeed;
	}
	
	void LockOn()
	{
		lockOn = true;
	}
	
	public void SpreadOn()
	{
		isSpread = true;
	}
	
	public void SetAttackType(Enemy.SpecialAttack _s, TrapBase _tb)
	{
		tb = _tb;
		sType = _s;
	}
	
	public override void Update ()
	{
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running)
		{
			if(lockOn && !isSpread)
			{
				// Aims at the player's x and z but keeps the ball's own y, so it travels level;
				// spread balls skip this and keep their spawn rotation.
				Vector3 lookUp = new Vector3(Player.player.transform.position.x, trans.position.y,
				                             Player.player.transform.position.z);
				trans.LookAt(lookUp);
				lockOn = false;
			}
			// speed of 0 during a spell pause leaves the ball in place without stopping Update.
			trans.Translate(trans.forward * speed * Time.deltaTime, Space.World);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString()
			|| other.gameObject.tag == Tags.Tag.Floor.ToString())
		{
			//sfx
			if(sType == Enemy.SpecialAttack.Cold)
			{
				EnemySFX.sfx.ColdImpact(transform);
				GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TotemColdHitParticle).gameObject;
				particle.transform.position = transform.position;
			}
			else
			{
				EnemySFX.sfx.FireImpact(transform);
				GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TotemFireHitParticle).gameObject;
				particle.transform.position = transform.position;
			}
			gameObject.SetActive(false);
		}
		if(other.gameObject.CompareTag(Tags.Tag.Player.ToString()))
		{
			//sfx
			if(sType == Enemy.SpecialAttack.Cold)
			{
				EnemySFX.sfx.ColdImpact(transform);
				Player.player.GetPlayerEffects().Frozen();
			}
			else
			{
				Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.TotemFireHitParticle, false);
				Player.player.GetPlayerEffects().Burnt(null);
				EnemySFX.sfx.FireImpact(transform);
			}
			// The freeze or burn effect applies either way; damage and the kill record happen only
			// when trap escape is 0 or less.
			if(ArmoryManager.aManager.GetTrapEscape() <= 0f)
			{
				Player.player.HPLoss(null, damage, Enemy.SpecialAttack.None, Player.player.transform.forward, 10, 1);
				EndScreenUI.endScreen.KilledUnit(tb);
			}
			
			gameObject.SetActive(false);
		}
	}
}
