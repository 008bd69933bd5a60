/*
 * Runs a destructible totem trap. Once loaded, it repeatedly waits a pausable interval, shows an
 * anticipation effect for two seconds, and then fires pooled projectiles if the player is in
 * range. Regen buff totems also send a heal ball to a random enemy each second. EnableMore and
 * DisableMore subscribe and unsubscribe the spell pause events that set isPaused;
 * WaitForSecondsPausable reads that flag, so pauses stretch the firing cycle instead of skipping
 * it. Update turns shootPos toward the player every frame. FixedUpdate shows the target marker and
 * HUD text while the totem is selected, and Death stops every loop and drops experience orbs
 * unless the death is a load-time death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class Totem : TrapBase
{
    public Transform shootPos;
    public ParticleSystem turretShoot;
    public ParticleSystem anticipate;
    public GameObject target;

    
    /// <summary>
    /// Cached in Start; with non-keyboard input, FixedUpdate compares it with the player's lock-on,
    /// so the lock-on must point at the parent for the marker to show.
    /// </summary>
    private Transform parentTrans;
    /// <summary>
    /// Set and cleared by the spell pause and resume events; while true, WaitForSecondsPausable
    /// stops adding time.
    /// </summary>
    private bool isPaused;
    [SerializeField] private Transform expPos;
    /// <summary>
    /// Eight horizontal unit vectors, rebuilt by SetDirections before each spread shot.
    /// </summary>
    private List<Vector3> directions = new List<Vector3>();

    public override void Start()
    {
        parentTrans = transform.parent;
        // If no Player exists at this point, playerTrans stays null and CanShoot returns false.
        AssignPlayerTrans();
    }

    public override void EnableMore()
    {
        trapHP = maxHp;
        isPaused = false;
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(false);
        }
        foreach(GameObject a in offObjects)
        {
            a.SetActive(true);
        }
        // Totem types restart their idle vibration, and buff totems play Hit; if both apply, the
        // later Play call replaces the first clip.
        if (obType == ObstacleType.FireTotem || obType == ObstacleType.ColdTotem || obType == ObstacleType.SpreadTotem)
        {
            spikeAnim.Play("Vibrate1");
        }
        if(bType != BuffType.None)
        {
            spikeAnim.Play("Hit");
        }
        // Paired with the removals in DisableMore, which must run before the next EnableMore so
        // that each handler is registered only once.
        EventManager.spellPause += PauseGame;
        EventManager.spellResume += ResumeGame;
    }

    public override void DisableMore()
    {
        EventManager.spellPause -= PauseGame;
        EventManager.spellResume -= ResumeGame;
    }

    public void PauseGame()
    {
        isPaused = true;
    }

    public void ResumeGame()
    {
        isPaused = false;
    }

    public override void Update()
    {
        HpUpdate();
        if (shootPos != null)
        {
            SlerpTowards(playerTrans, 10);
        }
        // Buff totems hide their health bar once the creature count reaches zero, even though the
        // totem itself still stands.
        if(bType != BuffType.None && isTrapActive && EnemyManager.eManager.GetCreatureCount() <= 0)
        {
            LoadHpBar(false);
        }
    }

    /// <summary>
    /// Shows a name and description for the three buff types handled here; any other buff type,
    /// None included, clears the HUD text.
    /// </summary>
    void HUDPopUp()
    {
        if(bType == BuffType.DoubleDamageBuff)
        {
            EnemyManager.eManager.HUDName("Akrosh", "Enchances damage of all units.");
            return;
        }
        if(bType == BuffType.HealthBuff)
        {
            EnemyManager.eManager.HUDName("Sharan", "Enchances health of all units.");
            return;
        }
        if (bType == BuffType.RegenBuff)
        {
            EnemyManager.eManager.HUDName("Sanjeevni", "Frequently heals units.");
            return;
        }
        EnemyManager.eManager.HUDName(string.Empty, string.Empty);
    }

    void FixedUpdate()
    {
        // A destroyed totem skips selection, since Death has already hidden the marker and cleared
        // the HUD.
        if (trapHP <= 0) return;
        // Keyboard play selects by the cursor's transform, which must be this object; other input
        // selects by the player's lock-on, which must be the parent.
        if (InputManager.input.IsKeyboard())
        {
            if (OgreCursor.cursor.GetTrans() == transform)
            {
                target.SetActive(true);
                HUDPopUp();
            }
            else
            {
                // HUD text is cleared only if this totem was showing the marker, so unselected
                // totems don't wipe another totem's popup on every physics step.
                if (target.activeInHierarchy)
                {
                    EnemyManager.eManager.HUDName(string.Empty, string.Empty);
                }
                target.SetActive(false);
            }
        }
        else
        {
            if (parentTrans == Player.player.GetPlayerLockOn().GetLockOn())
            {
                target.SetActive(true);
                HUDPopUp();
            }
            else
            {
                if (target.activeInHierarchy)
                {
                    EnemyManager.eManager.HUDName(string.Empty, string.Empty);
                }
                target.SetActive(false);
            }
        }
    }

    public void SlerpTowards(Transform target, float rotSpeed = 10)
    {
        // The target point is raised or lowered to shootPos' height, so the look direction is
        // horizontal and the shooter only turns around the vertical axis.
        Vector3 lookDir = new Vector3(target.position.x, shootPos.position.y, target.position.z) - shootPos.position;
        Quaternion lookRot = Quaternion.LookRotation(lookDir);
        // Each frame closes deltaTime * rotSpeed of the remaining angle: at 60 fps and speed 10
        // that is about 17%, so the aim eases in rather than snapping.
        shootPos.rotation = Quaternion.Slerp(shootPos.rotation, lookRot, Time.deltaTime * rotSpeed);
    }

    public override bool CanShoot()
    {
        if (playerTrans == null)
        {
            return false;
        }
        Vector3 totemDir = playerTrans.position - transform.position;
        // Squared distance avoids a square root; 225 is 15 squared, so the totem fires only while
        // the player is closer than 15 units in 3D.
        float range = totemDir.sqrMagnitude;
        if (trapHP > 0 && range < 225)
        {
            if (obType == ObstacleType.FireTotem || obType == ObstacleType.SpreadTotem || obType == ObstacleType.ColdTotem)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks the trap active, shows its health bar and starts the one firing loop that matches its
    /// obstacle type; regen buff totems also start the heal loop. Returns bType unchanged.
    /// </summary>
    public override TrapBase.BuffType LoadTrap()
    {
        isTrapActive = true;
        LoadHpBar(true);
        foreach (GameObject a in offObjects)
        {
            a.SetActive(true);
        }
        if (obType == ObstacleType.FireTotem)
        {
            StartCoroutine(DelayFireTotem());
        }
        else if(obType == ObstacleType.ColdTotem)
        {
            StartCoroutine(DelayColdTotem());
        }
        else if (obType == ObstacleType.SpreadTotem)
        {
            StartCoroutine(DelaySpreadTotem());
        }
        if(bType == BuffType.RegenBuff)
        {
            StartCoroutine(CheckForHeal());
        }
        return bType;
    }

    public override void Death(bool load = false)
    {
        base.Death();
        // Ends the fire, cold, spread and heal loops, along with any pausable waits they are
        // yielding on.
        StopAllCoroutines();
        if (turretShoot != null)
        {
            turretShoot.Stop();
        }
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(false);
        }
        if (target != null)
        {
            target.SetActive(false);
        }
        EnemyManager.eManager.HUDName(string.Empty, string.Empty);
        // load is true when HitTrap dealt exactly 100 damage; in that case no experience orbs
        // drop.
        if (expPos != null && !load)
        {
            PlayerProgression.progress.DropOrbs(FloorManager.fManager.GetTotemExp(), expPos.position);
        }
    }

    /// <summary>
    /// Each second, if the player is in this totem's room, sends one pooled heal ball from shootPos
    /// to a random enemy that can be healed. Each repeat runs as a new coroutine while isTrapActive
    /// holds, so clearing that flag or calling StopAllCoroutines ends the loop.
    /// </summary>
    private IEnumerator CheckForHeal()
    {
        if(Player.player.GetRoom() == room)
        {
            List<Enemy> enemyList = Player.player.GetRoom().FilteredEnemies();
            List<Enemy> enemies = new List<Enemy>();
            foreach (Enemy e in enemyList)
            {
                if(e.CanBeHealed())
                {
                    enemies.Add(e);
                }
            }
            if(enemies.Count > 0)
            {
                // The result is used directly as an index, so it must lie from 0 to Count - 1.
                int randE = OgreUltis.SystemRandValue(enemies.Count);
                Enemy targetEnemy = enemies[randE];
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.HealBall);
                temp.transform.position = shootPos.transform.position;
                temp.GetComponent<FireBall>().TargetEnemy(targetEnemy);
            }
        }
        // A plain WaitForSeconds, unlike the firing loops, so healing goes on during spell pauses
        // but still halts when Time.timeScale is zero.
        yield return new WaitForSeconds(1);
        if(isTrapActive)
        {
            StartCoroutine(CheckForHeal());
        }
    }

    /// <summary>
    /// One fire cycle: wait the fire attack interval, show the anticipation effect for two seconds,
    /// then fire a pyro ball along shootPos if CanShoot allows. While HP remains, the next cycle
    /// starts as a fresh coroutine, so an out-of-range player only skips that shot.
    /// </summary>
    IEnumerator DelayFireTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetFireTotemAS()));
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(true);
        }
        yield return StartCoroutine(WaitForSecondsPausable(2.0f)); //anticipe
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(false);
        }
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                turretShoot.Play();
                EnemySFX.sfx.TotemPyroShoot(transform);
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireTotemBall);
                temp.transform.position = shootPos.position;
                // The forward direction is copied from the smoothed shootPos, so the ball flies
                // where the totem faces now, which can trail the player's actual position.
                temp.transform.forward = shootPos.transform.forward;
                temp.GetComponent<LevelTrapBall>().SetAttackType(Enemy.SpecialAttack.Pyro, this);
            }
            StartCoroutine(DelayFireTotem());
        }
    }

    /// <summary>
    /// The same cycle as DelayFireTotem, with the cold interval, cold sound and cold ball.
    /// </summary>
    IEnumerator DelayColdTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetColdTotemAS()));
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(true);
        }
        yield return StartCoroutine(WaitForSecondsPausable(2.0f)); //anticipe
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(false);
        }
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                turretShoot.Play();
                EnemySFX.sfx.TotemColdShoot(transform);
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ColdTotemBall);
                temp.transform.position = shootPos.position;
                temp.transform.forward = shootPos.transform.forward;
                temp.GetComponent<LevelTrapBall>().SetAttackType(Enemy.SpecialAttack.Cold, this);
            }
            StartCoroutine(DelayColdTotem());
        }
    }

    /// <summary>
    /// The same cycle with the spread interval; the shot is SpreadShot's eight-ball burst.
    /// </summary>
    IEnumerator DelaySpreadTotem()
    {
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetSpreadFireTotemAS()));
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(true);
        }
        yield return StartCoroutine(WaitForSecondsPausable(2.0f)); //anticipe
        if (anticipate != null)
        {
            anticipate.gameObject.SetActive(false);
        }
        if (trapHP > 0)
        {
            if (CanShoot())
            {
                SpreadShot();
            }
            StartCoroutine(DelaySpreadTotem());
        }
    }

    /// <summary>
    /// Builds eight unit vectors on the XZ plane in 45-degree steps: 0 degrees gives (1,0,0), 90
    /// degrees gives about (0,0,1) and 180 degrees gives (-1,0,0).
    /// </summary>
    void SetDirections()
    {
        directions.Clear();
        float degreeTravel = 0;
        for (int i = 0; i < 8; i++)
        {
            Vector3 a = new Vector3(Mathf.Cos(degreeTravel * Mathf.PI / 180), 0, Mathf.Sin(degreeTravel * Mathf.PI / 180));
            directions.Add(a);
            degreeTravel += 45;
        }
    }

    void SpreadShot()
    {
        EnemySFX.sfx.TotemPyroShoot(transform);
        turretShoot.Play();
        SetDirections();
        for (int i = 0; i < directions.Count; i++)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.FireTotemBall);
            temp.GetComponent<LevelTrapBall>().SetAttackType(Enemy.SpecialAttack.Pyro, this);
            temp.GetComponent<LevelTrapBall>().SpreadOn();
            temp.transform.position = shootPos.position;
            // Setting forward keeps only the direction of the sum. With shootPos facing +Z, the
            // 0-degree ball heads along (1,0,1), 45 degrees to the right, and the 90-degree ball
            // goes straight ahead.
            temp.transform.forward = shootPos.forward + directions[i];
        }
    }

    /// <summary>
    /// Adds deltaTime only on frames where the game state is Running and no spell pause is active,
    /// yielding one frame per step. For example, a 2-second wait with a 1-second pause in the
    /// middle ends after about 3 seconds.
    /// </summary>
    public override IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        float t = 0.0f;
        while (t < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !isPaused)
            {
                t += Time.deltaTime;
            }
            yield return null;
        }
    }
}
