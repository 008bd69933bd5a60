/*
 * Drives one pooled player projectile (an arrow, a mage ball or a boomerang) from the moment it is
 * enabled until it turns itself off. OnEnable subscribes to the pause events and calls Reset,
 * which clears the per-flight state and then lets InitBuffs read the current weapon buffs and
 * player attributes. Each unpaused frame, Update handles orbiting, the whistling bonus, range
 * limits, the turn back toward the player and homing on a ricochet target, then moves the
 * projectile forward. OnTriggerEnter routes contacts: obstacles and walls either end the flight
 * with a hit particle or bounce a boomerang, and enemies pass evasion checks before PlayerAttack
 * applies effects and damage. Flights end through SetActive(false), so OnDisable unsubscribes and,
 * for boomerangs, reports the return to the player's attack.
 */
using System.Collections;
using System.Collections.Generic;
using ArmoryEnums;
using UnityEngine;

public class RangeAttack : MonoBehaviour
{
    /// <summary>
    /// Boomerang mode: wall hits bounce instead of ending the flight, Reset gives a 40-unit
    /// outbound leg, and OnDisable calls RangReturn.
    /// </summary>
    [SerializeField]
    private bool isBoomerang;

    [Header("Meshes")]
    [SerializeField]
    private List<GameObject> rangeMeshs;
    [SerializeField]
    private GameObject piercingArrow;
    [SerializeField]
    private GameObject whistlingArrow;

    /// <summary>
    /// Mage balls check range against MagicPiercing instead of PenetratingShot, use the MW_ hit
    /// particles, play MageShotImpact and gain pierce damage from MagicPiercingUpgrade.
    /// </summary>
    [SerializeField]
    private bool isMageBall;
    /// <summary>
    /// When set, a hit deals spell fire damage of Anathema plus SpellBonus and burns the target
    /// instead of dealing the computed physical damage. Wall contacts then play AnathemaBlast.
    /// </summary>
    [SerializeField]
    private bool darkArts;
    /// <summary>
    /// Launch speed captured in Awake. Reset restores it because SearchForNearByEnemies overwrites
    /// speed with bounceSpeed during a flight.
    /// </summary>
    private float ogSpeed;

    /// <summary>
    /// The chosen value is only passed to MageShotImpact when a mage ball hits a wall or an enemy.
    /// </summary>
    public enum AttackType
    {
        Wind,
        Electric,
        Fire,
        None,
        Cold
    }

    [SerializeField]
    private AttackType attackProjectile = AttackType.None;

    [Header("Stats")]
    [SerializeField]
    private float speed = 10f;
    [SerializeField]
    private float bounceSpeed = 30f;
    [SerializeField]
    private float incrementDist = 3f;
    [SerializeField]
    private float incrementSpeed = 2f;
    [SerializeField]
    private float bounceRange = 10f;
    /// <summary>
    /// -1 disables the limit. Reset does not restore it, so a value from SetRange carries over to
    /// later reuses of the same pooled object.
    /// </summary>
    [SerializeField]
    private float range = -1f;
    /// <summary>
    /// -1 means no timer. Any other value starts DelayLifeTime on each Reset and also switches off
    /// the range limit, wall destruction, Returned and disabling after an enemy hit.
    /// </summary>
    [SerializeField]
    private float lifeTime = -1f;

    /// <summary>
    /// Value the whistling bonus is set to once it passes the player's WhistlingArrowMaxDamage.
    /// </summary>
    private float bonusMaxDamage = 3f;
    /// <summary>
    /// Travel step, in units, for each whistling bonus increment; compared against squared distance
    /// from startingPos.
    /// </summary>
    private float whistlingDistance = 2f;
    private Transform arrowTrans;
    private int bounceCount;
    private float damage;
    private bool isWistlingArrow;
    private float bonusDamage;
    private GameObject enemyHit;
    private Vector3 startingPos;
    private Transform playerTrans;
    private Vector3 speedPos;
    /// <summary>
    /// Copy of the room's filtered enemies taken at Reset; RicochetNext removes each enemy it hits
    /// and picks the next target from what is left.
    /// </summary>
    private List<Enemy> ricochet;
    private bool returnBack;
    private bool rotateRang;
    private bool didHitEnemy;
    private Enemy lookAtEnemy;
    private int maxRicochet;
    private int wallBounces;
    private int maxBounces;
    private bool returnRang;
    private bool returnBackRang;
    /// <summary>
    /// Enemies in this list still get RangeParticle but are skipped before damage. Reset replaces
    /// it with an empty list.
    /// </summary>
    private List<GameObject> ignoreMeList = new List<GameObject>();
    /// <summary>
    /// -1 means off. Otherwise the projectile turns back after moving this far from returnPos
    /// without hitting an enemy.
    /// </summary>
    private float returnRange = -1f;
    /// <summary>
    /// Vector3.zero marks it as unset; the first unpaused Update stores the current position here.
    /// </summary>
    private Vector3 returnPos = Vector3.zero;
    private float totalBurn;
    private WeaponType weaponName;
    private string weaponRange = "Default";
    /// <summary>
    /// Lets a non-boomerang wall contact end the flight only once, even if several wall triggers
    /// fire.
    /// </summary>
    private bool hitOnce = true;
    /// <summary>
    /// -1 is idle. Setting it to 0 opens a 0.25-second window in which boomerang wall contacts are
    /// ignored, so a single wall does not count several bounces.
    /// </summary>
    private float collisionDelay = -1f;
    private bool isPaused;
    /// <summary>
    /// Reset creates a new empty list. SearchForNearByEnemies picks a random entry from it and
    /// removes it.
    /// </summary>
    private List<Enemy> enemyBounce;
    private bool bonusGold;
    private bool fireRoll;
    private bool poisonRoll;
    private float poisonDmg;
    private float dps;
    private float penetratingDamage;
    private int freezeDuration;
    /// <summary>
    /// Enemies that evaded, or that are NagaWraith, are added here; their later triggers are
    /// skipped for the rest of the flight.
    /// </summary>
    private List<GameObject> ignoreEnemies;

    /// <summary>
    /// Needs Player.player to exist when the projectile first wakes, because the player transform
    /// is cached here and used every frame.
    /// </summary>
    private void Awake()
    {
        arrowTrans = transform;
        playerTrans = Player.player.transform;
        ogSpeed = speed;
        ignoreEnemies = new List<GameObject>();
    }

    private void InitBuffs()
    {
        ignoreEnemies.Clear();
        collisionDelay = -1f;
        penetratingDamage = 0f;
        freezeDuration = Player.player.GetAttribute().FreezeDuration;
        bonusGold = ArmoryManager.aManager.GetKillBonusGold() > 0;
        maxRicochet = (int)ArmoryManager.aManager.GetWeaponBuff().Ricochet;
        // Adds one because RicochetNext decrements before checking for <= 1. With a Ricochet buff
        // of 2, maxRicochet becomes 3. The first hit drops it to 2 and picks a new target; the
        // second hit drops it to 1 and sends the projectile back. A buff of 1 turns it back on the
        // first hit.
        if (maxRicochet > 0)
        {
            maxRicochet++;
        }
        maxBounces = ArmoryManager.aManager.GetWeaponBuff().WallBounce;

        returnRang = ArmoryManager.aManager.GetWeaponBuff().ReturnRang > 0f; // return to player
        returnBackRang = ArmoryManager.aManager.GetWeaponBuff().ReturnBack > 0f; // return actual distance of throw
        rotateRang = ArmoryManager.aManager.GetWeaponBuff().RotateRang > 0f;
        weaponName = ArmoryManager.aManager.GetCurrentRangedWeapon();
        // Fire and poison chances are rolled once per flight, so every enemy hit during this
        // flight gets the same outcome.
        fireRoll = Player.player.GetAttribute().FireChance();
        poisonRoll = Player.player.GetAttribute().PoisonChance();
        totalBurn = Player.player.GetAttribute().GetBurn().damage;
        poisonDmg = Player.player.GetAttribute().GetPoison().damage;
        // Base hit damage captured at launch; PlayerAttack adds the whistling and piercing bonuses
        // to it.
        dps = Player.player.GetDamage(true, false);

        // Both special arrow meshes are hidden first, so at most one of them is shown after the
        // checks below.
        if (piercingArrow != null)
        {
            piercingArrow.SetActive(false);
        }

        if (whistlingArrow != null)
        {
            whistlingArrow.SetActive(false);
        }

        // PickMesh clears weaponRange whenever any mesh name matches the fetched meshName.
        string meshName = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentRangedWeapon().ToString(), "meshName");
        PickMesh(meshName);

        // Whistling takes precedence over penetrating. PickMesh("None") hides every regular mesh
        // whose name lacks "None" before the special mesh is shown.
        if (Player.player.GetAttribute().WhistlingArrow > 0f)
        {
            if (whistlingArrow != null)
            {
                PickMesh("None");
                whistlingArrow.SetActive(true);
            }
        }
        else if (Player.player.GetAttribute().PenetratingShot > 0f)
        {
            if (piercingArrow != null)
            {
                PickMesh("None");
                piercingArrow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Uses a substring match, so several meshes can be shown together, and all are hidden when
    /// none matches.
    /// </summary>
    private void PickMesh(string name)
    {
        foreach (GameObject g in rangeMeshs)
        {
            if (g.name.Contains(name))
            {
                weaponRange = string.Empty;
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits in WaitForSeconds time without checking isPaused. It then ends the flight with the
    /// default blow path, which calls RangReturn and spawns the Golmanda particle.
    /// </summary>
    private IEnumerator DelayLifeTime()
    {
        yield return new WaitForSeconds(lifeTime);
        DestroyProjectile();
    }

    public void SetRange(float r)
    {
        range = r;
    }

    /// <summary>
    /// Reset clears this flag on every enable, so it has to be called again after each launch for
    /// the bonus to build.
    /// </summary>
    public void IsWhistlingArrow()
    {
        isWistlingArrow = true;
    }

    /// <summary>
    /// Per-flight state is cleared first, then InitBuffs runs. Fields such as rotateRang,
    /// returnRang, returnBackRang, totalBurn, poisonDmg and weaponRange end up with the values
    /// InitBuffs reads, not with the cleared ones.
    /// </summary>
    private void Reset()
    {
        wallBounces = 0;
        whistlingDistance = 2f;
        bonusMaxDamage = 3f;
        speed = ogSpeed;
        speedPos = playerTrans.position;
        // The timer coroutine starts on every Reset when lifeTime is set, so each pooled reuse
        // gets a fresh countdown.
        if (lifeTime != -1f)
        {
            StartCoroutine(DelayLifeTime());
        }
        hitOnce = true;
        bounceCount = 0;
        damage = 0;
        isWistlingArrow = false;
        bonusDamage = 0;
        bonusMaxDamage = 3f;
        enemyHit = null;
        returnBack = false;
        rotateRang = false;
        ignoreMeList = new List<GameObject>();
        returnRange = -1f;
        returnPos = Vector3.zero;
        didHitEnemy = false;
        lookAtEnemy = null;
        returnRang = false;
        returnBackRang = false;
        totalBurn = 0;
        poisonDmg = 0;
        weaponRange = "Default";
        isPaused = false;
        // Starting point for the first whistling distance step; Update moves it forward each time
        // a step is reached.
        startingPos = arrowTrans.position;

        InitBuffs();

        // The list is only refreshed when ricochet is active. Copying it into a new list keeps
        // RicochetNext's removals out of the room's own list.
        if (maxRicochet > 0)
        {
            if (Player.player.GetRoom() != null)
            {
                List<Enemy> filteredRics = Player.player.GetRoom().FilteredEnemies();
                ricochet = new List<Enemy>(filteredRics);
            }
        }

        // Parenting to the player makes the projectile follow the player, while Update pins its
        // position and spins it.
        if (rotateRang)
        {
            arrowTrans.parent = playerTrans;
        }

        // Both the return-back buff and boomerangs get a 40-unit outbound leg, measured in Update
        // from returnPos.
        if (returnBackRang || isBoomerang)
        {
            returnRange = 40f;
        }

        enemyBounce = new List<Enemy>();
    }

    /// <summary>
    /// uiEvent also pauses the projectile. Subscribing before Reset ensures a pause raised during
    /// setup is still received.
    /// </summary>
    public void OnEnable()
    {
        EventManager.pause += PauseGame;
        EventManager.resume += ResumeGame;
        EventManager.uiEvent += PauseGame;
        Reset();
    }

    /// <summary>
    /// Unsubscribing mirrors OnEnable, so a pooled projectile that is enabled again does not
    /// receive each event twice.
    /// </summary>
    public void OnDisable()
    {
        EventManager.pause -= PauseGame;
        EventManager.resume -= ResumeGame;
        EventManager.uiEvent -= PauseGame;

        if (isBoomerang)
        {
            Player.player.GetPlayerAttack().RangReturn();
        }
    }

    public void PauseGame()
    {
        isPaused = true;
    }

    public void ResumeGame()
    {
        isPaused = false;
    }

    /// <summary>
    /// Order per frame: death check, pause, collision-window timer, returnPos capture, orbit (which
    /// ends the frame), whistling bonus, range limit, return trigger, steering, then movement.
    /// </summary>
    private void Update()
    {
        if (Player.player.IsDead())
        {
            gameObject.SetActive(false);
        }

        if (isPaused) return;

        // Counts up from 0 and resets to -1 after 0.25 seconds, which ends the boomerang
        // wall-contact cooldown.
        if (collisionDelay >= 0f)
        {
            collisionDelay += Time.deltaTime;
            if (collisionDelay > .25f)
            {
                collisionDelay = -1f;
            }
        }

        if (returnPos == Vector3.zero)
        {
            returnPos = arrowTrans.position;
        }

        // Orbiting holds the projectile at the player's position at height 0.5 and rotates it. The
        // early return skips range, return and movement. During a cutscene it falls through to
        // normal flight.
        if (rotateRang && GameManager.gManager.GetGameState() != GameStates.GameState.CutScene)
        {
            arrowTrans.position = new Vector3(playerTrans.position.x, .5f, playerTrans.position.z);
            arrowTrans.RotateAround(playerTrans.up, Time.deltaTime * -speed);
            return;
        }


        // Example: with WhistlingArrowDamage 1, every 2 units travelled adds 1 to bonusDamage.
        // When the total exceeds WhistlingArrowMaxDamage, it is set to bonusMaxDamage (3).
        if (isWistlingArrow)
        {
            Vector3 difference = arrowTrans.position - startingPos;
            var sqrLen = difference.sqrMagnitude;

            if (sqrLen > whistlingDistance * whistlingDistance)
            {
                startingPos = arrowTrans.position;

                bonusDamage += Player.player.GetAttribute().WhistlingArrowDamage;
                if (bonusDamage > Player.player.GetAttribute().WhistlingArrowMaxDamage)
                {
                    bonusDamage = bonusMaxDamage;
                }
            }
        }



        // The range limit is measured from the player's current position, not from the launch
        // point. It is skipped while the matching piercing attribute is non-zero or a lifetime
        // timer is running.
        if (isMageBall)
        {
            if (range != -1f && Player.player.GetAttribute().MagicPiercing == 0 && lifeTime == -1f)
            {
                Vector3 diff = arrowTrans.position - playerTrans.position;
                var sqrLen = diff.sqrMagnitude;

                if (sqrLen > range * range)
                {
                    DestroyProjectile();
                }
            }
        }
        else if (range != -1f && Player.player.GetAttribute().PenetratingShot == 0 && lifeTime == -1f)
        {
            Vector3 diff = arrowTrans.position - playerTrans.position;
            var sqrLen = diff.sqrMagnitude;

            if (sqrLen > range * range)
            {
                DestroyProjectile();
            }
        }

        // The outbound leg only counts until an enemy is hit, because didHitEnemy is set by
        // RicochetNext.
        if (returnRange != -1f)
        {
            if (!didHitEnemy)
            {
                Vector3 diff = arrowTrans.position - returnPos;
                var sqrLen = diff.sqrMagnitude;

                if (sqrLen > returnRange * returnRange)
                {
                    // Setting returnRange to -1 makes this trigger fire once; from then on
                    // returnBack drives the steering.
                    returnRange = -1;
                    returnBack = true;
                }
            }
        }


        // Steers flat toward the player each frame, keeping the projectile's own height. Within
        // 1.5 units it calls Returned.
        if (returnBack)
        {
            Vector3 diff = arrowTrans.position - playerTrans.position;
            var sqrLen = diff.sqrMagnitude;

            Vector3 lookPos = new Vector3(playerTrans.position.x, arrowTrans.position.y, playerTrans.position.z);
            arrowTrans.LookAt(lookPos);
            if (Vector3.Distance(arrowTrans.position, playerTrans.position) < 1.5f)
            {
                Returned();
            }
        }
        else if (lookAtEnemy != null)
        {
            Vector3 lookPos = new Vector3(lookAtEnemy.transform.position.x, arrowTrans.position.y,
            lookAtEnemy.transform.position.z);
            arrowTrans.LookAt(lookPos);
        }

        // Moves along the current facing in world space, so any LookAt done earlier this frame
        // takes effect immediately.
        arrowTrans.Translate(arrowTrans.forward * speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// Turns a fraction Time.deltaTime * rotSpeed of the way toward target on each call; it has to
    /// be called every frame to converge.
    /// </summary>
    public void SlerpTowards(Vector3 target, float rotSpeed = 10)
    {
        Vector3 relativePos = target - arrowTrans.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        arrowTrans.rotation = Quaternion.Slerp(arrowTrans.rotation, rotation, Time.deltaTime * rotSpeed);
    }

    /// <summary>
    /// Returns true when the projectile should head back and false when a new homing target was
    /// chosen. It marks the flight as having hit an enemy and uses up one ricochet even when it
    /// returns early.
    /// </summary>
    private bool RicochetNext()
    {
        didHitEnemy = true;
        maxRicochet -= 1;

        if (ricochet == null)
        {
            return true;
        }

        if (ricochet.Count <= 0)
        {
            return true;
        }

        if (maxRicochet <= 1)
        {
            return true;
        }

        // Removing the enemy just hit prevents the random pick from choosing it again.
        ricochet.Remove(enemyHit.GetComponent<Enemy>());

        if (ricochet == null)
        {
            return true;
        }

        if (ricochet.Count <= 0)
        {
            return true;
        }

        // The random value is used directly as an index into ricochet.
        int rand = TelriTor.OgreUltis.SystemRandValue(ricochet.Count);
        lookAtEnemy = ricochet[rand];
        return false;
    }

    /// <summary>
    /// Switches to bounceSpeed before any check, so speed changes even when no target is found.
    /// Returns true when there is no room or no entry left, which lets the caller end the flight.
    /// </summary>
    private bool SearchForNearByEnemies()
    {
        speed = bounceSpeed;

        if (Player.player.GetRoom() == null)
        {
            return true;
        }

        int rand = TelriTor.OgreUltis.SystemRandValue(enemyBounce.Count);

        if (enemyBounce.Count > 0)
        {
            Vector3 lookPos = new Vector3(enemyBounce[rand].transform.position.x, arrowTrans.position.y,
            enemyBounce[rand].transform.position.z);
            arrowTrans.LookAt(lookPos);
            enemyBounce.RemoveAt(rand);
            return false;
        }

        return true;
    }

    /// <summary>
    /// When blow is true, it calls RangReturn and spawns the Golmanda particle one unit above.
    /// Otherwise it picks a weapon-specific hit particle 0.2 units ahead. Both paths end by
    /// disabling the object, which triggers OnDisable.
    /// </summary>
    private void DestroyProjectile(bool blow = true, bool canDestroy = true)
    {
        if (blow)
        {
            Player.player.GetPlayerAttack().RangReturn();
            var gold = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GolmandaHitParticle).gameObject;
            gold.transform.position = transform.position + transform.up * 1f;
        }
        else
        {
            GameObject go = null;

            if (isMageBall)
            {
                if (weaponName == WeaponType.MW_Tusharaka)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TusharakaHitParticle);
                }
                else if (weaponName == WeaponType.MW_VayuRaksa)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VayuRaksaHitParticle);
                }
                else if (weaponName == WeaponType.MW_Vidhyutvan)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VidhyutvanHitParticle);
                }
                else if (weaponName == WeaponType.MW_Jwala)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JwalaHitParticle);
                }
                else if (weaponName == WeaponType.MW_MageDefault)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.KhalbaliHitParticle);
                }
                else
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AgniraksaHitParticle);
                }
            }
            else
            {
                if (weaponName == WeaponType.BW_Choukana)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ChoukanaHitParticle);
                }
                else if (weaponName == WeaponType.BW_Gustraka)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GustrakaHitParticle);
                }
                else if (weaponName == WeaponType.BW_Nirdaya)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NirdayaHitParticle);
                }
                else if (weaponName == WeaponType.BW_Golmanda)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GolmandaHitParticle);
                }
                else if (weaponName == WeaponType.BW_Undadaraya)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.UndadarayaHitParticle);
                }
                else if (weaponName == WeaponType.JW_Naraksur)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NaraksurHitParticle);
                }
                else if (weaponName == WeaponType.JW_Vinashak)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VinashakHitParticle);
                }
                else if (weaponName == WeaponType.JW_Bhari)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BhariHitParticle);
                }
                else if (weaponName == WeaponType.JW_Dhrohinaka)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DhrohinakaHitParticle);
                }
                else if (weaponName == WeaponType.JW_Bhala)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BhalaHitParticle);
                }
                else if (weaponName == WeaponType.JW_VeeshBhala)
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VeeshBhalaHitParticle);
                }
                else
                {
                    go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ArrowHitParticle).gameObject;
                }
            }
            go.transform.position = transform.position + transform.forward * .2f;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Boomerang wall-bounce effect, placed 0.5 units ahead of the projectile, chosen by the
    /// current weapon.
    /// </summary>
    private void WallHitParticle()
    {
        GameObject go = null;
        if (weaponName == WeaponType.BW_Choukana)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ChoukanaHitParticle);
        }
        else if (weaponName == WeaponType.BW_Gustraka)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GustrakaHitParticle);
        }
        else if (weaponName == WeaponType.BW_Nirdaya)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NirdayaHitParticle);
        }
        else if (weaponName == WeaponType.BW_Golmanda)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GolmandaHitParticle);
        }
        else if (weaponName == WeaponType.BW_Undadaraya)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.UndadarayaHitParticle);
        }
        else if (weaponName == WeaponType.BW_Nagagaami)
        {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.UndadarayaHitParticle);
        }
        go.transform.position = transform.position + transform.forward * .5f;
    }


    /// <summary>
    /// Skips enemies that are not ready. Otherwise it applies on-hit effects in a fixed order and
    /// then deals damage once. Later rolls overwrite bonusEffect: poison replaces fire,
    /// Vidhyutvan's Electric replaces both, and a critical hit replaces all of them.
    /// </summary>
    public void PlayerAttack(Enemy attackedEnemy)
    {
        if (!attackedEnemy.IsReady())
        {
            return;
        }

        GameCam.cam.ShakeCam();

        // A boomerang hitting an active elephant shield turns back and deals no damage or effects.
        if (isBoomerang)
        {
            if (attackedEnemy.GetUnitName() == EnemyEnums.EnemyEnum.ElephantShieldInfantry)
            {
                if (attackedEnemy.IsShieldActive())
                {
                    returnBack = true;
                    attackedEnemy.ShieldHit();
                    return;
                }
            }
        }

        Player.player.GetSpell().RandomMagic(attackedEnemy);

        RuneManager.RuneType bonusEffect = RuneManager.RuneType.None;

        attackedEnemy.ArrowImpact();

        bool canStagger = true;

        // Execute and OneShotOneKill only apply to enemies that are neither boss nor champion. The
        // rest of the attack, including damage, still runs afterwards.
        if (Player.player.GetAttribute().GetExecute())
        {
            if (!attackedEnemy.IsBoss())
            {
                if (!attackedEnemy.IsChamp())
                {
                    attackedEnemy.Sucide(true, RuneManager.RuneType.None, true, true);
                }
            }
        }

        if (Player.player.GetAttribute().OneShotOneKill > 0)
        {
            if (!attackedEnemy.IsBoss())
            {
                if (!attackedEnemy.IsChamp())
                {
                    attackedEnemy.Sucide(false, RuneManager.RuneType.None, true, true);
                }
            }
        }

        if (fireRoll)
        {
            bonusEffect = RuneManager.RuneType.Fire;
            attackedEnemy.Burnt(Player.player.GetAttribute().GetBurn().duration);
        }
        else if (Player.player.GetAttribute().BurnActive)
        {
            attackedEnemy.Burnt(Player.player.GetAttribute().GetBurn().duration);
        }

        if (Player.player.GetAttribute().FreezeChance())
        {
            attackedEnemy.StatusUpdate(RuneManager.RuneType.Cold, freezeDuration);
        }

        if (ArmoryManager.aManager.GetLightningChance())
        {
            Player.player.GetSpell().RandomBolt(attackedEnemy);
        }

        if (TelriTor.OgreUltis.SystemRand(ArmoryManager.aManager.GetLightningStormChance()))
        {
            Player.player.GetSpell().ItemLightningStrike();
        }


        if (Player.player.GetAttribute().StunRoll())
        {
            attackedEnemy.StatusUpdate(RuneManager.RuneType.Stone, 3f);
            canStagger = false;
        }

        if (ArmoryManager.aManager.MiniStun())
        {
            attackedEnemy.MiniStun();
            canStagger = false;
        }

        if (poisonRoll)
        {
            bonusEffect = RuneManager.RuneType.Poison;
            attackedEnemy.Poisoned(poisonDmg);
        }



        Player.DamageType critStatus = Player.DamageType.Physical;
        // Example: dps 10, whistling bonus 2 and penetrating bonus 4 give 16. A critical hit
        // doubles it to 32 before ResistanceReduction.
        float rangeDamage = dps + bonusDamage + penetratingDamage;

        if (Player.player.GetAttribute().GetCritical())
        {
            rangeDamage *= 2f;
            critStatus = Player.DamageType.Double;
        }

        if (!Player.player.GetPlayerEffects().IsPoisonned() && Player.player.GetAttribute().GetLifeSteal())
        {
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.LifeSteal, 0, true);
            Player.player.BloodHeal(Player.player.GetAttribute().LifeSteal, false, true, 0, RuneManager.RuneType.None);
            EventList.eventList.AddRuneEvent(RuneManager.RuneType.LifeSteal, string.Empty);
        }
        canStagger = false;

        if (isMageBall)
        {
            if (weaponName == WeaponType.MW_Vidhyutvan)
            {
                bonusEffect = RuneManager.RuneType.Electric;
            }
        }

        if (Player.player.GetAttribute().DecreaseDamageDuration > 0f)
        {
            attackedEnemy.StatusUpdate(RuneManager.RuneType.DecreaseDamageOnHit, Player.player.GetAttribute().DecreaseDamageDuration);
        }

        if (darkArts)
        {
            attackedEnemy.DepleteHP(RuneManager.RuneType.Fire, Player.DamageType.Spell, Player.player.GetAttribute().Anathema + ArmoryManager.aManager.SpellBonus());
            attackedEnemy.Burnt(Player.player.GetAttribute().GetBurn().duration);
        }
        else
        {
            if (critStatus == Player.DamageType.Double)
            {
                rangeDamage = attackedEnemy.ResistanceReduction(rangeDamage, true, isMageBall, true);
                bonusEffect = RuneManager.RuneType.Critical;
                attackedEnemy.DepleteHP(bonusEffect, Player.DamageType.Physical, rangeDamage, canStagger);
                


            }
            else
            {
                rangeDamage = attackedEnemy.ResistanceReduction(rangeDamage, true, isMageBall);
                attackedEnemy.DepleteHP(bonusEffect, Player.DamageType.Physical, rangeDamage, canStagger);
            }
        }

        if (Player.player.GetAttribute().GetStaminaSteal())
        {
            var orb = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.StaminaStealOrb);
            orb.transform.position = attackedEnemy.GetEnemyPositions().chestPos.position;
        }

        // Death effects and bonus gold are checked after damage, so they only run when this hit
        // killed the enemy.
        if (attackedEnemy.IsDead())
        {
            if (weaponName == WeaponType.MW_Vidhyutvan)
            {
                attackedEnemy.ElectrocuteDeath();
            }
            attackedEnemy.HitEffectDeathRange();
            EnemySFX.sfx.EnemyRangeDeath(attackedEnemy);
            if (bonusGold)
            {
                attackedEnemy.SetBonusGold();
            }
            if (!darkArts)
            {
                Player.player.GetPlayerAttack().ReleaseFireBalls(attackedEnemy.transform);
            }
        }
        else if (isMageBall)
        {
            attackedEnemy.MageHitReaction();
        }
    }

    /// <summary>
    /// Counts time only while the game state is Running; a caller has to yield it to wait on it.
    /// </summary>
    public IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        float time = 0;
        while (time < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
    }

    /// <summary>
    /// With off set, a non-boomerang is disabled with no particle. A boomerang never ends here; it
    /// only turns back.
    /// </summary>
    public void TrapHit(bool off = false)
    {
        if (off && !isBoomerang)
        {
            gameObject.SetActive(false);
            return;
        }

        if (isBoomerang)
        {
            returnBack = true;
        }
        else
        {
            DestroyProjectile(false, true);
        }
    }

    /// <summary>
    /// Only completes the catch when no lifetime timer is running. It plays the catch sound,
    /// reports the return and disables the projectile with its hit particle.
    /// </summary>
    private void Returned()
    {
        if (returnBack)
        {
            if (lifeTime == -1f)
            {
                Player.player.GetSFX().ReceiveRang();
                Player.player.GetPlayerAttack().RangReturn();
                DestroyProjectile(false, true);
            }
        }
    }

    /// <summary>
    /// Redirects after a bounce: toward a random filtered enemy, or back toward the player when the
    /// room is missing or has no such enemies.
    /// </summary>
    private void WallCollided()
    {
        if (Player.player.GetRoom() == null || Player.player.GetRoom().FilteredEnemies().Count == 0)
        {
            Vector3 lookPos = new Vector3(playerTrans.position.x, arrowTrans.position.y,
            playerTrans.position.z);
            arrowTrans.LookAt(lookPos);
        }
        else
        {
            List<Enemy> filteredEnemies = Player.player.GetRoom().FilteredEnemies();

            int rand = TelriTor.OgreUltis.SystemRandValue(filteredEnemies.Count);

            Vector3 lookPos = new Vector3(filteredEnemies[rand].transform.position.x, arrowTrans.position.y,
            filteredEnemies[rand].transform.position.z);
            arrowTrans.LookAt(lookPos);
        }
    }

    /// <summary>
    /// The obstacle check returns early. The two wall checks and the enemy check are separate ifs,
    /// so one contact can reach more than one of them.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other == null)
        {
            return;
        }

        // Obstacles are always interacted with. A Gustraka boomerang passes through without
        // bouncing. Other boomerangs bounce without checking the cooldown, and anything else ends
        // its flight.
        if (other.gameObject.CompareTag(Tags.Tag.InteractiveObstacle.ToString()))
        {
            other.GetComponent<InteractiveObstacle>().PlayerInteract();
            if (isBoomerang)
            {
                if (weaponName == WeaponType.BW_Gustraka)
                {
                    return;
                }
                collisionDelay = 0;
                WallHitParticle();
                wallBounces++;
                if (wallBounces > maxBounces)
                {
                    returnBack = true;
                }
                else
                {
                    WallCollided();
                }
                if (returnBackRang)
                {
                    returnBack = true;
                }
            }
            else
            {
                DestroyProjectile(false, true);
            }
            return;
        }

        // Non-boomerangs without a lifetime end here and play a sound that depends on projectile
        // type. hitOnce prevents a second destroy in the same contact.
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
        {
            if (!isBoomerang)
            {
                if (lifeTime == -1f)
                {
                    if (hitOnce)
                    {
                        hitOnce = false;
                        DestroyProjectile(false, true);

                        if (darkArts)
                        {
                            Player.player.GetSFX().AnathemaBlast(transform.position);
                        }
                        else if (isMageBall)
                        {
                            Player.player.GetSFX().MageShotImpact(attackProjectile);
                        }
                        else
                        {
                            Player.player.GetSFX().ArrowWallImpact();
                        }
                    }
                }
            }
        }

        // Example with maxBounces 2: the first two bounces redirect through WallCollided, and the
        // third sets returnBack. The return-back buff turns it back on the first bounce.
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
        {
            if (isBoomerang)
            {
                if (collisionDelay == -1f)
                {
                    collisionDelay = 0;
                    WallHitParticle();
                    wallBounces++;
                    if (wallBounces > maxBounces)
                    {
                        returnBack = true;
                    }
                    else
                    {
                        WallCollided();
                    }
                    if (returnBackRang)
                    {
                        returnBack = true;
                    }
                }
            }
        }

        // Only trigger colliders tagged Enemy count. An evade, unless True Strike is active, and
        // any NagaWraith always miss and are ignored for the rest of the flight.
        if (other.isTrigger && other.gameObject.tag == Tags.Tag.Enemy.ToString() && !ignoreEnemies.Contains(other.gameObject))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            if (!Player.player.GetSpell().IsTrueStrike() && enemy.GetEStats().EvadeChance())
            {
                ignoreEnemies.Add(other.gameObject);
                enemy.ShowMiss();
                return;
            }

            if (enemy.GetUnitName() == EnemyEnums.EnemyEnum.NagaWraith)
            {
                ignoreEnemies.Add(other.gameObject);
                enemy.ShowMiss();
                return;
            }


            if (isMageBall)
            {
                Player.player.GetSFX().MageShotImpact(attackProjectile);
            }
            // The hit particle plays before the ignoreMeList check, so ignored enemies still show
            // it.
            other.GetComponent<Enemy>().RangeParticle(weaponName);

            if (ignoreMeList.Count > 0)
            {
                if (ignoreMeList.Contains(other.gameObject))
                {
                    return;
                }
            }

            enemyHit = other.gameObject;
            PlayerAttack(enemy);

            // After damage, the first matching rule wins: ricochet, return to the player,
            // return-back, and otherwise piercing continues.
            if (maxRicochet > 0)
            {
                if (RicochetNext())
                {
                    returnBack = true;
                }
                return;
            }
            else if (returnRang)
            {
                returnBack = true;
                return;
            }
            else if (returnBackRang)
            {
                // Only sets a 20-unit leg when returnPos is still unset. Otherwise this hit
                // changes nothing and the projectile keeps flying.
                if (returnPos == Vector3.zero)
                {
                    returnRange = 20f;
                    returnPos = arrowTrans.position;
                }
                return;
            }
            else if (isMageBall)
            {
                // Piercing bonus builds up per enemy passed. With an upgrade of 2, the first enemy
                // gets +0, the second +2 and the third +4.
                if (Player.player.GetAttribute().MagicPiercingUpgrade > 0)
                {
                    penetratingDamage += Player.player.GetAttribute().MagicPiercingUpgrade;
                }
            }
            else
            {
                if (Player.player.GetAttribute().PenetratingShotUpgrade > 0)
                {
                    penetratingDamage += Player.player.GetAttribute().PenetratingShotUpgrade;
                }
            }

            enemyBounce.Remove(other.GetComponent<Enemy>());

            // Without piercing, a non-boomerang is disabled after the hit unless a bounce target
            // was found, it is already returning, or a lifetime timer is running.
            if (isMageBall)
            {
                if (!isBoomerang)
                {
                    if (Player.player.GetAttribute().MagicPiercing == 0)
                    {
                        if (SearchForNearByEnemies())
                        {
                            if (!returnBack)
                            {
                                if (lifeTime == -1f)
                                {
                                    gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (!isBoomerang)
                {
                    if (Player.player.GetAttribute().PenetratingShot == 0)
                    {
                        if (SearchForNearByEnemies())
                        {
                            if (!returnBack)
                            {
                                if (lifeTime == -1f)
                                {
                                    gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
