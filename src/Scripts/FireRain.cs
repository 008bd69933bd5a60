/*
 * Drives a pooled falling projectile (an arrow, a fireball, or an electric bolt when isElectric is
 * set) by pushing its Rigidbody each physics step, then resolving what it hits by tag. The enemy
 * passed to SetEnemy supplies the damage and the owner given to any spread shots, and its unit
 * name picks the effects and sound. EventManager pause events make the body kinematic, which also
 * stops FixedUpdate from pushing it. Reset runs on every enable so a reused instance starts with
 * no owner, no ignore flag and no velocity.
 */
using UnityEngine;

public class FireRain : MonoBehaviour {

	//	public
	public float dropVelocity = 5.0f;
	public bool isArrow;
	public bool spreadShot;
	public bool isElectric;

	//	private
	bool ignore;
	Transform trans;
	Enemy parentEnemy;
	float speed;
	Rigidbody rBody;

	/// <summary>
	/// Runs once, after the first OnEnable, so speed keeps the dropVelocity value read at that
	/// point.
	/// </summary>
	void Start () {
		trans = transform;
		speed = dropVelocity;

		rBody = GetComponent<Rigidbody> ();
	}

	/// <summary>
	/// The null check covers the first OnEnable, which Unity runs before Start has fetched the
	/// Rigidbody.
	/// </summary>
	void Reset() {
		ignore = false;
		parentEnemy = null;
		if (rBody != null)
			rBody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Each subscription is matched by an unsubscribe in OnDisable, so a disabled pooled instance
	/// gets no pause or resume calls.
	/// </summary>
	public void	OnEnable() {
		EventManager.uiEvent 		+= PauseGame;
		EventManager.pause 			+= PauseGame;
		EventManager.resume 		+= ResumeGame;
		EventManager.spellPause 	+= PauseGame;
		EventManager.spellResume	+= ResumeGame;
		Reset ();
	}

	public void OnDisable(){
		EventManager.uiEvent 		-= PauseGame;
		EventManager.pause 			-= PauseGame;
		EventManager.resume 		-= ResumeGame;
		EventManager.spellPause 	-= PauseGame;
		EventManager.spellResume	-= ResumeGame;
	}

	public void PauseGame() {
		rBody.isKinematic = true;
	}

	public void ResumeGame() {
		rBody.isKinematic = false;
	}

	public void SetEnemy(Enemy e){
		parentEnemy = e;
	}

	/// <summary>
	/// A kinematic body marks the paused state, so no force is added while paused.
	/// </summary>
	void FixedUpdate(){
		if (rBody.isKinematic)
			return;
		// Force is added every step rather than set once, so the projectile keeps accelerating:
		// along its up axis for fire and arrows, along its forward axis for electric bolts.
		if (! isElectric)
			rBody.AddForce (trans.up * speed);
		if (isElectric)
			rBody.AddForce (trans.forward * speed);
		// Removes projectiles that hit nothing, such as an arrow that has set ignore and passed
		// through its target.
		if (trans.localPosition.y < -100)
			gameObject.SetActive (false);
	}

	/// <summary>
	/// A solid collision with the floor gives electric bolts the same shake and shock effects as a
	/// floor trigger, placed at height .6 under the impact point.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if (isElectric && col.gameObject.tag == Tags.Tag.Floor.ToString()) {
			GameCam.cam.ShakeCam ();
			GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.shockImpact).gameObject;
			go.transform.position = new Vector3 (transform.position.x, .6f, transform.position.z);
			GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
			go2.transform.position = new Vector3(transform.position.x, .6f, transform.position.z);
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter(Collider other) {
		// Set only for arrows after their first player or floor trigger; every later trigger is
		// skipped, so the arrow flies on until the height check in FixedUpdate removes it.
		if (ignore)
			return;
		if (isElectric) {
			if (other.gameObject.tag == Tags.Tag.Player.ToString()) {
				EnemySFX.sfx.MageImpact (transform, Enemy.SpecialAttack.Electric);

				// Damage comes from the owning enemy, so SetEnemy must have run before a hit; the
				// direction argument points from the player toward the bolt.
				Player.player.HPLoss (parentEnemy, parentEnemy.GetDamage (),
					Enemy.SpecialAttack.None, transform.position - Player.player.transform.position, 3, 1);

				GameCam.cam.ShakeCam ();
				GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.shockImpact).gameObject;
				go.transform.position = new Vector3 (transform.position.x, .6f, transform.position.z);
				GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
				go2.transform.position = new Vector3(transform.position.x, .6f, transform.position.z);
				gameObject.SetActive (false);
			} else if (other.gameObject.tag == Tags.Tag.Floor.ToString()) {
				EnemySFX.sfx.MageImpact (transform, Enemy.SpecialAttack.Electric);
				GameCam.cam.ShakeCam ();
				GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.shockImpact).gameObject;
				go.transform.position = new Vector3 (transform.position.x, .6f, transform.position.z);
				GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
				go2.transform.position = new Vector3(transform.position.x, .6f, transform.position.z);
				gameObject.SetActive (false);
			}
		} else {
			// A fire or arrow hit on the player shakes the camera, applies the slash-hit effect,
			// adds a burn for Hasirama, deals damage, then picks impact effects in the order
			// arrow, MonkeyBoss, any other.
			if (other.gameObject.tag == Tags.Tag.Player.ToString()) {
				GameCam.cam.ShakeCam ();
				Player.player.GetPlayerEffects ().ArrowSlashHit (parentEnemy);
				if (parentEnemy.GetUnitName () == EnemyEnums.EnemyEnum.Hasirama)
					Player.player.GetPlayerEffects ().Burnt (parentEnemy);
				
				Player.player.HPLoss(parentEnemy, parentEnemy.GetDamage(), 
					Enemy.SpecialAttack.None, Player.player.transform.forward, 
					5, 100);
				if (isArrow) {
					GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.ArrowGround).gameObject;
					go.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
					GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
					go2.transform.position = new Vector3(trans.position.x, .6f, trans.position.z);
					EnemySFX.sfx.ArrowWallImpact (transform);
				} else if (parentEnemy.GetUnitName () == EnemyEnums.EnemyEnum.MonkeyBoss) {
					EnemySFX.sfx.VanaraMainBossSoulHit (transform);
					GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.MonkeyBossFireGroundHit).gameObject;
					go.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
				}
				else {
					GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.FireHitParticle).gameObject;
					go.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
					GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitFireLarge).gameObject;
					go2.transform.position = new Vector3(trans.position.x, .6f, trans.position.z);
				}
				// ignore is always false here because of the early return, so an arrow is not
				// disabled and starts ignoring triggers instead, while other projectiles are
				// disabled.
				if (isArrow && !ignore)
					ignore = true;
				else
					gameObject.SetActive (false);
			} else if (other.gameObject.tag == Tags.Tag.Floor.ToString()) {
				GameCam.cam.ShakeCam ();
				if (isArrow) {
					GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.ArrowGround).gameObject;
					go.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
					EnemySFX.sfx.ArrowWallImpact (transform);
				} else if (parentEnemy.GetUnitName () == EnemyEnums.EnemyEnum.MonkeyBoss) {
					EnemySFX.sfx.VanaraMainBossSoulHit (transform);
					GameObject go = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.MonkeyBossFireGroundHit).gameObject;
					go.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
				} else {
					GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
					go.transform.position = new Vector3(trans.position.x, .6f, trans.position.z);
				}
				if(spreadShot){
					// Aims at the player at the projectile's own height so the turn is horizontal
					// only; the four spread shots then head forward, right, back and left of that
					// aim, each raised to height 1.6.
					Vector3 target = new Vector3 (Player.player.transform.position.x, trans.position.y, Player.player.transform.position.z);
					trans.LookAt (target);
					GameObject go = null;
					go = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MeteorSpread);
					go.transform.position = trans.position;
					go.transform.forward = trans.forward;
					go.transform.position = new Vector3 (go.transform.position.x, 1.6f, go.transform.position.z);
                    go.GetComponent<FireBall>().SetParent(parentEnemy);
					GameObject go2 = null;
					go2 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MeteorSpread);
					go2.transform.position = trans.position;
					go2.transform.forward = trans.right;
					go2.transform.position = new Vector3 (go2.transform.position.x, 1.6f, go2.transform.position.z);
                    go2.GetComponent<FireBall>().SetParent(parentEnemy);
					GameObject go3 = null;
					go3 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MeteorSpread);
					go3.transform.position = trans.position;
					go3.transform.forward = -trans.forward;
					go3.transform.position = new Vector3 (go3.transform.position.x, 1.6f, go3.transform.position.z);
                    go3.GetComponent<FireBall>().SetParent(parentEnemy);
					GameObject go4 = null;
					go4 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MeteorSpread);
					go4.transform.position = trans.position;
					go4.transform.forward = -trans.right;
					go4.transform.position = new Vector3 (go4.transform.position.x, 1.6f, go4.transform.position.z);
                    go4.GetComponent<FireBall>().SetParent(parentEnemy);

					// Each spread shot also gets the owner through its Arrow component, so the
					// MeteorSpread prefab must carry both a FireBall and an Arrow.
					go.GetComponent<Arrow>().SetParent(parentEnemy);
					go2.GetComponent<Arrow>().SetParent(parentEnemy);
					go3.GetComponent<Arrow>().SetParent(parentEnemy);
					go4.GetComponent<Arrow>().SetParent(parentEnemy);
				}

				// Unlike the branches above, these checks allow a missing owner. Hasirama adds its
				// own ground hit and meteor sound, and MonkeyBoss, which already spawned its
				// effect, gets nothing more.
				if (parentEnemy != null && parentEnemy.GetUnitName () == EnemyEnums.EnemyEnum.Hasirama) {
					GameObject go2 = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.HasiramaFireRainGroundHit);
					go2.transform.position = new Vector3 (trans.position.x, .6f, trans.position.z);
					EnemySFX.sfx.DevaMainBossMeteorStrike (transform);
				} else if(parentEnemy != null && parentEnemy.GetUnitName() != EnemyEnums.EnemyEnum.MonkeyBoss) {
					GameObject go2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
					go2.transform.position = new Vector3(trans.position.x, .6f, trans.position.z);
				}

				// Same rule as for the player hit: an arrow is only marked, and other projectiles
				// are disabled.
				if (isArrow && !ignore)
					ignore = true;
				else
					gameObject.SetActive (false);
			}
		}
	}
}
