/*
 * Drives a player spell projectile that either falls as a meteor or strikes as lightning,
 * depending on its rune type. Each enable resets position and speed, draws a random shockSpeed and
 * starts a repeating 0.1 s pausable loop. A meteor falls by a physics force against its forward
 * axis and damages enemies it touches; lightning moves by Translate with a speed that grows each
 * tick and deals no damage here. Both kinds deactivate with ground effects when they reach a floor
 * collider.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class Meteor : OgreBehaviour 
{
	[SerializeField]
	float speed;

	[SerializeField]
	float speedMin = 4.5f;
	[SerializeField]
	float speedMax = 6.5f;
	[SerializeField]
	bool isShock;
	[SerializeField]
	bool randMeteor;
	Transform trans;
	RuneManager.RuneType rType = RuneManager.RuneType.MeteorStrike;
	float shockSpeed;
	bool hitOnce;
	BoxCollider bCollider;
	float trailTimer;

	Rigidbody rBody;

	bool isPaused;
	
	Vector3 ogPos;
	
	void Awake ()
	{
		bCollider = GetComponent<BoxCollider>();
		rBody = GetComponent<Rigidbody>();
		trans = transform;
		// Sets the default type before any SetRuneType call, which can override it.
		if(isShock)
		{
			rType = RuneManager.RuneType.LightningStrike;
		}
		// Saved so each pooled reuse starts from the same local position.
		ogPos = trans.localPosition;
	}
	
	public void SetRuneType(RuneManager.RuneType rune)
	{
		rType = rune;
	}
	
	void OnEnable()
	{
		EventManager.pause += PauseGame;
		EventManager.resume += ResumeGame;
		EventManager.uiEvent += PauseGame;
		speed = 0f;
		trans.localPosition = ogPos;
		// A new random magnitude between speedMin and speedMax per activation, e.g. 4.5 to 6.5 by
		// default.
		shockSpeed = OgreUltis.SystemRandValue(speedMin, speedMax); 
		StartCoroutine(UpdateFallSpeed());
	}
	
	public void OnDisable()
	{
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.uiEvent -= PauseGame;
	}
	
	public void PauseGame()
	{
		isPaused = true;
	}
	
	public void ResumeGame()
	{
		isPaused = false;
	}
	
	IEnumerator UpdateFallSpeed()
	{
		// Each tick subtracts shockSpeed, so with shockSpeed 5 speed reads -5 at once and about
		// -55 after 1 s; a negative speed moves the bolt backward along its forward axis.
		if(rType == RuneManager.RuneType.LightningStrike)
		{
			speed -= shockSpeed;
		}
		yield return StartCoroutine(WaitForSecondsPausable(0.1f));
		StartCoroutine(UpdateFallSpeed());
	}

	void FixedUpdate()
	{
		// A kinematic body gets no force.
		if(rBody.isKinematic)	return;
		if(rType == RuneManager.RuneType.MeteorStrike)
		{
			rBody.AddForce(trans.forward * -shockSpeed);
		}
	}
	
	public override void Update ()
	{
		// isPaused halts only the Translate path used by lightning.
		if(isPaused)	return;
		
		if(rType == RuneManager.RuneType.MeteorStrike)
		{
			return;
		}
		
		trans.Translate(trans.forward * speed * Time.deltaTime, Space.World);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Other trigger volumes are ignored; only solid colliders count as hits.
		if(other.isTrigger)		return;
		if(other.gameObject.tag == Tags.Tag.Enemy.ToString() &&
			rType != RuneManager.RuneType.LightningStrike  && !hitOnce)
		{
			Enemy eEnemy = other.GetComponent<Enemy>();
			if(rType == RuneManager.RuneType.MeteorStrike)
			{
				// randMeteor uses the flat random meteor damage with no burn; otherwise meteor
				// damage plus armory bonus is dealt and a burn of the attribute's duration
				// applied.
				if(randMeteor)
				{
					eEnemy.DepleteHP(RuneManager.RuneType.MeteorStrike, Player.DamageType.Fire, ArmoryManager.aManager.SpellBonus() +  Player.player.GetAttribute().RandomMeteorDmg, false, false, false);
				}
				else
				{
					eEnemy.DepleteHP(RuneManager.RuneType.MeteorStrike, Player.DamageType.Fire, ArmoryManager.aManager.SpellBonus() +  Player.player.GetAttribute().MeteorStrike + ArmoryManager.aManager.MeteorDamage(), false, false, false);
					eEnemy.Burnt(Player.player.GetAttribute().GetBurn().duration);
				}
			}
		}
		if(rType == RuneManager.RuneType.MeteorStrike)
		{
			if(other.gameObject.tag == Tags.Tag.Enemy.ToString())
			{
				GameObject pObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MeteorHit).gameObject;
				// The hit effect sits under the enemy at y 0.55, not at the meteor.
				pObj.transform.position = new Vector3(other.transform.position.x, .55f, other.transform.position.z);
			}
		}
		if(rType == RuneManager.RuneType.MeteorStrike)
		{
			if(other.gameObject.tag == Tags.Tag.Floor.ToString())
			{
				Player.player.GetSFX().HailFireImpact();
				GameCam.cam.ShakeCam();
				GameObject pObj = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MeteorHit).gameObject;
				pObj.transform.position = new Vector3(trans.position.x, .55f, trans.position.z);
				GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
				spellP.transform.position = new Vector3(trans.position.x, .55f, trans.position.z);
				gameObject.SetActive(false);
			}
		}
		else if(rType == RuneManager.RuneType.LightningStrike)
		{
			if(other.gameObject.tag == Tags.Tag.Floor.ToString())
			{
				GameCam.cam.ShakeCam();
				GameObject spellP = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
				spellP.transform.position = new Vector3(trans.position.x, 0.5f, trans.position.z);
				gameObject.SetActive(false);
			}
		}
	}
}
