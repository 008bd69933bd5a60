using UnityEngine;
using TelriTor;
using System.Collections;
#if XAsPlay
using XboxCtrlrInput;
#endif

public class ElephantWarrior : Enemy {
    public override void PoolIt() {
        base.PoolIt();
    }
    public override void MarkReady() {
        base.MarkReady();
        if (IsHero()) {
            if (Player.player.GetHeroStats() != null) {
                champName = Player.player.GetHeroStats().buffType;
            }
            EnemyManager.eManager.UpdateBossName(GetNickName(), null, champName);
            CutSceneCamera.cutScene.EnemyIntro(GetNickName());
        }
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
            StartCoroutine(InitDelay(2.5f));
        else
            StartCoroutine(InitDelay());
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
        base.Init();
        if (weapon1 != null)
            weapon1.gameObject.SetActive(true);
        if (weapon2 != null)
            weapon2.gameObject.SetActive(true);
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        movementSpeed = 0;
        SetAnims();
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
    void OffParticles() {

    }
    public override void PlayAnimation(string animName, bool spellHit = false) {
        if (animName == "Reaction" && spellHit) {
            AttackParticleOff();
            hitCounter++;
            hitBySpell = spellHit;
            ReactAnim();
        }
        if (animName == "Run") {
            enemyAnim.CrossFade("Run");
        } else if (animName == "SpawnTaunt3") {
            enemyAnim.CrossFade("SpawnTaunt3");
            enemyAnim.CrossFadeQueued("Idle");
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
            enemyAnim.CrossFade("Idle");
        } else if (animName == "Attack") {
            if (OgreUltis.SystemRand(50)) {
                enemyAnim.CrossFade("Attack1");
            } else {
                enemyAnim.CrossFade("Attack2");
            }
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
    public void Anti() {
        enemyAnim["Attack1"].speed = 0.75f;
        enemyAnim["Attack2"].speed = 0.75f;
    }
    public override void SetAnims() {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        enemyAnim["Attack1"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["Attack2"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
        enemyAnim["Idle"].speed = 1;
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
            DisableAllParticles();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }
    public override void DisableAllParticles() {
        base.DisableAllParticles();
    }
    public void PlayAttackSound() {
        if (enemyAnim.IsPlaying("Reaction1") || enemyAnim.IsPlaying("Reaction2"))
            return;

        EnemySFX.sfx.AxeSlash(enemyTrans);
        EnemySFX.sfx.HathiraAttack(enemyTrans, GetEStats().minPitchLevel);
        if (CanDamagePlayer() && IsInArc()) {
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 10);
            Player.player.GetPlayerEffects().ArrowSlashHit(this);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }
    public void AttackFinished() {
        hitCounter = 0;
        StartCoroutine(WaitBeforeNextAttack(true));
    }

    public void AttackStarted() {

    }
    IEnumerator Attack() {
        eState = EnemyState.Attacking;
        yield return StartCoroutine(WaitForSecondsPausable(0));
        if (eState == EnemyState.Attacking)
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
    void ResetStun() {

    }
    void TrailOff() {
    }
    public override bool CanDamagePlayer() {
        return enemyHitRange;
    }
    public override IEnumerator Exhausted() {
        eState = EnemyState.Wait;
        movementSpeed = 0;
        chaseTimer = 0;
        if (OgreUltis.SystemRand(50)) {
            PlayAnimation("SpawnTaunt");
            yield return StartCoroutine(WaitForSecondsPausable(2f));
        } else {
            StopRotation();
            PlayAnimation("Idle");
            yield return StartCoroutine(WaitForSecondsPausable(2f));
        }
        if (eState == EnemyState.Wait) {
            PlayAnimation("Idle");
            eState = EnemyState.Chase;
        }
    }
    public override void AttepmtAttack() {
        if (eState == EnemyState.Chase) {
            PlayAnimation("Idle");
            movementSpeed = 0;
            StartCoroutine(Attack());
        }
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
        if (eState == EnemyState.Dead && controller.enabled)
            controller.SimpleMove(enemyTrans.forward * movementSpeed);

        else if (VisionCheck() || ChaseCheck()) {
            WaitIdleCheck();
        } else {
            if (IsReady()) {
                if (IsChamp() || IsHero())
                    EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
            }
            if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
                return;


            Vector3 diff = playerTrans.position - enemyTrans.position;
            float dist = diff.sqrMagnitude;
            if (dist < eStats.attackRange * eStats.attackRange) {
                enemyHitRange = true;
            } else {
                enemyHitRange = false;
            }

            if (isSpell) {
                navMesh.speed = 0f;
                movementSpeed = 0;
                return;
            }

            if (eState == EnemyState.Dead || eState == EnemyState.Charge)
                return;

            if (enemyAnim.IsPlaying("Stumble"))
                return;

            StuckChecker();

            if (sState == SpecialState.Stunned) {
                movementSpeed = 0;
                return;
            }
            if (sState == SpecialState.Frozen) {
                movementSpeed = 0;
                return;
            }
            ChaseExhaust();
            SwingAttack();

            if (eState == EnemyState.Taunt || eState == EnemyState.Idle ||
                eState == EnemyState.Reaction || eState == EnemyState.Run ||
                eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
                return;

            ResumeRotation();
            if (dist < eStats.attackRange * eStats.attackRange) {
                AttepmtAttack();
            } else {
                if (sState != SpecialState.Frozen && sState != SpecialState.Stunned)
                    movementSpeed = GetMS();
                eState = EnemyState.Chase;
                PlayAnimation("Run");
            }
        }
    }
}
