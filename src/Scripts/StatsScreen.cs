/*
 * Drives the rune web screen: one rune tree (parentPool1 under pattern1) whose runes are given
 * types, loaded from saved picks and selected, plus the opening and zoom-out transitions of that
 * screen. PickRandStartingSlots builds the tree once per reset, running RuneAnim.Start,
 * LoadSavedRunes and ReadyRunes in that order. ResetGame clears the consumed runes and the loaded
 * flag, so the next build starts fresh. RuneSelected applies a picked rune to save data, player
 * stats, skills and auras, keeping consumedPool and insertCount in step. Update debounces the rune
 * input, counts input time and smooths panning of the web.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

[Serializable]
public class RuneAnim
{
    [SerializeField]public RuneTween warriorRune;
    [SerializeField]public RuneTween rangerRune;
    [SerializeField]public RuneTween mageRune;
    [SerializeField]public RuneTween paladinRun;

    public void Open()
    {
        warriorRune.OpenRune();
        rangerRune.OpenRune();
        mageRune.OpenRune();
        paladinRun.OpenRune();
    }

    public void Start(List<RuneTween> runePool)
    {
        warriorRune.DisableRune();
        rangerRune.DisableRune();
        mageRune.DisableRune();
        paladinRun.DisableRune();

        runePool.Add(warriorRune);
        runePool.Add(rangerRune);
        runePool.Add(mageRune);
        runePool.Add(paladinRun);

        StatsScreen.stats.GenerateSkillTree();

        Open();
    }
}

public class StatsScreen : OgreBehaviour
{
    /// <summary>
    /// Singleton set in Awake; RuneAnim.Start reaches the screen through it.
    /// </summary>
    public static StatsScreen stats;

    [SerializeField] PlayerAuras playerAura;

    [SerializeField] [Header("Loading")] Vector3 loadingScale;
    [SerializeField] Vector3 loadingPos;

    [SerializeField] [Header("Runes Animation")] private List<RuneAnim> runeAnims;

    [SerializeField] [Header("Runes Pattern")]
    private GameObject pattern1;
    [SerializeField]List<RuneTween> parentPool1;
    [SerializeField]RuneAnim patten1Start;


    //selection
    [SerializeField] [Header("Runes UI")] RuneScreenPopUp popUp;
    [SerializeField] GameObject showRunes;
    [SerializeField] GameObject panNode;
    [SerializeField] GameObject starBG1;

    [SerializeField] GameObject statPointsPopUp;
    [SerializeField] UILabel statPoints;
    [SerializeField] UILabel statPoints2;
    /// <summary>
    /// Index of the rune in focus; changing it through ChangeRuneIndex restarts inputTimer.
    /// </summary>
    [SerializeField] int currentRuneIndex = 0;
    [SerializeField] private bool insertRune = true;    //has rune been inserted

    [SerializeField] TweenScale runeScreen;
    /// <summary>
    /// True while the ZoomOut coroutine runs; OpenRuneWeb ignores input meanwhile.
    /// </summary>
    bool zoomingOut = false;

    [SerializeField] TweenAlpha astraScreenFog;
    [SerializeField] TweenAlpha astraScreen;

    [SerializeField] private GameObject mainMenuButtons;

    /// <summary>
    /// Number of rune slots still to fill; SlotAssignment takes it from astra points and AddNewRune
    /// decrements it for each rune added.
    /// </summary>
    int insertCount = 0;
    /// <summary>
    /// -1 means idle. ProccessRuneWeb sets it to 0 and Update counts it up to 0.5 seconds, and
    /// OpenRuneWeb is ignored during that window.
    /// </summary>
    float delay = -1f;

    List<RuneTween> runePool;   //runes that do not have any specialization & have a chance of being marked common

    [SerializeField] List<TweenScale> zoomOut;

    //pan offset
    Vector3 panPos;
    Vector3 panPos1;

    //pick runes
    List<RuneManager.RuneType> consumedPool;

    [Header("Debug")]
    [SerializeField] float inputTimer = -1f;

    /// <summary>
    /// Set once PickRandStartingSlots has built the tree; ResetGame clears it so the next call
    /// rebuilds.
    /// </summary>
    bool loaded = false;

    [Header("Buttons")]
    [SerializeField] GameObject pc;
    [SerializeField] GameObject x360;
    [SerializeField] GameObject ps3;

    [Header("Colors")]
    [SerializeField] Color warriorColor;
    [SerializeField] Color rangerColor;
    [SerializeField] Color mageColor;
    [SerializeField] Color paladinColor;
    [SerializeField] Color rogueColor;
    [SerializeField] Color defaultColor;

    void Awake()
    {
        stats = this;

        consumedPool = new List<RuneManager.RuneType>();

        runePool = new List<RuneTween>();

        // The tree stays hidden until RandomTree or ResetGame activates it.
        pattern1.SetActive(false);

        foreach (RuneTween rt in parentPool1)
        {
            rt.LoadRuneState();
        }
    }

    public override void MainMenuBehaviour()
    {
        ResetGame();
    }

    public override void ResetBehaviour()
    {
        ResetGame();
    }

    public void AddEditorRunes(Transform[] runes)
    {

    }

    public void PickRandStartingSlots()
    {
        // Runs once per reset. RandomTree activates pattern1 first, so the starting runes are
        // always initialised here. Saved picks are applied only after the tree has been
        // regenerated, because regeneration disables every rune.
        if (loaded == false)
        {

            RandomTree();

            if (pattern1.activeSelf)
            {
                patten1Start.Start(runePool);
            }

            LoadSavedRunes();

            ReadyRunes();

            loaded = true;
        }
    }

    void ResetRuneTreeObjects()
    {
        if (pattern1.activeSelf)
        {
            patten1Start.Open();
        }
    }

    /// <summary>
    /// Maps a class name to its colour; Theif maps to rogueColor, and any other string, including
    /// None, returns white.
    /// </summary>
    public Color GetColor(string cType)
    {
        if (cType == RuneEnums.ClassType.Warrior.ToString())
        {
            return warriorColor;
        }
        else if (cType == RuneEnums.ClassType.Ranger.ToString())
        {
            return rangerColor;
        }
        else if (cType == RuneEnums.ClassType.Mage.ToString())
        {
            return mageColor;
        }
        else if (cType == RuneEnums.ClassType.Paladin.ToString())
        {
            return paladinColor;
        }
        else if (cType == RuneEnums.ClassType.Theif.ToString())
        {
            return rogueColor;
        }

        return Color.white;
    }

    public Color GetColor(RuneManager.RuneType rType)
    {
        // Looks up the rune's classType text in the rune data and maps it by the same rules as the
        // string overload.
        string cType = RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "classType");

        if (cType == RuneEnums.ClassType.Warrior.ToString())
        {
            return warriorColor;
        }
        else if (cType == RuneEnums.ClassType.Ranger.ToString())
        {
            return rangerColor;
        }
        else if (cType == RuneEnums.ClassType.Mage.ToString())
        {
            return mageColor;
        }
        else if (cType == RuneEnums.ClassType.Paladin.ToString())
        {
            return paladinColor;
        }
        else if (cType == RuneEnums.ClassType.Theif.ToString())
        {
            return rogueColor;
        }

        return Color.white;

    }

    public void ReadyRunes()
    {
        // Outside the tutorial each rune reloads its saved state; in the tutorial every rune is
        // reset and given its tutorial state instead.
        if (TutorialManager.tManager.IsTutorial() == false)
        {
            foreach (RuneTween rt in parentPool1)
            {
                rt.LoadRuneState();
            }
        }
        else
        {
            TutorialState(0f);
        }
    }

    public void TutorialState(float delay)
    {
        StartCoroutine(SetState(delay));
    }

    public void SelectVidyut()
    {
        // Tutorial states are reapplied after half a second; on gamepad the tutorial runes are
        // hovered right away.
        TutorialState(0.5f);

        if (InputManager.input.IsKeyboard() == false)
        {
            foreach (RuneTween rt in parentPool1)
            {
                if (rt.IsTutorialRune())
                {
                    rt.HoverOn();
                }
            }
        }
    }

    IEnumerator SetState(float delay)
    {
        // States are reset as soon as the coroutine starts, and tutorial states are applied only
        // after the delay.
        foreach (RuneTween rt in parentPool1)
        {
            rt.ResetState();
        }

        yield return new WaitForSeconds(delay);

        foreach (RuneTween rt in parentPool1)
        {
            rt.TutorialState();
        }
    }

    public void ChangeRuneIndex(int newIndex)
    {
        currentRuneIndex = newIndex;

        // Restarting the timer blocks input for 0.05 seconds after each index change.
        inputTimer = 0;
    }

    public bool CanTakeInput()
    {
        // inputTimer grows only while the rune screen is shown, so input is accepted 0.05 seconds
        // of shown time after the last index change.
        return inputTimer > 0.05f;
    }

    public int GetRuneIndex()
    {
        return currentRuneIndex;
    }

    public void ResetGame()
    {
        consumedPool.Clear();

        pattern1.SetActive(true);

        currentRuneIndex = 0;
        UpdateStats();
        ResetRunesUI(); //rune selection
        insertCount = 0;
        insertRune = true;
        // Clears any pending open/close debounce.
        delay = -1;

        loaded = false;
    }

    public bool GetInsertRune()
    {
        return insertRune;
    }

    public void UpdateStats()
    {
        ArmoryUI.armory.UpdateStats();

        int s = PlayerProgression.progress.GetAstraPoints();

        // The pop-up shows only when points are available, while both labels always show the
        // count, including 0.
        if (s > 0)
        {
            statPointsPopUp.SetActive(true);
        }
        else
        {
            statPointsPopUp.SetActive(false);
        }

        statPoints.text = s.ToString();
        statPoints2.text = statPoints.text;
    }

    void ResetSkillTree()
    {
        if (pattern1.activeSelf)
        {
            foreach (RuneTween rt in parentPool1)
            {
                rt.DisableRune();
            }
        }
    }

    public List<RuneManager.RuneType> GetPickedRunes()
    {
        return consumedPool;
    }

    public RuneEnums.ClassType GetRunType()
    {
        // Returns the class shared by every picked rune, or None when nothing is picked or the
        // classes differ. For picks [Warrior, Warrior] the result is Warrior; for [Warrior, Mage]
        // the second rune mismatches and None is returned. Enum.Parse throws if a rune's classType
        // text is not a ClassType name.
        RuneEnums.ClassType cType = RuneEnums.ClassType.None;

        foreach (RuneManager.RuneType rtype in consumedPool)
        {
            RuneEnums.ClassType rClass = (RuneEnums.ClassType)(Enum.Parse(typeof(RuneEnums.ClassType), RuneManager.rManager.FetchRuneDataStr(rtype.ToString(), "classType")));

            if (cType == RuneEnums.ClassType.None)
            {
                cType = rClass;
            }

            if (rClass != cType)
            {
                return RuneEnums.ClassType.None;
            }
        }

        return cType;
    }

    public void GenerateSkillTree(bool reset = false)
    {
        // On reset the starting runes are reopened before the tree is disabled and given new
        // types.
        if (reset)
        {
            ResetRuneTreeObjects();
        }

        ResetSkillTree();

        // Rune manager state is cleared before any tree rune asks for a new type.
        RuneManager.rManager.ClearRunes();

        if (pattern1.activeSelf)
        {
            foreach (RuneTween rt in parentPool1)
            {
                rt.SetRuneType(RuneManager.rManager.GetRune(rt));
            }
        }
    }

    public int GetSpellRuneCount()
    {
        int i = 0;

        if (pattern1.activeSelf)
        {
            foreach (RuneTween rt in parentPool1)
            {
                // Counts tree runes whose statType data equals the spell name; the result is 0
                // while the tree is hidden.
                string sType = RuneManager.rManager.FetchRuneDataStr(rt.GetRuneType().ToString(), "statType");

                if (sType == RuneEnums.StatType.spell.ToString())
                {
                    i++;
                }
            }
        }

        return i;
    }

    public void LoadSavedRunes()
    {
        // Saved picks are a colon-separated list of rune type names written by SaveRune: "A:B:"
        // yields ["A", "B"], and RemoveEmptyEntries drops the trailing empty entry. Every tree
        // rune whose current type name appears is selected.
        string runePicks = GameSave.LoadStrData(GameSave.DataType.RunesPicked);

        string[] runes = runePicks.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        if (runes.Length > 0)
        {
            if (pattern1.activeSelf)
            {
                foreach (RuneTween rt in parentPool1)
                {
                    for (int i = 0; i < runes.Length; i++)
                    {
                        if (runes[i].Equals(rt.GetRuneType().ToString()))
                        {
                            rt.Selection(true);
                        }
                    }
                }
            }
        }

        // Skin powers and chakras are loaded even when nothing was saved.
        LoadSkinPowers();

        Player.player.GetSkills().LoadChakras();
    }

    public void RefreshRuneTree()
    {
        if (pattern1.activeSelf)
        {
            foreach (RuneTween rt in parentPool1)
            {
                rt.Refresh();
            }
        }
    }

    void ResetRunesUI()
    {
        runePool.Clear();

        ResetRuneTreeObjects();
    }

    public void SelectRunes()
    {
        EnemyManager.eManager.PauseHUD(false);

        UpdateStats();
    }

    public void CloseStatsScreen()
    {
        EnemyManager.eManager.PauseHUD(true);
        GameManager.gManager.SetGameState(GameStates.GameState.Running);
    }

    public void OpenRuneWeb()
    {
        // Ignored during the zoom-out and for 0.5 seconds after the last toggle.
        if (zoomingOut)
        {
            return;
        }

        if (delay != -1f)
        {
            return;
        }

        currentRuneIndex = 0;

        Player.player.GetPlayerEffects().RemoveStun();

        Player.player.GetSFX().RuneScreen();

        ProccessRuneWeb();

        ReadyRunes();
    }

    void ProccessRuneWeb()
    {
        // The debounce starts before the early returns, so a blocked attempt still opens the 0.5
        // second window.
        delay = 0;

        if (EnemyManager.eManager.GetCreatureCount() > 0)
        {
            return;
        }

        if (ArmoryUI.armory.IsOpen())
        {
            return;
        }

        Player.player.ForceIdle();

        PlayerProgression.progress.NotifyOff();

        // Works as a toggle: an open rune screen zooms out and a closed one opens. In the tutorial
        // the screen can be closed only from the VidyutSelected state on.
        if (showRunes.activeInHierarchy)
        {
            if (TutorialManager.tManager.IsTutorial())
            {
                if (TutorialManager.tManager.IsStateGreaterThanEqualTo(TutorialManager.TutorialState.VidyutSelected))
                {
                    StartCoroutine(ZoomOut());
                }
            }
            else
            {
                StartCoroutine(ZoomOut());
            }
        }
        else
        {
            foreach (TweenScale ts in zoomOut)
            {
                ts.ResetToBeginning();
                ts.PlayForward();
            }

            GameCam.cam.ToggleCam(false);

            UpdateStats();

            astraScreen.ResetToBeginning();

            GameManager.gManager.SetGameState(GameStates.GameState.InGameMenu);
            EnemyManager.eManager.PauseHUD(false);
            EnemyManager.eManager.DeathFog(true);
            showRunes.SetActive(true);
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.ShastraTypes, -1f);
            ArmoryUI.armory.Close();

            runeScreen.ResetToBeginning();
            runeScreen.PlayForward();

            Player.player.ForcePlayIdle();

            // Both pan layers start at the origin on open, and Update lerps them from here.
            starBG1.transform.localPosition = Vector3.zero;
            panNode.transform.localPosition = Vector3.zero;
        }
    }

    IEnumerator ZoomOut()
    {
        // The RuneScreenOut state covers the 0.4 second reverse animation, after which the game
        // runs again and the screen is hidden; zoomingOut blocks reopening meanwhile.
        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Move2, -1f);

        zoomingOut = true;
        GameCam.cam.ToggleCam(true);

        GameManager.gManager.SetGameState(GameStates.GameState.RuneScreenOut);
        EnemyManager.eManager.DeathFog(false);

        runeScreen.PlayReverse();

        foreach (TweenScale ts in zoomOut)
        {
            ts.PlayReverse();
        }

        astraScreenFog.duration = 1f;

        astraScreen.PlayForward();
        astraScreenFog.PlayReverse();

        yield return new WaitForSeconds(0.4f);

        GameManager.gManager.SetGameState(GameStates.GameState.Running);
        EnemyManager.eManager.PauseHUD(true);
        showRunes.SetActive(false);
        zoomingOut = false;
    }

    public void Advance()
    {
        ArmoryUI.armory.CloseArmory();

        // The screen is hidden and the game resumed only when no rune slots remain.
        if (insertCount > 0)
        {

        }
        else
        {
            showRunes.SetActive(false);
            CloseStatsScreen();
        }
    }

    public void PanOffset(Vector3 pos)
    {
        // Pan offsets are ignored before the SelectVidyut tutorial state.
        if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.SelectVidyut) == false)
        {
            panPos = pos;
        }
    }

    public void PanOffsetStar1(Vector3 pos)
    {
        if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.SelectVidyut) == false)
        {
            panPos1 = pos;
        }
    }

    public void SaveRune(string rune)
    {
        string rPicks = GameSave.LoadStrData(GameSave.DataType.RunesPicked);

        // Each pick is appended with a trailing colon, so a rune picked twice appears twice.
        rPicks += rune + ":";

        GameSave.SaveData(GameSave.DataType.RunesPicked, rPicks);
    }

    public void RuneSelected(RuneManager.RuneType selectedRune, bool force, bool save = false)
    {
        // Health is sampled before the rune is applied, and the difference afterwards is passed to
        // SetBaseAttributes: 100 before and 120 after gives 20.
        float health = Player.player.GetAttribute().Health;

        if (save == true)
        {
            SaveRune(selectedRune.ToString());

            AnalyticsManager.manager.RunePicked(selectedRune);
        }

        //record progress
        if (RuneManager.rManager.IsRuneUnlocked(selectedRune) == false && selectedRune.ToString().Contains("Upgrade") == false)
        {
            // New-rune and codex entries are recorded only for runes not yet unlocked whose names
            // lack "Upgrade".
            GameSave.SetData(selectedRune.ToString(), GameSave.DataType.NewRunes);
            GameSave.SetData(selectedRune.ToString(), GameSave.DataType.RuneCodex);
        }

        GameSave.SetProgression(selectedRune.ToString(), GameSave.DataType.RuneProgress);

        Player.player.GetSpell().SpellPicked(selectedRune);

        AddNewRune(selectedRune);

        RuneStatManager.runeStat.IncrementStat(selectedRune, force);

        health = Player.player.GetAttribute().Health - health;

        Player.player.SetBaseAttributes(health, false);

        // AddNewRune set insertRune to true; it is cleared here once the pick is fully applied.
        insertRune = false;

        UpdateStats();

        Player.player.GetSkills().ShieldUpdate();

        // Skin unlocks are checked for these three classes after this pick has been counted.
        UnlockCharacterCheck(RuneEnums.ClassType.Ranger);
        UnlockCharacterCheck(RuneEnums.ClassType.Mage);
        UnlockCharacterCheck(RuneEnums.ClassType.Paladin);
    }

    public Color GetClassColor(string classtype)
    {
        Color color = Color.white;

        if (classtype == RuneEnums.ClassType.Warrior.ToString())
        {
            color = warriorColor;
        }
        else if (classtype == RuneEnums.ClassType.Ranger.ToString())
        {
            color = rangerColor;
        }
        else if (classtype == RuneEnums.ClassType.Mage.ToString())
        {
            color = mageColor;
        }
        else if (classtype == RuneEnums.ClassType.Paladin.ToString())
        {
            color = paladinColor;
        }
        else if (classtype == RuneEnums.ClassType.Theif.ToString())
        {
            color = rogueColor;
        }

        return color;
    }

    public bool IsRuneScreenOpen()
    {
        return showRunes.activeInHierarchy;
    }

    public void RandomTree()
    {
        pattern1.SetActive(true);
    }

    public void HoverOff()
    {
        if (pattern1.activeSelf)
        {
            foreach (RuneTween rt in parentPool1)
            {
                rt.HoverOff();
            }
        }
    }

    void FixedUpdate()
    {
        if (showRunes.activeInHierarchy)
        {
            UIUpdate();
        }
    }

    public override void Update()
    {
        if (delay >= 0)
        {
            delay += Time.deltaTime;

            if (delay >= 0.5f)
            {
                delay = -1;
            }
        }

        // The rune input toggles the web when the screen is shown or the game is running, once the
        // tutorial has reached ShastraScreen.
        if ((showRunes.activeInHierarchy || GameManager.gManager.GetGameState() == GameStates.GameState.Running)
            && !TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.ShastraScreen) && InputManager.input.GetProcess().Rune())
        {
            OpenRuneWeb();
        }

        if (showRunes.activeInHierarchy)
        {
            inputTimer += Time.deltaTime;


            // Each frame moves a fraction deltaTime*2 of the remaining distance toward the negated
            // pan offset. At 60 fps that is about 3.3%, so the motion eases out.
            panNode.transform.localPosition = Vector3.Lerp(panNode.transform.localPosition, panPos * -1f, Time.deltaTime * 2f);
            starBG1.transform.localPosition = Vector3.Lerp(starBG1.transform.localPosition, panPos1 * -1f, Time.deltaTime * 2f);
        }
    }

    #region runePooling

    //common runes
    public void AddSlots(RuneEnums.ClassType classType, List<RuneTween> commonSlots)
    {
        // Empty lists are ignored; classType is not read, and the same slot can be added more than
        // once.
        if (commonSlots.Count <= 0)
        {
            return;
        }

        runePool.AddRange(commonSlots);
    }

    public bool IsRuneEligible(RuneEnums.ClassType classType, RuneTween rt)
    {
        // Eligibility depends only on membership in runePool.
        if (runePool.Contains(rt))
        {
            return true;
        }

        return false;
    }
    #endregion

    public void SlotAssignment()
    {
        insertRune = true;
        // The number of slots to fill equals the current astra points, and insertRune is set so a
        // rune can be inserted.
        insertCount = PlayerProgression.progress.GetAstraPoints();
    }

    void UnlockCharacterCheck(RuneEnums.ClassType _class)
    {
        // A class counts as unlocked when every non-upgrade tree rune of that class is selected. A
        // class with no such runes in the tree also counts, so NewSkinUnlocked is called for it on
        // every check.
        IEnumerable<RuneTween> rts = parentPool1;

        bool unlocked = true;

        foreach (RuneTween rt in rts)
        {
            if (rt.GetClassType() == _class)
            {
                if (rt.IsUpgradeRune() == false)
                {
                    if (rt.IsSelected() == false)
                    {
                        unlocked = false;
                        break;
                    }
                }
            }
        }

        if (unlocked)
        {
            UIManager.manager.NewSkinUnlocked(_class);
        }
    }

    bool AddNewRune(RuneManager.RuneType rType, bool spellReplaced = false)
    {
        RuneEnums.ClassType cType = (RuneEnums.ClassType)(Enum.Parse(typeof(RuneEnums.ClassType), RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "classType")));

        string testst = RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "statType");

        // Spell runes are added as new spells unless spellReplaced is set.
        if (testst == RuneEnums.StatType.spell.ToString() && spellReplaced == false)
        {
            Player.player.GetSkills().AddNewSpell(rType);
        }

        consumedPool.Add(rType);

        UpdateStats();

        insertRune = true;

        string statType = RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "statType");

        Player.player.GetSkills().SetSkill(rType);

        // Passive runes also become aura buffs.
        if (statType == RuneEnums.StatType.passive.ToString())
        {
            playerAura.AddBuff(rType);
        }

        // If slots are left after this one, the count is reread from astra points and rune
        // selection resumes; if none are left, nothing more happens.
        insertCount--;

        if (insertCount <= 0)
        {

        }
        else
        {
            SlotAssignment();

            SelectRunes();
        }

        return true;
    }

    public string GetRuneValueStr(RuneManager.RuneType newRune)
    {
        string runeType = newRune.ToString();

        string valueInString = string.Empty;

        valueInString = RuneManager.rManager.FetchRuneDataStr(runeType, "value");

        return valueInString;
    }

    public string GetRuneBaseValueStr(RuneManager.RuneType newRune)
    {
        string runeType = newRune.ToString();

        string valueInString = string.Empty;

        valueInString = RuneManager.rManager.FetchRuneDataStr(runeType, "baseValue");

        return valueInString;
    }

    void UIUpdate()
    {
        // Shows exactly one prompt set for each recognised device; for other devices the current
        // prompts stay as they are.
        if (InputManager.input.IsX360() || InputManager.input.IsXBone())
        {
            x360.SetActive(true);
            ps3.SetActive(false);
            pc.SetActive(false);
        }
        else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
        {
            x360.SetActive(false);
            ps3.SetActive(true);
            pc.SetActive(false);
        }
        else if (InputManager.input.IsKeyboard())
        {
            x360.SetActive(false);
            ps3.SetActive(false);
            pc.SetActive(true);
        }
    }

    public void PopUpOff()
    {
        popUp.Off();
    }

    void LoadSkinPowers()
    {
        // Only the Mage skin loads these. The RandomMagic value is split on colons and needs at
        // least five entries: two integers for InitRandMagic, then lightning, meteor and twister
        // damage parsed with the invariant culture. So "3:5:1.5:2:2.5" gives InitRandMagic(3, 5)
        // and damages 1.5, 2 and 2.5.
        if (AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Mage)
        {
            string skillInfo = GetRuneValueStr(RuneManager.RuneType.RandomMagic);
            char[] entrySeperator = { ':' };
            string[] info = skillInfo.Split(entrySeperator, StringSplitOptions.RemoveEmptyEntries);

            Player.player.GetAttribute().InitRandMagic(int.Parse(info[0]), int.Parse(info[1]));

            Player.player.GetAttribute().RandomLightningDmg = float.Parse(info[2], CultureInfo.InvariantCulture);
            Player.player.GetAttribute().RandomMeteorDmg = float.Parse(info[3], CultureInfo.InvariantCulture);
            Player.player.GetAttribute().RandomTwisterDmg = float.Parse(info[4], CultureInfo.InvariantCulture);
        }
    }
}
