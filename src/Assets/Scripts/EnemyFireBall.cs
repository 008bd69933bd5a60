/*
 * Enemy or trap projectile whose behaviour branches on pType. Reset, run from EnableMore, aims it
 * and starts the arc set-up and a lifetime timer. Update moves it along a ballistic arc and calls
 * Fall once it drops to y 0.5. The FireBall, Frost, Spear, Electric and Stun types hit the player
 * on contact or burst where they land. Mine and Freeze stop on the ground and explode when the
 * player comes in range or when the lifetime ends.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class EnemyFireBall : OgreBehaviour 
{
	/// <summary>
	/// Chooses the contact, landing and expiry branch; Life treats every type other than Mine as
	/// the cold kind.
	/// </summary>
	public enum projectTile{FireBall, Smoke, Frost, Mine, Freeze, Stun, Electric, Spear}
	
	[SerializeField]
	private float lifeTime = 10f;
	
	[SerializeField]
	private projectTile pType;

	[SerializeField]
	private TweenScale tScale;

	[SerializeField]
	private GameObject freezeObj;
	
	[SerializeField]
	private GameObject fireObj;

	[SerializeField]
	private GameObject mineBlast;

    [SerializeField]
	private ParticleSystem freezeMineBlast;
    [SerializeField]
	private ParticleSystem minePyroBlast;

	[SerializeField]
	private Spin spin;

	/// <summary>
	/// Explosion radius, compared squared (1.21) against the player's squared distance.
	/// </summary>
	private float range = 1.1f;

	[SerializeField]
	private Transform objTransLookAt;
	
	private Enemy parent;
	
	private Rigidbody rBody;

	/// <summary>
	/// Set on first player contact so OnTriggerEnter acts at most once per activation; Reset clears
	/// it.
	/// </summary>
	private bool damageOnce;

	private bool isPaused;
	
	private TrapBase trap;
	
	void Awake()
	{
		rBody = GetComponent<Rigidbody>();
	}

	public override void EnableMore()
	{
		Reset();
		// Reset runs first; DisableMore removes the same five handlers, keeping the subscriptions
		// paired.
		EventManager.uiEvent += PauseGame;
		EventManager.pause += PauseGame;
		EventManager.resume += ResumeGame;
		EventManager.spellPause += PauseGame;
		EventManager.spellResume += ResumeGame;
	}
	
	public override void DisableMore()
	{
		EventManager.uiEvent -= PauseGame;
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.spellPause -= PauseGame;
		EventManager.spellResume -= ResumeGame;
	}

	public void PauseGame()
	{
		isPaused = true;
		if(spin != null)
		{
			spin.enabled = false;
		}
	}
	
	public void ResumeGame()
	{
		isPaused = false;
		if(spin != null)
		{
			spin.enabled = true;
		}
	}

	private void Reset()
	{
		damageOnce = false;
		
			// An all-zero demo means no SetDestination since the last reset, so the player's
			// current position becomes the LookAt target.
			if(demo == Vector3.zero)
				demo = Player.player.transform.position;
			
		transform.LookAt(demo);
			Projectile = transform;
			
			// ProjectileMotion waits briefly first, so it reads demo, firingAngle and gravity only
			// after this method clears demo and resets gravity, and after any SetDestination or
			// RockGravity call made before the wait ends.
			StartCoroutine(ProjectileMotion());
		
		StartCoroutine(Life());
		
		gravity = 15f;
		demo = Vector3.zero;
		
		elapse_time = 0;
		stop = false;
	}

	/// <summary>
	/// SetTrap and SetParent each clear the other source; a Mine explosion with a null parent uses
	/// trap cannon damage and credits the trap on the end screen.
	/// </summary>
	public void SetTrap(TrapBase tb)
	{
		trap = tb;
		parent = null;
	}
	public void SetParent(Enemy e)
	{
		trap = null;
		parent = e;
	}

	/// <summary>
	/// Update reads gravity every frame, so a change also bends the current arc; Reset puts it back
	/// to 15.
	/// </summary>
	public void RockGravity(float g = 30)
	{
		gravity = g;
	}
	
	public void ChangeToFreeze()
	{
		pType = projectTile.Freeze;
		
		if(freezeObj != null)
		{
			freezeObj.SetActive(true);
		}
		if(fireObj != null)
		{
			fireObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets the Mine type and shows the fire visual instead of the freeze one; ChangeToFreeze does
	/// the reverse with Freeze.
	/// </summary>
	public void ChangeToFire()
	{
		pType = projectTile.Mine;
		
		if(freezeObj != null)
		{
			freezeObj.SetActive(false);
		}
		if(fireObj != null)
		{
			fireObj.SetActive(true);
		}
	}

	IEnumerator Life()
	{
		// If the scale tween is already running, waits one frame before timing.
		if (tScale != null)
		{
			if (tScale.enabled)
				yield return null;
		}

		// With the default lifeTime of 10 this waits 9.5 s, starts a 0.1 s scale tween, then waits
		// 1 s more, so expiry comes at 10.5 s.
		yield return StartCoroutine(WaitForSecondsPausable(lifeTime - .5f));

		if(tScale != null)
		{
			tScale.enabled = true;
			tScale.duration = .1f;
		}
		yield return StartCoroutine(WaitForSecondsPausable(1f));
		
		GameCam.cam.ShakeCam();
		
		// Within range at expiry, a Mine deals HP damage (the parent's, or cannon damage for a
		// trap), and any other type freezes the player.
		Vector3 dist = Player.player.transform.position - transform.position;
		float sqrLen = dist.sqrMagnitude;
		
		if (pType == projectTile.Mine)
		{
			if (sqrLen < range * range)
			{
				if (parent != null)
				{
					if (parent.IsBoss())
					{
						Player.player.HPLoss(parent, parent.GetDamage() , Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					}
					else
					{
						Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					}
				}
				else
				{
					Player.player.HPLoss(null, TrapManager.trapManager.GetCannonDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					
					EndScreenUI.endScreen.KilledUnit(trap);
				}
			}
			
			EnemySFX.sfx.ElephantRangeBossMineFireExplode(transform);
		}
		else
		{
			if (sqrLen < range * range)
			{
				Player.player.GetPlayerEffects().Frozen();
			}
			EnemySFX.sfx.ElephantRangeBossMineColdExplode(transform);
		}
		
		// In range, the explosion plays on the player through HitParticle; out of range it is
		// spawned at the projectile.
		if (sqrLen < range * range)
		{
			DestroyParticle(false);
			
		}
		else
		{
			DestroyParticle(true);
		}
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only Mine and Freeze blast; other types do nothing. Update calls this every frame while a
	/// landed mine has the player in range.
	/// </summary>
	public void TriggerBlast()
	{
		if (pType == projectTile.Mine)
		{
			StartCoroutine(Blast());
			mineBlast.SetActive(true);
		}
		else if(pType == projectTile.Freeze)
		{
            freezeMineBlast.Play();
            minePyroBlast.Play();
            
            StartCoroutine(Blast());
		}
	}

	/// <summary>
	/// Life's ending without the lifetime wait, except that the cold branch applies DelayFreeze
	/// rather than Frozen.
	/// </summary>
	IEnumerator Blast()
	{
		if (tScale != null)
		{
			tScale.enabled = true;
			tScale.duration = .1f;
		}
		yield return StartCoroutine(WaitForSecondsPausable(0f));
		
		GameCam.cam.ShakeCam();
		
		Vector3 dist = Player.player.transform.position - transform.position;
		float sqrLen = dist.sqrMagnitude;
		
		if (pType == projectTile.Mine)
		{
			if (sqrLen < range * range)
			{
				if (parent != null)
				{
					if (parent.IsBoss())
					{
						Player.player.HPLoss(parent, parent.GetDamage() , Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					}
					else
					{
						Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					}
				}
				else
				{
					Player.player.HPLoss(null, TrapManager.trapManager.GetCannonDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					
					EndScreenUI.endScreen.KilledUnit(trap);
				}
			}
			
			EnemySFX.sfx.ElephantRangeBossMineFireExplode(transform);
		}
		else
		{
			if (sqrLen < range * range)
			{
				Player.player.GetPlayerEffects().DelayFreeze();
			}
			EnemySFX.sfx.ElephantRangeBossMineColdExplode(transform);
		}
		
		if (sqrLen < range * range)
		{
			DestroyParticle(false);
		}
		else
		{
			DestroyParticle(true);
		}
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Switches Update to a world-space vertical fall that ignores Vx and stop; Reset does not
	/// clear it.
	/// </summary>
	public void FallRockBottom()
	{
		rockBottom = true;
	}
	
	private Vector3 demo = Vector3.zero;
	/// <summary>
	/// Called before activation, dest only steers Reset's LookAt and is then cleared; called after,
	/// it also feeds ProjectileMotion.
	/// </summary>
	public void SetDestination(Vector3 dest, float firingAn = 45)
	{
		demo = dest;
		firingAngle = firingAn;
	}

	Transform Projectile;
	float elapse_time;
	float firingAngle = 45.0f;
	float gravity = 15.0f;    
	
	bool stop;
	IEnumerator ProjectileMotion()
	{
		yield return new WaitForSeconds(0.0001f);
		Projectile.position = transform.position + new Vector3(0, 0, 0);
		
		float target_Distance = Vector3.Distance (Projectile.position, demo);
		
		// Distance times gravity over sin(firingAngle): 10 units at 45 degrees with gravity 15
		// gives 10 / (0.7071 / 15) ≈ 212.1.
		float projectile_Velocity = target_Distance / (Mathf.Sin(firingAngle * Mathf.Deg2Rad) / gravity);
		
		// Both components use target_Distance as the angle in degrees: for 212.1, sqrt ≈ 14.56, so
		// Vx ≈ 14.56 × cos 10° ≈ 14.34 and Vy ≈ 14.56 × sin 10° ≈ 2.53.
		Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(target_Distance * Mathf.Deg2Rad);
		Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(target_Distance * Mathf.Deg2Rad);
		
		Projectile.rotation = Quaternion.LookRotation(demo - Projectile.position);
	}
	float Vx;
	float Vy;
	public override void Update()
	{
		if(isPaused)
			return;

		Vector3 dist = Player.player.transform.position - transform.position;
		float sqrLen = dist.sqrMagnitude;
		
		// stop is set only by Fall for Mine and Freeze, so this fires only for a landed mine with
		// the player in range.
		if (sqrLen < range*range)
		{
			if (stop)
			{
				if(pType != projectTile.Stun && pType != projectTile.Electric)
				{
					TriggerBlast();
				}
			}
		}

		if(GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
		{
			DestroyParticle();
			gameObject.SetActive(false);
		}
		// Vertical speed is Vy minus gravity times elapsed time: with Vy 2.53 and gravity 15 it
		// rises for about 0.17 s and then drops.
		if(rockBottom)
		{
			Projectile.Translate(new Vector3(0 , (Vy-gravity*elapse_time) * Time.deltaTime , 0), Space.World);
			elapse_time += Time.deltaTime;
		}
		else
		{
			if(!stop)
			{
				// Local-space translate: z follows the facing set toward demo, and y bends the
				// path up and then down.
				Vector3 newPos = new Vector3(0 , (Vy-gravity*elapse_time) * Time.deltaTime , Vx * Time.deltaTime);
				Projectile.Translate(newPos);
				elapse_time += Time.deltaTime;
			}
		}		

		if (transform.position.y <= .5f)
		{
			Fall();
		}
	}

	private bool rockBottom;

	/// <summary>
	/// Spawns the Mine or Freeze explosion at the projectile (y 1.353) or on the player. Every type
	/// also gets a ground explosion at y 0.52; the cutscene path uses the default true.
	/// </summary>
	private void DestroyParticle(bool outOfRange = true)
	{
		if (outOfRange)
		{
			if (pType == projectTile.Mine)
			{
				GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireMineExplode).gameObject;
				die.transform.position =new Vector3(transform.position.x, 1.353f, transform.position.z);
			}
			else if (pType == projectTile.Freeze)
			{
				GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FreezeMineExplode).gameObject;
				die.transform.position =new Vector3(transform.position.x, 1.353f, transform.position.z);
			}
		}
		else
		{
			if (pType == projectTile.Mine)
			{
				Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.FireMineExplode, false);
			}
			else if(pType == projectTile.Freeze)
			{
				Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.FreezeMineExplode, false);
			}
		}
	
		GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ExplosionGround);
		groundHit.transform.position =new Vector3(transform.position.x, .52f, transform.position.z);
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(damageOnce)
			return;

		// damageOnce is set before evasion is checked, so an evaded projectile cannot hit again
		// during this activation.
		if (other.gameObject.tag == Tags.Tag.Player.ToString())
		{
			damageOnce = true;
			
			if(Player.player.GetAttribute().GetEvasion())
			{
				Player.player.EvasionTriggered(parent);
			}
			else
			{
				// Every branch reads parent.GetDamage(), so contact hits need SetParent with an
				// Enemy; Mine and Freeze have no branch and hurt only by exploding.
				if(pType == projectTile.Stun)
				{
					// Stun pushes along the player's forward with 10 where the others pass 3 or 1,
					// and it leaves the projectile active.
					Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, Player.player.transform.forward, 10, 1);
					Player.player.GetPlayerEffects().Stun(parent);
				}
				else if (pType == projectTile.Electric)
				{
					Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					
					GameCam.cam.ShakeCam();
					
					GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.shockImpact).gameObject;
					die.transform.position =new Vector3(transform.position.x, .6f, transform.position.z);
					GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
					groundHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
					
					gameObject.SetActive(false);
				}
				else if(pType == projectTile.Spear)
				{
					Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);
					
					if (parent.CanMaim())
					{
						Player.player.GetPlayerEffects().MaimAsura();
					}
					
					gameObject.SetActive(false);
				}
				else if(pType == projectTile.FireBall)
				{
					Player.player.GetPlayerEffects().Burnt(parent);
					Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, Vector3.zero, 1, 1);
					Player.player.GetPlayerEffects().ArrowSlashHit(parent);
					gameObject.SetActive(false);
				}
				else if(pType == projectTile.Frost)
				{
					Player.player.GetPlayerEffects().Frozen();
					Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, Vector3.zero, 1, 1);
					Player.player.GetPlayerEffects().ArrowSlashHit(parent);
					gameObject.SetActive(false);
				}
			}
		}
	}

	

	private void Fall()
	{
		if(spin != null)
		{
			spin.enabled = false;
		}

		
		
		if (pType == projectTile.Electric)
		{
			GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.shockImpact).gameObject;
			die.transform.position =new Vector3(transform.position.x, .6f, transform.position.z);
			GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			groundHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
			gameObject.SetActive(false); 
		}
		else if (pType == projectTile.FireBall)
		{
			EnemySFX.sfx.FireHitImpact(transform);
			GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaSupportBossFireHitParticle).gameObject;
			die.transform.position =new Vector3(transform.position.x, 1.353f, transform.position.z);
			GameObject dieFloor = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaSupportBossFloorFireBlast);
			dieFloor.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
			// The floor blast is given the parent's damage, so a landing FireBall also needs a
			// non-null parent.
			dieFloor.GetComponent<FireImpactSpread>().SetDamage(parent.GetDamage(), parent);
		}
		else if(pType == projectTile.Frost)
		{
			GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ColdHitParticle).gameObject;
			die.transform.position =new Vector3(transform.position.x, 1.353f, transform.position.z);
			
			EnemySFX.sfx.NagaSupportColdSplatter(transform);
			
			
			GameObject die0 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.frostground).gameObject;
			
			die0.SetActive(true);
			die0.transform.position = new Vector3(transform.position.x, 0.6f, transform.position.z);
		}
		else if(pType == projectTile.Mine || pType == projectTile.Freeze)
		{
			// Mine and Freeze become resting mines: stop halts the arc, y 0.6 stays above the 0.5
			// ground check, and returning skips the shake and deactivation so the proximity check
			// or Life ends them.
			stop = true;
			
			transform.rotation = Quaternion.identity;
			
			if (pType == projectTile.Freeze)
			{
				transform.position = new Vector3(transform.position.x, 0.6f, transform.position.z);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, 0.6f, transform.position.z);
			}
			
			GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			groundHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
			return;
		}
		else if(pType == projectTile.Stun)
		{
			GameObject rockBreak = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossRockBreak);
			rockBreak.transform.position = new Vector3(transform.position.x, .5f, transform.position.z);
			
			EnemySFX.sfx.VanaraMainBossStoneHit(transform);
			GameCam.cam.ShakeCam();
			
			GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			groundHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
			GameObject groundRockHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitRock);
			groundRockHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
			GameObject flat = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
			flat.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
			
		}
		else if(pType == projectTile.Spear)
		{
			GameObject die = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle).gameObject;
			die.transform.position = transform.position;
			
			GameObject groundHit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			groundHit.transform.position =new Vector3(transform.position.x, .60f, transform.position.z);
		}
		
		GameCam.cam.ShakeCam();
		
		gameObject.SetActive(false); 
	}
}
