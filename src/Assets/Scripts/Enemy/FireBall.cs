/*
 * A pooled enemy projectile built on Arrow that moves along its forward axis every frame, can home
 * on the player or an ally, and ends by deactivating itself. OnEnable starts a lifetime timer and
 * a homing window, and SetParent records the spawning enemy and the aim points used by the weaving
 * mode. Update steers and moves the shot. OnTriggerEnter resolves contact: the Heal, Blood and
 * IceArmor types act only on the ally set by TargetEnemy, and the other types burst on walls and
 * floor or damage the player. DestroyParticle picks an impact sound and effect from the parent's
 * unit type, and Shatter can add four more shots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireBall : Arrow
{
    float trailTimer;
    float trailTimer2;
    /// <summary>
    /// Seconds until the timed expiry in DelayDestroy. A value of -1 skips that timer, so the shot
    /// ends only on impact or distance.
    /// </summary>
    public float lifeTime = 5f;
    /// <summary>
    /// Seconds during which Update steers toward the player. A value of 0 disables homing from the
    /// start.
    /// </summary>
    public float followDuration = 3f;
    /// <summary>
    /// Sideways offset of each tremor spike, toggled between 0.05 and -0.05 so the spikes alternate
    /// sides. It starts at 0, so the first spike goes 0.05 to the right.
    /// </summary>
    float spikeOffset;
    bool isTremor;
    bool isHammerSmash;
    /// <summary>
    /// Maximum distance from the parent before the shot bursts. A value of -1 disables the check.
    /// </summary>
    public float destroyDistance = -1;
    bool follow = true;
    bool shatterShot;
    /// <summary>
    /// Position where the last tremor spike was placed. A new spike spawns after each 0.3 units of
    /// travel from it.
    /// </summary>
    Vector3 prevPos;
    Vector3 prevPos2;
    /// <summary>
    /// Ally that the support variants (Heal, Blood, IceArmor) home on and act upon.
    /// </summary>
    Enemy targetE;
    public bool specialHoming; 
    public bool randomDir;
    /// <summary>
    /// Current weave side, flipped between 1 and -1 every 0.2 seconds while randomDir is set.
    /// </summary>
    float dir;
    float delayChange;
    /// <summary>
    /// Aim points recorded by SetParent for the weave: straight ahead, and 1000 units to either
    /// side.
    /// </summary>
    Vector3 ogRot;
    Vector3 offsetRot1;
    Vector3 offsetRot2;
    Vector3 offsetRot;
   

    public override void OnEnable()
    {
        
        // Reset so that each reuse of the pooled object starts its weave from the same side. The
        // first flip makes dir -1 and selects offsetRot1.
        dir = 1f;
        base.OnEnable();
        if (lifeTime != -1f)
        {
            StartCoroutine(DelayDestroy());
        }
        // Follow sets follow to true before its first yield, so the homing window opens on this
        // frame.
        if (followDuration > 0)
        {
            StartCoroutine(Follow());
        }
        // Runs after Follow has started, so it overrides the true set there. Boss shots and shots
        // with no follow window never home.
        if (followDuration == 0 || (parent != null && parent.IsBoss()))
        {
            follow = false;
        }

        // Seeds the tremor spacing, so the first spike appears only after 0.3 units of travel.
        if (parent != null)
        {
            prevPos = transform.position;
            prevPos2 = transform.position;
        }
         

    }

    /// <summary>
    /// Stores the weave aim points from the orientation the shot has when its parent is set. Adding
    /// ogRot to an offset gives a point 1000 ahead and 1000 to the side, about 45 degrees off the
    /// initial heading. The large scale keeps the shot's own position from noticeably shifting that
    /// aim when SlerpTowards subtracts it.
    /// </summary>
    public override void SetParent(Enemy e)
    {
        base.SetParent(e);
        ogRot = arrowTrans.forward * 1000f;
        offsetRot1 = arrowTrans.right * (1000f);
        offsetRot2 = arrowTrans.right * (-1f * 1000f);
    }



    public void IsTremor()
    {
        isTremor = true;
    }

    public void IsHammerSmash()
    {
        isHammerSmash = true;
    }

    public void TargetEnemy(Enemy e)
    {
        targetE = e;
    }

    public void IsShatterShot()
    {
        shatterShot = true;
    }
    public void DisableShatterShot()
    {
        shatterShot = false;
    }

    /// <summary>
    /// Opens the homing window for followDuration seconds using the inherited pausable wait, then
    /// closes it. Deactivating the object stops this coroutine, and follow keeps its current value
    /// until the next OnEnable.
    /// </summary>
    IEnumerator Follow()
    {
        follow = true;
        yield return StartCoroutine(WaitForSecondsPausable(followDuration));
        follow = false;
    }

    /// <summary>
    /// Plays the impact sound chosen by the parent's unit type. The first matching check returns,
    /// and a shot with no parent plays nothing. ElephantRangedBoss always uses the Pyro mage
    /// impact, while any other parent falls back to the impact of its own special attack.
    /// </summary>
    void SFX()
    {

        if (parent != null && parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyDemon)
        {
            EnemySFX.sfx.MonkeyFireBlastDeath(this.transform);
            return;
        }
        else if (parent != null && parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyBoss)
        {
            EnemySFX.sfx.VanaraMainBossSoulHit(this.transform);
            return;
        }

        if (parent != null)
        {
            if (parent.GetUnitName() == EnemyEnums.EnemyEnum.DevaCrossBow ||
           parent.GetUnitName() == EnemyEnums.EnemyEnum.DevaEliteCrossBow)
            {
                EnemySFX.sfx.ArrowImpact(this.transform);
                return;
            }
        }

        if (parent != null)
        {
            if (parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyRange || parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyEliteRange || parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyPoisonRange)
            {
                EnemySFX.sfx.ArrowImpact(this.transform);
                return;
            }
        }

        if (parent != null &&  parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedBoss)
        {
            EnemySFX.sfx.MageImpact(this.transform, Enemy.SpecialAttack.Pyro, false);
        }
        else if (parent != null)
        {
            EnemySFX.sfx.MageImpact(this.transform, parent.GetSpecial(), false);
        }
       
    }

    /// <summary>
    /// Plays the impact sound, then spawns one pooled hit effect. Checks run top to bottom and the
    /// first match wins: named unit types, then specialHoming, attackType None, poison, Cold,
    /// MonkeyDemon, and a fire default. For example, a Cold shot from a MonkeyDemon that cannot
    /// poison gets the cold particle, because the Cold test comes first. A Lomash shot that is
    /// neither Pyro nor Cold gets no particle. Fire effects are pinned to height 1.5, and the
    /// others appear at the shot's actual position.
    /// </summary>
    void DestroyParticle()
    {
        SFX();
        if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedPyro)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }else if(parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedFrost)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ColdHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }
       else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyBoss)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MonkeyDemonFireHit).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);

        }
       else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedBoss)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }
        else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantWarrior)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
             
        }
        else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantInfantryBoss)
        {
              
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ElephantInfantryBossFireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }
        else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.Lomash)
        {
            if (attackType == Enemy.SpecialAttack.Pyro)
            {
                var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashFireHitParticle).gameObject;
                particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
            }
            else if (attackType == Enemy.SpecialAttack.Cold) {
                var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.LomashColdHitParticle).gameObject;
                particle.transform.position = transform.position;
            }
        }
        else if (specialHoming)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ColdHitParticle).gameObject;
            particle.transform.position = transform.position;
        }
        else if (attackType == Enemy.SpecialAttack.None)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle).gameObject;
            particle.transform.position = transform.position;
        }
        else if (parent.CanPoison())
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitGreenParticle).gameObject;
            particle.transform.position = transform.position;

            
        }
        else if (attackType == Enemy.SpecialAttack.Cold) {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ColdHitParticle).gameObject;
            particle.transform.position = transform.position;
        }
        else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyDemon)
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DemonMonkeyFireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }
        else
        {
            var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FireHitParticle).gameObject;
            particle.transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);
        }
    }

    /// <summary>
    /// When enabled, spawns four pooled BossCannonShot projectiles at the current position. They
    /// are aimed forward plus or minus right and backward plus or minus right, an X of diagonals 45
    /// degrees off the shot's axes. Each child has shatterShot cleared, so the split happens once
    /// and does not cascade.
    /// </summary>
    void Shatter()
    {
        if (shatterShot)
        {
            GameObject projectile = null;
            projectile = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossCannonShot, false);
            projectile.transform.position = arrowTrans.position;
            projectile.GetComponent<Arrow>().SetParent(parent);
            projectile.transform.forward = arrowTrans.forward + arrowTrans.right;
            projectile.GetComponent<FireBall>().DisableShatterShot();
            GameObject projectile2 = null;
            projectile2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossCannonShot, false);
            projectile2.transform.position = arrowTrans.position;
            projectile2.GetComponent<Arrow>().SetParent(parent);
            projectile2.transform.forward = arrowTrans.forward  - arrowTrans.right;
            projectile2.GetComponent<FireBall>().DisableShatterShot();
            GameObject projectile3 = null;
            projectile3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossCannonShot, false);
            projectile3.transform.position = arrowTrans.position;
            projectile3.GetComponent<Arrow>().SetParent(parent);
            projectile3.transform.forward = -arrowTrans.forward + arrowTrans.right;
            projectile3.GetComponent<FireBall>().DisableShatterShot();
            GameObject projectile4 = null;
            projectile4 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossCannonShot, false);
            projectile4.transform.position = arrowTrans.position;
            projectile4.GetComponent<Arrow>().SetParent(parent);
            projectile4.transform.forward = -arrowTrans.forward - arrowTrans.right;
            projectile4.GetComponent<FireBall>().DisableShatterShot();
        }
    }
    

    /// <summary>
    /// Runs when lifeTime expires: splits if enabled, plays the impact, then returns the object to
    /// the pool by deactivating it. Deactivation also stops this coroutine and Follow, so an
    /// earlier impact cancels the expiry.
    /// </summary>
    IEnumerator DelayDestroy()
    {
        yield return StartCoroutine(WaitForSecondsPausable(lifeTime));
        Shatter();
        DestroyParticle();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns a fraction of the way toward the target each frame. With a 0.02 second frame and
    /// rotSpeed 10, the shot covers 20 percent of the remaining rotation.
    /// </summary>
    public void SlerpTowards(Vector3 target, float rotSpeed = 10)
    {
        var dir = target - arrowTrans.position;
        var newDir = Quaternion.LookRotation(dir);
        arrowTrans.rotation = Quaternion.Slerp(arrowTrans.rotation, newDir, Time.deltaTime * rotSpeed);

    }

    public override void Update()
    {
        // Weave mode steers toward the current side aim point at rate 5 and swaps to the other
        // side every 0.2 seconds. The path snakes left and right around the initial heading.
        if (randomDir)
        {
            SlerpTowards(ogRot + offsetRot, 5f);

            delayChange += Time.deltaTime;
            if (delayChange >= 0.2f)
            {
                delayChange = 0f;
                dir = dir * -1f;
                if (dir == -1f) {
                    offsetRot = offsetRot1;
                }
                else
                {
                    offsetRot = offsetRot2;
                }
            }
            
        }

        // Moves along the facing in world space each frame, so all the steering above and below
        // works by rotating the transform.
        arrowTrans.Translate(arrowTrans.forward * speed * Time.deltaTime, Space.World);
        // Support shots chase their ally and vanish when it is missing or dead. The aim height is
        // capped at 1.5, so the shot does not climb toward a tall target.
        if (attackType == Enemy.SpecialAttack.Heal || attackType == Enemy.SpecialAttack.Blood
            || attackType == Enemy.SpecialAttack.IceArmor)
        {
            if (targetE == null || targetE.IsDead())
            {
                gameObject.SetActive(false);
            }
            else
            {
                float yPos = arrowTrans.position.y;
                if (yPos > 1.5f)
                {
                    yPos = 1.5f;
                }
                Vector3 loc = new Vector3(targetE.transform.position.x, yPos, targetE.transform.position.z); 
                arrowTrans.LookAt(loc);
            }
        }
        else
        {
            if (incSpeed)
            {
                // Accelerates by 0.4 units per second every second while incSpeed is set.
                speed += Time.deltaTime * 0.4f; 
            }
            if (follow)
            {
                var dir = Player.player.transform.position - arrowTrans.position;
                float angle = Vector3.Angle(dir, arrowTrans.forward);


                // Direct shooters aim straight at the player, height included. Other shots re-aim
                // only while the player is within 30 degrees of their heading, and they stay
                // level. Once they pass the player they keep flying instead of turning back.
                if (directShooter)
                {
                    arrowTrans.LookAt(Player.player.transform);
                }
                else if (angle < 30)
                {
                    Vector3 loc = new Vector3(Player.player.transform.position.x, arrowTrans.position.y, Player.player.transform.position.z);
                    arrowTrans.LookAt(loc);
                }
            }
            if (isTremor)
            {
                if (parent != null && parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantInfantryBoss)
                {
                    Vector3 delta = transform.position - prevPos;
                    float sqrLen = delta.sqrMagnitude;
                    // 0.09 is 0.3 squared, so a spike spawns each time the shot has moved 0.3
                    // units from the last one.
                    if (sqrLen > 0.09f)
                    {
                        if (spikeOffset == 0.05f)
                        {
                            spikeOffset = -0.05f;
                        }
                        else
                        {
                            spikeOffset = 0.05f;
                        }
                        prevPos = transform.position;
                        var particle = parent.ParticlePool(EnemyParticleEnum.Tremor.ToString());
                        particle.SetActive(true);
                        // The spike sits at height 0.6, shifted by spikeOffset along the shot's
                        // right axis.
                        particle.transform.position = new Vector3(arrowTrans.position.x, 0.6f, arrowTrans.position.z) + arrowTrans.right * spikeOffset;
                    }
                }
                
            }
            if (parent != null && destroyDistance != -1)
            {
                Vector3 delta = parent.transform.position - transform.position;
                float sqrLen = delta.sqrMagnitude;
                // Compares squared distances to avoid a square root. A destroyDistance of 10
                // bursts the shot once the squared distance passes 100, that is, 10 units from its
                // parent.
                if (sqrLen > destroyDistance*destroyDistance)
                {
                    DestroyParticle();
                    this.gameObject.SetActive(false);
                }
            }
        }
    }



    /// <summary>
    /// Resolves contact by attack type. Support types react only to their target ally and ignore
    /// every other collider. Damaging types burst on walls, burst on the floor if they are direct
    /// shooters, and hit the player.
    /// </summary>
    public override void OnTriggerEnter(Collider other)
    {
        if (attackType == Enemy.SpecialAttack.Heal)
        {
            // Passes 1000 to the target ally's Heal and ends the shot.
            if (other.gameObject.tag == Tags.Tag.Enemy.ToString() && other.GetComponent<Enemy>() == targetE)
            {
                targetE.Heal(1000f);
                this.gameObject.SetActive(false);
            }
            if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
            {
                if (attackType != Enemy.SpecialAttack.Heal)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
        else if (attackType == Enemy.SpecialAttack.Blood)
        {
            if (other.gameObject.tag == Tags.Tag.Enemy.ToString() && other.GetComponent<Enemy>() == targetE)
            {
                targetE.GiveBloodLust(); 
                this.gameObject.SetActive(false);
            }
        }
        else if (attackType == Enemy.SpecialAttack.IceArmor)
        {
            if (other.gameObject.tag == Tags.Tag.Enemy.ToString() && other.GetComponent<Enemy>() == targetE)
            {
                targetE.GiveIceLust();
                this.gameObject.SetActive(false);
            }
        }
        else
        {


            // A direct shooter striking the floor leaves a fire blast that carries the parent's
            // damage.
            if (directShooter && other.gameObject.tag == Tags.Tag.Floor.ToString())
            {
                DestroyParticle();
                Shatter();
                var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FloorFireBlast);
                particle.transform.position = new Vector3(arrowTrans.position.x, 0.6f, arrowTrans.position.z);
                particle.GetComponent<FireImpactSpread>().SetDamage(parent.GetDamage(), parent);
                this.gameObject.SetActive(false);

            }

            if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
            {
                // wallInvu shots pass through walls and collision geometry.
                if (!wallInvu)
                {
                    DestroyParticle();
                    Shatter();
                    if (directShooter)
                    {
                        var particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FloorFireBlast);
                        particle.transform.position = new Vector3(arrowTrans.position.x, 0.55f, arrowTrans.position.z);
                        particle.GetComponent<FireImpactSpread>().SetDamage(parent.GetDamage(), parent);
                        var particle2 = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
                        particle2.transform.position = new Vector3(arrowTrans.position.x, 0.55f, arrowTrans.position.z);
                    }

                    this.gameObject.SetActive(false);

                }
            }
            // canDamage and CanHitPlayer gate the hit. An evaded shot has canDamage cleared, so it
            // keeps flying but cannot hurt the player again.
            if (canDamage && other.gameObject.tag == Tags.Tag.Player.ToString() && CanHitPlayer())
            {
                if (Player.player.GetAttribute().GetEvasion())
                {
                    canDamage = false;
                    Player.player.EvasionTriggered(parent);
                }
                else
                {

                    SFX();
                    if (isTremor)
                    {
                        parent.TargetHit();
                    }
                    Shatter();
                    // Knockback is 2 by default and 10 for boss or champion parents. The listed
                    // elephant ranged units get 15, which overrides the earlier value.
                    int knockback = 0;

                    if (parent.CanMaim())
                    {
                        Player.player.GetPlayerEffects().MaimAsura();
                    }



                    if (parent.IsBoss() || parent.IsChamp())
                    {
                        knockback = 10;
                    }
                    else
                    {
                        knockback = 2;
                    }
                    if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedFrost
                        || parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedChamp
                        || parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedPyro
                        || parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRapidRanged
                    || parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedBoss)
                    {
                        knockback = 15;
                    }

                    // Doubled when the parent has bStats, except for Lomash, which always stays at
                    // 1.
                    int damageKnockbackMult = 1;
                    if (parent.bStats != null)
                    {
                        damageKnockbackMult = 2;
                    }
                    if (parent.GetUnitName() == EnemyEnums.EnemyEnum.Lomash)
                    {
                        damageKnockbackMult = 1;
                    }
                    // Cold shots freeze the player before the damage is applied.
                    parent.StatusEffectCheck();
                    if (attackType == Enemy.SpecialAttack.Cold)
                    {
                        Player.player.GetPlayerEffects().Frozen();
                    }
                    // InfantryBoss shots also maim the player and use the parent's second damage
                    // value.
                    if (parent.GetUnitName() == EnemyEnums.EnemyEnum.InfantryBoss)
                    {
                        Player.player.GetPlayerEffects().MaimAsura();
                        Player.player.HPLoss(parent, parent.GetDamage2(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                    }
                    else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantWarrior)
                    {

                        if (parent.IsBoss())
                        {
                            if (isTremor)
                            {
                                Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                            }
                            else
                            {
                                Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                            }

                        }
                        else
                        {
                            Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                        }
                    }
                    else if (parent.IsMeleeUnit())
                    {
                        // Melee parents other than ElephantInfantry deal their damage here. An
                        // ElephantInfantry hit applies no HP loss through this path.
                        if (parent.GetUnitName() != EnemyEnums.EnemyEnum.ElephantInfantry)
                        {
                            float damage = parent.GetDamage();
                            Player.player.HPLoss(parent, damage, attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                        } 
                    }
                    else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.Hasirama || parent.GetUnitName() == EnemyEnums.EnemyEnum.NagaBoss)
                    {
                        // Hasirama and NagaBoss use a fixed knockback of 10, whatever value was
                        // computed above.
                        Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, 10, damageKnockbackMult);
                    }
                    else if (parent.GetUnitName() == EnemyEnums.EnemyEnum.Lomash)
                    {
                        if (attackType == Enemy.SpecialAttack.Cold)
                        {
                            Player.player.GetPlayerEffects().Frozen();
                        }

                        if (attackType == Enemy.SpecialAttack.Electric)
                        {
                            Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                        }
                        else
                        { 
                            Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                        }
                    } 
                    else if (attackType == Enemy.SpecialAttack.Cold)
                    {
                        // Any other Cold shot deals its damage with zero knockback.
                        Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, 0, damageKnockbackMult);
                    }
                    else
                    {
                        // In every branch, the direction passed to HPLoss points from the player
                        // to the shot.
                        Player.player.HPLoss(parent, parent.GetDamage(), attackType, this.arrowTrans.position - Player.player.transform.position, knockback, damageKnockbackMult);
                    }

                    if (parent != null && parent.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedBoss)
                    {
                        Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.FireHitParticle, false);
                    }
                    else
                    {
                        Player.player.GetPlayerEffects().ArrowSlashHit(parent);
                    }
                    // Hammer smash shots stay active after a player hit and keep moving.
                    if (!isHammerSmash)
                    {
                        this.gameObject.SetActive(false);
                    } 
                    
                }
            }
        }
    }

}
