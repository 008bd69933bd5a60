/*
 * Drives one melee enemy type through spawn, chasing, attacking and taking damage. MarkReady
 * starts three ability cooldowns and a delayed entry into Chase. From then on, Update measures the
 * squared distance to the player each frame, stores whether the player is in hit range, and picks
 * an attack from Chase based on champion status, isTornado and the cooldown flags. Attack-effect
 * methods such as HammerSmash, Shockwave, Fear and PlayAttackSound spawn pooled effects and deal
 * damage only after ValidAttack passes. They read the hit-range flag that Update wrote on the last
 * frame.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class ElephantInfantry : Enemy{

	/// <summary>
	/// Set to true in MarkReady only when the champion name equals "Mouse Summoner".
	/// </summary>
	protected bool isMouseGuy;
	public Transform ratPos;
	public BoxCollider bCollider;
	/// <summary>
	/// When set, "Attack" plays the TornadoStart sequence instead of Attack1 or Attack3, and Update
	/// stops choosing the champion Fear and summon openers.
	/// </summary>
	public bool isTornado;
	/// <summary>
	/// Shown by HammerSmashOn and hidden by HammerSmashOff. Both methods skip it when it is null.
	/// </summary>
	public GameObject hammerSmashGlow;
	public ParticleSystem fearEffect;
	public Transform hammerSmashPos;
	/// <summary>
	/// Cooldown flags. Each is true while its CD coroutine waits. Update starts an ability only
	/// when its flag is false.
	/// </summary>
	bool hammerSmash,summon,fear;

	public override void PoolIt (){
		base.PoolIt();
	}
		
	public void DropWeapon() {	
	}

	/// <summary>
	/// Champions play an intro taunt and register their name for the boss display and cutscene.
	/// Reinforcements, champions and arena spawns wait 2.5s before chasing; other spawns wait 0.1s.
	/// All three cooldowns start here, so hammer smash is unavailable for 8s, fear for 10s and
	/// summon for 15s after spawn.
	/// </summary>
	public override void MarkReady() {
		base.MarkReady();

		if(GetChampName()=="Mouse Summoner")
		{
			isMouseGuy = true;
		}
		if (IsChamp ()) {
			PlayAnimation ("SpawnTaunt3");
			// Looks up the display name under the "name" key, using the unit name as text.
			string storedEName = EnemyManager.eManager.FetchEnemyData (GetUnitName().ToString(), "name");
			EnemyManager.eManager.UpdateBossName (storedEName, null, champName);
			CutSceneCamera.cutScene.EnemyIntro (storedEName);
		}

		if (EnemyManager.eManager.IsReinforcement () || IsChamp () || EnemyManager.eManager.IsArena ()) {
			StartCoroutine (InitDelay (2.5f));
		} else {
			StartCoroutine (InitDelay (0.1f));
		}
		StartCoroutine (FearCD ());
		StartCoroutine (HammerSmashCD ());
		StartCoroutine (SummonCD ());
	}

	/// <summary>
	/// Caches the transforms and the Animation component before SetAnims runs, because SetAnims
	/// indexes enemyAnim clips. Movement speed starts at 0, so the enemy stands still until Update
	/// sets a chase speed.
	/// </summary>
	public override void Init() {
		base.Init();

		enemyTrans = this.transform;
		playerTrans = Player.player.transform;
		enemyAnim = gameObject.GetComponent<Animation>();
		SetAttributes();
		movementSpeed = 0;
		SetAnims();
		StartCoroutine (LookChecker ());
	}

	/// <summary>
	/// While the state is InitDelay, Update returns early. After the wait, collisions and Chase are
	/// applied only if the state is still InitDelay, so a death or other change made during the
	/// delay is not overwritten.
	/// </summary>
	public override IEnumerator InitDelay (float delay = 0.1f){
		if (EnemyManager.eManager.IsReinforcement () || EnemyManager.eManager.IsArena()) {
			PlayAnimation ("SpawnTaunt3");
		}
		StateChanger (EnemyState.InitDelay);
		yield return new WaitForSeconds (delay);
		if (GetEnemyState () == EnemyState.InitDelay) {
			Collisions (true);
			StateChanger (EnemyState.Chase);
		}
	}

	public override void IdleLook (){
		if (!enemyAnim.IsPlaying ("IdleLook1") && !enemyAnim.IsPlaying ("IdleLook2")) {
			// Only the results 1 and 2 pick an animation. Any other value plays nothing this call.
			int lookstyle = OgreUltis.SystemRandValueMaxInclusive (1, 2);
			if (lookstyle == 1) {
				PlayAnimation ("IdleLook1");
			} else if (lookstyle == 2) {
				PlayAnimation ("IdleLook2");
			}
		}
	}

	/// <summary>
	/// The slam sound plays whenever ValidAttack passes. Damage applies only if Update last saw the
	/// player inside attackRange.
	/// </summary>
	void HighAttack(){
		if (!ValidAttack ()) {
			return;
		}
		EnemySFX.sfx.ElephantHammerSlam (enemyTrans);
		if (CanDamagePlayer()) {
			Player.player.HPLoss (this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position,7 ,shieldBreak: 2);	
			Player.player.GetPlayerEffects().ArrowSlashHit (this);
		}
	}

	public void GroundHit(){
	}

	public void MoveForward() {
	}

	void HammerSmashOn(){
		if (hammerSmashGlow != null) {
			hammerSmashGlow.SetActive (true);
		}
	}

	void WeaponGlowParticle1() {
	}

	void ResetStun(){
	}

	void Anti() {	
	}

	void OffParticles() {	
	}

	void SpinCharge(){
		EnemySFX.sfx.ElephantTornadoSpinAttackCharge (enemyTrans);	
	}

	void SpinHit(){
		EnemySFX.sfx.ElephantTornadoSpinAttackSpin (enemyTrans);	
	}

	/// <summary>
	/// Places the impact particle under hammerSmashPos at a fixed height of 0.6. It then fires the
	/// eight-way Shockwave and finally deals direct damage when the player is in hit range.
	/// </summary>
	void HammerSmash(){
		if (!ValidAttack ()) {
			return;
		}
		EnemySFX.sfx.ElephantHammerImpact (enemyTrans);
		StopRotation ();
		GameObject attackParticle = ParticlePooler.poolManager.LoadParticleGo (ParticlePooler.PrefabName.HammerSlam).gameObject;
		attackParticle.transform.position = new Vector3(hammerSmashPos.transform.position.x, 0.6f, hammerSmashPos.transform.position.z);
		Shockwave ();
		if (CanDamagePlayer()){
			Player.player.HPLoss (this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position,7 ,shieldBreak: 2);	
			Player.player.GetPlayerEffects().ArrowSlashHit (this);
			EnemySFX.sfx.InfantryHit (enemyTrans);
		}
	}

	void HammerSmashOff() {
		if (hammerSmashGlow != null) {
			hammerSmashGlow.SetActive (false);
		}
	}

	/// <summary>
	/// Passes true to WaitBeforeNextAttack, the same value CheckAnimQ passes when the player is out
	/// of range.
	/// </summary>
	public void ShoutEnd(){
		StartCoroutine (WaitBeforeNextAttack (true));
	}

	/// <summary>
	/// Resets dashMS to 0, so the Lerp in Update ramps it up from zero toward 2 while TornadoLoop
	/// plays.
	/// </summary>
	public void TuruSpin(){
		dashMS = 0f;
		movementSpeed = GetMS ();
	}

	/// <summary>
	/// Moves at 1.5 times the base speed, but leaves the speed unchanged while a reaction or stun
	/// clip is playing.
	/// </summary>
	public void MoveAhead() {
		if (!enemyAnim.IsPlaying ("Reaction1") && !enemyAnim.IsPlaying ("Reaction2") && !enemyAnim.IsPlaying ("Stun")) {
			movementSpeed = GetMS () * 1.5f;
		}
	}
		
	/// <summary>
	/// Stands still for 2 pausable seconds with either a taunt or idle, chosen 50/50. It returns to
	/// Chase only if the state is still Wait, so a reaction or death in the meantime keeps its own
	/// state.
	/// </summary>
	public override IEnumerator Exhausted (){
		eState = EnemyState.Wait;
		movementSpeed = 0;
		chaseTimer = 0;
		StopRotation ();
		if (OgreUltis.SystemRand (50)) {
			PlayAnimation ("SpawnTaunt");
			yield return StartCoroutine (WaitForSecondsPausable (2f, false));
		} else {
			PlayAnimation ("Idle");
			yield return StartCoroutine (WaitForSecondsPausable (2f, false));
		}
		if (eState == EnemyState.Wait) {
			PlayAnimation ("Idle");
			eState = EnemyState.Chase;
		}
	}

	public void Stop(){
		movementSpeed = 0;
	}

	public void RatSummon(){
		// Passes 2 to SummonRats.
		StartCoroutine (SummonRats (2));
		EnemySFX.sfx.ElephantBossFearAttackElephantSound (enemyTrans);
	}

	/// <summary>
	/// Maps logical animation names to clips, and names not listed here do nothing. The condition
	/// binds as (no busy clip playing) || spellHit, so a spell hit forces a reaction even during
	/// Run, attacks, jump or tornado clips. For "Attack", champions pick Attack1 or Attack3 50/50,
	/// and non-champions always get Attack3 with dashMS set to 0.5.
	/// </summary>
	public override void PlayAnimation(string animName, bool spellHit = false) {
		if (animName == "Reaction") {
			if (!enemyAnim.IsPlaying ("Run") && !enemyAnim.IsPlaying ("Attack1") && !enemyAnim.IsPlaying ("Attack4") && !enemyAnim.IsPlaying("RatSummon")
				&& !enemyAnim.IsPlaying("Jump") && !enemyAnim.IsPlaying("Attack3") && !enemyAnim.IsPlaying("TornadoStart") && !enemyAnim.IsPlaying("TornadoLoop") && !enemyAnim.IsPlaying("TornadoEnd") || spellHit ) {
				movementSpeed = 0;
				navMesh.speed = 0;
				hitBySpell = spellHit;
				ReactAnim ();
			}

		} else if (animName == "Absorb") {
			enemyAnim.CrossFade ("Absorb");
		} else if (animName == "SpawnTaunt3") {
			enemyAnim.CrossFade ("SpawnTaunt3");
			enemyAnim.CrossFadeQueued ("Idle");
		} else if (animName == "SpawnTaunt") {
			if (OgreUltis.SystemRand (50)) {
				enemyAnim.CrossFade ("SpawnTaunt1");
				enemyAnim.CrossFadeQueued ("Idle");
			} else {
				enemyAnim.CrossFade ("SpawnTaunt2");
				enemyAnim.CrossFadeQueued ("Idle");
			}
		} else if (animName == "StunLoop") {
			enemyAnim.CrossFade ("StunLoop");
		} else if (animName == "Run") {
			enemyAnim.CrossFade ("Run");
		} else if (animName == "TornadoEnd") {
			enemyAnim.CrossFade ("TornadoEnd");
		} else if (animName == "RatSummon") {
			enemyAnim.CrossFade ("RatSummon");
		} else if (animName == "Fear") {
			enemyAnim.CrossFade ("Fear");
		} else if (animName == "Death") {
			// Re-enables the Animation component and resets both death clips to normal speed, so
			// neither plays with a leftover speed.
			enemyAnim.enabled = true;
			enemyAnim ["Death1"].speed = 1.0f;
			enemyAnim ["Death2"].speed = 1.0f;
			if (OgreUltis.SystemRand (50)) {
				enemyAnim.CrossFade ("Death1");
			} else {
				enemyAnim.CrossFade ("Death2");
			}
		} else if (animName == "Idle") {
			enemyAnim.CrossFade ("Idle");
		} else if (animName == "TornadoLoop") {
			enemyAnim.CrossFade ("TornadoLoop");
		} else if (animName == "Attack4") {
			enemyAnim.CrossFade ("Attack4");
		} else if (animName == "Attack") {
			if (isTornado) {
				movementSpeed = 0;
				enemyAnim.CrossFade ("TornadoStart");
				return;
			}

			if (IsChamp () && OgreUltis.SystemRand (50)) {
				enemyAnim.CrossFade ("Attack1");
			} else {
				dashMS = 0.5f;
				enemyAnim.CrossFade ("Attack3");
			}
		} else if (animName == "Incinerate") {
			enemyAnim.CrossFade ("Incinerate");
		} else if (animName == "Stun") {
			enemyAnim.CrossFade ("Stun");
			enemyAnim.CrossFadeQueued ("StunLoop");
		} else if (animName == "StunEnd") {
			enemyAnim.CrossFade ("StunEnd");
		} else if (animName == "Electrocute") {
			enemyAnim.CrossFade ("Electrocute");
		} else if (animName == "IdleLook1") {
			enemyAnim.CrossFade ("IdleLook1");
		} else if (animName == "IdleLook2") {
			enemyAnim.CrossFade ("IdleLook2");
		}
	}

	public void JumpFreeze() {
	}

	public void SlowAnim() {
	}

	/// <summary>
	/// Scales attack clip speeds by bloodLustAS. Attack1 is touched only for champions and the
	/// tornado clips only when isTornado is set. If ValidAttack fails, no clip speed is changed at
	/// all.
	/// </summary>
	public override void SetAnims(){
		if (!ValidAttack ()) {
			return;
		}

		if (isTornado) {
			enemyAnim ["TornadoStart"].speed = stats.GetAttackAnimSpeed(1);
			enemyAnim ["TornadoLoop"].speed = stats.GetAttackAnimSpeed(1);
			enemyAnim ["TornadoEnd"].speed = stats.GetAttackAnimSpeed(1);
		}
		enemyAnim ["Attack4"].speed = stats.GetAttackAnimSpeed (2) * bloodLustAS;
		enemyAnim ["Attack3"].speed = stats.GetAttackAnimSpeed (1) * bloodLustAS;

		if (IsChamp ()) {
			enemyAnim ["Attack1"].speed = stats.GetAttackAnimSpeed (2) * bloodLustAS;
		}
		enemyAnim ["Idle"].speed = 1f;
		enemyAnim ["Run"].speed = stats.GetRunAnimSpeed (1);
	}

	void ActivateGlow() {
	}

	/// <summary>
	/// Spawns one shockwave 2 units ahead of the enemy and 0.1 to its right, at height 0.6, facing
	/// forward. The slam particle is placed at the same point.
	/// </summary>
	void HammerShockwave(){
		if (!ValidAttack ()) {
			return;
		}
		GameObject shockwave = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		shockwave.transform.position = new Vector3 (enemyTrans.position.x, 0.6f, enemyTrans.position.z) + (enemyTrans.transform.forward * 2) + (enemyTrans.transform.right * 0.1f);
		shockwave.transform.forward = enemyTrans.transform.forward;
		shockwave.GetComponent<FireBall> ().SetParent (this);
		shockwave.GetComponent<FireBall> ().IsHammerSmash ();

		GameObject attackParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HammerSlam).gameObject;
		attackParticle.transform.position = shockwave.transform.position;
	}

	public void TornadoLoop(){
		if (!ValidAttack ()) {
			return;
		}
		PlayAnimation ("TornadoLoop");
	}

	/// <summary>
	/// After the camera shake and the fire particle at height 0.2, CheckAnimQ decides whether a
	/// follow-up Attack3 is queued.
	/// </summary>
	public void GroundSlam(){
		GameCam.cam.ShakeCam ();
		GameObject attackParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitFire).gameObject;
		attackParticle.transform.position = new Vector3(enemyTrans.position.x, 0.2f, enemyTrans.position.z);
		CheckAnimQ ();
	}

	public void EnableAxeCollider(){
		if (!ValidAttack ()) {
			return;
		}
		if (bCollider != null) {
			bCollider.enabled = true;
		}
	}

	/// <summary>
	/// Squared distances avoid a square root. For example, with an attackRange of 3 the check is
	/// sqrLen &lt; 9. When the player is in range, they are stunned and Attack3 then Idle are
	/// queued. When out of range, only Idle is queued and the wait before the next attack starts.
	/// </summary>
	public void CheckAnimQ (){
		Vector3 dist = playerTrans.position - enemyTrans.position;
		float sqrLen = dist.sqrMagnitude;
		if (sqrLen < eStats.attackRange * eStats.attackRange) {
			Player.player.GetPlayerEffects ().Stun (this);
			enemyAnim.CrossFadeQueued ("Attack3");
			enemyAnim.CrossFadeQueued ("Idle");
		} else {
			enemyAnim.CrossFadeQueued ("Idle");
			StartCoroutine (WaitBeforeNextAttack (true));
		}
	}

	/// <summary>
	/// The steps run in a fixed order. Ice armor frosts the player even if a shield then absorbs
	/// the hit. A false result from DestroyShield ends processing, and the Charge state blocks
	/// everything after the shield check. Knockback with a strength of 6 applies only to
	/// non-champions hit in melee. Health drops only when damage is greater than 0. Death fires
	/// once, because the Dead state guards it.
	/// </summary>
	public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None){
		if (IgnoreDamage () || !IsReady ()) {
			return;
		}

		if (damage > 0) {		
			// Only spell damage types go through resistance reduction. Other types keep the
			// incoming value.
			if (IsSpellDamage (dType)) {
				damage = ResistanceReduction (damage, isRange, true, false);
			}
		}

		if (GetEnemyParticles ().IsIceArmorActive ()) {
			Player.player.GetPlayerEffects ().FrostSlowPlayer ();
		}

		if (!DestroyShield ()) {
			return;
		}

		if (eState == EnemyState.Charge) {
			return;
		}

		Blood (damage, isRange, dType);

		if (rune != RuneManager.RuneType.None) {
			StartCoroutine(Status (rune, 3));
		}

		if (knockBack) {
			if (!IsChamp () && !isRange) {
				EnemyKB (6);
			}
		}

		Tier2Reaction (rune, knockBack);
		InflictDamage (rune, dType, isRange);

		if (damage > 0) {
			attributes.health -= damage;
			ShowDamage (damage, isRange, dType);
		}
			
		if (attributes.health <= 0) {
			if (eState != EnemyState.Dead) {
				DisableAllParticles ();
				DeathTrigger (rune, true, explosionDeath, true, true, true, true, hand: hand);
			}
		}
	}

	/// <summary>
	/// Also hides the hammer glow, which the base version is not shown to handle.
	/// </summary>
	public override void DisableAllParticles(){
		base.DisableAllParticles ();
		HammerSmashOff ();
	}

	/// <summary>
	/// Plays the shake, the particle and the sound regardless of distance. The scare applies only
	/// within 4 units, which is a squared distance under 16.
	/// </summary>
	public void Fear() {		
		if (!ValidAttack ()) {
			return;
		}
		GameCam.cam.ShakeCam ();
		fearEffect.Play ();	
		EnemySFX.sfx.ElephantBossFearAttackElephantSound (enemyTrans);

		Vector3 dist = playerTrans.position - enemyTrans.position;
		float sqrLen = dist.sqrMagnitude;

		if (sqrLen < (4 * 4)) {
			Player.player.GetPlayerEffects().Scare (false, this);
		}
	}

	public void PlayAttackSound() {
		if (!ValidAttack ()) {
			return;
		}
		EnemySFX.sfx.ElephantMeleeSwing (enemyTrans);
		EnemySFX.sfx.HathiraAttack (enemyTrans, GetEStats ().minPitchLevel);
		if (CanDamagePlayer()) {
			Player.player.HPLoss (this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position,7 ,shieldBreak: 2);	
			Player.player.GetPlayerEffects().ArrowSlashHit (this);
			EnemySFX.sfx.InfantryHit (enemyTrans);
		}
	}

	/// <summary>
	/// Restores dashMS to 1. After Attack4 it waits through WaitAfterSpell; other attacks pass
	/// !successHit to WaitBeforeNextAttack.
	/// </summary>
	public void AttackFinished (){
		dashMS = 1f;
		if (enemyAnim.IsPlaying ("Attack4")) {
			StartCoroutine (WaitAfterSpell (true));
		} else {
			StartCoroutine (WaitBeforeNextAttack (!successHit));
		}
	}

	/// <summary>
	/// Sends 1 point of typeless damage through the full DepleteHP path, then forces the Dead state
	/// whatever the result.
	/// </summary>
	public void Death (){
		DepleteHP(RuneManager.RuneType.None, Player.DamageType.None, 1f);
		eState = EnemyState.Dead;
	}

	void RageMode () {
		StopAllCoroutines ();
		PlayAnimation ("Death");
	}

	/// <summary>
	/// Returns the flag Update writes each frame from attackRange, so hit checks use the distance
	/// from the last frame.
	/// </summary>
	public override bool CanDamagePlayer (){
		return enemyHitRange;
	}
		

	/// <summary>
	/// Holds hammerSmash true for 8 pausable seconds. Update restarts this whenever Attack4 is
	/// chosen.
	/// </summary>
	protected IEnumerator HammerSmashCD() {
		hammerSmash = true;
		yield return StartCoroutine (WaitForSecondsPausable (8.0f));
		hammerSmash = false;
	}

	protected IEnumerator SummonCD() {
		summon = true;
		yield return StartCoroutine (WaitForSecondsPausable (15.0f));
		summon = false;
	}

	protected IEnumerator FearCD() {
		fear = true;
		yield return StartCoroutine (WaitForSecondsPausable (10.0f));
		fear = false;
	}
		
	/// <summary>
	/// Spawns eight shockwaves from one point at height 1 under hammerSmashPos. They face forward,
	/// back, right, left and the four diagonals forward±right and -forward±right. Each wave gets
	/// this enemy as parent and the invulnerability check.
	/// </summary>
	void Shockwave() {
		if (!ValidAttack ()) {
			return;
		}
		GameCam.cam.ShakeCam ();
		Vector3 poolSpawnPos =  new Vector3 (hammerSmashPos.position.x, 1, hammerSmashPos.position.z);

		GameObject wave1 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave1.transform.position = poolSpawnPos;
		wave1.transform.forward = enemyTrans.forward;
		wave1.GetComponent<FireBall> ().SetParent (this);
		wave1.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave2 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave2.transform.position = poolSpawnPos;
		wave2.transform.forward = enemyTrans.forward + enemyTrans.right;
		wave2.GetComponent<FireBall> ().SetParent (this);
		wave2.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave3 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave3.transform.position = poolSpawnPos;
		wave3.transform.forward = enemyTrans.forward - enemyTrans.right;
		wave3.GetComponent<FireBall> ().SetParent (this);
		wave3.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave4 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave4.transform.position = poolSpawnPos;
		wave4.transform.forward = -enemyTrans.forward + enemyTrans.right;
		wave4.GetComponent<FireBall> ().SetParent (this);
		wave4.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave5 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave5.transform.position = poolSpawnPos;
		wave5.transform.forward = -enemyTrans.forward - enemyTrans.right;
		wave5.GetComponent<FireBall> ().SetParent (this);
		wave5.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave6 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave6.transform.position = poolSpawnPos;
		wave6.transform.forward = -enemyTrans.forward;
		wave6.GetComponent<FireBall> ().SetParent (this);
		wave6.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave7 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave7.transform.position = poolSpawnPos;
		wave7.transform.forward = enemyTrans.right;
		wave7.GetComponent<FireBall> ().SetParent (this);
		wave7.GetComponent<FireBall> ().SetInvulCheck ();

		GameObject wave8 = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.MahabalaShockwave);
		wave8.transform.position = poolSpawnPos;
		wave8.transform.forward = -enemyTrans.right;
		wave8.GetComponent<FireBall> ().SetParent (this);
		wave8.GetComponent<FireBall> ().SetInvulCheck ();
	}

	/// <summary>
	/// Runs at most 20 ticks of 0.1 pausable seconds, about 2 seconds in total, and stops early if
	/// any special state is set. On the tenth tick (i == 9) TornadoLoop speeds up to 2. Each tick
	/// damages the player if they are inside asuraAttackRange.
	/// </summary>
	IEnumerator Tornado(){
		TuruSpin ();

		int count = 20;
		int i = 0;
		while (i < count){
			if (sState != SpecialState.None) {
				break;
			}
			yield return StartCoroutine(WaitForSecondsPausable (0.1f));

			Vector3 dist = playerTrans.position - enemyTrans.position;
			float sqrLen = dist.sqrMagnitude;

			if (i == 9) {
				enemyAnim ["TornadoLoop"].speed = 2;
			}

			if (sqrLen < (eStats.asuraAttackRange * eStats.asuraAttackRange)) {
				Player.player.HPLoss (this, GetDamage(), SpecialAttack.None, enemyTrans.position - Player.player.transform.position, 10, shieldBreak: 1);	
				Player.player.GetPlayerEffects().ArrowSlashHit (this);
			}
			i++;
		}
			
		// Ends the spin only if the enemy is still attacking in TornadoLoop, so an interruption
		// keeps the animation that replaced it.
		if (isTornado && eState == EnemyState.Attacking && enemyAnim.IsPlaying ("TornadoLoop")) {		
			if (ValidAttack ()) {
				Stop ();
				PlayAnimation ("TornadoEnd");
			}
		}
	}

	/// <summary>
	/// Restores the dash multiplier and hides the glow when stunned. FreezeTrigger does the same.
	/// </summary>
	public override void StunTrigger(){
		dashMS = 1f;
		HammerSmashOff ();
	}

	public override void FreezeTrigger(){
		dashMS = 1f;
		HammerSmashOff ();
	}
		
	/// <summary>
	/// The early checks run in a set order. Hidden enemies do nothing. Sinking enemies move down
	/// 0.5 units per second. The boss bar gets health/maxHealth, such as 250/1000 = 0.25. The
	/// tornado speed ramp and the zero speed during start and end run before the pause check, so
	/// they still apply while the game is paused.
	/// </summary>
	void Update (){
		if (IsHidden ()) {
			return;
		}
		if (sink) {
			enemyTrans.Translate (enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
			return;
		}

		if (IsChamp()) {
			EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);	
		}

		if (isTornado && eState == EnemyState.Attacking && enemyAnim.IsPlaying ("TornadoLoop") && !enemyAnim.IsPlaying ("Reaction1") && !enemyAnim.IsPlaying ("Reaction2") && !enemyAnim.IsPlaying ("Stun")) {
			// Moves dashMS toward 2 by a fraction of 2*deltaTime each frame. At 60 fps that is
			// about 3.3% of the remaining gap per frame.
			dashMS = Mathf.Lerp (dashMS, 2.0f, 2 * Time.deltaTime);
			movementSpeed = GetMS ();
		}

		if (isTornado) {
			if (enemyAnim.IsPlaying ("TornadoStart") || enemyAnim.IsPlaying ("TornadoEnd")) {
				movementSpeed = 0;
			}
		}

		if (GameManager.gManager.GetGameState () == GameStates.GameState.Pause) {
			return;
		}

		if (GetEnemyState () == EnemyState.Dead || GetEnemyState () == EnemyState.InitDelay || !IsReady()) {
			// A dead enemy keeps sliding forward at its last movementSpeed while its controller is
			// enabled.
			if (GetEnemyState () == EnemyState.Dead && controller.enabled) {
				controller.SimpleMove(enemyTrans.forward * movementSpeed);
			}
			return;
		}

		Vector3 dist = playerTrans.position - enemyTrans.position;
		float sqrLen = dist.sqrMagnitude;
		// Stored for CanDamagePlayer before any early return below, so the attack methods always
		// see a fresh value.
		if (sqrLen <  eStats.attackRange * eStats.attackRange) {
			enemyHitRange = true;
		} else {
			enemyHitRange = false;
		}

		if (isSpell) {
			movementSpeed = 0;
			return;
		}

		StuckChecker ();
		ChaseExhaust ();

		// States that own their own timing are left alone, so only Chase and any state not listed
		// here reach the decision below.
		if (eState == EnemyState.Charge || eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run
			|| eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2) {
			return;
		}

		if (sState == SpecialState.Frozen || sState == SpecialState.Stunned) {
			return;
		}

		ResumeRotation ();

		// Inside attack range, a champion without the tornado and with fear ready uses Fear first;
		// otherwise a chasing enemy attacks. Outside range and beyond 3 units, a non-champion with
		// hammer smash ready uses Attack4. A non-tornado champion tries the summon first and then
		// fear.
		if (sqrLen <  eStats.attackRange * eStats.attackRange) {
			if (!fear && IsChamp() && !isTornado) {
				eState = EnemyState.Attacking;
				movementSpeed = 0;
				StartCoroutine (FearCD());
				PlayAnimation ("Fear");
			}else if (eState == EnemyState.Chase) {
				chaseTimer = 0;
				eState = EnemyState.Attacking;
				movementSpeed = 0;
				PlayAnimation ("Attack");
			}
		} else {
			if (!hammerSmash && !IsChamp() && eState == EnemyState.Chase && sqrLen > (3 * 3)) {
				eState = EnemyState.Attacking;
				movementSpeed = 0;
				PlayAnimation ("Attack4");
				StartCoroutine (HammerSmashCD());
				return;
			}
			if (IsChamp () && eState == EnemyState.Chase && sqrLen > (3 * 3)  && !isTornado) {
				ResumeRotation ();
				eState = EnemyState.Attacking;
				movementSpeed = 0;
				if (!summon) {
					StartCoroutine (SummonCD ());
					PlayAnimation ("RatSummon");
					return;
				} else if (!fear) {
					StartCoroutine (FearCD ());
					PlayAnimation ("Fear");
					return;
				}
			}
			// Reached when no ranged ability fired, including a champion with both summon and fear
			// cooling down. Its Attacking state is replaced by Chase here, and it runs at the base
			// speed.
			dashMS = 1f;
			movementSpeed = GetMS ();
			eState = EnemyState.Chase;
			PlayAnimation ("Run");
		}
	}
}
