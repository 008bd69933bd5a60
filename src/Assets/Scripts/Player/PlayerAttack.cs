/*
 * Resolves the player's attacks. AsuraAttack picks the melee animation state from a stored combo
 * index. PlayerAttackEnemy applies one melee hit to room enemies, traps and obstacles, and
 * RangeShoot spawns the projectile for the equipped ranged weapon class. Several fields carry
 * state between these calls: the combo index, a pending hammer stun, whether a thrown boomerang
 * has come back, a short attack lockout, and the mage spawn point. For mage shots,
 * RangeShootParticle has to run before RangeShoot, because ShootMage spawns at the position
 * RangeShootParticle stores. A boomerang throw blocks further throws until RangReturn or
 * ResetAttack restores the flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerAttack : OgreBehaviour
{
    /// <summary>
    /// Source of the weapon class string, attributes, stamina bar, equipment, ammo and GUI that
    /// most methods below branch on.
    /// </summary>
    [SerializeField] private Player player;
    /// <summary>
    /// Movement component that owns the character state. It supplies AsuraAttack's animation
    /// states, the dash impulse, the CanAttack gate and the run animation name.
    /// </summary>
    [SerializeField] private AsuraMove hMove;
    /// <summary>
    /// Checked for the run animation so that melee and ranged hits are skipped while running.
    /// </summary>
    [SerializeField] private Animation heroAnim;

    /// <summary>
    /// Looked up in Awake by the object name "Cursor". If no such object exists, GameObject.Find
    /// returns null and reading .transform throws.
    /// </summary>
    private Transform clickPos;

    [Header("Particles")]
    [SerializeField] private PlayerReleaseParticles releaseParticles;

    [Header("Others")]
    [SerializeField] private Transform bowShootPos;
    [SerializeField] private ParticleSystem summonArrowParticle;
    /// <summary>
    /// Hidden when a boomerang is thrown with the RotateRang buff, and shown again by RangReturn.
    /// </summary>
    [SerializeField] private GameObject rotateRangMesh;

    /// <summary>
    /// Cleared by ShootBoomerang and restored by RangReturn or ResetAttack. BoomerangCheck refuses
    /// a boomerang attack while it is false.
    /// </summary>
    private bool canThrowBoomerang = true;
    /// <summary>
    /// Recomputed from true on every Dash call, so no earlier block carries over.
    /// </summary>
    private bool canDash = true;
    /// <summary>
    /// Cleared at the start of AsuraAttack, set through CancelAttack and read through
    /// CanCancelAttack.
    /// </summary>
    private bool cancelAttack;
    private Transform playerTrans;
    /// <summary>
    /// Combo index stored as the int of an Enums.AttackType value. AsuraAttack advances it, and the
    /// AttackAnimReset methods, StunEnemy and ResetAttackType send it back to AttackAnim1.
    /// PlayMageParticle reads its parity.
    /// </summary>
    private int attackType = (int)Enums.AttackType.AttackAnim1;
    private EnemyEnums.EnemyEnum finisherType;
    private Enemy finishEnemy;
    /// <summary>
    /// Starting reach of 12. Dash and PlayerAttackEnemy overwrite it from the current weapon's
    /// range data before using it.
    /// </summary>
    private float asuraAttackRange = 12f;
    /// <summary>
    /// Pending hammer stun. EnemyRuneEffects sets it on a stun roll, the next AsuraAttack then
    /// chooses StunAttack, and StunEnemy consumes it.
    /// </summary>
    private bool playStunAnim = false;
    /// <summary>
    /// -1 means no lockout. DisableAttack sets 0.3, Update counts it down, and CanAttack refuses
    /// every attack until it returns to -1.
    /// </summary>
    private float tempAttackDisable = -1f;
    /// <summary>
    /// True for 0.75 s after an out-of-stamina warning, so repeated presses do not restack the
    /// label, shake and coroutine.
    /// </summary>
    private bool spamStop = false;
    /// <summary>
    /// Filled by RangeShootParticle. Until that first call it holds Vector3.zero, which ShootMage
    /// would then use as its spawn point.
    /// </summary>
    private Vector3 mageShootPos;

    /// <summary>
    /// Position where the hammer stun ground effect is placed.
    /// </summary>
    [SerializeField] private Transform hammerTime;

    private void Awake()
    {
        // Cached because the range checks below read the transform many times per hit.
        playerTrans = transform;
        clickPos = GameObject.Find("Cursor").transform;
    }

    /// <summary>
    /// Clears the per-attack flags and the lockout. The combo index and canDash are left unchanged.
    /// </summary>
    public void ResetAttack()
    {
        spamStop = false;
        cancelAttack = false;
        canThrowBoomerang = true;
        playStunAnim = false;
        tempAttackDisable = -1f;
    }

    public bool CanCancelAttack()
    {
        return cancelAttack;
    }

    public void ResetAttackType()
    {
        attackType = (int)Enums.AttackType.AttackAnim1;
    }

    /// <summary>
    /// The five AttackAnimReset methods each step back to AttackAnim1 only from one specific later
    /// stage. Reset1 handles AttackAnim2, Reset2 handles AttackAnim3, and so on up to AttackAnim6.
    /// </summary>
    public void AttackAnimReset1()
    {
        if (attackType == (int)Enums.AttackType.AttackAnim2)
        {
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    public void AttackAnimReset2()
    {
        if (attackType == (int)Enums.AttackType.AttackAnim3)
        {
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    public void AttackAnimReset3()
    {
        if (attackType == (int)Enums.AttackType.AttackAnim4)
        {
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    public void AttackAnimReset4()
    {
        if (attackType == (int)Enums.AttackType.AttackAnim5)
        {
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    public void AttackAnimReset5()
    {
        if (attackType == (int)Enums.AttackType.AttackAnim6)
        {
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    /// <summary>
    /// Always switches off the weapon trail. For a hammer it then returns, so the hammer combo
    /// index survives the reset.
    /// </summary>
    public void ResetAllAnims()
    {
        player.GetEquipment().SwitchOffTrail();
        if(player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
        {
            return;
        }
        // Called in sequence, so whichever of AttackAnim2 to AttackAnim6 is current matches
        // exactly one reset. For example, AttackAnim4 is caught by Reset3, and the later checks no
        // longer match.
        AttackAnimReset1();
        AttackAnimReset2();
        AttackAnimReset3();
        AttackAnimReset4();
        AttackAnimReset5();
    }

    public int GetAttackType()
    {
        return attackType;
    }

    public AsuraMove.CharacterState GetCharState()
    {
        return hMove.GetCharState();
    }

    public void ChainStateOn()
    {
    }

    /// <summary>
    /// Ending a chain drops the combo back to its first stage, except for the hammer.
    /// </summary>
    public void ChainStateOff()
    {
        ResetAllAnims();
    }

    /// <summary>
    /// The lockout only counts down while the game state is Running, so pausing does not use it up.
    /// </summary>
    public void DisableAttack()
    {
        tempAttackDisable = 0.3f;
    }

    /// <summary>
    /// Only acts for keyboard input. It raycasts the mouse onto the Floor layer within 1000 units
    /// and turns to face the hit point at the player's own height, so there is no pitch. It then
    /// refreshes the move direction to match the new facing.
    /// </summary>
    private void MouseLook()
    {
        if (InputManager.input.IsKeyboard())
        {
            int layermask = 1 << (int)Layers.Layer.Floor;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f, layermask))
            {
                Vector3 playerToMouse = new Vector3(hit.point.x, transform.position.y, hit.point.z);
                transform.LookAt(playerToMouse);

                Player.player.GetAsuraMove().UpdateMoveDir();
            }
        }
    }

    /// <summary>
    /// Returns without changing state if the boomerang is still out or there is not enough range
    /// stamina. The attack is then ignored rather than queued.
    /// </summary>
    public void AsuraAttack()
    {
        if(!BoomerangCheck())
        {
            return;
        }
        cancelAttack = false;
        Player.player.GetSFX().Attack();
        // The stun swing takes priority over the combo, but only with a hammer, a pending stun and
        // no OneShotOneKill attribute. attackType is left alone here because StunEnemy resets it
        // once the stun lands.
        if(playStunAnim && player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString() && player.GetAttribute().OneShotOneKill == 0)
        {
            hMove.SetCharState(AsuraMove.CharacterState.StunAttack);
        }
        else if (attackType == (int)Enums.AttackType.AttackAnim1)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Attacking);
            // Spear, bow and boomerang stay on AttackAnim1, so they always play Attacking. Other
            // classes alternate Attacking, Attacking2, Attacking, and so on. If attackType holds
            // any value other than AttackAnim1 or AttackAnim2, no state is set.
            if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Spear.ToString() || player.GetWeaponClass() == ArmoryEnums.ItemClass.Bow.ToString() || player.GetWeaponClass() == ArmoryEnums.ItemClass.Boomerang.ToString())
            {
                attackType = (int)Enums.AttackType.AttackAnim1;
            }
            else
            {
                attackType = (int)Enums.AttackType.AttackAnim2;
            }
        }
        else if (attackType == (int)Enums.AttackType.AttackAnim2)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Attacking2);
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
        // Runs on every path that gets past BoomerangCheck, including when no state was set.
        player.GetEquipment().SwitchOffTrail();
    }

    /// <summary>
    /// True when at least one object with the tag is within dist on the horizontal plane and lies
    /// in front of the player. The target is flattened to the player's height for distance, while
    /// the front test (dot &gt; 0) uses the full offset.
    /// </summary>
    private bool IsInRange(Tags.Tag tag, float dist)
    {
        GameObject[] potions = GameObject.FindGameObjectsWithTag(tag.ToString());
        IEnumerable<GameObject> inRange = potions.Where(hitObj => Vector3.Distance(playerTrans.position, new Vector3(hitObj.transform.position.x, playerTrans.position.y, hitObj.transform.position.z)) <= dist && Vector3.Dot(playerTrans.TransformDirection(Vector3.forward), hitObj.transform.position - playerTrans.position) > 0);
        if (inRange != null && inRange.Count() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lunges forward unless something close makes the dash pointless or risky. In that case it
    /// does nothing.
    /// </summary>
    public void Dash() {
        canDash = true;

        // float.Parse throws FormatException if the weapon range data is not a number.
        asuraAttackRange = float.Parse(ArmoryManager.aManager.FetchWeaponData(ArmoryManager.aManager.GetCurrentWeapon().ToString(), ArmoryManager.FetchType.weaponRange));

        Transform target = Player.player.GetPlayerLockOn().GetLockOn();
        if (target != null && target.CompareTag(Tags.Tag.Enemy.ToString()))
        {
            // Squared comparison avoids a square root. With range 12, a locked-on enemy closer
            // than 12 units (sqrMagnitude < 144) cancels the dash, since it is already in reach.
            if ((playerTrans.position - target.position).sqrMagnitude < asuraAttackRange * asuraAttackRange)
            {
                canDash = false;
            }
        }

        // A dash is also refused with an interactive obstacle within 1.3 or a trap within 1.5 in
        // front of the player.
        if (IsInRange(Tags.Tag.InteractiveObstacle, 1.3f) || IsInRange(Tags.Tag.Trap, 1.5f)) 
        {
            canDash = false;
        }

        if(canDash)
        {
            // The dash impulse depends on weapon class: claw 25, hammer 30, default weapon 20, and
            // 12 for every other class, each times the forward vector.
            if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Claw.ToString())
            {
                hMove.AsuraDash(playerTrans.forward * 25);
            }
            else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
            {
                hMove.AsuraDash(playerTrans.forward * 30);
            }
            else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Default.ToString())
            {
                hMove.AsuraDash(playerTrans.forward * 20);
            }
            else
            {
                hMove.AsuraDash(playerTrans.forward * 12);
            }
        }
    }

    public void CancelAttack(bool enable)
    {
        cancelAttack = enable;
    }

    /// <summary>
    /// Applies a melee swing to traps and interactive obstacles in front of the player. It is
    /// called from PlayerAttackEnemy whether or not any enemy is hit.
    /// </summary>
    private void PlayerTrapInteract()
    {
        float asuraPotRange = 1.5f;
        GameObject[] potions = GameObject.FindGameObjectsWithTag(Tags.Tag.Trap.ToString());
        // The unsquared 3D distance is compared with 1.5 × 1.5, so a trap counts up to 2.25 units
        // away if it is also in front (dot > 0).
        IEnumerable<GameObject> inRange = potions.Where(trapObj => (playerTrans.position - trapObj.transform.position).magnitude < asuraPotRange * asuraPotRange && Vector3.Dot(playerTrans.TransformDirection(Vector3.forward), trapObj.transform.position - playerTrans.position) > 0);
        List<GameObject> rObj = new List<GameObject>();
        rObj = inRange.ToList();
        if (inRange != null && inRange.Count() > 0)
        {
            // One vibration per swing, however many traps are hit.
            XInputController.instance.Vibrate(0.15f, 0.15f, 0.15f);

            foreach (GameObject trapObj in rObj) {
                // A trap with a child named "Object" takes the hit through the TrapBase on that
                // child. Otherwise the TrapBase is taken from the tagged object itself.
                Transform obj = trapObj.transform.FindChild("Object");
                if (obj != null)
                {
                    TrapBase trap = obj.GetComponent<TrapBase>();

                    trap.HitTrap(player.GetDamage());
                }
                else
                {
                    trapObj.GetComponent<TrapBase>().HitTrap(player.GetDamage());
                }
            }
        }
        asuraPotRange = 1.3f;
        potions = GameObject.FindGameObjectsWithTag(Tags.Tag.InteractiveObstacle.ToString());
        // Obstacles use the horizontal distance against 1.3 × 1.3 = 1.69 units, again only in
        // front of the player.
        inRange = potions.Where(trapObj => (playerTrans.position - new Vector3(trapObj.transform.position.x, playerTrans.position.y, trapObj.transform.position.z)).magnitude < asuraPotRange * asuraPotRange && Vector3.Dot(playerTrans.TransformDirection(Vector3.forward), trapObj.transform.position - playerTrans.position) > 0);
        rObj = new List<GameObject>();
        rObj = inRange.ToList();
        foreach (GameObject trapObj in rObj)
        {
            trapObj.GetComponent<InteractiveObstacle>().PlayerInteract();
        }
    }

    /// <summary>
    /// Gate checked before starting an attack. The checks run in a fixed order: tutorial disable,
    /// tutorial stage, lockout, movement state, then stamina. Stamina is only compared here; it is
    /// spent later in StaminaConsume when the hit or shot happens.
    /// </summary>
    public bool CanAttack(bool isMelee)
    {
        if (isMelee && TutorialManager.tManager.DisableAttack())
        {
            return false;
        }
        // During the tutorial, melee is refused until the tutorial reaches its MeleeAttack stage.
        // Ranged attacks are not affected.
        if (isMelee && TutorialManager.tManager.IsTutorial() && TutorialManager.tManager.GetState() < TutorialManager.TutorialState.MeleeAttack) 
        {
            return false;
        }
        if (tempAttackDisable != -1f)
        {
            return false;
        }
        if (!hMove.CanAttack())
        {
            return false;
        }
        bool canAttack = false;
        if(isMelee)
        {
            // Melee and ranged attacks each compare current stamina with their own requirement
            // from the armory.
            canAttack = player.GetPlayerBar().GetCurrentStamina() >= ArmoryManager.aManager.GetMeleeStaminaRequired();
        }
        else
        {
            canAttack = player.GetPlayerBar().GetCurrentStamina() >= ArmoryManager.aManager.GetRangeStaminaRequired();
        }
        // The warning fires at most once per 0.75 s window. While the window is open, failures
        // return false silently.
        if (!canAttack && !spamStop)
        {
            StartCoroutine(SpamControl());
            player.GetPlayerGUI().SetLabel(Statuses.Status.NoStamina, 0f, true);
            player.StaminaShake();
        }
        return canAttack;
    }

    /// <summary>
    /// Only boomerang users are gated here: the previous boomerang must be back and range stamina
    /// must cover a throw. Every other class passes.
    /// </summary>
    public bool BoomerangCheck()
    {
        if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Boomerang.ToString())
        {
            return (canThrowBoomerang && player.GetPlayerBar().GetCurrentStamina() >= ArmoryManager.aManager.GetRangeStaminaRequired());
        }
        return true;
    }

    private IEnumerator SpamControl()
    {
        spamStop = true;
        yield return new WaitForSeconds(0.75f);
        spamStop = false;
    }

    /// <summary>
    /// Spends attack stamina, except that a mage weapon may win a magic chance that makes the
    /// attack free. A free attack flashes the bar, shows a label and plays a buff sound instead.
    /// </summary>
    private void StaminaConsume()
    {
        bool magic = false;
        if(player.GetWeaponClass() == ArmoryEnums.ItemClass.Mage.ToString())
        {
            magic = player.GetAttribute().GetMagicStaminaChance();
        }
        if (!magic)
        {
            player.GetPlayerBar().AttackStaminaConsume();
        }
        else
        {
            player.StaminaFlash();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.MagicStaminaChance, 0f, true);
            player.GetSFX().BuffTrigger();
        }
    }

    /// <summary>
    /// Resolves one melee swing. It spends stamina, hits traps and obstacles, picks the enemies in
    /// reach by weapon shape, and applies damage and on-hit effects to each. The player's facing
    /// and heal/steal effects follow only the first enemy. If nothing is in reach, any pending
    /// hammer stun is still consumed.
    /// </summary>
    public void PlayerAttackEnemy(Player.Hand handType, bool kb = true, Player.DamageType pDamageType = Player.DamageType.Physical)
    {
        bool enemyHit = false;
        // Registered with the tutorial before the run check, so even a swing skipped while running
        // counts as a tutorial hit.
        TutorialManager.tManager.Hit();

        /*
         * Returns if Running Animation is Playing
         */
        if(heroAnim.IsPlaying(hMove.GetAnimationName("Run")))
        {
            // Leaves before stamina is spent, so a swing during the run animation costs nothing.
            return;
        }

        /* get enemies from *current-room-objects* for generating hits */
        List<Enemy> enemies = new List<Enemy>();
        // Without a room the list stays empty. Stamina is still spent and traps are still hit, but
        // no enemy is.
        if (player.GetRoom() != null)
        {
            enemies = player.GetRoom().FilteredEnemies();
        }

        StaminaConsume();
        asuraAttackRange = float.Parse(ArmoryManager.aManager.FetchWeaponData(ArmoryManager.aManager.GetCurrentWeapon().ToString(), ArmoryManager.FetchType.weaponRange));
        
        /* For vase & *Mantra */
        PlayerTrapInteract();

        List<Enemy> inRange = new List<Enemy>();
        // Hand.All hits every enemy in a full circle within range.
        if (handType == Player.Hand.All)
        {
            IEnumerable<Enemy> m_inRange = enemies.Where(enemy => (playerTrans.position - enemy.transform.position).sqrMagnitude < asuraAttackRange * asuraAttackRange);
            inRange = m_inRange.ToList();
        }
        else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
        {
            // Vector3.Angle returns 0 to 180, so "< 180" keeps almost every direction. Only an
            // enemy exactly behind the player is excluded.
            float angle = 180;
            IEnumerable<Enemy> m_inRange = enemies.Where(enemy => (playerTrans.position - enemy.transform.position).sqrMagnitude < asuraAttackRange * asuraAttackRange && Vector3.Angle(enemy.transform.position - playerTrans.position, playerTrans.forward) < angle);
            inRange = m_inRange.ToList();
        }
        else
        {
            // Every other case hits only enemies in front of the player (positive dot with
            // forward) within range.
            IEnumerable<Enemy> m_inRange = enemies.Where(enemy => (playerTrans.position - enemy.transform.position).sqrMagnitude < asuraAttackRange * asuraAttackRange && Vector3.Dot(playerTrans.TransformDirection(Vector3.forward), enemy.transform.position - playerTrans.position) > 0);
            inRange = m_inRange.ToList();
        }

        if (inRange.Count > 0)
        {
            // Marks the first enemy in the list. Only that enemy triggers the impact sound, the
            // random spell, the player's turn and the heal/steal/cooldown effects.
            bool backStab = true;

            GameCam.cam.DeathShakeCam();

            float damage = Player.player.GetDamage();  // Damage Update

            /* checking for critical damage */
            if (Player.player.GetAttribute().GetCritical())
            {
                // A critical roll doubles the base damage for all enemies hit by this swing. It
                // also replaces any damage type passed in, so the caller's pDamageType is lost.
                // For example, a base damage of 40 becomes 80 before each enemy's resistance.
                pDamageType = Player.DamageType.Double;
                damage *= 2;
            }

            // The hammer gets a stronger second and third vibration value, 0.5 instead of 0.25.
            if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
            {
                XInputController.instance.Vibrate(0.25f, 0.5f, 0.5f);
            }
            else
            {
                XInputController.instance.Vibrate(0.25f, 0.25f, 0.25f);
            }

            // Each enemy gets its own copy of damage, so one enemy's resistance reduction does not
            // carry to the next.
            foreach (Enemy enemy in inRange)
            {
                /* Hit-Rune Effect */
                float variableDamage = damage;

                /* Default Rune Types */
                RuneManager.RuneType rt = RuneManager.RuneType.None;

                // The rune tag shown with the damage starts as Critical on a critical hit. A
                // poison proc further down overwrites it with Poison.
                if (pDamageType == Player.DamageType.Double)
                {
                    rt = RuneManager.RuneType.Critical;
                }

                enemyHit = true;

                // Execute kills any non-boss, non-champion on the spot. The loop still continues
                // for that enemy, so EnemyRuneEffects returns early for it and DepleteHP is still
                // called.
                if (player.GetAttribute().GetExecute() && !enemy.IsBoss() && !enemy.IsChamp())
                {
                    enemy.Sucide(true, RuneManager.RuneType.None, true);
                }

                /* Weapon Chance Bonus */
                if (ArmoryManager.aManager.MeteorChance())
                {
                    // The meteor chance is rolled separately for every enemy in reach, so a wide
                    // swing can drop several meteors.
                    player.GetSpell().AgniVarzhaWeapon(enemy.transform.position);
                }

                if (Player.player.GetAttribute().PoisonChance())
                {
                    rt = RuneManager.RuneType.Poison;

                    enemy.Poisoned(Player.player.GetAttribute().GetPoison().damage);
                }

                // Like Execute, but with the first Sucide argument false. It applies only while
                // the OneShotOneKill attribute is above zero.
                if(player.GetAttribute().OneShotOneKill > 0 && !enemy.IsBoss() && !enemy.IsChamp())
                {
                    enemy.Sucide(false, RuneManager.RuneType.None, true);
                }

                /* Only for First enemy */
                if (backStab)
                {
                    EnemySFX.sfx.EnemyMeleeImpact(enemy.transform, enemy.IsArmoredUnit(), enemy.IsShieldActive());

                    /* Random Level Spell */
                    Player.player.GetSpell().RandomMagic(enemy);

                    backStab = false;

                    Vector3 targetDir = enemy.transform.position - playerTrans.position;
                    // Turns the player toward the first enemy on the horizontal plane, so the body
                    // does not tilt toward a higher or lower target.
                    playerTrans.LookAt(new Vector3(enemy.transform.position.x, playerTrans.position.y, enemy.transform.position.z));

                    /* If No poison Prepare Attack for Vampirism and Stamina Regen */
                    if (!player.GetPlayerEffects().IsPoisonned() && player.GetAttribute().GetLifeSteal())
                    {
                        // Life steal is skipped entirely while the player is poisoned.
                        player.GetPlayerGUI().SetLabel(Statuses.Status.LifeSteal, 0.5f, true);
                        player.BloodHeal(player.GetAttribute().LifeSteal, false, true, 0.55f, RuneManager.RuneType.Heal);
                        EventList.eventList.AddRuneEvent(RuneManager.RuneType.LifeSteal, string.Empty);
                    }
                    if (Player.player.GetAttribute().GetStaminaSteal())
                    {
                        // The stamina orb is pulled from the pool and placed at the first enemy's
                        // chest anchor.
                        GameObject g = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.StaminaStealOrb, false);
                        g.transform.position = enemy.GetEnemyPositions().chestPos.position;
                    }
                    if (Player.player.GetAttribute().CDReduceChance())
                    {
                        // A successful roll shortens spell cooldowns by the attribute's
                        // CdReduceValue and records a rune event.
                        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.CDReduce, 0f, true);
                        EventList.eventList.AddRuneEvent(RuneManager.RuneType.CDReduce, string.Empty);
                        Player.player.GetSFX().BuffActivate();
                        Player.player.GetSpell().ChakraIncrease(Player.player.GetAttribute().CdReduceValue);
                    }
                }

                // Runs before damage, so burn, freeze, lightning and stun are applied while the
                // enemy is still alive.
                EnemyRuneEffects(enemy);

                // Critical hits pass an extra true flag to ResistanceReduction. Both branches then
                // call DepleteHP the same way.
                if (pDamageType == Player.DamageType.Double)
                {
                    variableDamage = enemy.ResistanceReduction(variableDamage, false, false, true);
                    enemy.DepleteHP(rt, pDamageType, variableDamage, kb, false, true, handType);
                }
                else
                {
                    variableDamage = enemy.ResistanceReduction(variableDamage, false, false);
                    enemy.DepleteHP(rt, pDamageType, variableDamage, kb, false, true, handType);
                }

                // A killed enemy may release fireballs. A hammer hit that does not kill triggers
                // the hammer hit reaction instead.
                if (enemy.IsDead())
                {
                    ReleaseFireBalls(enemy.transform);
                }
                else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
                {
                    enemy.HammerHitReaction();
                }
            }
        }
        else
        {
            // A whiffed hammer swing still shakes the camera.
            if(player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
            {
                GameCam.cam.ShakeCam();
            }
            // On a miss, a pending hammer stun still spawns its ground effect and clears itself,
            // with no enemy to stone.
            StunEnemy(null);
        }

        // Plays the swing sound every time, with enemyHit telling it whether anything was struck.
        Player.player.GetSFX().Woosh(player.GetWeaponClass(), enemyHit);
    }

    /// <summary>
    /// Applies the blink-strike hit to the spell system's current seeker target as Spell-type
    /// damage. The damage is base damage plus the BlinkStrikeDmg attribute. With no target it only
    /// shakes the camera and plays the swing sound.
    /// </summary>
    public void PlayerTPAttackEnemy() {

        GameCam.cam.DeathShakeCam();

        /* Blink Strike Dmg */
        float damage = Player.player.GetDamage() + Player.player.GetAttribute().BlinkStrikeDmg;
        RuneManager.RuneType rt = RuneManager.RuneType.BlinkStrike;

        Enemy enemy = Player.player.GetSpell().GetSeekerEnemy();

                if(enemy != null) {
                    EnemySFX.sfx.EnemyMeleeImpact(enemy.transform, enemy.IsArmoredUnit(), enemy.IsShieldActive());
                    EnemyRuneEffects(enemy);

                    player.LookAt(enemy.transform.position);
                    damage = enemy.ResistanceReduction(damage);
                    enemy.DepleteHP(rt, Player.DamageType.Spell, damage);

                    // Only normal enemies get the slow-motion and fireball burst on a kill. The
                    // death particles and execute sound play for bosses and champions as well.
                    if (enemy.IsDead())
                    {
                        if (!(enemy.IsBoss() || enemy.IsChamp()))
                        {
                            GameManager.gManager.SetSlowMo(0.2f, 2f, 0);
                            ReleaseFireBalls(enemy.transform);
                        }
                        enemy.GetEnemyParticles().BossDeath();
                        Player.player.GetSFX().Execute();
                    }
                }
        // Always reports a hit to the swing sound, even when there was no target.
        Player.player.GetSFX().Woosh(player.GetWeaponClass(), true);
    }

    /// <summary>
    /// Heals a fixed attribute amount on a successful HealAfterKill roll, but never while the
    /// player is poisoned.
    /// </summary>
    public void HealAfterEveryKill()
    {
        if (!player.GetPlayerEffects().IsPoisonned() && player.GetAttribute().HealAfterKill())
        {
            player.BloodHeal(player.GetAttribute().HealAfterKillHP);
        }
    }

    /// <summary>
    /// Rolls every on-hit status effect for one enemy and handles the hammer stun. Dead enemies are
    /// skipped so that no effects land on a corpse.
    /// </summary>
    public void EnemyRuneEffects(Enemy e)
    {
        if(e.IsDead())
        {
            return;
        }
        /* For Fire */
        if (Player.player.GetAttribute().FireChance())
        {
            // The fire chance and an active burn buff each call Burnt independently, so both can
            // apply on the same hit.
            e.Burnt(Player.player.GetAttribute().GetBurn().duration);
        }
        if (Player.player.GetAttribute().BurnActive)
        {
            e.Burnt(Player.player.GetAttribute().GetBurn().duration);

        }

        /* For Freeze */
        if (Player.player.GetAttribute().FreezeChance())
        {
            e.StatusUpdate(RuneManager.RuneType.Cold, Player.player.GetAttribute().FreezeDuration);
        }
        if (ArmoryManager.aManager.GetLightningChance())
        {
            Player.player.GetSpell().RandomBolt(e);
        }
        if (ArmoryManager.aManager.GetWeaponBuff().ThunderClap())
        {
            Player.player.GetSpell().ThunderClap(e);
        }

        // The lightning storm chance is rolled with SystemRand, unlike the other chances, which
        // come from the attribute and armory objects.
        if (TelriTor.OgreUltis.SystemRand(ArmoryManager.aManager.GetLightningStormChance()))
        {
            Player.player.GetSpell().ItemLightningStrike();
        }

        // A pending stun lands on whichever enemy is processed next. Because the flag is read per
        // enemy, a stun rolled on one enemy in a swing is consumed by the next enemy in that same
        // swing.
        if (playStunAnim)
        {
            StunEnemy(e);
        }
        else if(player.GetAttribute().StunRoll() )
        {
            // For a hammer, a stun roll is not applied at once. It sets playStunAnim, so the next
            // AsuraAttack becomes a StunAttack and the following hit delivers the stun.
            if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
            {
                playStunAnim = true;
            }
            else
            {
                StunEnemy(e);
            }
        }
    }

    /// <summary>
    /// Does nothing unless a stun is pending. Otherwise it stones the enemy, if there is one, for 3
    /// s and places the ground effect at hammerTime. It then clears the flag and restarts the combo
    /// at AttackAnim1.
    /// </summary>
    void StunEnemy(Enemy e)
    {
        if(playStunAnim)
        {
            if(e != null)
            {
                e.StatusUpdate(RuneManager.RuneType.Stone, 3f);
            }
            
            GameObject g = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HammerStunGroundEffect);
            g.transform.position = hammerTime.position;
            playStunAnim = false;
            attackType = (int)Enums.AttackType.AttackAnim1;
        }
    }

    /// <summary>
    /// When the Anathema attribute is above zero and the enemy is dead, it fires eight pooled
    /// projectiles at height 1.5 above the enemy's ground position. They point along the enemy's
    /// forward and right axes and diagonal sums of them. other must carry an Enemy component, or
    /// the GetComponent call returns null and IsDead throws.
    /// </summary>
    public void ReleaseFireBalls(Transform other)
    {
        if (Player.player.GetAttribute().Anathema > 0f)
        {
            if (other.GetComponent<Enemy>().IsDead())
            {
                // Side 1
                GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go.transform.forward = other.forward;

                GameObject go2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go2.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go2.transform.forward = -other.forward;


                // Side 2
                GameObject go3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go3.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go3.transform.forward = other.right;

                GameObject go4 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go4.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go4.transform.forward = -other.right;


                // Side 3
                GameObject go5 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go5.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go5.transform.forward = other.forward + other.right;

                GameObject go6 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go6.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go6.transform.forward = -other.forward + other.right;


                // Side 4
                GameObject go7 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go7.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go7.transform.forward = other.right - other.forward;

                GameObject go8 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anathema, false);
                go8.transform.position = new Vector3(other.position.x, 1.5f, other.position.z);
                go8.transform.forward =  - other.right + other.forward;
            }
        }
    }

    /// <summary>
    /// Fires the equipped ranged weapon. Stamina is spent before the class dispatch, so a weapon
    /// class not listed below pays stamina and vibrates without spawning a projectile.
    /// </summary>
    public void RangeShoot()
    {
        /*
         * Returns if Running Animation is Playing
         */
        if (heroAnim.IsPlaying("Run"))
        {
            // Compares against the literal animation name "Run", unlike the melee path, which asks
            // the movement component for the name.
            return;
        }

        StaminaConsume();
        XInputController.instance.Vibrate(0.15f, 0.15f, 0.15f);
        TutorialManager.tManager.Hit();
        if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Mage.ToString())
        {
            ShootMage();
        }
        else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Bow.ToString())
        {
            ShootArrow();
        }
        else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Spear.ToString())
        {
            ShootSpear();
        }
        else if (player.GetWeaponClass() == ArmoryEnums.ItemClass.Boomerang.ToString())
        {
            ShootBoomerang();
        }
        // The whistling-shot particle plays one unit in front of the bow spawn point, facing its
        // forward direction. The penetrating particle only plays when whistling is absent.
        if(Player.player.GetAttribute().WhistlingArrow > 0)
        {
            Transform swaraPart = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.FaslaShoot).transform;
            swaraPart.position = bowShootPos.position + bowShootPos.forward * 1f;
            swaraPart.forward = bowShootPos.forward;
        }
        else if (Player.player.GetAttribute().PenetratingShot > 0)
        {

            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.PenteratingTrigger,
            releaseParticles.bowShootPos);
        }
    }

    /// <summary>
    /// Picks the projectile prefab and sound from the current ranged weapon. Any weapon not listed
    /// falls back to AgniShastra with the Fire sound.
    /// </summary>
    private void ShootMage()
    {
        ObjectPooler.PrefabName pName = ObjectPooler.PrefabName.AgniShastra;
        if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.MW_Tusharaka)
        {
            pName = ObjectPooler.PrefabName.Tusharakashastra;
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Wind);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.MW_VayuRaksa)
        {
            pName = ObjectPooler.PrefabName.Vayushastra;
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Wind);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.MW_Vidhyutvan)
        {
            pName = ObjectPooler.PrefabName.Vidhyushastra;
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Electric);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.MW_Jwala)
        {
            pName = ObjectPooler.PrefabName.Jwala;
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Fire);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.MW_MageDefault)
        {
            pName = ObjectPooler.PrefabName.Khalbali;
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Electric);
        }
        else
        {
            Player.player.GetSFX().MageShot(RangeAttack.AttackType.Fire);
        }

        GameObject mageShast = ObjectPooler.poolManager.LoadObject(pName, false);
        // Spawns at the position stored by the last RangeShootParticle call, which must have run
        // for this shot.
        mageShast.transform.position = mageShootPos;
        mageShast.transform.forward = playerTrans.forward;
        mageShast.transform.forward = playerTrans.forward;
    }

    /// <summary>
    /// Throws one boomerang and blocks further throws until RangReturn. The rotating variant is
    /// used when the RotateRang buff is above zero. Otherwise a ricochet is thrown, and split
    /// copies start from bowShootPos rather than the boomerang release point.
    /// </summary>
    private void ShootBoomerang()
    {
        GameObject boomerang = null;
        ArmoryEnums.WeaponType type = ArmoryManager.aManager.GetCurrentRangedWeapon();
        canThrowBoomerang = false;

        rotateRangMesh.SetActive(false);
        if (ArmoryManager.aManager.GetWeaponBuff().RotateRang > 0f)
        {
            boomerang = ObjectPooler.poolManager.LoadProjecticle(ObjectPooler.PrefabName.AsuraRotRang, releaseParticles.boomerangShootPos.transform.position);
        }
        else
        {
            boomerang = ObjectPooler.poolManager.LoadProjecticle(ObjectPooler.PrefabName.Ricochet, releaseParticles.boomerangShootPos.transform.position);
            Split(ObjectPooler.PrefabName.Ricochet, bowShootPos.position);
        }
        
        float distance = Vector3.Distance(playerTrans.position, clickPos.position);
        boomerang.transform.forward = playerTrans.forward;
        // Only the muzzle particle depends on the boomerang type. Unlisted types use the generic
        // boomerang particle.
        if (type == ArmoryEnums.WeaponType.BW_Nirdaya)
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.NirdayaShootParticle, releaseParticles.boomerangParticlePos);
        }
        else if (type == ArmoryEnums.WeaponType.BW_Choukana)
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.ChoukanaShootParticle, releaseParticles.boomerangParticlePos);
        }
        else if (type == ArmoryEnums.WeaponType.BW_Golmanda)
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.GolmandaShootParticle, releaseParticles.boomerangParticlePos);
        }
        else if (type == ArmoryEnums.WeaponType.BW_Gustraka)
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.GustrakaShootParticle, releaseParticles.boomerangParticlePos);
        }
        else if (type == ArmoryEnums.WeaponType.BW_Undadaraya)
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.UdadarayaShootParticle, releaseParticles.boomerangParticlePos);
        }
        else
        {
            ParticlePooler.poolManager.PlayParticle(ParticlePooler.PrefabName.BoomerangShootParticle, releaseParticles.boomerangParticlePos);
        }

        if (Player.player.GetAttribute().WhistlingArrow > 0)
        {
            boomerang.GetComponent<RangeAttack>().IsWhistlingArrow();
        }
        Player.player.GetSFX().RangeSFX(player.GetWeaponClass());
        player.GetPlayerAmmo().AmmoOver();
    }

    /// <summary>
    /// Fires one arrow from bowShootPos along the player's facing, plus split copies. Each bow type
    /// plays its own trigger particle, with ArrowTrigger as the fallback.
    /// </summary>
    private void ShootArrow()
    {
        ArmoryEnums.WeaponType type = ArmoryManager.aManager.GetCurrentRangedWeapon();

        GameObject shootArrow = null;
        if (type == ArmoryEnums.WeaponType.RW_VanDhanush)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.ArrowTrigger,
            releaseParticles.bowShootPos);
        }
        else if (type == ArmoryEnums.WeaponType.RW_BhariDhanush)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.BhariDhanushTrigger,
            releaseParticles.bowShootPos);
        }
        else if (type == ArmoryEnums.WeaponType.RW_SanvegDhanush)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.SanvegDhanushTrigger,
            releaseParticles.bowShootPos);
        }
        else if (type == ArmoryEnums.WeaponType.RW_TivrDhanush)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.TivrDhanushTrigger,
            releaseParticles.bowShootPos);
        }
        else if (type == ArmoryEnums.WeaponType.RW_VeeshDhanush)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.VeeshDhanushTrigger,
            releaseParticles.bowShootPos);
        }
        else
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.ArrowTrigger,
            releaseParticles.bowShootPos);
        }

        // No arrow is spent while the Desperate spell state or god mode is on.
        if (!player.GetSpell().IsDesperate() && !HackManager.hack.GetGodMode())
        {
            player.GetPlayerAmmo().UseArrow();
        }
        shootArrow = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraArrow, false);
        shootArrow.transform.position = bowShootPos.position;
        float distance = Vector3.Distance(playerTrans.position, clickPos.position);
        shootArrow.transform.forward = playerTrans.forward;
        Split(ObjectPooler.PrefabName.AsuraArrow, bowShootPos.position);
        if (Player.player.GetAttribute().WhistlingArrow > 0)
        {
            shootArrow.GetComponent<RangeAttack>().IsWhistlingArrow();
        }
        Player.player.GetSFX().RangeSFX(player.GetWeaponClass());
        player.GetPlayerAmmo().AmmoOver();
    }

    /// <summary>
    /// Launches a homing hammer at the spell system's seeker target. With no target nothing is
    /// spawned or played.
    /// </summary>
    public void ThrowHammer()
    {
        Enemy enemy = Player.player.GetSpell().GetSeekerEnemy();

        if (enemy != null)
        {
            EnemySFX.sfx.VanaraMainBossStoneThrow(transform);

            GameObject g = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraHammerThrow, false);
            g.transform.position = releaseParticles.hammerParticle.transform.position;
            releaseParticles.hammerParticle.Play();
            g.GetComponent<HomingShot>().SetTarget(enemy);
        }
    }

    /// <summary>
    /// Same pattern as ThrowHammer, but spawns the damage-steal dagger prefab from the dagger
    /// anchor and reuses the spear's ranged sound.
    /// </summary>
    public void ThrowDamageStealHammer()
    {
        Enemy enemy = Player.player.GetSpell().GetSeekerEnemy();
        if (enemy != null)
        {
            Player.player.GetSFX().RangeSFX(ArmoryEnums.ItemClass.Spear.ToString());

            GameObject g = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraDamageStealDaggerThrow, false);
            g.transform.position = releaseParticles.daggerParticle.transform.position;
            releaseParticles.daggerParticle.Play();
            g.GetComponent<HomingShot>().SetTarget(enemy);
        }
    }

    /// <summary>
    /// Ammo is spent before the particle and projectile, under the same Desperate and god-mode
    /// exemption as arrows. Unlisted spear types show the Bhari particle.
    /// </summary>
    private void ShootSpear()
    {
        GameObject shootSpear = null;

        if (!player.GetSpell().IsDesperate() && !HackManager.hack.GetGodMode())
        {
            player.GetPlayerAmmo().UseArrow();
        }

        if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_Naraksur)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.NaraksurShootParticle,
            releaseParticles.spearParticlePos);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_Vinashak)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.VinashakShootParticle,
            releaseParticles.spearParticlePos);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_Bhari)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.BhariShootParticle,
            releaseParticles.spearParticlePos);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_Dhrohinaka)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.DhrohinakaShootParticle,
            releaseParticles.spearParticlePos);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_Bhala)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.BhalaShootParticle,
            releaseParticles.spearParticlePos);
        }
        else if (ArmoryManager.aManager.GetCurrentRangedWeapon() == ArmoryEnums.WeaponType.JW_VeeshBhala)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.VeeshBhalaShootParticle,
            releaseParticles.spearParticlePos);
        }
        else
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.BhariShootParticle,
            releaseParticles.spearParticlePos);
        }

        ObjectPooler.PrefabName pName = ObjectPooler.PrefabName.AsuraSpear;  

        shootSpear = ObjectPooler.poolManager.LoadObject(pName, false);
        shootSpear.transform.position = releaseParticles.spearShootPos.position;
        float distance = Vector3.Distance(playerTrans.position, clickPos.position);
        shootSpear.transform.forward = playerTrans.forward;
        Split(pName, releaseParticles.spearShootPos.position);
        if (Player.player.GetAttribute().WhistlingArrow > 0)
        {
            shootSpear.GetComponent<RangeAttack>().IsWhistlingArrow();
        }
        Player.player.GetSFX().RangeSFX(player.GetWeaponClass());
        player.GetPlayerAmmo().AmmoOver();
    }

    /// <summary>
    /// With SplitShot above zero, it spawns five extra copies of the projectile from shotpos:
    /// forward-right, forward-left, back-right, back-left and straight back. The caller's main shot
    /// covers straight forward. Each copy is also marked as whistling when that attribute is
    /// active.
    /// </summary>
    private void Split(ObjectPooler.PrefabName obj, Vector3 shotpos)
    {
        if (player.GetAttribute().SplitShot > 0)
        {
            GameObject arr = ObjectPooler.poolManager.LoadObject(obj, false);
            arr.transform.position = shotpos;
            arr.transform.forward = playerTrans.forward + playerTrans.right;

            GameObject arr2 = ObjectPooler.poolManager.LoadObject(obj, false);
            arr2.transform.position = shotpos;
            arr2.transform.forward = playerTrans.forward - playerTrans.right;

            GameObject arr3 = ObjectPooler.poolManager.LoadObject(obj, false);
            arr3.transform.position = shotpos;
            arr3.transform.forward = (-playerTrans.forward) + playerTrans.right;

            GameObject arr4 = ObjectPooler.poolManager.LoadObject(obj, false);
            arr4.transform.position = shotpos;
            arr4.transform.forward = -playerTrans.forward - playerTrans.right;

            GameObject arr5 = ObjectPooler.poolManager.LoadObject(obj, false);
            arr5.transform.position = shotpos;
            arr5.transform.forward = -playerTrans.forward;

            if (Player.player.GetAttribute().WhistlingArrow > 0)
            {
                arr.GetComponent<RangeAttack>().IsWhistlingArrow();
            }
            if (Player.player.GetAttribute().WhistlingArrow > 0)
            {
                arr2.GetComponent<RangeAttack>().IsWhistlingArrow();
            }
            if (Player.player.GetAttribute().WhistlingArrow > 0)
            {
                arr3.GetComponent<RangeAttack>().IsWhistlingArrow();
            }
            if (Player.player.GetAttribute().WhistlingArrow > 0)
            {
                arr4.GetComponent<RangeAttack>().IsWhistlingArrow();
            }
            if (Player.player.GetAttribute().WhistlingArrow > 0)
            {
                arr5.GetComponent<RangeAttack>().IsWhistlingArrow();
            }
        }
    }

    /// <summary>
    /// First half of a mage shot. It plays the muzzle effect and records where the ShootMage call
    /// that follows will spawn the projectile.
    /// </summary>
    public void RangeShootParticle()
    {
        mageShootPos = PlayMageParticle();
    }

    /// <summary>
    /// The particle always plays at the first mage anchor. The returned spawn point is anchor 0
    /// when attackType is even and anchor 1 when it is odd, so the list needs at least two entries.
    /// Mage is not among the classes AsuraAttack keeps on AttackAnim1, so the combo index changes
    /// between swings.
    /// </summary>
    Vector3 PlayMageParticle()
    {
        List<Transform> releaseType = releaseParticles.mageParticlePos;
        ArmoryEnums.WeaponType type = ArmoryManager.aManager.GetCurrentRangedWeapon();

        if (type == ArmoryEnums.WeaponType.MW_Tusharaka)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.TusharakaShoot,
            releaseParticles.mageParticlePos[0].transform);
        }
        else if (type == ArmoryEnums.WeaponType.MW_VayuRaksa)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.VayuraksaShoot,
            releaseParticles.mageParticlePos[0].transform);
        }
        else if (type == ArmoryEnums.WeaponType.MW_Vidhyutvan)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.VidhyutvanShoot,
            releaseParticles.mageParticlePos[0].transform);
        }
        else if (type == ArmoryEnums.WeaponType.MW_Jwala)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.JwalaShoot,
            releaseParticles.mageParticlePos[0].transform);
        }
        else if (type == ArmoryEnums.WeaponType.MW_MageDefault)
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.KhalbaliShoot,
            releaseParticles.mageParticlePos[0].transform);
        }
        else
        {
            ParticlePooler.poolManager.PlayParticle(
            ParticlePooler.PrefabName.AgniraksaShoot,
            releaseParticles.mageParticlePos[0].transform);
        }

        if (GetAttackType() % 2 == 0)
        {
            return releaseType[0].transform.position;
        }
        else
        {
            return releaseType[1].transform.position;
        }
    }

    public Enemy GetCutsceneEnemy()
    {
        return finishEnemy;
    }

    /// <summary>
    /// Called when the thrown boomerang comes back. It re-enables throwing and, with the RotateRang
    /// buff, shows the held rotating mesh again.
    /// </summary>
    public void RangReturn()
    {
        canThrowBoomerang = true;
        if (ArmoryManager.aManager.GetWeaponBuff().RotateRang > 0f)
        {
            rotateRangMesh.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the attack lockout down only while the game is Running. Once it reaches zero or below
    /// it snaps back to -1, the value CanAttack treats as unlocked. For example, the 0.3 set by
    /// DisableAttack lasts about 18 frames at 60 fps.
    /// </summary>
    public override void Update()
    {
        if(GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            if (tempAttackDisable > 0f)
            {
                tempAttackDisable -= Time.deltaTime;
            }
            if (tempAttackDisable <= 0f)
            {
                tempAttackDisable = -1f;
            }
        }
    }
}
