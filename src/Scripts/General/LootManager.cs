/*
 * Runs the corpse "death window" shown when the player stands near a dead enemy, and rolls the
 * loot that enemies, traps, pots and chests drop. Each frame, Update updates the window's button
 * prompts for the current controller and lets DeathInteraction open, fill or close the window from
 * the nearest corpse and the game state. The window's buttons call Consume or Loot, which go
 * through FinishLoot and the DelayClose coroutine; the shared processing flag blocks repeat
 * presses until the window closes. The DropRoll overloads, Roll and ChestLootRoll each build a
 * list of items, shuffle it into a numbered dictionary and hand it to
 * ItemDropManager.DropScavengeLoot at a world position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TelriTor;

public class LootManager : OgreBehaviour
{

    #region Variables and References
    /// <summary>
    /// Static instance that Awake assigns, so other scripts can reach this manager without holding
    /// a reference.
    /// </summary>
    public static LootManager manager;

    [Header("Cameras")]
    [SerializeField]
    private Camera myCamera;
    [SerializeField]
    private Camera nguiCam;

    [Header("Death Buttons")]
    [SerializeField]
    private GameObject deathWindow;

    // to turn on or off the ui if using controller
    [Header("Xbox UI")]
    [SerializeField]
    private List<GameObject> x360UI;

    [Header("PC UI")]
    [SerializeField]
    private List<GameObject> pcUI;

    [Header("PS UI")]
    [SerializeField]
    private List<GameObject> psUI;

    [Header("Death Label")]
    [SerializeField]
    private UILabel unitName;
    [SerializeField]
    private UILabel nickName;
    [SerializeField]
    private UILabel decayTimer;
    /// <summary>
    /// True from the moment DelayClose starts until it closes the window; while set, Consume and
    /// Loot return at once and DeathInteraction won't close the window early.
    /// </summary>
    private bool processing = false;
    #endregion

    #region Unity Methods
    public void Awake()
    {
        manager = this;
    }

    /// <summary>
    /// Clears processing so that a DelayClose cut short when leaving to the menu can't leave the
    /// buttons locked.
    /// </summary>
    public override void MainMenuBehaviour()
    {
        processing = false;
    }

    /// <summary>
    /// Prompt icons are only updated while the window is visible, but DeathInteraction runs every
    /// frame because it is what opens the window.
    /// </summary>
    public override void Update()
    {
        if (IsDeathWindowActive())
        {
            UIUpdate();
        }

        DeathInteraction();
    }


    #endregion

    #region Public Methods
    /// <summary>
    /// Consume Button on the death window
    /// </summary>
    public void Consume()
    {
        // Ignores presses made after the first one, until DelayClose finishes.
        if (processing)
        {
            return;
        }
        TutorialManager.tManager.AbsolveCounter();
        // Passes true to SinkChar, where Loot passes false.
        FinishLoot(true);

        Player.player.GetSFX().Absorb();
    }

    /// <summary>
    /// Applies the blood-bath heal half a second after the scavenge press.
    /// </summary>
    IEnumerator DelayHeal()
    {
        yield return new WaitForSeconds(0.5f);


        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ChanceHealOnScavenge, 0);
        Player.player.BloodHeal(Player.player.GetAttribute().BloodBathValue, false, true);
        Player.player.GetSpell().AsuraGreenLightning();
    }

    /// <summary>
    /// Scavenge Button on the Death Window
    /// </summary>
    public void Loot()
    {
        if (processing)
        {
            return;
        }

        // The heal needs the blood-bath attribute and is skipped while the player is poisoned.
        if (!Player.player.GetPlayerEffects().IsPoisonned() && Player.player.GetAttribute().GetBloodBath())
        {
            Player.player.GetSFX().BuffActivate();
            StartCoroutine(DelayHeal());
        }

        // Vector3.zero tells DropRoll to drop the loot at the enemy's own position.
        DropRoll(EnemyManager.eManager.GetNearestEnemy(), Vector3.zero);



        FinishLoot(false);

        Player.player.GetSFX().AsuraScavenge();
    }



    /// <summary>
    /// Stops player attacks, sinks the nearest corpse if there is one, then closes the window after
    /// a short delay.
    /// </summary>
    private void FinishLoot(bool xp)
    {
        Player.player.GetPlayerAttack().DisableAttack();
        Enemy e = EnemyManager.eManager.GetNearestEnemy();


        if (e != null)
        {
            e.SinkChar(xp);
        }
        StartCoroutine(DelayClose());
    }

    IEnumerator DelayClose()
    {
        // StartCoroutine runs this body up to the first yield straight away, so processing is
        // already true when FinishLoot returns.
        processing = true;
        yield return new WaitForSeconds(.15f);
        processing = false;
        Close();
    }

    /// <summary>
    /// Close Button on the Death Window logic 
    /// </summary>
    public void Close()
    {
        CloseScreen();
        // Refreshes the inventory after closing, so items picked up while the window was open show
        // up.
        PlayerInventory.inventory.Refresh();
    }

    /// <summary>
    /// is the window active or not
    /// </summary>
    /// <returns>bool</returns>
    public bool IsDeathWindowActive()
    {
        return deathWindow.activeInHierarchy;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Close Death window
    /// </summary>
    private void CloseScreen()
    {
        // Only deactivates the window when it is active in the hierarchy.
        if (deathWindow.activeInHierarchy)
        {
            deathWindow.SetActive(false);
        }
    }

    /// <summary>
    /// death window interaction
    /// finds the closest enimie and checks whether the player is close and dead
    /// </summary>
    private void DeathInteraction()
    {
        // Inventory, pause and game over hide the window and skip the corpse check for this frame.
        if (PlayerInventory.inventory.IsInventOpen() || GameManager.gManager.GetGameState() == GameStates.GameState.Pause || GameManager.gManager.GetGameState() == GameStates.GameState.GameOver)
        {
            deathWindow.SetActive(false);
            return;
        }

        if (StatsScreen.stats.IsRuneScreenOpen())
        {
            CloseScreen();
            return;
        }
        // The tutorial can force the window shut for this frame.
        if (TutorialManager.tManager.CloseDeathWindow())
        {
            CloseScreen();
            return;
        }


        Enemy e = EnemyManager.eManager.GetNearestEnemy();

        // Labels and tutorial steps are only updated when the window is already active, so on the
        // frame it opens they are filled one frame later.
        if (deathWindow.activeInHierarchy && e != null)
        {
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Corpse);
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Scavenge1);

            unitName.text = e.GetName().ToString();
            nickName.text = e.GetNickName().ToString();
            decayTimer.text = e.GetDecayTime().ToString();
        }



        if (e != null)
        {
            if (!deathWindow.activeInHierarchy)
            {
                deathWindow.SetActive(true);
            }
        }
        else
        {
            // With no corpse nearby, the window stays open while DelayClose is still running.
            if (!processing)
            {
                CloseScreen();
            }

        }
    }
    #endregion

    #region RNGesus
    /// <summary>
    /// Marks the enemy as scavenged and rolls its loot; gold is always the first entry, then the
    /// tutorial drop or the shuffled item list, and the items drop at newPos, or at the enemy when
    /// newPos is Vector3.zero.
    /// </summary>
    public void DropRoll(Enemy e, Vector3 newPos)
    {

        e.Scavenge();

        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Scavenge2);

        Dictionary<int, Invent> itemDic = new Dictionary<int, Invent>();

        // One d20 roll plus Luck, capped at 20; for example a 17 with Luck 5 gives 22, which
        // becomes 20.
        int roll = OgreUltis.SystemRandValueMaxInclusive(1, 20) + (int)Player.player.GetAttribute().Luck;

        if (roll >= 20)
        {
            roll = 20;
        }

        // Each entry is a "min-max" roll range, and its position in the list chooses the category:
        // 0 nothing, 1 potion, 2 misc, 3 arrows, 4 bonus item.
        List<string> rollList = new List<string>(e.GetEStats().GetDrop().GetRollList());

        List<ItemEnums.ItemName> enumCollection = new List<ItemEnums.ItemName>();

        ItemEnums.ItemName addBonus = ItemEnums.ItemName.None;

        // At most three passes; a d20RollCount of 5 still gives 3.
        int iterate = e.GetEStats().GetDrop().d20RollCount;

        if (iterate > 3)
        {
            iterate = 3;
        }



        // The same roll is reused on every pass, so each pass matches the same ranges again; with
        // a count of 2 and a roll inside the potion range, two potion picks are added.
        for (int j = 0; j < iterate; j++)
        {
            for (int i = 0; i < rollList.Count; i++)
            {
                string s = rollList[i];

                // RemoveEmptyEntries drops the empty pieces, so "9-12" gives min 9 and max 12.
                string[] ss = s.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);

                int min = int.Parse(ss[0]);
                int max = int.Parse(ss[1]);


                // Ranges are checked independently, so overlapping ranges can add more than one
                // category from a single roll.
                if (roll >= min && roll <= max)
                {
                    if (i == 0) // nothing
                    {
                        continue;

                    }
                    else if (i == 1)// pot
                    {
                        enumCollection.Add(e.GetEStats().GetDrop().GetPotionEnum());
                    }
                    else if (i == 2) // Misc
                    {
                        enumCollection.Add(e.GetEStats().GetDrop().GetMiscEnum());
                    }
                    else if (i == 3)
                    {
                        enumCollection.Add(e.GetEStats().GetDrop().GetArrowEnum());
                    }
                    else if (i == 4 && !e.IsChamp() && !e.IsBoss())
                    {
                        // For ordinary enemies the bonus item depends on the roll; a None result
                        // adds nothing and isn't registered.
                        addBonus = e.GetEStats().GetItemDrop().GetItemEnum();
                        if (addBonus != ItemEnums.ItemName.None)
                        {
                            enumCollection.Add(addBonus);
                            ItemDropManager.idManager.RegisterItemDrop(addBonus.ToString());

                        }
                    }
                }
            }
        }

        //add dependable drops
        enumCollection.AddRange(e.GetEStats().GetDrop().GetSureEnum());


        // Champions and bosses skip the rolled bonus item and instead get one item-drop pick on
        // every loot, whatever the roll.
        if (e.IsChamp() || e.IsBoss())
        {
            addBonus = e.GetEStats().GetItemDrop().GetItemEnum();
            if (addBonus != ItemEnums.ItemName.None)
            {
                enumCollection.Add(addBonus);
                ItemDropManager.idManager.RegisterItemDrop(addBonus.ToString());
            }
        }


        if (e.IsRangeUnit())
        {
            if (Player.player.GetAttribute().EveryRangeUnitKilledWillGiveArrows > 0)
            {
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.EveryRangeUnitKilledWillGiveArrows, 0f, true);

                // An attribute value of 2 gives the 15-arrow bundle; any other positive value
                // gives 5 arrows.
                if (Player.player.GetAttribute().EveryRangeUnitKilledWillGiveArrows == 2)
                {
                    enumCollection.Add(ItemEnums.ItemName.Arrows15);
                }
                else
                {
                    enumCollection.Add(ItemEnums.ItemName.Arrows5);
                }
            }
        }

        string name = e.GetUnitName().ToString();

        Invent is1 = new Invent();
        // The gold enum sets the coin count: Gold1 to Gold5 give 1 to 5.
        is1.item = e.GetEStats().GetDrop().GetGoldEnum();

        if (is1.item == ItemEnums.ItemName.Gold1)
        {
            is1.itemCount = 1;
        }
        else if (is1.item == ItemEnums.ItemName.Gold2)
        {
            is1.itemCount = 2;
        }
        else if (is1.item == ItemEnums.ItemName.Gold3)
        {
            is1.itemCount = 3;
        }
        else if (is1.item == ItemEnums.ItemName.Gold4)
        {
            is1.itemCount = 4;
        }
        else if (is1.item == ItemEnums.ItemName.Gold5)
        {
            is1.itemCount = 5;
        }


        // Plain Gold adds the enemy's bonus gold to whatever count the entry already holds.
        if (is1.item == ItemEnums.ItemName.Gold)
        {
            is1.itemCount += e.GetBonusGold();
        }

        List<Invent> allDrops = new List<Invent>();

        allDrops.Add(is1);


        #region items drops
        // During the tutorial the rolled items are replaced by the single tutorial drop, which is
        // added only when it isn't None.
        if (TutorialManager.tManager.IsTutorial())
        {
            Invent tuttoDrop = new Invent();
            tuttoDrop.item = TutorialManager.tManager.GetDrops();
            tuttoDrop.itemCount = 1;
            if (tuttoDrop.item != ItemEnums.ItemName.None)
            {
                allDrops.Add(tuttoDrop);
            }
        }
        else
        {
            // Runs once per starting entry, each time taking a random entry and removing one
            // matching value, so every collected item is dropped once in a random order; for
            // example [Potion, Arrows] comes out as either order.
            for (int i = enumCollection.Count, itemsInitiated = 0; itemsInitiated < i; itemsInitiated++)
            {
                int roller = OgreUltis.SystemRandValue(enumCollection.Count);
                Invent itemDrop = new Invent();
                itemDrop.item = enumCollection[roller];
                itemDrop.itemCount = 1;
                enumCollection.Remove(itemDrop.item);
                allDrops.Add(itemDrop);
            }
        }
        #endregion
        // Keys are just 0, 1, 2… in drop order, with gold at key 0 here.
        for (int i = 0; i < allDrops.Count; i++)
        {
            itemDic.Add(i, allDrops[i]);
        }


        if (newPos == Vector3.zero)
        {
            ItemDropManager.idManager.DropScavengeLoot(itemDic, e.transform.position);
        }
        else
        {
            ItemDropManager.idManager.DropScavengeLoot(itemDic, newPos);
        }


        // Tutorial scavenge counting and the looted event run only after the loot has been placed.
        TutorialManager.tManager.ScavengeCount();
        EventList.eventList.EnemyLooted(e);
    }

    /// <summary>
    /// Traps use the pot drop table and drop at the trap's position.
    /// </summary>
    public void DropRoll(TrapBase bon)
    {
        
            //Instance of potDrop.cs
            CharDrops potDrop = ItemDropManager.idManager.GetPotDrop();

            Roll(potDrop, bon.transform.position);

    }

    public void DropRoll(InteractiveObstacle pot) //drop loot for normal pot
    {
        // Counts the pot toward its Steam achievement only when a SteamManager instance exists.
        if (SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Pots, 1);

        }
        //Instance of potDrop.cs
        CharDrops potDrop = ItemDropManager.idManager.GetPotDrop();

        Roll(potDrop, pot.transform.position);

    }


    /// <summary>
    /// Pot-style roll: same d20, Luck and three-pass rules as DropRoll, but with its own
    /// categories, XP orbs and gold counts, and no guaranteed gold entry.
    /// </summary>
    private void Roll(CharDrops potDrop, Vector3 _pos)
    {


        Dictionary<int, Invent> itemDic = new Dictionary<int, Invent>();

        // Capped at 20 just like the enemy roll.
        int roll = OgreUltis.SystemRandValueMaxInclusive(1, 20) + (int)Player.player.GetAttribute().Luck;

        if (roll >= 20)
        {
            roll = 20;
        }


        List<string> rollList = new List<string>(potDrop.GetRollList());

        List<ItemEnums.ItemName> enumCollection = new List<ItemEnums.ItemName>();

        int xpDrop = 0;

        int iterate = potDrop.d20RollCount;

        if (iterate > 3)
        {
            iterate = 3;
        }

        for (int j = 0; j < iterate; j++)
        {
            for (int i = 0; i < rollList.Count; i++)
            {
                string s = rollList[i];

                string[] ss = s.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);

                int min = int.Parse(ss[0]);
                int max = int.Parse(ss[1]);


                if (roll >= min && roll <= max)
                {
                    if (i == 0) // nothing
                    {
                        continue;

                    }
                    else if (i == 1)// pot
                    {
                        enumCollection.Add(potDrop.GetPotionEnum());
                    }
                    else if (i == 2) // Misc
                    {
                        enumCollection.Add(potDrop.GetMiscEnum());
                    }
                    else if (i == 3)
                    {
                        enumCollection.Add(potDrop.GetArrowEnum());
                    }
                    else if (i == 5)
                    {
                        // Index 5 adds a gold pick to the shuffled list rather than a separate
                        // gold entry.
                        enumCollection.Add(potDrop.GetGoldEnum());
                    }
                    else if (i == 6) // xp
                    {
                        // Later matches overwrite xpDrop instead of adding to it, so at most one
                        // orb drop happens.
                        xpDrop = potDrop.GetXPRoll();
                    }
                }
            }
        }

        #region drop orbs

        // Orbs are spawned straight away at the position, separately from the item dictionary.
        if (xpDrop > 0)
        {
            PlayerProgression.progress.DropOrbs(xpDrop, _pos);

        }
        #endregion



        List<Invent> allDrops = new List<Invent>();

        for (int i = enumCollection.Count, itemsInitiated = 0; itemsInitiated < i; itemsInitiated++)
        {
            int roller = OgreUltis.SystemRandValue(enumCollection.Count);
            Invent itemDrop = new Invent();
            itemDrop.item = enumCollection[roller];
            itemDrop.itemCount = 1;

            // Gold5 to Gold1 become counts of 5 to 1; every other item has a count of 1.
            if (itemDrop.item == ItemEnums.ItemName.Gold5)
            {
                itemDrop.itemCount = 5;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold4)
            {
                itemDrop.itemCount = 4;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold3)
            {
                itemDrop.itemCount = 3;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold2)
            {
                itemDrop.itemCount = 2;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold1)
            {
                itemDrop.itemCount = 1;
            }

            // Removes one entry with this value; duplicates keep their other copies for later
            // picks.
            enumCollection.Remove(itemDrop.item);
            allDrops.Add(itemDrop);
        }


        for (int i = 0; i < allDrops.Count; i++)
        {
            itemDic.Add(i, allDrops[i]);
        }


        ItemDropManager.idManager.DropScavengeLoot(itemDic, _pos);
    }


    /// <summary>
    /// Shuffles the floor's chest loot list into a dictionary and drops it at the given position,
    /// with gold counts set from the enum as in Roll.
    /// </summary>
    public void ChestLootRoll(Vector3 _pos)
    {
        Dictionary<int, Invent> itemDic = new Dictionary<int, Invent>();

        List<ItemEnums.ItemName> enumCollection = FloorManager.fManager.GetChestLoot();

        List<Invent> allDrops = new List<Invent>();

        // The loop count is fixed before any removals, so each chest entry is placed once.
        for (int i = enumCollection.Count, itemsInitiated = 0; itemsInitiated < i; itemsInitiated++)
        {
            int roller = OgreUltis.SystemRandValue(enumCollection.Count);
            Invent itemDrop = new Invent();
            itemDrop.item = enumCollection[roller];
            itemDrop.itemCount = 1;

            if (itemDrop.item == ItemEnums.ItemName.Gold5)
            {
                itemDrop.itemCount = 5;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold4)
            {
                itemDrop.itemCount = 4;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold3)
            {
                itemDrop.itemCount = 3;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold2)
            {
                itemDrop.itemCount = 2;
            }
            else if (itemDrop.item == ItemEnums.ItemName.Gold1)
            {
                itemDrop.itemCount = 1;
            }

            enumCollection.Remove(itemDrop.item);
            allDrops.Add(itemDrop);
        }


        for (int i = 0; i < allDrops.Count; i++)
        {
            itemDic.Add(i, allDrops[i]);
        }


        ItemDropManager.idManager.DropScavengeLoot(itemDic, _pos);
    }
    #endregion

    #region GUI - UPDATE
    /// <summary>
    /// Will switch to X360 pad hint if a controller 360 is connected
    /// </summary>
    private void UIUpdate()
    {


        // Xbox prompts win over PlayStation ones, and PC prompts are the fallback; exactly one of
        // the three sets is shown.
        if (InputManager.input.IsX360() || InputManager.input.IsXBone())
        {
            foreach (GameObject g in x360UI)
            {
                g.SetActive(true);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in psUI)
            {
                g.SetActive(false);
            }

        }

        else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
        {

            foreach (GameObject g in x360UI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(false);
            }

            foreach (GameObject g in psUI)
            {
                g.SetActive(true);
            }
        }

        else
        {
            foreach (GameObject g in x360UI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(true);
            }
            foreach (GameObject g in psUI)
            {
                g.SetActive(false);
            }
        }
    }
    #endregion
}
