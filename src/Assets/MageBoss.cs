/*
 * Runs a boss enemy that chases the player, picks among melee, projectile, teleport, beam,
 * spinning-flare and meteor attacks by health thresholds, cooldown flags and random rolls, and
 * handles its death and the end of the game. Update moves the boss and, only in states outside its
 * exclusion list such as Chase, calls Attack, which starts an animation. Animation events such as
 * Melee, PlayAttackSound and AttackEnd then deal the damage and schedule what comes next. Cooldown
 * coroutines hold boolean flags true for a fixed time, and Attack reads those flags. PoolIt clears
 * the flags and Init hides the boss until MarkReady starts the intro.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TelriTor;

public class MageBoss : Enemy 
{
	#region Inspector

	/// <summary>
	/// Used by Update as the per-frame spin, multiplied by Time.deltaTime, while the twin flares
	/// are active during Attacking.
	/// </summary>
	[SerializeField]
	float rotSpeed = 10f;

	[SerializeField]
	[Header("Boss")]
	GameObject specialBeamCannon;

	/// <summary>
	/// All entries are switched on or off together by TwinFlare.
	/// </summary>
	[SerializeField] 
	List<GameObject> twinFlareGos;
	
	/// <summary>
	/// Spawn point for every fireball that PlayAttackSound fires.
	/// </summary>
	[SerializeField] 
	Transform pos;

	[SerializeField] 
	ParticleSystem mageParticle;

	[SerializeField] 
	GameObject charge;

	[SerializeField] 
	GameObject deathParticle;

	/// <summary>
	/// Offsets for MeteorRain, multiplied by a ring offset in MeterPatternFall; only their x and z
	/// are used.
	/// </summary>
	[SerializeField]
	[Header("Meteor Shower")]
	List<Vector3> pattern1;

	[SerializeField]
	List<Vector3> pattern2;

	[SerializeField]
	[Header("Charge")]
	GameObject leftCharge;

	[SerializeField]
	GameObject rightCharge;

    #endregion
	/// <summary>
	/// Set only through TwinFlare; while true in the Attacking state, Update spins the boss and
	/// skips movement.
	/// </summary>
	bool twinFlareActivated = false;
	/// <summary>
	/// True while a rain coroutine is still dropping meteors, so Attack will not start another
	/// Meteor or FireRain attack during that time.
	/// </summary>
	bool disableMeteorCast = false;
	bool tpAttack;
	bool rainCD;
	bool mageCD;
	bool mage2CD;
	/// <summary>
	/// Cooldown flag for the Meteor attack; tpAttack, rainCD, mageCD, mage2CD and twinFlareCD work
	/// the same way for their own attacks.
	/// </summary>
	bool meteorStrike;
	bool twinFlareCD;
	/// <summary>
	/// When true, PlayAttackSound fires three swirl fireballs instead of one; Attack sets it before
	/// MageAttack2.
	/// </summary>
	bool swirl;
	/// <summary>
	/// Set by DelayBeam when a beam is hit, so the timed endings in Kamehameha and TwinFlareStart
	/// do not end the attack a second time.
	/// </summary>
	bool beamEnd;

    #region Coroutines

    /// <summary>
    /// Cooldown for the blink attack: while tpAttack is true, TP does BlinkStrike instead of Cast,
    /// and Attack will not roll Cast. Each cooldown coroutine works the same way: set the flag,
    /// wait with WaitForCoolDown, then clear it.
    /// </summary>
    IEnumerator CD()
    {
        tpAttack = true;
        yield return StartCoroutine(WaitForCoolDown(30f));
        tpAttack = false;
    }

	IEnumerator RainCD()
	{
		rainCD = true;
		yield return StartCoroutine(WaitForCoolDown(40f));
		rainCD = false;
	}

	IEnumerator MageCD()
	{
		mageCD = true;
		yield return StartCoroutine(WaitForCoolDown(5f));
		mageCD = false;
	}

	IEnumerator Mage2CD()
	{
		mage2CD = true;
		yield return StartCoroutine(WaitForCoolDown(10f));
		mage2CD = false;
	}

	IEnumerator MeteorCD()
	{
		meteorStrike = true;
		yield return StartCoroutine(WaitForCoolDown(30f));
		meteorStrike = false;
	}

	IEnumerator TwinFlareCD()
	{
		twinFlareCD = true;
		yield return StartCoroutine(WaitForCoolDown(25f));
		twinFlareCD = false;
	}

	#endregion

    #region Initializers

    /// <summary>
    /// Clears every cooldown and attack flag so that a reused pooled instance starts with all
    /// abilities available.
    /// </summary>
    public override void PoolIt() 
	{
		base.PoolIt();
		tpAttack = false;
		rainCD = false;
		mageCD = false;
		mage2CD = false;
		meteorStrike = false;
		twinFlareCD = false;
		twinFlareActivated = false;
		disableMeteorCast = false;
		beamEnd = false;
	}

	/// <summary>
	/// Caches the transforms and the Animation component, then keeps the boss still (speed 0, nav
	/// mesh off) and hidden until MarkReady starts the intro.
	/// </summary>
	public override void Init() 
	{
		base.Init();
		enemyTrans = transform;
        playerTrans = Player.player.transform;
		enemyAnim = GetComponent<Animation>();
		SetAttributes();
		movementSpeed = 0f;
		SetAnims();
		navMesh.speed = 0f;
		NavMesh(false);
		deathParticle.SetActive(false);
		HideIt(); 
	}

	/// <summary>
	/// The boss name is looked up from enemy data by unit name and passed to the health bar and the
	/// intro camera, then the taunt plays while the player is held in a 5 second cutscene run.
	/// </summary>
	public override void MarkReady()
	{ 
		base.MarkReady();
		string name = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
		EnemyManager.eManager.UpdateBossName(name, enemyTrans, string.Empty);
		CutSceneCamera.cutScene.EnemyIntro(name); 
		PlayAnimation("SpawnTaunt");
		Player.player.ActivateCutSceneRun(this, 5f);
		StartCoroutine(Entry());
	}

	/// <summary>
	/// Holds the boss in InitDelay for 2.5 pausable seconds. If dialogs are in use, the state is
	/// left at InitDelay here instead of moving to Chase.
	/// </summary>
	public override IEnumerator Entry()
	{
		StateChanger(EnemyState.InitDelay);
		yield return StartCoroutine(WaitForSecondsPausable(2.5f));
		if (!DialogueManager.dManager.UseDialogs()) 
			StateChanger(EnemyState.Chase);
		FadeOut();
	}

	/// <summary>
	/// Resets every clip to its base speed from bossStats; NormalCharge and NormalSlash call it to
	/// undo the slowdowns set by SlowCharge and SlowSlash.
	/// </summary>
	public override void SetAnims() 
	{ 
		enemyAnim["Idle"].speed = 1f;
		enemyAnim["Run"].speed = bossStats.runAnimSpeed1; 
		enemyAnim["Melee1"].speed = bossStats.attackAnimSpeed1; 
		enemyAnim["Melee2"].speed = bossStats.attackAnimSpeed2; 
		enemyAnim["BlinkStrike"].speed = bossStats.attackAnimSpeed3;
		enemyAnim["MageAttack"].speed = bossStats.attackAnimSpeed4; 
		enemyAnim["MageAttack2"].speed = bossStats.attackAnimSpeed5; 
		enemyAnim["BeamCannonStart"].speed = bossStats.attackAnimSpeed6; 
		enemyAnim["FireRain"].speed = bossStats.attackAnimSpeed7;
		enemyAnim["Meteor"].speed = 1f;
		enemyAnim["TwinFlareStart"].speed = 1f;
		enemyAnim["TwinFlareLoop"].speed = 1f;
		enemyAnim["TwinFlareEnd"].speed = 1f;

	}

    #endregion
    #region Particle Events

    public override void Land() 
	{
		GameCam.cam.ShakeCam();
		var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HasiramaGroundHit);
		// The ground-hit effect is placed under the boss at a fixed height of 0.6, the same height
		// used for the rain indicators.
		particle.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
	}

	public void ChargeShot() {
		charge.SetActive(true);
	}

	public void StopCharge() {
		charge.SetActive(false);
	}

	public void LeftCharge() {
		leftCharge.SetActive(true);
		EnemySFX.sfx.DevaMainBossFlareAttackCharge(enemyTrans);
	}

	public void RightCharge() {
		rightCharge.SetActive(true);
	}

	public void LeftChargeOff() {
		leftCharge.SetActive(false);
	}

	public void RightChargeOff() {
		rightCharge.SetActive(false);
	}

	//SPELL ONE
	public void Kamehamehaaaaa() {
		// Skipped when ValidAttack fails, so an animation event arriving after the attack was
		// interrupted does not fire the beam.
		if (!ValidAttack())
			return;
		HasiramaChant();
		StartCoroutine(Kamehameha());
	}

    #endregion
    #region Patterns

    private void QuickTp()
	{
		// The teleport-out particle is placed before the move and the teleport-in particle after
		// it, so both use the same anchor at the old and the new position.
		Transform randP = GameObject.FindGameObjectWithTag(Tags.Tag.BossSpawnPoint.ToString()).transform;
		GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HasiramaTeleportOut).gameObject;
		particle.transform.position = particlePostions.teleportParticlePos.position;
		MoveEnemy(randP.position);
		particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HasiramaTeleportIn).gameObject;
		particle.transform.position = particlePostions.teleportParticlePos.position;
	}

	/// <summary>
	/// Spawns one ground indicator per pattern entry around midPt, with the pattern scaled by
	/// offset; for example midPt (10,0,20), entry (1,0,-1) and offset 5 give an indicator at (15,
	/// 0.6, 15). The indicators are returned so the caller can drop meteors onto them.
	/// </summary>
	List<GameObject> MeterPatternFall(List<Vector3> _pattern, Transform midPt, float offset)
	{
		List<GameObject> indicatorList = new List<GameObject>();
		for (int i = 0; i < _pattern.Count; i++)
		{
			var temp2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireRainIndicator);
			temp2.transform.position = new Vector3(midPt.position.x + (_pattern[i].x * offset), 0.6f, midPt.position.z + (_pattern[i].z * offset));
			indicatorList.Add(temp2);
		}

		return indicatorList;
	}

	/// <summary>
	/// Drops seven rings of meteors, one every 0.25 pausable seconds per indicator. The ring offset
	/// grows from 5 to 11, so the shower spreads outward. MeteorRain2 runs alongside it with
	/// pattern2.
	/// </summary>
	IEnumerator MeteorRain() {
		Transform randP = GameObject.FindGameObjectWithTag(Tags.Tag.BossSpawnPoint.ToString()).transform;
		float offset = 5;
        if (ValidAttack())
        {
			HasiramaChant();
			StartCoroutine(ColorFlicker(Color.yellow, 0.2f));
			// Set here but cleared only at the end of MeteorRain2, which starts 0.5 seconds later
			// and runs the same number of rings.
			disableMeteorCast = true;
			StartCoroutine(MeteorRain2());

			for (int j = 0; j < (7); j++)
			{
				List<GameObject> indicatorList = new List<GameObject>(MeterPatternFall(pattern1, randP, offset));
				for (int i = 0; i < indicatorList.Count; i++)
				{
					yield return StartCoroutine(WaitForSecondsPausable(0.25f));
                    GameObject meteor = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFirerain);
					EnemySFX.sfx.HasiramaMeteorShower(meteor.transform);
					meteor.GetComponent<FireRain>().SetEnemy(this);
					// Each meteor spawns 15 units above its indicator and has its owner set to
					// this boss through SetEnemy.
					meteor.transform.position = indicatorList[i].transform.position + new Vector3(0, 15, 0);
				}
				offset += 1;
			}
		} 
	}

	IEnumerator MeteorRain2()
	{
		yield return StartCoroutine(WaitForSecondsPausable(0.5f));
		Transform randP = GameObject.FindGameObjectWithTag(Tags.Tag.BossSpawnPoint.ToString()).transform;
		// Starts at 7 instead of 5, so the pattern2 rings (7 to 13) sit outside the pattern1
		// rings.
		float offset = 7;
		for (int j = 0; j < (7); j++)
		{
			List<GameObject> indicatorList = new List<GameObject>(MeterPatternFall(pattern2, randP, offset));
			for (int i = 0; i < indicatorList.Count; i++)
			{
				yield return StartCoroutine(WaitForSecondsPausable(0.25f));
                GameObject meteor = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFirerain);
				EnemySFX.sfx.HasiramaMeteorShower(meteor.transform);
				meteor.GetComponent<FireRain>().SetEnemy(this);
				meteor.transform.position = indicatorList[i].transform.position + new Vector3(0, 15, 0);
			}
			offset += 1;
		}
		disableMeteorCast = false;
	}

	/// <summary>
	/// Drops 15 meteors at random spots within 2 units on x and z of where the player is at the
	/// moment each indicator appears. Each indicator shows 0.5 pausable seconds before its meteor,
	/// so the full volley takes about 7.5 seconds.
	/// </summary>
	IEnumerator FireRain()
	{

		if (ValidAttack()) {
			HasiramaChant();
			StartCoroutine(ColorFlicker(Color.yellow, 0.2f));
			disableMeteorCast = true;
			// This holds the player's Transform, not a copy of its position, so every indicator
			// follows where the player has moved to.
			Transform randP = playerTrans;
			for (int i = 0; i < 15; i++)
			{
				float randX = OgreUltis.SystemRandValue(-2f, 2f);
				float randZ = OgreUltis.SystemRandValue(-2f, 2f);
				GameObject temp2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireRainIndicator);
				temp2.transform.position = new Vector3(randP.position.x + randX, 0.6f, randP.position.z + randZ);
				yield return StartCoroutine(WaitForSecondsPausable(0.5f));
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFirerain);
				EnemySFX.sfx.HasiramaMeteorShower(temp.transform);
				temp.GetComponent<FireRain>().SetEnemy(this);
				temp.transform.position = temp2.transform.position + new Vector3(0, 15, 0);
			}

			disableMeteorCast = false;
		}
	}

	/// <summary>
	/// Starting the CD coroutine here makes the next TP within 30 seconds do a BlinkStrike. The
	/// Ulti2 state makes EnemyRotation track the player slowly (3.5) while the beam is up.
	/// </summary>
	void Cast()
	{
		StartCoroutine(CD());
		StateChanger(EnemyState.Ulti2);
		PlayAnimation("BeamCannon");
		ResumeRotation();
	}

	/// <summary>
	/// The beam lasts 4 pausable seconds. If BeamHit has already set beamEnd, DelayBeam handles the
	/// ending and this coroutine only exits.
	/// </summary>
	IEnumerator Kamehameha() {
		beamEnd = false;
		specialBeamCannon.SetActive(true);
		EnemySFX.sfx.DevaMainBossFlareAttackRelease(enemyTrans);
		GameCam.cam.ShakeCam();
		yield return StartCoroutine(WaitForSecondsPausable(4f));
		if (ValidAttack() && !beamEnd) {
			PlayAnimation("BeamEnd");
			BeamEnd();
		}
	}

	void BeamEnd() {
		specialBeamCannon.SetActive(false);
	}

	/// <summary>
	/// Hides all twin-flare objects and clears twinFlareActivated, which lets Update move the boss
	/// again.
	/// </summary>
	public void FlareEnd() {
		TwinFlare(false);
	}

	/// <summary>
	/// The flares spin for 6 pausable seconds before TwinFlareEnd is played, unless the attack
	/// became invalid or a beam hit already ended it.
	/// </summary>
	IEnumerator TwinFlareStart() {
		if (ValidAttack()) {
			beamEnd = false;
			TwinFlare(true);
			EnemySFX.sfx.DevaMainBossFlareAttackRelease(enemyTrans);
			GameCam.cam.ShakeCam();
			yield return StartCoroutine(WaitForSecondsPausable(6f));
			if (ValidAttack() && !beamEnd) {
				PlayAnimation("TwinFlareEnd");
			}
		}
	}
	//////////////////////////////////////////////////
	/// Animation events
	//////////////////////////////////////////////////
	public void MoveAhead() {
		// Animation event that restores the boss's movement speed from GetMS during a lunge; Stop
		// sets it back to zero.
		movementSpeed = GetMS();
	}

	public void Stop() {
		movementSpeed = 0f;
	}

	/// <summary>
	/// Halves the mage clips so the charge-up is held longer; NormalCharge restores the speeds
	/// through SetAnims.
	/// </summary>
	public void SlowCharge() {
		if (!ValidAttack())
			return;
		enemyAnim["MageAttack"].speed = 0.5f;
		enemyAnim["MageAttack2"].speed = 0.5f;
	}

	public void NormalCharge() {
		SetAnims();
	}

	public void SlowSlash() {
		if (!ValidAttack())
			return;
		enemyAnim["Melee1"].speed = 0.75f;
		enemyAnim["Melee2"].speed = 0.75f;
	}

	public void NormalSlash() {
		if (!ValidAttack())
			return;
		SetAnims();
	}

	void Idle() {
		PlayAnimation("Idle");
	}

    #endregion
    #region Actions

    /// <summary>
    /// Maps logical animation names to Animation clips, queuing follow-up clips where a sequence is
    /// needed. Names not listed are ignored.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false) 
	{ 
		if (animName == "Reaction")
		{
			// C# evaluates && before ||, so the reaction plays when none of the spell or blink
			// clips is playing, or always when spellHit is true. It also hides any charge effects
			// that are showing.
			if (!enemyAnim.IsPlaying("BlinkStrike")
				 && !enemyAnim.IsPlaying("FireRain")
				 && !enemyAnim.IsPlaying("Meteor")
				 && !enemyAnim.IsPlaying("TwinFlareStart")
				 && !enemyAnim.IsPlaying("TwinFlareLoop")
				 && !enemyAnim.IsPlaying("TwinFlareEnd")
				 && !enemyAnim.IsPlaying("BeamCannonStart")
				 && !enemyAnim.IsPlaying("BeamCannonLoop")
				 && !enemyAnim.IsPlaying("BeamCannonEnd")
				 || spellHit) {
				StopCharge();
				LeftChargeOff();
				RightChargeOff();
				React1Anim();
			}    
		}
		else if (animName == "KneelLoop")
			enemyAnim.CrossFade("KneelLoop");
		else if (animName == "GetBackUp")
		{
			enemyAnim.CrossFade("GetBackUp");
			enemyAnim.CrossFadeQueued("Idle");
		}
		else if (animName == "Point")
			enemyAnim.CrossFade("Point");
		else if (animName == "Run")
			enemyAnim.CrossFade("Run");
		else if (animName == "BossMelee") {
			// A 50 percent roll picks between the two melee clips.
			if (OgreUltis.SystemRand(50))
				enemyAnim.CrossFade("Melee1");
			else
				enemyAnim.CrossFade("Melee2");
		} else if (animName == "SpawnTaunt") {
			enemyAnim.CrossFade("SpawnTaunt");
			enemyAnim.CrossFadeQueued("Idle");
		} else if (animName == "BlinkStrike") {
			enemyAnim.CrossFade("BlinkStrike");
		} else if (animName == "Death") {
			enemyAnim["Death"].speed = 1f;
			enemyAnim.CrossFade("Death");
		} else if (animName == "Idle") {
			enemyAnim.CrossFade("Idle");
		} else if (animName == "MageAttack") {
			enemyAnim.CrossFade("MageAttack");
		} else if (animName == "MageAttack2") {
			enemyAnim.CrossFade("MageAttack2");
			// MageAttack2 is followed by MageAttack1 and MageAttack3 in a queue, giving three
			// casts. PlayAttackSound clears swirl when it fires during MageAttack3.
			enemyAnim.CrossFadeQueued("MageAttack1");
			enemyAnim.CrossFadeQueued("MageAttack3");
		} else if (animName == "Back") {
			enemyAnim.CrossFade("Back");
			enemyAnim.CrossFadeQueued("Idle");
		} else if (animName == "FireRain") {
			enemyAnim.CrossFade("FireRain");
		} else if (animName == "Meteor") {
			enemyAnim.CrossFade("Meteor");
		} else if (animName == "TwinFlareStart") {
			enemyAnim.CrossFade("TwinFlareStart");
			enemyAnim.CrossFadeQueued("TwinFlareLoop");
		} else if (animName == "TwinFlareEnd") {
			enemyAnim.CrossFade("TwinFlareEnd");
		} else if (animName == "BeamCannon") {
			enemyAnim.CrossFade("BeamCannonStart");
			enemyAnim.CrossFadeQueued("BeamCannonLoop");
		} else if (animName == "BeamEnd") {
			enemyAnim.CrossFade("BeamCannonEnd");
		}
		else if (animName == "Stun")
		{
			enemyAnim.CrossFade("Stun");
			enemyAnim.CrossFadeQueued("StunLoop");
		}
		else if (animName == "StunEnd")
		{
			enemyAnim.CrossFade("StunEnd");
		}
	}

	public override void GetUp()
	{
		PlayAnimation("GetBackUp");
	}

	public override void Point()
	{
		PlayAnimation("Point");
	}

	/// <summary>
	/// Rotation speed depends on the state: 3.5 while casting the beam, so the player can outrun
	/// it; 20 toward the flee point while running; 10 otherwise.
	/// </summary>
	public override void EnemyRotation()
	{
		if (!stopRotation)
		{
			if (GetEnemyState() == EnemyState.Ulti2 || enemyAnim.IsPlaying("BeamCannonLoop")) 
				SlerpTowards(playerTrans, 3.5f);
			else if (GetEnemyState() == EnemyState.Run && fleePoint != null)
				SlerpTowards(fleePoint.position, 20f);
			else
				SlerpTowards(playerTrans, 10f);
		}
	}

	void Update() 
	{	
		if (IsHidden())
			return;
		if (sink)
		{
			// A sinking boss moves down at 0.5 units per second and skips all other logic.
			enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
		}
		// The health bar is updated before the pause check, so it stays correct while the game is
		// paused.
		EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
		if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
			return;
		if ((GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || isDead)) 
		{
			if (isDead) {
				TurnOffParticles();
			}
		
			// During the intro delay the boss turns to face the player and moves with its current
			// speed, which Init sets to 0, without using the nav mesh.
			if (GetEnemyState() == EnemyState.InitDelay) {
				NavMesh(false);
				SlerpTowards(playerTrans, 15f);
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}			
			return;
		}
		Vector3 vectorFromTarget = playerTrans.position - enemyTrans.position;
		// Squared distance is compared against squared ranges, so no square root is needed. Melee1
		// uses damageRange1, while Melee2 and BlinkStrike use damageRange2. CanDamagePlayer reads
		// the resulting flag.
		float sqrRemainingDistance = (vectorFromTarget).sqrMagnitude;
		if (enemyAnim.IsPlaying("Melee1")) {
			if (sqrRemainingDistance < bossStats.damageRange1 * bossStats.damageRange1)
				enemyHitRange = true;
			else
				enemyHitRange = false;
		} else if (enemyAnim.IsPlaying("Melee2") || enemyAnim.IsPlaying("BlinkStrike")) {
			if (sqrRemainingDistance < bossStats.damageRange2 * bossStats.damageRange2)
				enemyHitRange = true;
			else
				enemyHitRange = false;
		}
		// Spell, frozen or stunned states hold the boss in place and stop all other logic for this
		// frame.
		if (isSpell || sState == SpecialState.Frozen || sState == SpecialState.Stunned) {
			movementSpeed = 0f;
			navMesh.speed = 0f;
			return;
		}
		if (GetEnemyState() == EnemyState.Attacking && twinFlareActivated) {
			enemyTrans.RotateAround(enemyTrans.up, Time.deltaTime * rotSpeed);
			return;
		}
		if (GetEnemyState() == EnemyState.Attacking && enemyAnim.IsPlaying("TwinFlareEnd")) {
			return;
		}
		// While stepping back, movementSpeed is -2 (set by BackWard), so moving along forward
		// while facing the player carries the boss away from them.
		if (GetEnemyState() == EnemyState.Back && enemyAnim.IsPlaying("Back")){
			SlerpTowards(playerTrans, 15f);
			controller.SimpleMove(enemyTrans.forward * movementSpeed);
			return;
		}

		StuckChecker();
		// Every busy state returns here, so only the remaining states, such as Chase, reach the
		// chase and attack logic below.
		if (GetEnemyState() == EnemyState.Ulti1 || GetEnemyState() == EnemyState.Back || GetEnemyState() == EnemyState.Ulti2 || GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Back
			 || GetEnemyState() == EnemyState.Taunt || GetEnemyState() == EnemyState.Idle || GetEnemyState() == EnemyState.Reaction
			 || GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy || GetEnemyState() == EnemyState.Attacking
			 || GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.Wait2) {
			return;
		}
		ResumeRotation();
		// Picks the attack range: when IsRange is true, the boss attacks from bStats.attackRange;
		// otherwise it must close to asuraAttackRange before attacking.
		if (IsRange()) {
			if (sqrRemainingDistance < bStats.attackRange * bStats.attackRange) {
				if (GetEnemyState() == EnemyState.Chase)
					Attack();
			}
			else
			{
				movementSpeed = GetMS();
				PlayAnimation("Run");
				StateChanger(EnemyState.Chase);
			}
		}
		else 
		{
			if (sqrRemainingDistance < bStats.asuraAttackRange * bStats.asuraAttackRange) {
				if (GetEnemyState() == EnemyState.Chase)
					Attack();
			}
			else
			{
				movementSpeed = GetMS();
				PlayAnimation("Run");
				StateChanger(EnemyState.Chase);
			}
		}
	}

	/// <summary>
	/// Picks a flee point, then either casts the beam from there (when tpAttack is off, and Cast
	/// turns it on) or blinks behind the player, 0.7 units against the player's forward. Particles
	/// are placed before and after MoveEnemy, so they mark the old and the new position.
	/// </summary>
	void TP() {
		GetNewFleePoint(75f, 15f);
		GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HasiramaTeleportOut).gameObject;
		particle.transform.position = particlePostions.teleportParticlePos.position;
		EnemySFX.sfx.Teleport(enemyTrans);
		StartCoroutine(ColorFlicker(Color.yellow, 0.2f));
		if (!tpAttack) {
			Cast();
		}
		else {
			fleePoint.position = new Vector3(playerTrans.position.x, 0.5f, playerTrans.position.z) + playerTrans.forward * -0.7f;
			PlayAnimation("BlinkStrike");
		}
		MoveEnemy(fleePoint.position);
		particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HasiramaTeleportIn).gameObject;
		particle.transform.position = particlePostions.teleportParticlePos.position;
	}

	/// <summary>
	/// Steps back for one pausable second. The next attack is scheduled only if nothing changed the
	/// state during that second.
	/// </summary>
	IEnumerator BackWard() {
		if (ValidAttack()) {
			StateChanger(EnemyState.Back);
			movementSpeed = -2f;
			PlayAnimation("Back");
			yield return StartCoroutine(WaitForSecondsPausable(1f));
			if (GetEnemyState() == EnemyState.Back && ValidAttack()) {
				StartCoroutine(WaitBeforeNextAttack(true));
			}		
		}	
	}
#endregion
	/// <summary>
	/// Each hit applies rune status, reaction, blood and damage. Only positive damage reduces
	/// health. The death branch runs once, because the Dead state is checked at the top and again
	/// here.
	/// </summary>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
		if (IgnoreDamage() || !IsReady())
			return;
		if (GetEnemyState() == EnemyState.Dead)
			return;
		if (rune != RuneManager.RuneType.None) {
			StartCoroutine(Status(rune, 3f));
		}
		Reaction(rune, knockBack);
		Blood(damage, isRange, dType);
		InflictDamage(rune, dType, isRange);
		if (damage > 0) {
			attributes.health -= damage;
			ShowDamage(damage, isRange, dType);
		}
		if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead) {
			DisableAllParticles();
			movementSpeed = 0f;
			navMesh.speed = 0;
			// A saved TrueEnding value of 0 plays the death camera and BossDeath; any other value
			// gives a zoomed cutscene view of the boss instead.
			if (TelriTor.GameSave.LoadIntData(TelriTor.GameSave.DataType.TrueEnding) == 0) {
				CutSceneCamera.cutScene.DeathCam(this, true);
				BossDeath();
			}
            else
            {
				GameCam.cam.SetBossZoom(true,-35f);
				GameCam.cam.SetCutScenCamEnemy(enemyTrans, -1f, 6f);
            }
			HasiramaDeath();
			// On death, other enemies are killed and the player's spells are turned off before
			// DeathTrigger runs.
			EnemyManager.eManager.KillAll(this);
			Player.player.GetSpell().TurnOffAllSpells();
			DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
		}
	}

	public override void DisableAllParticles() {
		base.DisableAllParticles();
		TurnOffParticles();
		StopCharge();
	}

	/// <summary>
	/// Turns off every attack effect at once: the charges, the beam and the twin flares.
	/// </summary>
	void TurnOffParticles() {
		StopCharge();
		LeftChargeOff();
		RightChargeOff();
		BeamEnd();
		TwinFlare(false);
	}

	/// <summary>
	/// Counts a completion, then records achievements only if SteamManager.Instance exists,
	/// checking the true ending, run class, default weapon, veggie flag, at least 500 coins and
	/// difficulty.
	/// </summary>
	void Achivements()
	{
		GameSave.IncrementData(GameSave.DataType.Stats_Completions, 1);
		if (SteamManager.Instance != null)
		{
			SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Hasirama);
			Player.player.AchivementCheck();
			if (GameSave.LoadIntData(GameSave.DataType.TrueEnding) == 1)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.True);
			if (StatsScreen.stats.GetRunType() == RuneEnums.ClassType.Warrior)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.WarriorRun);
			else if (StatsScreen.stats.GetRunType() == RuneEnums.ClassType.Ranger)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.RangerRun);
			else if (StatsScreen.stats.GetRunType() == RuneEnums.ClassType.Mage)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.MageRun);
			else if (StatsScreen.stats.GetRunType() == RuneEnums.ClassType.Paladin)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.PaladinRun);
			if (GameSave.LoadIntData(GameSave.DataType.NonDefaultWeaponPicked) == 0)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Default);
			if (GameSave.LoadIntData(GameSave.DataType.Veggie) == 0)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Veggie);
			if (GameSave.LoadIntData(GameSave.DataType.Coins) >= 500)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Gold500);
			if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.NoobLike)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Shaitan);
			else if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.RogueLike)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Rakshas);
			else if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.DemonLike)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Asura);
		}
	}

	/// <summary>
	/// Saves mode progress and achievements before GameSave.ResetProgress. With a true ending the
	/// end cinematic starts after a white fade; otherwise the dialogue ends, the boss kneels and
	/// the game is marked finished.
	/// </summary>
	public void Deactivate() {
		SFXHandler.sfx.FadeOut();
		PlayerProfile.profile.ReadyScore();
		if (SteamLeaderboards.instance != null) 
			SteamLeaderboards.instance.GameCompleted();
		GameSave.SetProgression(GameManager.gManager.GetDifficulty().ToString(), GameSave.DataType.ModeProgress);
		Achivements();
		EndScreenUI.endScreen.SetRunes();
		GameSave.ResetProgress();
		if (GameSave.LoadIntData(GameSave.DataType.TrueEnding) == 1) {
			StartCoroutine(DelayGameEnd());
			if (SteamManager.Instance != null) 
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.True);
		} else
		{
			
			DialogueManager.dManager.EndConversation(this);
            PlayAnimation("KneelLoop");
			GameSave.GameFinished();
		}
	}

	IEnumerator DelayGameEnd()
	{
		UIManager.manager.WhiteFadeIn();
		// Uses plain WaitForSeconds rather than the pausable wait used elsewhere in this class.
		yield return new WaitForSeconds(1f);
		CutSceneCamera.cutScene.GameEndCinematic();

	}

	//////////////////////////////////////////////////
	/// Animation events
	//////////////////////////////////////////////////

	public override bool CanDamagePlayer() {
		return enemyHitRange;
	}

	/// <summary>
	/// Animation event for a melee swing. The sound always plays, but damage is dealt only if
	/// Update found the player inside the range of the current clip.
	/// </summary>
	public void Melee() 
	{
		if (!ValidAttack())
            return;
		EnemySFX.sfx.Woosh(enemyTrans);
		HasiramaAttack();
		if (CanDamagePlayer()) {
			Player.player.HPLoss(this, GetDamage(), SpecialAttack.None, enemyTrans.position - Player.player.transform.position, 10, 2);
			Player.player.GetPlayerEffects().ArrowSlashHit(this);
			EnemySFX.sfx.InfantryHit(enemyTrans);
		}
	}

	public void DeathParticle() {
		deathParticle.SetActive(true);
	}

	/// <summary>
	/// Animation event for a cast. It fires three swirl fireballs while swirl is set, otherwise one
	/// fireball, each from pos and facing the boss's forward.
	/// </summary>
	public void PlayAttackSound() {
		StopCharge();
		if (!ValidAttack())
            return;
		mageParticle.Play();
		HasiramaChant();
		EnemySFX.sfx.HasiramaFlareAttack(enemyTrans);
		if (swirl) {
			GameObject flare = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireBallSwirl);
			flare.transform.position = pos.position;
			flare.GetComponent<Arrow>().SetParent(this);
			flare.transform.forward = enemyTrans.forward;
			

			GameObject flare2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireBallSwirl2);
			flare2.transform.position = pos.position;
			flare2.GetComponent<Arrow>().SetParent(this);
			flare2.transform.forward = enemyTrans.forward;
			

			GameObject flare3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireBallSwirl3);
			flare3.transform.position = pos.position;
			flare3.GetComponent<Arrow>().SetParent(this);
			flare3.transform.forward = enemyTrans.forward;
		} else {
			GameObject flare = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HasiramaFireBall);
			flare.transform.position = pos.position;
			flare.GetComponent<Arrow>().SetParent(this);
			flare.transform.forward = enemyTrans.forward;
		}
		// Checked after firing, so the MageAttack3 cast still fires swirls and only casts after it
		// return to a single fireball.
		if (enemyAnim.IsPlaying("MageAttack3") && swirl) {
			swirl = false;
		}
	}

	/// <summary>
	/// Decides what follows an attack. After melee there is a 50 percent chance to step back. After
	/// a spell the boss waits. Otherwise tiredFrequency counts up, and every multiple of
	/// bossStats.tiredFrequency (for example every 3rd with a value of 3), or a 50 percent roll,
	/// makes it rest; else it runs around.
	/// </summary>
	public void AttackEnd() {
		StopCharge();
		if (enemyAnim.IsPlaying("Melee1") || enemyAnim.IsPlaying("Melee2")) {
			if (OgreUltis.SystemRand(50)) {
				StartCoroutine(BackWard());
				return;
			}
		}
		if (enemyAnim.IsPlaying("BeamCannonEnd")
			 ||enemyAnim.IsPlaying("FireRain")
			 || enemyAnim.IsPlaying("Meteor")) {
			StartCoroutine(WaitAfterSpell(true));
		}
		else {
			tiredFrequency += 1;
			if ((bossStats != null && tiredFrequency % bossStats.tiredFrequency == 0f) || OgreUltis.SystemRand(50)) {
				StartCoroutine(WaitBeforeNextAttack(false));
			} else {
				StartCoroutine(RunAround(0f, 1.25f, 0f));
			}
		}
	}

	public void ExplodeBoss() {
		EnemyManager.eManager.ActivatePortal();
		GameCam.cam.ShakeCam();
		NavMesh(false);
		// Moves the boss far outside the arena instead of disabling the object.
		enemyTrans.position = new Vector3(1000, 1000, 1000);
		FinishHimSooner();
	}

	/// <summary>
	/// True while a ranged attack is ready. For example, with maxHealth 1000 and health 800, the 80
	/// percent threshold is met, so it is true if mage2CD is off; at any health it is true if
	/// mageCD is off.
	/// </summary>
	bool IsRange()
	{
		if (attributes.health <= attributes.maxHealth * 0.8f && !mage2CD)
			return true;
		if (!mageCD)
			return true;
		return false;
	}

	public override void StunTrigger() {
		StopCharge();
		BeamEnd();
		FlareEnd();

	}

	public override void FreezeTrigger() {
		StopCharge();
		BeamEnd();
		FlareEnd();
	}

	/// <summary>
	/// Checks attacks in a fixed order, and the first whose condition holds is used: Meteor below
	/// 75 percent health, TwinFlare below 50, a 50 percent roll for the beam below 50, melee within
	/// asuraAttackRange, a 30 percent rain roll, a 30 percent teleport below 70, MageAttack2 below
	/// 80, MageAttack, and finally melee.
	/// </summary>
	void Attack() 
	{
		movementSpeed = 0;
		StateChanger(EnemyState.Attacking);
		PlayAnimation("Idle");
		Vector3 vectorFromTarget = playerTrans.position - enemyTrans.position;
		float sqrRemainingDistance = (vectorFromTarget).sqrMagnitude;
		if (!meteorStrike && attributes.health <= attributes.maxHealth * 0.75f && !disableMeteorCast) {
			// The big spells first teleport to the spawn point and stop the current clip, so the
			// new animation starts cleanly.
			QuickTp();
			movementSpeed = 0f;
			enemyAnim.Stop();
			PlayAnimation("Meteor");
			StartCoroutine(MeteorCD());
		} else if (!twinFlareCD && attributes.health <= attributes.maxHealth * 0.5f) {
			QuickTp();
			movementSpeed = 0f;
			enemyAnim.Stop();
			PlayAnimation("TwinFlareStart");
			StartCoroutine(TwinFlareCD());
		} else if(OgreUltis.SystemRand(50) && !tpAttack && attributes.health <= attributes.maxHealth * 0.5f) {
			movementSpeed = 0f;
			Cast();
		}else if (sqrRemainingDistance < bStats.asuraAttackRange * bStats.asuraAttackRange) {
			PlayAnimation("BossMelee");

		} else if (!rainCD && OgreUltis.SystemRand(30) && !disableMeteorCast) {
			StartCoroutine(RainCD());
			PlayAnimation("FireRain");
		}
		else if (OgreUltis.SystemRand(30) && attributes.health < attributes.maxHealth * 0.7f) {
			TP();
		}
		else if (attributes.health <= attributes.maxHealth * 0.8f && !mage2CD) {
			swirl = true;
			StartCoroutine(Mage2CD());
			PlayAnimation("MageAttack2");
		}
		else if (!mageCD) {
			StartCoroutine(MageCD());
			PlayAnimation("MageAttack");
		} else {
			PlayAnimation("BossMelee");
		}
	}

	/// <summary>
	/// Turns all flare objects on or off together and keeps twinFlareActivated in step with them.
	/// </summary>
	void TwinFlare(bool enable) {
		foreach (GameObject flare in twinFlareGos)
			flare.SetActive(enable);
		twinFlareActivated = enable;
	}

	public override void BeamHit() {
		StartCoroutine(DelayBeam());
	}

	/// <summary>
	/// Marks the beam as ended, then after one second plays the end clip for whichever attack is
	/// still active and hides the beam.
	/// </summary>
	IEnumerator DelayBeam() {
		beamEnd = true;
		yield return new WaitForSeconds(1f);
		if (specialBeamCannon.activeInHierarchy)
			PlayAnimation("BeamEnd");
		else if (twinFlareActivated)
			PlayAnimation("TwinFlareEnd");
		BeamEnd();

	}

	void HasiramaChant() {
		EnemySFX.sfx.HasiramaChant(enemyTrans);
	}

	void HasiramaAttack() {
		EnemySFX.sfx.HasiramaAttack(enemyTrans);
	}

	void HasiramaTaunt() {
		EnemySFX.sfx.HasiramaTaunt(enemyTrans);
	}

	void HasiramaDeath() {
		EnemySFX.sfx.HasiramaDeath(enemyTrans);
	}
}
