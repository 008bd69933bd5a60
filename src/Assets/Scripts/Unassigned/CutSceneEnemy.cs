/*
 * Drives a cutscene character through its Animation component. On enable it crossfades into an
 * entry clip and queues Idle behind it, and each BossUlti call plays the next clip from a list at
 * a tuned speed. Several parameterless methods play entrance or impact sounds at this transform.
 * The particle methods play a one-shot system, pull a pooled effect, move it to the marker
 * transform and play a matching sound.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteToStudio;

public class CutSceneEnemy : OgreBehaviour 
{
	Animation anim;

	[SerializeField]
	[Header("Entry")]
	private string spawnAnimStr;

	[Header("Ulti")]
	[SerializeField]
	private List<string> ultiStr;
	[Header("Particle Pos")]
	[SerializeField]
	private Transform pos;

	/// <summary>
	/// Grows by one per active BossUlti call and is never reset here, so ultiStr must hold a clip
	/// for every call that will be made.
	/// </summary>
	private int index;

	[SerializeField]
	private ParticleSystem oneShot;
	
	[SerializeField]
	private ParticleSystem entranceParticle;

	[SerializeField]
	private float animSpeed = 1;

	void Awake()
	{
		anim = GetComponent<Animation>();
	}

	public override void EnableMore() 
	{
		Entry();
	}
	
	void EntryParticle()
	{
		if(entranceParticle != null)
		{
			entranceParticle.Play();
		}
	}
	
	void HathiraEntranceSFX()
	{
		EnemySFX.sfx.HathiraEntrance(this.transform);
	}
	
	void VanaraEntranceSFX()
	{
		EnemySFX.sfx.VanaraEntrance(this.transform);
	}
	
	void DevaEntranceSFX()
	{
		EnemySFX.sfx.DevaEntrance(this.transform);
	}
	
	void Entry()
	{
		anim.CrossFade(spawnAnimStr);
		
		// The queued Idle waits for the entry clip to finish before blending in, so the character
		// settles into Idle with no further call.
		anim.CrossFadeQueued("Idle");
	}

	public void Idle()
	{
		anim.CrossFade("Idle");
	}

	public void BossUlti()
	{
		// While inactive, nothing plays and the index stays put, so the next active call plays
		// that same clip.
		if(gameObject.activeInHierarchy)
		{
            // Speed is set on the clip's state before the crossfade, so the clip runs at animSpeed
            // from the start of the blend.
            anim[ultiStr[index]].speed = animSpeed;
			anim.CrossFade(ultiStr[index]);
			index++;
		}
	}

	public override void DisableMore() 
	{

	}
	
	public override void Update () 
	{
	
	}

	void BodyThud()
	{
		EnemySFX.sfx.VanaraMainBossSummonMonkeyBodyThud(transform);
	}

	void Cry()
	{
		EnemySFX.sfx.VanaraMainBossSummonMonkeyMonkeyCry(transform);
	}

	public void ElephantParticle()
	{
		oneShot.Play();
		
		// Only the pooled object's position is set here, placing it at the marker transform.
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ElephantBossUlti, false);
		
		go.transform.position = pos.position;
		
		EnemySFX.sfx.ElephantBossFearAttackElephantSound(transform);
	}

	public void LomashParticle()
	{
		oneShot.Play();
		
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.LomashUlti, false);
		
		go.transform.position = pos.position;
		
		EnemySFX.sfx.SpiritOrbsRelease(transform);
	}

	public void MonkeyBossParticle()
	{
		oneShot.Play();
		
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MonkeyBossUlti, false);
		
		go.transform.position = pos.position;
		
		EnemySFX.sfx.VanaraMainBossGroundSlam(transform);
	}

	public void NagaBossParticle()
	{
		oneShot.Play();
		
		GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.NagaBossUlti, false);
		
		go.transform.position = pos.position;
		
		EnemySFX.sfx.NagaMageBossBloodLustRelease(transform);
	}
}
