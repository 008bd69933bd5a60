/*
 * Drives a spell-casting enemy that chases the player, stops to cast once the player is in range
 * and in sight, and then launches pooled cold or pyro balls, an eight-way pyro spread, or (for the
 * DevaFlyPyro unit) a forward dash. Update is the per-frame state machine: it returns early for
 * hidden, sinking, dead, spell-locked, paused, dashing, stunned or frozen units before deciding
 * between chasing and attacking. Attack only picks the cast animation. PlayAttackSound, Spread,
 * Fly and AttackEnd do the work of the cast and then reset layers, trails, triggers and charge
 * effects. The members share eState, movementSpeed, targetInSight and the chargeParticles list, so
 * each step reads what an earlier one set.
 */
using System.Collections;
using System.Collections.Generic;
using TelriTor;
using UnityEngine;

/// <summary>
/// Pyro and cold variants- Magi families
/// </summary>
public class Magi : Enemy
{
    /// <summary>
    /// Effects switched on when a dash charges and switched off on reaction, shot release, attack
    /// end and particle shutdown; the loops do not null-check entries, so every slot must be
    /// assigned.
    /// </summary>
    [SerializeField][Header("Magi")]
    private List<GameObject> chargeParticles;
    /// <summary>
    /// Enabled by Fly for the dash and disabled by AttackEnd and DisableAllParticles; Fly uses it
    /// without a null check, so any unit that reaches Fly must have it set.
    /// </summary>
    [SerializeField]
    private BoxCollider flyTrigger;
    /// <summary>
    /// When true, attacks play the Spread clip, its speed is set in SetAnims, and AttackEnd starts
    /// RunAround instead of waiting before the next attack.
    /// </summary>
    [SerializeField]
    private bool isSpreadShooter;
    [SerializeField]
    private TrailRenderer flyTrail;
    /// <summary>
    /// Used only when both leftShoot and rightShoot are set: MageCast1 fires from the left point
    /// and any other cast fires from the right.
    /// </summary>
    [SerializeField]
    private Transform leftShoot;
    [SerializeField]
    private Transform rightShoot;
    [SerializeField]
    private ParticleSystem spreadShot;
    /// <summary>
    /// Fallback launch point for a single-handed caster, read only when either hand point is
    /// missing.
    /// </summary>
    public Transform shotPos;
    /// <summary>
    /// Played when the left-hand shot is released; releaseParticle2 is played for the right hand,
    /// and both are stopped by TurnOffParticles.
    /// </summary>
    public ParticleSystem releaseParticle1;
    public ParticleSystem releaseParticle2;

    /// <summary>
    /// The position to be launched from.
    /// </summary>
    private Vector3 ballpos;
    /// <summary>
    /// Set false in Init, and set true for 12 pausable seconds by SpreadCD.
    /// </summary>
    private bool spreadCD;

    public override void PoolIt()
    {
        base.PoolIt();
    }

	/// <summary>
	/// Delay before Magi can be controlled
	/// </summary>
	/// <returns>The delay.</returns>
	public override IEnumerator InitDelay(float delay=0.1f) {
        // The state is set before the wait, so the check afterwards can tell whether something
        // else, such as death, changed it during the delay; only an untouched unit gets collisions
        // back and starts chasing.
        eState = EnemyState.InitDelay;
        yield return new WaitForSeconds(delay);
        if (eState == EnemyState.InitDelay) {
            Collisions(true);
            eState = EnemyState.Chase;
        }
    }

    /// <summary>
    /// Mark the unit as ready. Used as trigger to do inits
    /// </summary>
    public override void MarkReady()
    {
        // Champions and heroes take their name from the hero stats' buffType when those stats
        // exist, update the boss UI, play the intro, and start with collisions off.
        base.MarkReady();
        if (IsChamp() || IsHero()){
            if (Player.player.GetHeroStats()!=null)
                champName=Player.player.GetHeroStats().buffType;
            EnemyManager.eManager.UpdateBossName(GetNickName(), null, champName);
            CutSceneCamera.cutScene.EnemyIntro(GetNickName());
            gameObject.SetActive(true);
            Collisions(false);
        }

        // Reinforcements, champions and arena units jump in and stay inert for 2.5 s. Everyone
        // else, including a hero outside those modes, waits the default 0.1 s, after which
        // InitDelay turns collisions back on.
        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()){
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.5f));
           
        }else{
            StartCoroutine(InitDelay());
        }
    }

    /// <summary>
    /// The transform, the player transform and the Animation component are cached here; SetAnims
    /// and PlayAnimation index enemyAnim, so it must be assigned before they run.
    /// </summary>
    public override void Init() {
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        movementSpeed = GetMS();
        spreadCD=false;
        SetAnims();
        PlayAnimation("JumpIn");
        StartCoroutine(LookChecker());


    }

    /// <summary>
    /// Starts a look only when neither look clip is already playing, so repeated calls don't
    /// restart it. The two branches cover the values 1 and 2; any other value plays nothing.
    /// </summary>
    public override void IdleLook()
    {
        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
        {
            int random = OgreUltis.SystemRandValueMaxInclusive(1, 2);
            if (random == 1)
            {
                PlayAnimation("IdleLook1");
            }
            else if (random == 2)
            {
                PlayAnimation("IdleLook2");
            }
        }
    }

    /// <summary>
    /// Flags the bleed buff and ticks once per 0.1 pausable seconds. Each tick deals 1 spell damage
    /// only while the unit is moving (FlyAttackLoop for DevaFlyPyro, Run for the others) and
    /// RakthorCD is not active, so a standing unit takes no bleed damage.
    /// </summary>
    public override IEnumerator Bleed()
    {
        attributes.isRakthor = true;
        enemyParticles.LoadBleedBuff();

        // The cast truncates the duration, and it counts ticks rather than seconds: 2.9 becomes 2
        // ticks, about 0.2 s of bleeding.
        int duration = (int)ArmoryManager.aManager.GetWeaponBuff().BleedDuration;
        int i=0;
        while(i<duration){
            yield return StartCoroutine(WaitForSecondsPausable(0.1f));
            if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro){
                if (enemyAnim.IsPlaying("FlyAttackLoop") && !attributes.rakthorCD){
                    StartCoroutine(RakthorCD());
                    enemyParticles.BleedHit();
                    DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, 1, false);
                }
            }else{
                if (enemyAnim.IsPlaying("Run") && !attributes.rakthorCD){
                    StartCoroutine(RakthorCD());
                    enemyParticles.BleedHit();
                    DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, 1, false);
                }
            }
            i++;
        }
        attributes.isRakthor = false;
        enemyParticles.BleedOff();
    }

    /// <summary>
    /// Lights every charge effect for the dash started by Fly.
    /// </summary>
    private void ChargeParticles() {
        foreach(GameObject g in chargeParticles) {
            g.SetActive(true);
        }
    }



    private void ChargeFlyParticles() {
        foreach(GameObject g in chargeParticles) {
            g.SetActive(true);
        }
    }

    /// <summary>
    /// Each clip named here must exist on the Animation component for the branch this unit takes,
    /// because indexing a missing state returns null. Cast speeds include bloodLustAS, so calling
    /// this again applies a changed bloodlust value.
    /// </summary>
    public override void SetAnims()
    {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        enemyAnim["Idle"].speed = 1;

        if (isSpreadShooter) {
            enemyAnim["Spread"].speed = stats.GetAttackAnimSpeed();
        }else if (sAttack==SpecialAttack.Pyro || sAttack==SpecialAttack.Cold){

            enemyAnim["MageCast1"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
            enemyAnim["MageCast2"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
        }

        if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro) {
            enemyAnim["FlyAttack"].speed = stats.GetAttackAnimSpeed();
            enemyAnim["FlyAttackLoop"].speed = stats.GetAttackAnimSpeed();
            enemyAnim["FlyAttackEnd"].speed = stats.GetAttackAnimSpeed();
        }

    }

    /// <summary>
    /// Unknown names do nothing. Clips followed by CrossFadeQueued("Idle") fall back to idle on
    /// their own; Run, the fly clips, Incinerate and the others stay on their clip until another
    /// call replaces it.
    /// </summary>
    public override void PlayAnimation(string animName, bool spellHit = false)
    {

        // "Reaction" has side effects only: it silences queued sounds, drops charge effects, halts
        // movement and records whether a spell caused the hit. No branch below matches it, so
        // ReactAnim alone chooses the clip.
        if (animName == "Reaction") {
            GetSound().Reset();

            foreach(GameObject g in chargeParticles) {
                g.SetActive(false);
            }
            movementSpeed = 0;
            hitBySpell = spellHit;

            ReactAnim();


        } 

        if(animName == "Run") {
            enemyAnim.CrossFade("Run");
        }else if (animName == "Absorb"){
            enemyAnim.CrossFade("Absorb");            

        }else if(animName == "Death") {
            DeathRandAnim();

        } else if(animName == "JumpIn") {
            enemyAnim.CrossFade("JumpIn");
            enemyAnim.CrossFadeQueued("Idle");

        } else if(animName == "Idle") {
            enemyAnim.CrossFade("Idle");

        } else if(animName == "FlyAttack") {
            enemyAnim.CrossFade("FlyAttack");

        } else if(animName == "FlyAttackLoop") {
            enemyAnim.CrossFade("FlyAttackLoop");
        

        } else if(animName == "FlyAttackEnd") {
            enemyAnim.CrossFade("FlyAttackEnd");

        
        } else if (animName == "MageCast1"){
            enemyAnim.CrossFade("MageCast1");
            enemyAnim.CrossFadeQueued("Idle");

        } else if (animName == "Spread"){
            enemyAnim.CrossFade("Spread");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName=="ElectrocuteAttack"){
            enemyAnim.CrossFade("ElectrocuteAttack");
            enemyAnim.CrossFadeQueued("Idle");
            
        }  else if (animName == "MageCast2"){
            enemyAnim.CrossFade("MageCast2");
            enemyAnim.CrossFadeQueued("Idle");
            
        } else if(animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");

        } else if(animName == "Stun") {
            // Stop clears anything queued first, so the chain StunReaction, Stun, StunLoop is not
            // appended after an older queue.
            enemyAnim.Stop();
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");


        } else if(animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");


        }else if (animName == "Electrocute"){
            enemyAnim.CrossFade("Electrocute");

        } else if(animName == "IdleLook1") {
            enemyAnim.CrossFade("IdleLook1");

        } else if(animName == "IdleLook2") {
            enemyAnim.CrossFade("IdleLook2");
        } 

    }

    /// <summary>
    /// Enters the dash loop only when no special state such as stun or freeze is active.
    /// </summary>
    private void FlyLoop(){
        if (sState==SpecialState.None){
            PlayAnimation("FlyAttackLoop");
        }
    }

    /// <summary>
    /// The order of the early returns sets priority: hidden units do nothing, and sinking units
    /// only move down at 0.5 units per second. Boss HP is updated before the death, vision and
    /// pause checks, so the bar stays current in those frames too.
    /// </summary>
    void Update() {
        if (IsHidden())
            return;

        if (sink){
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }           

        if (IsReady()){
            if (IsChamp() || IsHero()){
                // The bar takes a fraction: 30 health of 120 max gives 0.25.
                EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
            }
        }
    
        // A dead unit whose controller is still enabled keeps sliding forward at its last
        // movementSpeed and skips all other logic.
        if (eState == EnemyState.Dead && controller.enabled){
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (VisionCheck() || ChaseCheck()){
            WaitIdleCheck();
            return;
        }

        if (eState==EnemyState.Dead || eState==EnemyState.InitDelay || !IsReady())
            return;

        // While a spell locks the unit, both navmesh and manual speed are held at zero each frame;
        // only stuck detection still runs.
        if (isSpell) {
            StuckChecker();
            navMesh.speed = 0;
            movementSpeed = 0;
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;

        // Squared magnitude avoids a square root, so every threshold it is compared against below
        // is also squared.
        Vector3 plyPos = playerTrans.position - enemyTrans.position;
        float distance = plyPos.sqrMagnitude;

        if (enemyAnim.IsPlaying("FlyAttack")|| enemyAnim.IsPlaying("FlyAttackLoop"))
            NavMesh(false);
 
        // During the dash loop the unit moves forward at GetMS() times dashSpeed, not at
        // movementSpeed, and skips all state logic until FlyEnd switches to FlyAttackEnd.
        if (!enemyAnim.IsPlaying("FlyAttackEnd") && enemyAnim.IsPlaying("FlyAttackLoop")) {
            controller.SimpleMove(enemyTrans.forward * GetMS() * stats.dashSpeed);
            return;
        }

        if (sState==SpecialState.Stunned){
            StuckChecker();
            movementSpeed = 0;
            return;
        }else if (sState==SpecialState.Frozen){
            movementSpeed = 0;
            return;
        }else if (GetUnitName() != EnemyEnums.EnemyEnum.DevaFlyPyro && !IsChamp() && !fleeCD && eState!=EnemyState.Run && eState!=EnemyState.Attacking && eState!=EnemyState.Wait && !enemyAnim.IsPlaying("Reaction1") && !enemyAnim.IsPlaying("Reaction2") && distance < 3.2399998f){
            FleeCoolDown();
            AttackParticleOff();
            StartCoroutine(RunAround(0f,1.25f));
        }

        StuckChecker();

        // These states drive their own movement or animation, so the frame ends before rotation is
        // resumed and before a new attack or chase can start.
        if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run || eState == EnemyState.Frenzy|| eState==EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2 || eState == EnemyState.Ulti2) {
            return;
        }else{
            ResumeRotation();
        }
        

        // Both sides are squared: an attackRange of 4 triggers when the squared distance is under
        // 16. Only a chasing unit moves to Attacking, so Attack runs once per transition.
        if(distance < eStats.attackRange*eStats.attackRange && targetInSight) {
            if (eState == EnemyState.Chase) {
                movementSpeed = 0;
                eState = EnemyState.Attacking;
                Attack();
            }
        }else{
            // Out of range or out of sight always restores chase speed and the run clip.
            movementSpeed = GetMS();
            PlayAnimation("Run");
            eState = EnemyState.Chase;
        }
     
        
    }

    public override void LineOfSight(float distance = 10f, bool force = false)
    {
        // Electric casters count as always in sight and skip the raycasts.
        if (sAttack == SpecialAttack.Electric){
            distance=5f;
            targetInSight=true;
            return;
        }


        // The flyer's sight is limited to its attack range, so it only sees targets it can reach
        // with a dash.
        if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro){
            distance = eStats.attackRange;
        }
        // Sight is only recalculated while chasing; in other states targetInSight keeps its last
        // value.
        if (eState == EnemyState.Chase)
        {
            RaycastHit hit;
            Vector3 sightStart = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * -0.4f;
            Vector3 sightEnd = enemyTrans.position + new Vector3(0f, 0.2f, 0f) + enemyTrans.right * 0.4f;
            Vector3 sightCenter = enemyTrans.position + new Vector3(0f, 0.2f, 0f);
            // Reset before casting so the result reflects only this frame's rays. Three parallel
            // rays start 0.2 up and 0.4 to each side, and the mask includes walls, so a wall in
            // front stops a ray before it reaches the player.
            targetInSight = false;
            int mask1 = 1 << (int)Layers.Layer.Player;
            int mask2 = 1 << (int)Layers.Layer.Wall;
            int finalmask = mask1 | mask2;

            if (Physics.Raycast(sightCenter, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, finalmask))
            { // Check from center
                // Hits on the unit's own transform are ignored.
                if (hit.transform != transform){
                    if (hit.transform.tag == Tags.Tag.Player.ToString())
                    {
                        targetInSight = true;
                    }
                    // For the flyer, a ray that hits layer 23 clears the flag, but a later ray in
                    // this sequence can set it true again.
                    if (hit.transform.gameObject.layer == 23 && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro ){
                        targetInSight=false;
                    }
                }
            }
            if (Physics.Raycast(sightStart, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, finalmask))
            { // Check from left
                if (hit.transform != transform){
                    if (hit.transform.tag == Tags.Tag.Player.ToString())
                    {
                        targetInSight = true;
                    }
                    if (hit.transform.gameObject.layer == 23 && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro ){
                        targetInSight=false;
                    }                
                }
            }
            if (Physics.Raycast(sightEnd, enemyTrans.TransformDirection(Vector3.forward), out hit, distance, finalmask))
            { // Check from right
                if (hit.transform != transform){
                    if (hit.transform.tag == Tags.Tag.Player.ToString())
                    {
                        targetInSight = true;
                    }
                    if (hit.transform.gameObject.layer == 23 && GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro ){
                        targetInSight=false;
                    }                
                }
            }

        }
    }

    /// <summary>
    /// The order matters. Ignored or not-ready units take nothing. Resistance reduces spell damage
    /// first. Ice armor slows the player even on a miss or an absorbed hit. A shield can absorb the
    /// hit outright. Melee physical hits can be evaded. Then come knockback, reaction, status,
    /// damage and death.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath=false, Player.Hand hand=Player.Hand.None) {
        if (IgnoreDamage() || !IsReady())
            return;

        if (damage > 0){
            if (IsSpellDamage(dType)){
                damage = ResistanceReduction(damage, isRange, true);
            }
        }

        if (GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        rangeAttack = isRange;
        // A false result means the shield took this hit, so nothing after it applies.
        if (!DestroyShield())
            return;

        // Special-buff runes and true strike skip the evade roll; ranged and non-physical hits
        // never roll.
        if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike()) {
            if (dType == Player.DamageType.Physical && !isRange) {
                if (GetEStats().EvadeChance()) {
                    ShowMiss();
                    return;
                }
            }
        }

        // The flyer is never knocked back; other units are knocked back only on melee hits that
        // request it.
        if (GetUnitName() != EnemyEnums.EnemyEnum.DevaFlyPyro){
            if (!isRange && knockBack)
                EnemyKB();
        }

        // Checked after knockback, so a unit already dead can still be knocked back but gets no
        // further reaction or damage.
        if (eState == EnemyState.Dead)
            return;
        
        Blood(damage, isRange, dType);
        Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune));

        InflictDamage(rune, dType, isRange);

        // Zero damage still runs reaction, status and InflictDamage but leaves health unchanged.
        if (damage > 0){
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
        // The Dead check stops DeathTrigger from firing twice when hits land on a corpse whose
        // health is already at or below zero.
        if (attributes.health <= 0f && eState != EnemyState.Dead) {
            DisableAllParticles();

            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);

        }
    }

    /// <summary>
    /// Only the particles are cleared before death.
    /// </summary>
    public override void PrepDeath()  {
        DisableAllParticles();
    }

    /// <summary>
    /// Extends the base cleanup with the fly trigger and this unit's own effects, so a dying flyer
    /// cannot keep triggering dash collisions.
    /// </summary>
    public override void DisableAllParticles() {
        base.DisableAllParticles();
        if (flyTrigger != null) {
            flyTrigger.enabled = false;
        }
        TurnOffParticles();

    }

    /// <summary>
    /// Play the Magi's attack sound.
    /// </summary>
    public void PlayAttackSound(){
        // Launches one ball and plays the release effects for the hand that cast it; an invalid
        // attack does nothing.
        if (!ValidAttack())
            return;

        // The offset is added in world axes, so this fallback point does not turn with the unit.
        ballpos = enemyTrans.position+new Vector3(0.008915513f, 2.691157f, 0.5505119f); // default magi hold position

        // The hand is chosen only when both hand points exist: MageCast1 fires from the left, and
        // any other clip, including none, fires from the right.
        if (leftShoot!=null && rightShoot!=null){
            if (enemyAnim.IsPlaying("MageCast1")){
                ballpos = leftShoot.transform.position;

                if (releaseParticle1!=null)
                    releaseParticle1.Play();

            }else{
                ballpos = rightShoot.transform.position;

                if (releaseParticle2!=null)
                    releaseParticle2.Play();
            }

        }else if (shotPos!=null){ // one handed magi without anims to calculate hand should define shootpos
            ballpos = shotPos.position;
        }

        foreach(GameObject g in chargeParticles){
            g.SetActive(false);
        }
        
        GameObject spell;

        // change ball
        if (sAttack==SpecialAttack.Cold){

            // Only Cold uses the cold ball; every other special attack, Electric included, gets
            // the pyro ball with its shoot sound.
            spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdBall, false);

        }else{
            spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
            EnemySFX.sfx.MagePyroShoot(enemyTrans);
        }

        // Placed, given this unit as its owner and aimed along the unit's facing; the pooled
        // prefab must carry a FireBall component.
        spell.transform.position = ballpos;
        spell.GetComponent<FireBall>().SetParent(this);
        spell.transform.forward = enemyTrans.forward;
    }

    /// <summary>
    /// Fire 8-directions for spread bosses
    /// </summary>
    public void Spread(){
        // Fires eight pyro balls 45 degrees apart around the unit's facing, whatever sAttack is,
        // and plays the spread effect if one is assigned.
        if (!ValidAttack())
            return;

        EnemySFX.sfx.MagePyroShoot(enemyTrans);
        foreach(GameObject g in chargeParticles){
            g.SetActive(false);
        }

        if (spreadShot!=null)
            spreadShot.Play();

        SpreadNorth();SpreadNorthEast();SpreadEast();SpreadSouthEast();
        SpreadSouth();SpreadSouthWest();SpreadWest();SpreadNorthWest();

    }
    public void SpreadNorth(){
        // Every spread ball spawns 0.2 above the pivot and overwrites the shared ballpos.
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        spell.transform.forward = enemyTrans.forward;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadNorthEast(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        // forward plus right is a diagonal of two unit vectors; assigning transform.forward only
        // uses the direction, so its length of about 1.41 doesn't matter.
        spell.transform.forward = enemyTrans.forward+enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadEast(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        spell.transform.forward = enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadSouthEast(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        // Back plus right aims behind the unit, 135 degrees clockwise from its facing.
        spell.transform.forward = -enemyTrans.forward+enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadSouth(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        spell.transform.forward = -enemyTrans.forward;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadSouthWest(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        // Back minus right aims behind the unit, 135 degrees counter-clockwise from its facing.
        spell.transform.forward = -enemyTrans.forward-enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);
    }

    public void SpreadWest(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        spell.transform.forward = -enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);

    }

    public void SpreadNorthWest(){
        ballpos=enemyTrans.position+new Vector3(0f,0.2f,0f);

        GameObject spell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.PyroBall, false);
        spell.transform.position = ballpos;
        // forward minus right closes the ring at 45 degrees counter-clockwise.
        spell.transform.forward = enemyTrans.forward-enemyTrans.right;
        spell.GetComponent<FireBall>().SetParent(this);

    }


    /// <summary>
    /// Starts the flyer's dash: navigation off, the Charger layer, which FlyEnd checks, trail,
    /// trigger and charge effects on. The tripled movementSpeed is the stored value; the dash loop
    /// in Update moves with GetMS() times dashSpeed.
    /// </summary>
    public void Fly() {
        if (!ValidAttack())
            return;

        GetSound().AddSoundFile(EnemySFX.sfx.MageCharge(enemyTrans, sAttack, isSpreadShooter, true));
        NavMesh(false);
        
        ChangeLayer(Layers.Layer.Charger);
        flyTrail.enabled = true;
        flyTrigger.enabled = true;
        ChargeParticles();
        movementSpeed = GetMS() * 3;
    }

    public void AttackEnd() {
        // Only acts while Attacking, so a second call after the state has changed does nothing.
        if (eState != EnemyState.Attacking)
            return;

        // Only the flyer had navigation stopped by the dash, so only it resumes here.
        if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro)
            navMesh.Resume();

        ResumeRotation();

        targetInSight=false;
        ChangeLayer(Layers.Layer.Enemy);

        if (flyTrail != null) {
            flyTrail.enabled = false;
        }

        if (flyTrigger != null) {
            flyTrigger.enabled = false;
        }

        foreach(GameObject g in chargeParticles) {
            g.SetActive(false);
        }

        movementSpeed = 0;
        // Spread shooters reposition after 0.25 s for 1.25 s; others wait, passing whether the
        // last hit missed.
        if (isSpreadShooter)
            StartCoroutine(RunAround(0.25f,1.25f));
        else
            StartCoroutine(WaitBeforeNextAttack(!successHit));

    }

    private void Attack() {
        // DevaPyro resets to idle and shows its attack effect before the cast below replaces the
        // idle clip.
        if (GetUnitName() == EnemyEnums.EnemyEnum.DevaPyro){
            PlayAnimation("Idle");
            AttackParticle();
        }


        // Update sets Attacking just before calling this, so the branch runs on that path.
        if (eState == EnemyState.Attacking) {
            if (GetUnitName() != EnemyEnums.EnemyEnum.DevaFlyPyro){
                GetSound().AddSoundFile(EnemySFX.sfx.MageCharge(enemyTrans, sAttack, isSpreadShooter, false));
                GetSound().AddSoundFile(EnemySFX.sfx.DevaChant(enemyTrans, 1f));
            }

            // Priority: Electric first, then spread shooters, then the flyer's dash, otherwise a
            // 50/50 pick between the two hand casts.
            if (sAttack==SpecialAttack.Electric){
                PlayAnimation("ElectrocuteAttack");
            }            
            else if (isSpreadShooter){
                PlayAnimation("Spread");
            }
            else if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro) {
                PlayAnimation("FlyAttack");
            
            }else{

                if (OgreUltis.SystemRand(50))
                    PlayAnimation("MageCast1");
                else
                    PlayAnimation("MageCast2");
            }

        }
    }

    /// <summary>
    /// Holds spreadCD for 12 s that count only while the game is not paused.
    /// </summary>
    IEnumerator SpreadCD(){
        spreadCD=true;
        yield return StartCoroutine(WaitForSecondsPausable(12f));
        spreadCD=false;
    }

    public override void FixedUpdate() {
        base.FixedUpdate();
        DetectCollision();
        
    }
    /// <summary>
    /// While attacking, a 1.8-unit ray from half a unit up along the facing detects walls before
    /// the body reaches them. WallCollision runs for any attacking unit, while FlyEnd acts only for
    /// a dashing flyer.
    /// </summary>
    void DetectCollision(){
        if (GetEnemyState() == EnemyState.Attacking) {
            Vector3 startTrans = enemyTrans.position + new Vector3(0f, 0.5f, 0f);
            RaycastHit hit;
            int mask = 1 << (int)Layers.Layer.Wall;

            if (Physics.Raycast(startTrans, enemyTrans.forward, out hit, 1.8f, mask))
            { 
                if (hit.transform != transform) {
                    
                    if (hit.transform.tag == Tags.Tag.Wall.ToString() || hit.transform.tag == Tags.Tag.Collision.ToString()) {
                        WallCollision();
                        FlyEnd();
                    }
                }
            }
        }
    }

    public override void OnTriggerEnter(Collider other) {
        if (eState == EnemyState.Dead)
            return;

        // Same handling as DetectCollision, for walls the fly trigger touches directly.
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString()) {
            WallCollision();
            FlyEnd();
        }

    }

    public override void RemoveStun(){
        base.RemoveStun();
    }

    /// <summary>
    /// Acts only for a flyer in the dash loop, still Attacking, and on layer 8. It drops speed,
    /// returns to the Enemy layer and plays FlyAttackEnd, which stops the dash branch in Update.
    /// </summary>
    private void FlyEnd() {
        if (GetUnitName() == EnemyEnums.EnemyEnum.DevaFlyPyro && enemyAnim.IsPlaying("FlyAttackLoop") && eState == EnemyState.Attacking && gameObject.layer==8) {
            EnemySFX.sfx.BodyFall(enemyTrans);
            movementSpeed = 0;
            ChangeLayer(Layers.Layer.Enemy);
            PlayAnimation("FlyAttackEnd");

            targetInSight=false;

        }
    }

    /// <summary>
    /// A freeze also ends any dash in progress, besides clearing effects and queued sounds.
    /// </summary>
    public override void FreezeTrigger(){
        TurnOffParticles();
        FlyEnd();
        GetSound().Reset();
    }

    /// <summary>
    /// A stun clears effects and queued sounds.
    /// </summary>
    public override void StunTrigger(){
        TurnOffParticles();
        GetSound().Reset();
    }

    /// <summary>
    /// Shuts down every charge and release effect; the optional ones are null-checked, but the
    /// chargeParticles entries are not.
    /// </summary>
    private void TurnOffParticles(){

        foreach(GameObject g in chargeParticles) {
            g.SetActive(false);
        }

        if (flyTrail!=null){
            flyTrail.enabled = false;
        }

        if (spreadShot!=null){
            spreadShot.Stop();
        }

        if (releaseParticle1!=null){
            releaseParticle1.Stop();
        }

        if (releaseParticle2!=null){
            releaseParticle2.Stop();
        }
    }
}
