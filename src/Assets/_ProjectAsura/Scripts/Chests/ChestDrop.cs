/*
 * Runs a loot chest from placement to opening. When enabled it resets its state, and most types
 * drop into place behind the player with a position tween. Champion chests wait for SetEnemy to
 * place them in the room where the linked enemy died. Each physics step it syncs its minimap icons
 * with the assigned PathNode room. Each frame it checks whether the player is close enough and
 * registers itself with the player's input as the current chest. Input then calls CanOpenChest or
 * ChestInteract, which start OpenSaysMe. That coroutine marks the room as used, plays the effects,
 * charges Demon chests one HP, hands out the drops, and finally deactivates the chest's parent
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ChestDrop : MonoBehaviour
{
    /// <summary>
    /// OnEnable doesn't reposition Normal, Guardian, Sacrificial or ChestEnemy chests. Demon and
    /// ChestEnemy chests tween to the zero vector, and Champion chests are placed through SetEnemy.
    /// </summary>
    public enum ChestType
    {
        Demon,
        Champion,
        Normal,
        None,
        Guardian,
        Sacrificial,
        Boss,
        Arena,
        Red,
        ChestEnemy
    };

    [SerializeField] private ChestType cType;
    [SerializeField] private Animation chestAnim;
    [SerializeField] private List<Renderer> renderList;
    [SerializeField] private List<GameObject> chotiParticle;
    [SerializeField] private TweenPosition tPos;
    [SerializeField] private GameObject highlightChest;

    [SerializeField] private Transform dropPos;

    [SerializeField][Header("Materials")]private Material defaultMaterial;
    [SerializeField]private Material flashMaterial;

    [SerializeField] [Header("Hover")] private GameObject highLight;
    private Transform chestTrans;
    private bool isGuarded;
    private bool reached;
    private Transform playerTrans;
    private bool opening;
    private PathNode chestPathNode;
    /// <summary>
    /// Reach radius in units, compared squared (1.7 × 1.7 = 2.89) against the squared distance to
    /// dropPos.
    /// </summary>
    private float reachedDist = 1.7f;
    private bool isHighlighted;
    /// <summary>
    /// Seconds that a Guardian chest's room has had no creatures; once it reaches 2 the chest can
    /// be opened.
    /// </summary>
    private float guardianTimer;
    private Enemy enemyLink;

    [SerializeField] [Header("Minimap")] private GameObject keyMiniMap;
    [SerializeField] private GameObject chestMiniMap;
    [SerializeField] private List<ChestMinimap> minimaps;

    [SerializeField] [Header("Particles")]
    private ParticleSystem expOneShot;
    [SerializeField] private ParticleSystem expLoop, goldOneShot, chestOneShot, itemOneShot;

    void Awake()
    {
        if (chestTrans == null)
            chestTrans = transform;
    }

    private void Start()
    {
        // Cached in Start, and Update depends on it every frame.
        playerTrans = Player.player.transform;
    }

    private void SetMiniMap()
    {
        // Both icons stay hidden until the room is revealed or peeked.
        if (chestPathNode != null && (chestPathNode.IsRevelead() || chestPathNode.IsPeeked()))
        {
            // In key rooms the key icon shows until the room is opened, and the chest icon only
            // appears once the key icon is no longer active.
            if(chestPathNode.GetRoomType() == RoomEnums.RoomType.ItemKey || chestPathNode.GetRoomType() == RoomEnums.RoomType.ExpKey || chestPathNode.GetRoomType() == RoomEnums.RoomType.GoldKey)
            {
                keyMiniMap.SetActive(!chestPathNode.IsRoomOpened());
            }

            if (!keyMiniMap.activeInHierarchy)
            {
                chestMiniMap.SetActive(true);
            }
        }
        else
        {
            keyMiniMap.SetActive(false);
            chestMiniMap.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        SetMiniMap();
    }

    /// <summary>
    /// Turns the idle particles on for a closed chest; OpenSaysMe turns them off when the chest
    /// opens.
    /// </summary>
    private void InteractChest(bool enable)
    {
        foreach (GameObject g in chotiParticle)
            g.SetActive(enable);
    }

    /// <summary>
    /// Also called from OnEnable, so a reused chest starts closed and unreached. StopAllCoroutines
    /// halts any half-finished OpenSaysMe or Flash from its last use.
    /// </summary>
    void Reset()
    {
        expLoop.gameObject.SetActive(false);
        InteractChest(true);
        reached = false;
        isGuarded = false;
        opening = false;
        isHighlighted = false;
        enemyLink = null;
        StopAllCoroutines();
    }

    void OnEnable()
    {
        Reset();

        if (cType != ChestType.Normal && cType != ChestType.Guardian && cType != ChestType.Sacrificial && cType != ChestType.ChestEnemy)
            SetPosition();

        reached = false;
    }

    public void AssignChestPathNode(PathNode p)
    {
        chestPathNode = p;

        foreach (ChestMinimap cp in minimaps)
            cp.SetUp(p);
    }

    public ChestType GetChestType()
    {
        return cType;
    }

    void ChestTween()
    {
        if (tPos != null)
        {
            // The tween drops the chest from height 10 to 0.6 over the parent's x and z.
            // ResetToBeginning restarts it from the top each time it plays.
            tPos.from = new Vector3(transform.parent.transform.position.x, 10, transform.parent.transform.position.z);
            tPos.to = new Vector3(transform.parent.transform.position.x, 0.6f, transform.parent.transform.position.z);

            if (cType == ChestType.Demon || cType == ChestType.ChestEnemy)
                tPos.to = new Vector3(0, 0, 0);

            tPos.ResetToBeginning();
            tPos.PlayForward();
        }
    }

    public void SetPosition()
    {
        if(tPos != null)
        {
            // The tween is switched off before the parent is moved.
            tPos.enabled = false;
        }
        transform.parent.gameObject.SetActive(true);
        if (cType != ChestType.Champion)
        {
            // The parent is turned to face back along the player's view and placed one unit from
            // the player, against this transform's forward.
            transform.parent.forward = -Player.player.transform.forward;
            transform.parent.position = Player.player.transform.position + transform.forward * -1;
            ChestTween();
        }
    }

    void ChampChest()
    {
        if(cType == ChestType.Champion)
        {
            // Requires enemyLink, which SetEnemy assigns before calling this.
            Transform midPoint = enemyLink.GetDeathRoom().GetMidPoint();
            transform.parent.forward = -Player.player.transform.forward;
            transform.parent.position = (midPoint.position);
            ChestTween();
        }
    }

    public void ChestFall()
    {
        // Every type except Normal shakes the camera and puts a ground-hit particle under the
        // chest at height 0.55.
        if(cType != ChestType.Normal)
        {
            GameCam.cam.ShakeCam();

            GameObject particle =
            ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
            particle.transform.position = new Vector3(transform.position.x, 0.55f, transform.position.z);
        }
    }

    public bool IsReached()
    {
        return reached;
    }

    /// <summary>
    /// Applies the same checks as ChestInteract but has no side effects. A Demon chest costs 1 HP
    /// to open, so it needs more than 1: at HP 1 this returns false.
    /// </summary>
    public bool CanOpenChest()
    {
        if(reached && CanOpen())
        {
            if (cType == ChestType.Demon)
            {
                if (Player.player.GetHP() <= 1)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true on every path. When a Demon chest is blocked, the player gets a NotEnoughBlood
    /// label instead of the opening sequence.
    /// </summary>
    public bool ChestInteract()
    {
        if (reached && CanOpen())
        {

            if (cType == ChestType.Demon)
            {
                if (Player.player.GetHP() <= 1)
                {
                    Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NotEnoughBlood, 0f, true);
                    return true;
                }
            }

            StartCoroutine(this.OpenSaysMe());
            return true;
        }

        return true;
    }

    IEnumerator Flash(float duration = 0.25f)
    {
        foreach(Renderer r in renderList)
        {
            r.material = flashMaterial;
        }

        // This uses WaitForSeconds, so the flash length follows scaled game time.
        yield return new WaitForSeconds(duration);

        foreach (Renderer r in renderList)
        {
            r.material = defaultMaterial;
        }
    }
    
    void Update()
    {
        if(cType == ChestType.Guardian && EnemyManager.eManager != null)
        {
            // Any living creature locks a Guardian chest. Once there are none and the room has
            // started, frame time adds up until 2 seconds unlock it.
            if(EnemyManager.eManager.GetCreatureCount() > 0)
            {
                isGuarded = true;
            }
            else if (EnemyManager.eManager.GetCreatureCount() <= 0 && chestPathNode.GetRoomStarted() && isGuarded)
            {
                guardianTimer += Time.deltaTime;

                if (guardianTimer >= 2.0f)
                {
                    isGuarded = false;
                }
            }
        }

        Vector3 Dist = dropPos.position - playerTrans.position;
        float DistMagnitude = Dist.sqrMagnitude;
        // Reach is measured from dropPos, not from the chest's origin. While the rune screen is
        // open, neither branch runs, so reached and the registered chest stay as they were.
        if (DistMagnitude < reachedDist * reachedDist && !StatsScreen.stats.IsRuneScreenOpen())
        {
            reached = true;
            Player.player.GetPlayerInput().SetChest(this);
        }
        else if(!StatsScreen.stats.IsRuneScreenOpen())
        {
            reached = false;

            // Leaving range clears the registration only if this chest holds it, so walking away
            // doesn't unregister a different chest the player is standing at.
            if (Player.player.GetPlayerInput().GetChest() == this)
            {
                ArmoryUI.armory.CloseArmory();
                Player.player.GetPlayerInput().SetChest(null);
            }
        }
    }

    private bool CanOpen()
    {
        // For Guardian chests only isGuarded is checked, and the opening flag isn't looked at.
        if(cType == ChestType.Guardian)
        {
            return !isGuarded;
        }

        if (opening)
        {
            return false;
        }

        return true;
    }

    IEnumerator OpenSaysMe()
    {
        // Open type comes from the room: Gold or GoldKey rooms give Gold, Exp or ExpKey rooms give
        // Exp, and anything else gives Item. Boss chests then take HackManager's choice instead.
        ItemEnums.ChestOpenType openType = ItemEnums.ChestOpenType.Item;
        if(chestPathNode != null)
        {
            if (chestPathNode.GetRoomType() == RoomEnums.RoomType.Gold || chestPathNode.GetRoomType() == RoomEnums.RoomType.GoldKey)
            {
                openType = ItemEnums.ChestOpenType.Gold;
            }
            else if (chestPathNode.GetRoomType() == RoomEnums.RoomType.Exp || chestPathNode.GetRoomType() == RoomEnums.RoomType.ExpKey)
            {
                openType = ItemEnums.ChestOpenType.Exp;
            }
        }

        if(GetChestType() == ChestType.Boss)
        {
            openType = HackManager.hack.GetOpenType();
        }

        // Set before the first yield, so non-Guardian chests turn down further open requests while
        // the sequence runs.
        opening = true;

        Player.player.OpenChest();

        if(chestPathNode != null)
        {
            chestPathNode.RoomAccessed();
            // Every room is marked as accessed, but Guardian rooms are not ended here.
            if(chestPathNode.GetRoomType() != RoomEnums.RoomType.Guardian)
            {
                chestPathNode.RoomEnd();
            }
        }

        yield return new WaitForSeconds(.5f);

        if (chestOneShot != null)
        {
            chestOneShot.Play();
        }

        XInputController.instance.Vibrate(0.25f, 0.5f, 0.5f);

        InteractChest(false);

        StartCoroutine(Flash(0.15f));

        GameCam.cam.ShakeCam();

        chestAnim.Play("ChestOpen");
             
        if (cType == ChestType.Demon)
        {
            // This is the 1-HP blood cost that CanOpenChest's HP > 1 check protects.
            Player.player.HPLoss(null, 1, Enemy.SpecialAttack.None, Vector3.zero, -1, 1);

            Player.player.GetPlayerEffects().ArrowSlashHit(null);
        }

        Player.player.GetSFX().ChestOpen();

        // Waits for the full length of the ChestOpen clip before the reward burst.
        yield return new WaitForSeconds(chestAnim["ChestOpen"].length);

        // The reward bursts play only if chestOneShot is assigned; Exp chests also wait an extra
        // quarter second and start a looping effect.
        if (chestOneShot != null)
        {
            if (openType == ItemEnums.ChestOpenType.Gold)
            {
                goldOneShot.Play();
            }
            else if (openType == ItemEnums.ChestOpenType.Exp)
            {
                yield return new WaitForSeconds(0.25f);
                expOneShot.Play();
                expLoop.gameObject.SetActive(true);
            }
            else
            {
                itemOneShot.Play();
            }

        }

        if (GetChestType() == ChestType.Demon)
        {
            if(SteamManager.Instance != null)
            {
                SteamManager.Instance.GetStats().AchivementTracker(AchivementState.DemonChest, 1);
            }
        }

        if(GetChestType() == ChestType.ChestEnemy)
        {
            if (SteamManager.Instance != null)
            {
                SteamManager.Instance.GetStats().AchivementTracker(AchivementState.EnemyChest, 1);
            }
        }

        // Drops spawn at dropPos if it is set, otherwise at the chest's own position.
        if(dropPos != null)
        {
            ItemDropManager.idManager.ChestDrop(cType, dropPos.position, openType);
            LootManager.manager.ChestLootRoll(dropPos.position);
        }
        else
        {
            ItemDropManager.idManager.ChestDrop(cType, transform.position, openType);
            LootManager.manager.ChestLootRoll(transform.position);
        }

        if(chestPathNode != null)
        {
            if (chestPathNode.GetRoomType() == RoomEnums.RoomType.ChestEnemy)
            {
                chestPathNode.ChestEnemyRoomTrigger();
            }
        }
        

        // Adds a roll from the linked enemy's loot on top of the chest's drop.
        DropLoot();

        if(highlightChest != null)
        {
            highlightChest.SetActive(false);
        }

        ArmoryUI.armory.CloseArmory();

        // Exp chests wait longer before closing so the looping effect can play.
        if (openType == ItemEnums.ChestOpenType.Exp)
        {
            yield return new WaitForSeconds(1);
        }
        else
        {
            yield return new WaitForSeconds(.3f);
        }

        Player.player.GetPlayerInput().SetChest(null);

        // This also deactivates the chest's own object. The next line still runs because there is
        // no yield between them.
        gameObject.transform.parent.gameObject.SetActive(false);

        UIManager.manager.ChestPopUp(ChestType.None, null);
    }

    public void SetEnemy(Enemy e)
    {
        // Assigned first, because ChampChest reads enemyLink.
        enemyLink = e;
        ChampChest();
    }

    /// <summary>
    /// Does nothing unless SetEnemy linked an enemy.
    /// </summary>
    public void DropLoot()
    {
        if(enemyLink != null)
        {
            LootManager.manager.DropRoll(enemyLink, chestTrans.position);
        }
    }
}
