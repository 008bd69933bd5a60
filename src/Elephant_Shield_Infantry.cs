using UnityEngine;
using TelriTor;
using System.Collections;
#if XAsPlay
using XboxCtrlrInput;
#endif

public class ElephantShieldInfantry : Enemy {
    public GameObject shieldGo;
    public Transform deflectPos;
    public Transform groundHitParticlePos;
    public ParticleSystem shieldHit;
    public Renderer elephantShield;

    private IEnumerator coroutine;
    private Material shieldOriginalMat;
    public override void PoolIt() {
        base.PoolIt();
    }
    public override void MarkReady() {
        base.MarkReady();
        if (EnemyManager.eManager.IsArena() || EnemyManager.eManager.IsReinforcement())
            StartCoroutine(InitDelay(2.5f));
        else
            StartCoroutine(InitDelay());
        ResetShieldValue();

    }
    public override bool IsShieldActive() {
        bool shieldActive = false;

        if (shieldGo != null)
            shieldActive = shieldGo.activeInHierarchy;
        
        return shieldActive;

    }
    // Use to pause the following action on a non-attack state
    public override IEnumerator InitDelay(float delay = 0.1f) {
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena()) {
            PlayAnimation("SpawnTaunt3");
        }
        StateChanger(EnemyState.InitDelay);
        yield return new WaitForSeconds(delay);
        if (GetEnemyState() == EnemyState.InitDelay) {
            Collisions(true);
            StateChanger(EnemyState.Chase);
        }
    }
    public override void Init() {
        shield = shieldGo;
        base.Init();

        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        movementSpeed = 0;
        SetAnims();
        shieldGo.SetActive(true);
        StartCoroutine(LookChecker());
    }
    public override void IdleLook() {
        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2")) {
            int ran = OgreUltis.SystemRandValueMaxInclusive(1, 2);

            if (ran == 1)
                PlayAnimation("IdleLook1");
            else if (ran == 2)
                PlayAnimation("IdleLook2");
        }
    }
    public void GroundHit() {
        GameCam.cam.ShakeCam();
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HammerSlam).gameObject;
        temp.transform.position = new Vector3(groundHitParticlePos.position.x, 0.55f, groundHitParticlePos.position.z);
    }
    public override IEnumerator Exhausted() {
        eState = EnemyState.Wait;
        movementSpeed = 0;
        chaseTimer = 0;
        StopRotation();
        if (OgreUltis.SystemRand(50)) {
            PlayAnimation("SpawnTaunt");
            yield return StartCoroutine(WaitForSecondsPausable(2f));
        } else {
            PlayAnimation("Idle");
            yield return StartCoroutine(WaitForSecondsPausable(2f));
        }
        if (eState == EnemyState.Wait) {
            PlayAnimation("Idle");
            eState = EnemyState.Chase;
        }
    }
    IEnumerator ShieldFlash() {
        Material tempMat = new Material(rimShader);

        tempMat.mainTexture = freezeTexture;
        tempMat.SetFloat("_Outline", 0);
        if (shieldOriginalMat == null)
            shieldOriginalMat = elephantShield.material;
        Material previousMat = shieldOriginalMat;

        for (int i = 0; i < 2; ++i) {
            elephantShield.material = tempMat;
            yield return StartCoroutine(WaitForSecondsPausable(0.1f));
            elephantShield.material = previousMat;
            yield return StartCoroutine(WaitForSecondsPausable(0.1f));
        }
    }
    public override void StunTrigger() {
        AttackParticleOff();
    }
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction" && spellHit) {
            hitBySpell = spellHit;
            AttackParticleOff();
            ReactAnim();
        } else if (animName == "SpawnTaunt3") {
            enemyAnim.CrossFade("SpawnTaunt3");
            enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "Absorb") {
            enemyAnim.CrossFade("Absorb");
        } else if (animName == "SpawnTaunt") {
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("SpawnTaunt1");
                enemyAnim.CrossFadeQueued("Idle");
            } else {
                enemyAnim.CrossFade("SpawnTaunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        } else if (animName == "StunLoop") {
            enemyAnim.CrossFade("StunLoop");
        } else if (animName == "Run") {
            if (shieldGo.activeInHierarchy)
                enemyAnim.CrossFade("ShieldRun");
            else
                enemyAnim.CrossFade("Run");
        } else if (animName == "Death") {
            enemyAnim.enabled = true;
            enemyAnim["Death1"].speed = 1;
            enemyAnim["Death2"].speed = 1;
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Death1");
            } else {
                enemyAnim.CrossFade("Death2");
            }
        } else if (animName == "Idle") {
            if (shieldGo.activeInHierarchy)
                enemyAnim.CrossFade("ShieldIdle");
            else
                enemyAnim.CrossFade("Idle");
        } else if (animName == "Attack") {

            enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed(1);
            enemyAnim.CrossFade("Attack1");
            if (shieldGo.activeInHierarchy)
                enemyAnim.CrossFadeQueued("ShieldIdle");
            else
                enemyAnim.CrossFadeQueued("Idle");
        } else if (animName == "Incinerate") {
            enemyAnim.CrossFade("Incinerate");
        } else if (animName == "Stun") {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        } else if (animName == "StunEnd") {
            enemyAnim.CrossFade("StunEnd");
        } else if (animName == "Electrocute") {
            enemyAnim.CrossFade("Electrocute");
        } else if (animName == "IdleLook1") {
            enemyAnim.CrossFade("IdleLook1");
        } else if (animName == "IdleLook2") {
            enemyAnim.CrossFade("IdleLook2");
        }
    }
    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["Idle"].speed = 1;
    }
    public override void ShieldHit() {
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = ShieldFlash();
        StartCoroutine(coroutine);
        shieldHit.Play();
        EnemySFX.sfx.ShieldDeflect(enemyTrans);
    }
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true,
        bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None) {
        if (IgnoreDamage() || !IsReady())
            return;


        if (damage > 0 && IsSpellDamage(dType)) {
            damage = ResistanceReduction(damage, isRange, true);
        }
        if (GetEnemyParticles().IsIceArmorActive()) {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        if (eState == EnemyState.Dead) //already dead
            return;

        if (shieldHealth > 0) {
            if (coroutine != null)
                StopCoroutine(coroutine);
            coroutine = ShieldFlash();
            StartCoroutine(coroutine);
            shieldHit.Play();
            if (isRange)
                EnemySFX.sfx.ShieldDeflect(enemyTrans);
            else
                EnemySFX.sfx.ShieldBlock(enemyTrans);

            if (isRange) {
                GUIManager.gui.SetLabel(Statuses.Status.EnemyResisted, enemyTrans, 0);
                if (!ArmoryManager.aManager.IsMage())
                    Deflect((enemyTrans.position - playerTrans.position).normalized, damage);
                return;
            }
        }
        if (!DestroyShield()) {
            if (shieldHealth <= 0) {
                EnemySFX.sfx.ShieldShatter(enemyTrans);
                slashEffect.Play();
                eState = EnemyState.Reaction;
                AttackParticleOff();
                EnemyKB(6);
                ShowShatter();
                enemyAnim.CrossFade("Stumble");
                WeaponTrailOff();
                WeaponTrail2Off();
                GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantShieldBreak).gameObject;
                temp.transform.position = shieldGo.transform.position;
                shieldGo.SetActive(false);
            }
            return;
        }
        Blood(damage, isRange, dType);
        Tier2Reaction(rune, knockBack);
        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));
        InflictDamage(rune, dType, isRange);
        if (damage > 0) {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
        if (attributes.health <= 0 && eState != EnemyState.Dead) {
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }
    void Deflect(Vector3 dir, float dmg) {
        if (dmg == 0) dmg = Player.player.GetDamage(false, false);
        GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DeflectProjectile, false);
        temp.transform.position = deflectPos.position;
        temp.GetComponent<DeflectProjectile>().SetParent(this);
        temp.transform.forward = -dir;
        if (OgreUltis.SystemRand(30))
            temp.transform.forward += temp.transform.right;
        else if (OgreUltis.SystemRand(30))
            temp.transform.forward -= temp.transform.right;
        else if (OgreUltis.SystemRand(30))
            temp.transform.forward = -temp.transform.right;
        else if (OgreUltis.SystemRand(30))
            temp.transform.forward = temp.transform.right;
    }
    public void PlayAttackSound() {
        if (!ValidAttack())
            return;
        EnemySFX.sfx.ElephantMeleeSwing(enemyTrans);
        EnemySFX.sfx.HathiraAttack(enemyTrans, GetEStats().minPitchLevel);
        if (CanDamagePlayer()) {
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 5);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }
    public void AttackFinished() {
        StartCoroutine(WaitBeforeNextAttack(true));
    }

    public void AttackStarted() {

    }
    void Attack() {
        chaseTimer = 0;
        eState = EnemyState.Attacking;
        PlayAnimation("Attack");
    }
    public void RageBegin() {
        selection.SetActive(false);
    }
    public void DropWeapon() {
        weapon1.parent = null;
        weapon2.parent = null;
    }
    public void Death() {
        DepleteHP(RuneManager.RuneType.None, Player.DamageType.None, 1, true, false, false, Player.Hand.None);
        eState = EnemyState.Dead;
    }
    void RageMode() {
        StopAllCoroutines();
        PlayAnimation("Death");
    }
    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }
    void Update() {
        if (IsHidden())
            return;
        if (sink) {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;

        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady()) {
            if (GetEnemyState() == EnemyState.Dead && controller.enabled)
                controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }


        Vector3 diff = playerTrans.position - enemyTrans.position;
        float dist = diff.sqrMagnitude;
        if (dist < eStats.attackRange * eStats.attackRange) {
            enemyHitRange = true;
        } else {
            enemyHitRange = false;
        }
        if (isSpell) {
            movementSpeed = 0;
            return;
        }

        if (sState == SpecialState.Frozen || sState == SpecialState.Stunned) {
            StopRotation();
            movementSpeed = 0;
            return;
        }
        StuckChecker();
        if (enemyAnim.IsPlaying("Stumble")) {
            movementSpeed = 0;
            return;
        }
        ChaseExhaust();
        if (eState == EnemyState.Taunt || eState == EnemyState.Charge ||
            eState == EnemyState.Idle || eState == EnemyState.Reaction ||
            eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
            return;

        ResumeRotation();
        if (dist < eStats.attackRange * eStats.attackRange) {
            if (eState == EnemyState.Chase) {
                PlayAnimation("Idle");
                movementSpeed = 0;
                Attack();
            }
        } else {
            if (sState == SpecialState.None) {
                if (shieldGo.activeInHierarchy)
                    movementSpeed = GetMS();
                else
                    movementSpeed = GetMS() + stats.dashSpeed;
            }
            eState = EnemyState.Chase;
            PlayAnimation("Run");
        }
    }
}
