/*
 * Drives one node of the rune web: its look in three states, its selection, and controller
 * navigation between neighbouring nodes. SetRuneType gives the node a rune, saves it, picks its
 * texture and pushes a derived rune down the upgradeRune chain. LoadRuneState or TutorialState
 * then choose one of the serialized RuneState looks and apply it through StateChanger. Focus is
 * shared through the StatsScreen rune index. HoverOn writes this node's index, and only the node
 * whose index matches reads stick and confirm input in Update. Selection spends astra points,
 * marks the node picked and opens its pathSlots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class RuneTween : MonoBehaviour
{
    [SerializeField]
    [Header("ID")]
    private int runeIndex;

    [Space(5)]
    [Header("Basic")]
    [SerializeField]
    private RuneEnums.Variant variant;
    [SerializeField]
    private UISprite line;
    [SerializeField]
    private RuneEnums.SlotRarity slotR;
    [SerializeField]
    private int requiredLevel;
    [SerializeField]
    private RuneEnums.ClassType cType;
    [SerializeField]
    private RuneManager.RuneType rType;
    [SerializeField]
    private bool isTutorialRune;

    [Header("States")]
    [SerializeField]
    private RuneState notAvailable;
    [SerializeField]
    private RuneState available;
    [SerializeField]
    private RuneState picked;

    [Header("States Components")]
    [SerializeField]
    private UISprite sprite;
    [SerializeField]
    private RuneScreenPopUp popUp;
    [SerializeField]
    private Transform popUpPos;
    [SerializeField]
    private ParticleSystem selectionParticle;
    [SerializeField]
    private ParticleSystem forgeParticle;
    [SerializeField]
    private GameObject runeSelector; //selection square
    [SerializeField]
    private List<GameObject> particles; //star picked particle
    [SerializeField]
    private List<UISprite> sprites;
    [SerializeField]
    private List<TweenScale> runeScale;
    [SerializeField]
    private List<TweenAlpha> runeAlpha;
    [SerializeField]
    private List<RuneColor> runeColors;

    [Header("Rune Nodes")]
    [SerializeField]
    private RuneTween leftSlot;
    [SerializeField]
    private RuneTween rightSlot;
    [SerializeField]
    private RuneTween upSlot;
    [SerializeField]
    private RuneTween downSlot;
    [SerializeField]
    private List<RuneTween> pathSlots;

    [Header("Panning Offset")]
    [SerializeField]
    private Vector3 runePanOffset;
    [SerializeField]
    private Vector3 star1PanOffset;

    [SerializeField]
    [Header("Passives / Actives")]
    private List<GameObject> spellList;
    [SerializeField]
    private List<GameObject> nonspellList;

    /// <summary>
    /// Set only by Selection and cleared only by DisableRune. A selected node ignores SetRuneType
    /// and takes the picked look.
    /// </summary>
    private bool selected;
    /// <summary>
    /// True during the 0.4 s OpenHover wait, and keeps Update from reading input meanwhile.
    /// </summary>
    private bool isAnimating;
    /// <summary>
    /// Chosen in SetRuneType from the rune's statType data. It decides whether the spellList or the
    /// nonspellList objects are shown.
    /// </summary>
    private bool isSpellRune;

    [Header("Upgrades")]
    [SerializeField]
    private RuneTween parentRune;

    /// <summary>
    /// Astra points one pick costs. Awake sets it to 1, and no other code here changes it.
    /// </summary>
    private int pointsRequired = 1;

    [SerializeField]
    private RuneTween upgradeRune;
    private bool hide = true;
    private Color ogColor = Color.black;

    private void Awake()
    {
        pointsRequired = 1;
        LoadYourColors();
    }

    /// <summary>
    /// Index 0 marks the default node. That node takes focus on enable, on keyboard-control events,
    /// and when input switches away from keyboard.
    /// </summary>
    public bool IsDefaultRune()
    {
        if (runeIndex == 0)
        {
            return true;
        }
        return false;
    }

    private void LoadYourColors()
    {
        foreach(var x in runeColors)
        {
            x.SetColor(StatsScreen.stats.GetColor(cType.ToString()));
        }
    }

    public bool IsTutorialRune()
    {
        return isTutorialRune;
    }

    public int GetReqLevel()
    {
        return requiredLevel;
    }

    /// <summary>
    /// Upgrade nodes unlock two levels after their parent, so a parent at level 4 gives 6. Nodes
    /// without a parent keep the serialized value.
    /// </summary>
    private void SetReqLevel()
    {
        if(parentRune != null)
        {
            requiredLevel = parentRune.GetReqLevel() + 2;
        }
    }

    public RuneEnums.Variant GetVariant()
    {
        return variant;
    }

    private void OnEnable()
    {
        // The activeInHierarchy check guards StartCoroutine, which needs an active object.
        // Non-default nodes just hide their selection square.
        if(IsDefaultRune() && gameObject.activeInHierarchy)
        {
            StartCoroutine(OpenHover());
        }
        else
        {
            runeSelector.SetActive(false);
        }

        // Handlers are added here and removed in OnDisable, so a disabled node gets no focus or
        // input events.
        EventManager.runefocus += HoverOff;
        EventManager.inputChanged += InputChanged;
        EventManager.keyboardControl += KeyboardControl;
    }

    private void OnDisable()
    {
        EventManager.runefocus -= HoverOff;
        EventManager.inputChanged -= InputChanged;
        EventManager.keyboardControl -= KeyboardControl;
    }

    IEnumerator OpenHover()
    {
        if (runeIndex == 0)
        {
            StatsScreen.stats.PanOffset(runePanOffset);
            StatsScreen.stats.PanOffsetStar1(star1PanOffset);
        }
        // Update returns early while this flag is set, so the 0.4 s wait also blocks navigation
        // from this node.
        isAnimating = true;
        yield return new WaitForSeconds(0.4f);
        isAnimating = false;
        // After the wait the node is highlighted only if the input manager allows button
        // highlighting; otherwise its selector is cleared.
        if (InputManager.input.CanHighlightButton())
        {
            HoverOn();
        }
        else
        {
            HoverOff();
        }
    }

    private void KeyboardControl()
    {
        if (IsDefaultRune())
        {
            HoverOn();
        }
    }

    private void ActivateRunes()
    {
        foreach (var x in spellList)
        {
            x.SetActive(isSpellRune);
        }

        foreach (var y in nonspellList)
        {
            y.SetActive(!isSpellRune);
        }
    }

    public bool IsSelected()
    {
        return selected;
    }

    public bool IsUpgradeRune()
    {
        return parentRune != null;
    }

    public bool IsNodeEligible()
    {
        // A node with a parent needs that parent picked first.
        if(parentRune != null && !parentRune.IsSelected())
        {
            return false;
        }

        // The player's level must be strictly above requiredLevel. With requiredLevel 6, level 6
        // fails and level 7 passes.
        if (requiredLevel >= PlayerProgression.progress.GetAsuraLevel())
        {
            return false;
        }

        return true;
    }

    public Vector3 GetPosition()
    {
        return popUpPos.position;
    }

    public void LoadRuneState()
    {
        // Precedence is picked, then available (enough points and eligible), then not available.
        // The check then cascades down the upgradeRune chain, so each upgrade node refreshes after
        // its parent.
        bool enoughPoints = GetPoints() >= pointsRequired;
        if (selected) //selected
        {
            StateChanger(picked);
        }
        else if(enoughPoints && IsNodeEligible()) //available
        {
            StateChanger(available);
        }
        else
        {
            StateChanger(notAvailable); //not available
        }

        if (upgradeRune != null)
        {
            upgradeRune.LoadRuneState();
        }
    }

    public RuneEnums.SlotRarity GetSlot()
    {
        return slotR;
    }

    public void DisableRune()
    {
        // Clears the selection and the rune, reloads the look, which can now only be available or
        // not available, and repeats this down the upgrade chain.
        selected = false;
        rType = RuneManager.RuneType.None;
        LoadRuneState();
        runeSelector.SetActive(false);
        if(forgeParticle != null)
        {
            forgeParticle.gameObject.SetActive(false);
        }

        if(upgradeRune != null)
        {
            upgradeRune.DisableRune();
        }
    }

    public void OpenRune()
    {
        this.gameObject.SetActive(true);
    }

    public RuneEnums.ClassType GetClassType()
    {
        return cType;
    }

    public string GetSlotRarity()
    {
        return slotR.ToString();
    }

    public void RuneSelect(bool enable)
    {
        runeSelector.SetActive(enable);
    }

    /// <summary>
    /// Rewinds every scale tween and zeroes every alpha tween, then disables them all without
    /// playing.
    /// </summary>
    public void HideRune()
    {
        foreach(var x in runeScale)
        {
            x.ResetToBeginning();
            x.enabled = false;
        }

        foreach(var x in runeAlpha)
        {
            x.value = 0f;
            x.enabled = false;
        }
    }

    void StateChanger(RuneState rs)
    {
        // Uncoloured states use a fixed grey; coloured ones use the class colour from StatsScreen.
        if (!rs.colored)
        {
            sprite.color = OgreUltis.OgreColor(100f, 100f, 100f, 255f);
        }
        else
        {
            sprite.color = StatsScreen.stats.GetColor(cType.ToString());
        }
        foreach(var x in runeAlpha)
        {
            x.value = 1f;
        }

        // Animated states replay the scale and alpha tweens from the start; static states rewind
        // and disable them.
        if (rs.animate)
        {
            foreach (var x in runeScale)
            {
                x.PlayForward();
            }
            foreach (var x in runeAlpha)
            {
                x.ResetToBeginning();
                x.PlayForward();
            }
        }
        else
        {
            foreach (var x in runeScale)
            {
                x.ResetToBeginning();
                x.enabled = false;
            }
            foreach (var x in runeAlpha)
            {
                x.ResetToBeginning();
                x.enabled = false;
            }
        }
        
        if (rs.colored) //slot color
        {
            foreach(var x in sprites)
            {
                x.color = StatsScreen.stats.GetColor(cType.ToString());
            }
        }
        else
        {
            foreach(var x in sprites)
            {
                x.color = OgreUltis.OgreColor(117f, 117f, 117f, 255f);
            }
        }

        // Star particles show only in states that animate.
        foreach (var x in particles) //turn on particles when active
        {
            x.SetActive(rs.animate);
        }

        // Both branches leave the line alpha at 0 and differ only in colour. The 0.2 s delayed
        // path is used only while the object is active, since a coroutine can't run otherwise.
        if (rs.lineSelected)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayLine());
            }
            else
            {
                if (line != null)
                {
                    line.color = StatsScreen.stats.GetColor(cType.ToString());
                    line.alpha = 0f;
                }
            }
        }
        else
        {
            if (line != null)
            {
                line.color = OgreUltis.OgreColor(100f, 100f, 100f, 0f);
                line.alpha = 0f;
            }
        }
    }

    IEnumerator DelayLine()
    {
        yield return new WaitForSeconds(0.2f);
        if (line != null)
        {
            line.color = StatsScreen.stats.GetColor(cType.ToString());
            line.alpha = 0f;
        }
    }

    /// <summary>
    /// Picks the closest tagged rune node within 90 degrees of the input direction, as seen from
    /// this node, and skips this node itself. A node 999 or more units away is never picked. The
    /// result is null when no node qualifies.
    /// </summary>
    public RuneTween NearestRuneTween(Vector3 input)
    {
        GameObject[] runeNodes = GameObject.FindGameObjectsWithTag(Tags.Tag.RuneNode.ToString());
        float dist = 999f;
        RuneTween hitObject = null;

        for (int i = 0; i < runeNodes.Length; i++)
        {
            Vector3 diff = runeNodes[i].transform.position - transform.position;
            float curDistance = Vector3.Angle(diff, input);
            float secDistance = Vector3.Distance(transform.position, runeNodes[i].transform.position);

            if (secDistance < dist && curDistance <= 90f && runeNodes[i] != this.gameObject)
            {
                dist = secDistance;
                hitObject = runeNodes[i].GetComponent<RuneTween>();
            }
        }

        return hitObject;
    }

    public void HoverOn()
    {
        // Before the SelectVidyut tutorial step, hovering does nothing.
        if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.SelectVidyut)) { return; }
        InputManager.input.RegisterInput();
        EventManager.eManager.RuneFocusChange();

        // Writing this node's index makes it the one node whose Update reads input.
        StatsScreen.stats.ChangeRuneIndex(runeIndex);

        RuneSelect(true);
        StatsScreen.stats.PanOffset(runePanOffset);
        StatsScreen.stats.PanOffsetStar1(star1PanOffset);

        // Passing the node itself lets the popup show the unlock hint and the required level.
        popUp.OpenRune(this);

        ArmoryUI.armory.UpdateRuneStat(this);
    }

    public void PopUpOff()
    {
        popUp.Off();
    }

    public void HoverOff()
    {
        RuneSelect(false);
    }

    int GetPoints()
    {
        return PlayerProgression.progress.GetAstraPoints();
    }

    public RuneManager.RuneType GetRuneType()
    {
        return rType;
    }

    public void Forge()
    {
        // Only nodes with a forge particle react. The node is shown with a fresh texture in the
        // not-available look, and the TweenAlpha on this object plays forward.
        if (forgeParticle != null)
        {
            this.gameObject.SetActive(true);
            Refresh();
            StateChanger(notAvailable);
            GetComponent<TweenAlpha>().PlayForward();
        }
    }

    public void ForgePrep()
    {
        // Only nodes with a selection particle rewind their own TweenAlpha and drop their
        // selector.
        if(selectionParticle != null)
        {
            GetComponent<TweenAlpha>().ResetToBeginning();
            HoverOff();
        }
    }

    public void Selection(bool force=false)
    {
        // During the tutorial, only tutorial runes can be picked, and only from the SelectVidyut
        // step onward.
        if (TutorialManager.tManager.IsTutorial())
        {
            if(!IsTutorialRune() || TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.SelectVidyut))
            {
                return;
            }
        }

        // An unforced pick needs a class, must not be picked already, must be eligible and needs
        // enough points. Only unforced picks get the flash, camera shake and sound. A forced pick
        // skips all of this but still spends pointsRequired.
        if (!force)
        {
            if (cType == RuneEnums.ClassType.None) return;
            if (selected) return;

            if (!IsNodeEligible()) return;

            int points = GetPoints();
            if (points < pointsRequired) return;
            UIManager.manager.Flash(0.15f);
            GameCam.cam.ShakeCam();
            Player.player.GetSFX().RuneSelect();
        }
    
        selectionParticle.Play();
        if (forgeParticle != null)
        {
            forgeParticle.gameObject.SetActive(true);
        }
        Player.player.GetPlayerAttack().DisableAttack();

        StatsScreen.stats.AddSlots(cType, pathSlots);

        selected = true;
        StatsScreen.stats.RuneSelected(rType, false, !force);
        PlayerProgression.progress.UseAstra(pointsRequired);


        // Each path slot is shown and its texture reloaded, so the nodes beyond this one appear
        // once it is picked.
        foreach (var x in pathSlots)
        {
            x.OpenRune();
            x.LoadTexture();
        }

        StatsScreen.stats.ReadyRunes();
        EventList.eventList.RunePicked(RuneManager.rManager.FetchRuneDataStr(rType.ToString(),"name"),StatsScreen.stats.GetClassColor(cType.ToString()).ToHexStringRGB());
        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.VidyutSelected);

        // AutoClose needs an active object. One second later it returns to the rune web, but only
        // for a tutorial rune while the tutorial and the rune screen are still open.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(AutoClose());
        }
        ArmoryUI.armory.UpdateRuneStat(this);

    }

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(1f);
        if(IsTutorialRune() && TutorialManager.tManager.IsTutorial() && StatsScreen.stats.IsRuneScreenOpen())
        {
            StatsScreen.stats.OpenRuneWeb();
        }
    }

    public void SetRuneType(RuneManager.RuneType rune)
    {
        // A picked node keeps its rune.
        if (selected) return;
        rType = rune;
        // The enum's zero value hides the node; any other rune shows it.
        if(rType != 0)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        // The rune name is saved under two keys built from a data type name and the index, for
        // example RuneSlot3 and SaveRuneSlot3 for index 3. GetLastRune and GetSavedRune read these
        // keys back.
        GameSave.SaveData(GameSave.DataType.RuneSlot.ToString() + runeIndex.ToString(), rType.ToString());
        GameSave.SaveData(GameSave.DataType.SaveRuneSlot.ToString() + runeIndex.ToString(), rType.ToString());
        LoadTexture();

        isSpellRune = false;
        // Only a statType of exactly "spell" counts as a spell rune.
        if (RuneManager.rManager.FetchRuneDataStr(rune.ToString(),"statType").Equals("spell"))
        {
            isSpellRune = true;
        }
        ActivateRunes();

        // The upgrade node receives the rune that the upgrade lookup derives from this node, and
        // this recurses down the chain. This node's SetReqLevel runs only after its children have
        // finished.
        if (upgradeRune != null)
        {
            upgradeRune.SetRuneType(RuneManager.rManager.GetUpgrade().Upgrade(this));
        }

        SetReqLevel();
    }

    public void Refresh()
    {
        LoadTexture();
    }

    void LoadTexture()
    {
        // A node with no rune falls back to the generic star sprite. Otherwise the sprite name
        // comes from the rune's texture data.
        if (rType == RuneManager.RuneType.None)
        {
            sprite.spriteName = "StarTex"; //hardcode
        }
        else
        {
            sprite.spriteName = RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "texture");
        }
    }

    public string GetLastRune()
    {
        return GameSave.LoadStrData(GameSave.DataType.RuneSlot.ToString() + runeIndex.ToString());
    }

    public string GetSavedRune()
    {
        return GameSave.LoadStrData(GameSave.DataType.SaveRuneSlot.ToString() + runeIndex.ToString());
    }

    public int GetRuneIndex()
    {
        return runeIndex;
    }

    void Update()
    {
        // Input is read only by the focused node, after the hover wait, when both screens accept
        // input and the tutorial has reached SelectVidyut.
        if (isAnimating) return;
        if (StatsScreen.stats.GetRuneIndex() != runeIndex) return;
        if (!StatsScreen.stats.CanTakeInput() || !InputManager.input.CanTakeInput()) return;
        if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.SelectVidyut)) return;
        float joyStickX = InputManager.input.GetAxis().GetHorizontal();
        float joyStickY = InputManager.input.GetAxis().GetVertical();
        float dPadX = InputManager.input.GetAxis().GetDpadX();
        float dPadY = InputManager.input.GetAxis().GetDpadY();

        // At most one move happens per frame, checked in the order right, left, up, down. Stick
        // and d-pad share each check, so a diagonal push moves sideways before up or down.
        if ((joyStickX > 0f || dPadX > 0f) && rightSlot != null)
        {
            GoRight();
        }
        else if ((joyStickX < 0f || dPadX < 0f) && leftSlot != null)
        {
            GoLeft();
        }
        else if ((joyStickY > 0f || dPadY > 0f) && upSlot != null)
        {
            GoUp();
        }
        else if ((joyStickY < 0f || dPadY < 0f) && downSlot != null)
        {
            GoDown();
        }

        // Confirm picks this node through the normal, unforced checks.
        if (InputManager.input.GetProcess().IsConfirm())
        {
            Selection();
        }
    }

    public void GoUp()
    {
        // Moves only to a neighbour that is active in the hierarchy. A hidden neighbour blocks the
        // move and plays no sound.
        if(upSlot != null && upSlot.gameObject.activeInHierarchy)
        {
            upSlot.HoverOn();
            UISFX.sfx.Navigate();
        }
    }

    public void GoDown()
    {
        if (downSlot != null && downSlot.gameObject.activeInHierarchy)
        {
            downSlot.HoverOn();
            UISFX.sfx.Navigate();
        }
    }

    public void GoLeft()
    {
        if (leftSlot != null && leftSlot.gameObject.activeInHierarchy)
        {
            leftSlot.HoverOn();
            UISFX.sfx.Navigate();
        }
    }

    public void GoRight()
    {
        if (rightSlot != null && rightSlot.gameObject.activeInHierarchy)
        {
            rightSlot.HoverOn();
            UISFX.sfx.Navigate();
        }
    }

    private void OnClick()
    {
        Selection();
    }

    private void OnHover(bool isOver)
    {
        // Reacts only under mouse control. Leaving the node sets the shared index to -1, closes
        // the popup and clears the armory stat.
        if(InputManager.input.GetPCControl() == InputSources.PCControl.Mouse)
        {
            if (isOver)
            {
                HoverOn();
            }
            else
            {
                StatsScreen.stats.ChangeRuneIndex(-1);
                PopUpOff();
                HoverOff();
                ArmoryUI.armory.UpdateRuneStat(null);
            }
        }
    }

    public void InputChanged()
    {
        if (!InputManager.input.IsKeyboard())
        {
            if (IsDefaultRune())
            {
                HoverOn();
            }
        }
    }

    public void ResetState()
    {
        StateChanger(notAvailable);
    }

    public void TutorialState()
    {
        // A tutorial rune, from SelectVidyut onward, shows picked or available. If it is neither
        // picked nor affordable, its look is left unchanged. In each class's own tutorial step,
        // nodes of the matching class show as available. Every other case is not available.
        bool enoughPoints = GetPoints() >= pointsRequired;
        if (isTutorialRune && TutorialManager.tManager.IsStateGreaterThanEqualTo(TutorialManager.TutorialState.SelectVidyut))
        {
            if (selected) //selected
            {
                StateChanger(picked);
            }
            else if (enoughPoints)
            {
                StateChanger(available);
            }
        }
        else if(GetClassType() == RuneEnums.ClassType.Warrior && TutorialManager.tManager.GetState() == TutorialManager.TutorialState.Yodha)
        {
            StateChanger(available);
        }
        else if (GetClassType() == RuneEnums.ClassType.Ranger && TutorialManager.tManager.GetState() == TutorialManager.TutorialState.Chalak)
        {
            StateChanger(available);
        }
        else if (GetClassType() == RuneEnums.ClassType.Paladin && TutorialManager.tManager.GetState() == TutorialManager.TutorialState.Bal)
        {
            StateChanger(available);
        }
        else if (GetClassType() == RuneEnums.ClassType.Mage && TutorialManager.tManager.GetState() == TutorialManager.TutorialState.Mantra)
        {
            StateChanger(available);
        }
        else
        {
            StateChanger(notAvailable);
        }
    }

}
