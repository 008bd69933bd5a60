/*
 * Moves a dropped enemy projectile under physics force and resolves its landing and its contact
 * with the player by type. OnEnable resets per-use flags, aligns rotation with the player and
 * subscribes to pause events whose flag FixedUpdate uses to freeze the body. SetParent or SetTrap
 * supplies the owner that picks visuals, particles and damage. Dropping below y = 0 ends a Spear
 * at once, while a Mine spawns a pooled fire or freeze mine and lingers three seconds.
 * OnTriggerEnter handles player hits, with damageOnce limiting damage to one per activation.
 */
using UnityEngine;
using System.Collections;

public class IceRain : MonoBehaviour 
{
	/// <summary>
	/// FixedUpdate acts on landing only for Spear and Mine; every type other than Spear goes
	/// through the mine branch of OnTriggerEnter.
	/// </summary>
	public enum ProjectileType
	{
		Mine, 
		FreezeMine,
		Spear, 
		EliteSpear, 
		Cannon,
	}
	public ProjectileType pType;
	
	Transform trans;
	
	Rigidbody rBody;
	public float dropVelocity = 5f;
	/// <summary>
	/// Set by DelayOff; once true, FixedUpdate returns early, so no more force is applied and the
	/// mine impact cannot repeat.
	/// </summary>
	bool collideOnce;
	
	public bool isFreeze = true;
	
	public Enemy parent;

	[Header("Javelins")]
	[SerializeField]
	GameObject defaultObj;
	[SerializeField]
	GameObject poisonObj;
	[SerializeField]
	GameObject bossObj;

	TrapBase trap;

	bool isPaused;
	
	/// <summary>
	/// Reset in OnEnable so each pooled activation can hurt the player once.
	/// </summary>
	bool damageOnce = true;
	
	void Awake ()
	{
		trans = transform;
		rBody = GetComponent<Rigidbody>();
	}
	
	void OnEnable ()
	{
		isPaused = false;
		damageOnce = true;
		collideOnce = false;
		rBody.isKinematic = true;
		rBody.isKinematic = false;
		// The force in FixedUpdate follows the local up axis, so copying the player's rotation
		// here decides the flight direction.
		trans.localEulerAngles = Player.player.transform.localEulerAngles;
		// Each subscription is removed in OnDisable, so reusing the pooled object does not stack
		// handlers.
		EventManager.pause += PauseGame;
		EventManager.uiEvent += PauseGame;
		EventManager.resume += ResumeGame;
		EventManager.spellPause += PauseGame;
		EventManager.spellResume += ResumeGame;
	}
	
	public void OnDisable()
	{
		EventManager.uiEvent -= PauseGame;
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.spellPause -= PauseGame;
		EventManager.spellResume -= ResumeGame;
	}
	
	/// <summary>
	/// When javelin visuals are assigned, exactly one is shown: poison first, then boss, champion
	/// or tier 2 and above, else the default.
	/// </summary>
	public void SetParent(Enemy e)
	{
		parent = e;
		if(defaultObj != null)
		{
			defaultObj.SetActive(false);
			poisonObj.SetActive(false);
			bossObj.SetActive(false);
			if(parent.CanPoison())
			{
				poisonObj.SetActive(true);
			}
			else if(parent.IsBoss() || parent.IsChamp() || parent.GetTier() >= CharStats.Tier.Tier2)
			{
				bossObj.SetActive(true);
			}
			else
			{
				defaultObj.SetActive(true);
			}
		}
	}
	
	public void PauseGame()
	{
		isPaused = true;
	}
	
	public void ResumeGame()
	{
		isPaused = false;
	}
	
	/// <summary>
	/// Clears the owner so the mine takes its trap from here; MineImpact hands this trap to the
	/// spawned mine.
	/// </summary>
	public void SetTrap(TrapBase _tb)
	{
		SetParent(null);
		trap = _tb;
	}

	void FixedUpdate()
	{
		if(collideOnce)	return;
		// A paused body is made kinematic, which freezes it and makes the following AddForce have
		// no effect until resume.
		rBody.isKinematic = isPaused;
		rBody.AddForce(trans.up * dropVelocity);
		// Landing is detected by the position dropping below the y = 0 plane rather than by a
		// collision.
		if(trans.position.y < 0f)
		{
			if(pType == ProjectileType.Spear)
			{
				SpearImpact();
			}
			if(pType == ProjectileType.Mine)
			{
				MineImpact();
			}
		}
	}
	
	void RayCast()
	{
		RaycastHit raycastHit = new RaycastHit();
		int layermask = 2;
		if(Physics.Raycast(trans.position, -trans.up, out raycastHit, 1000f, layermask))
		{
		}
		else //die
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Picks the ground-hit particle from the owner: green for a poisoner, yellow for boss,
	/// champion, tier 2+ or hero, else plain; the spear then disappears at once.
	/// </summary>
	void SpearImpact()
	{
		//sfx
		EnemySFX.sfx.ArrowWallImpact(transform, parent);
		
		if(parent != null && parent.CanPoison())
		{
			GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JavelinHitGreenParticle);
			spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
		}
		else if(parent.IsBoss() || parent.IsChamp() || parent.GetTier() >= CharStats.Tier.Tier2 || parent.IsHero())
		{
			GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JavelinYellowGroundHitParticle);
			spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
		}
		else
		{
			GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JavelinGroundHitParticle);
			spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
		}
		gameObject.SetActive(false);
	}
	
	void MineImpact()
	{
		// Spawns the pooled mine at the landing x and z with y fixed at 0.5, then makes it freeze
		// or fire; only the fire mine receives the owner.
		GameCam.cam.ShakeCam();
		GameObject fBallObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Mine);
		fBallObj.transform.position = new Vector3(trans.position.x, 0.5f, trans.position.z);
		fBallObj.GetComponent<EnemyFireBall>().SetDestination(trans.position, 45f);
		fBallObj.GetComponent<EnemyFireBall>().SetTrap(trap);
		EnemySFX.sfx.ElephantRangeBossMineHit(transform);
		if(isFreeze)
		{
			fBallObj.GetComponent<EnemyFireBall>().ChangeToFreeze();
			GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantFreezeMineGroundHit).gameObject;
			spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
		}
		else
		{
			if(parent != null)
			{
				fBallObj.GetComponent<EnemyFireBall>().SetParent(parent);
			}
			fBallObj.GetComponent<EnemyFireBall>().ChangeToFire();
			GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantFireMineGroundHit).gameObject;
			spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
		}
		// DelayOff keeps this object alive three more seconds while FixedUpdate stops acting on
		// it.
		StartCoroutine(DelayOff());
	}
	
	IEnumerator DelayOff()
	{
		// Set before the wait so the next physics step already skips force and impact checks.
		collideOnce = true;
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(pType == ProjectileType.Spear)
		{
			if(other.gameObject.tag == Tags.Tag.Player.ToString() && damageOnce)
			{
				damageOnce = false;
				// An evasion roll makes the spear miss, with no damage.
				if(Player.player.GetAttribute().GetEvasion())
				{
					Player.player.EvasionTriggered(parent);
				}
				else
				{
					Player.player.GetPlayerEffects().ArrowSlashHit(parent);
					damageOnce = false;
					if(Player.player.GetAttribute().RangeInvul)
					{
						Player.player.EvasionTriggered(parent);
						gameObject.SetActive(false);
					}
					else if(Player.player.GetAttribute().RangeInvul)
					{
						Player.player.EvasionTriggered(parent);
					}
					else
					{
						// A player in the Roll state takes no spear damage.
						if(Player.player.GetPlayerAttack().GetCharState() != AsuraMove.CharacterState.Roll)
						{
							parent.StatusEffectCheck();
							Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, Player.player.transform.forward, 5, 1);
						}
					}
				}
			}
		}
		else
		{
			//on enemy die mine instant explode
			if(other.gameObject.tag == Tags.Tag.Player.ToString() && parent == null && !isFreeze && damageOnce)
			{
				// A mine with no owner that is not freezing deals a flat 2 damage on its first
				// player contact, unless evaded.
				damageOnce = false;
				if(Player.player.GetAttribute().GetEvasion())
				{
					Player.player.EvasionTriggered(parent);
					return;
				}
				else
				{
					Player.player.HPLoss(parent, 2f, Enemy.SpecialAttack.None, Player.player.transform.forward , 5, 1);
				}
			}
			// The hit particle matches the freeze flag and spawns on every player contact, whether
			// or not damage was dealt.
			if(pType == ProjectileType.Mine)
			{
				if(other.gameObject.tag == Tags.Tag.Player.ToString())
				{
					if(isFreeze)
					{
						GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantFreezeMineHitParticle).gameObject;
						spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
					}
					else
					{
						GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantFireMineHitParticle).gameObject;
						spellP.transform.position = new Vector3(trans.position.x, 0.6f, trans.position.z);
					}
				}
			}
		}
	}
}
