/*
 * Drives the player's spell and buff interface. Active spells live in two lists of buttons, one
 * for the radial dial and one for the HUD, paired by index. Passive, triggered and consumable
 * buffs fill three slot lists. Controller hotkeys are picked from per-platform, per-controller
 * lists, assigned to the spell slots and swapped from the dial. Events from EventManager pause and
 * resume buff timers, reset everything on the main menu and reassign keys when the input device
 * changes. Update runs the dial, which opens, picks a start button from the right stick, casts on
 * confirm and rebinds keys. Per-slot chakra values are saved and loaded through GameSave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;

/// <summary>
/// Hotkey lists for each controller on the branch used when the input is neither Linux nor Mac.
/// NextHotKey, KeyPressed and GetKey convert them with InputManager.GetKeyCode. During the tutorial
/// KeyPressed reads index 2, so any list in use then needs at least three entries.
/// </summary>
[Serializable]
public class ControllerKeys
{
    [Header("X360 HotKeys")]
    public List<InputSources.X360Enum> hotKeyCodes;
    [Header("PS3 HotKeys")]
    public List<InputSources.PS3Enum> hotKeyPS3Codes;
    [Header("PS4 HotKeys")]
    public List<InputSources.PS4Enum> hotKeyPS4Codes;
}

/// <summary>
/// Mac counterpart of ControllerKeys, read only when InputManager reports MAC, with one list per
/// controller type.
/// </summary>
[Serializable]
public class ControllerKeysMAC
{
    [Header("X360 HotKeys")]
    public List<InputSources.XboxEnumMac> hotKeyCodes;
    [Header("PS3 HotKeys")]
    public List<InputSources.PS3EnumMac> hotKeyPS3Codes;
    [Header("PS4 HotKeys")]
    public List<InputSources.PS4EnumMac> hotKeyPS4Codes;
}

/// <summary>
/// Linux counterpart, where X360 and Xbox One share hotKeyCodes and PS3 and PS4 share
/// hotKeyPSCodes.
/// </summary>
[Serializable]
public class ControllerKeysLinux
{
    [Header("X360 HotKeys")]
    public List<InputSources.X360EnumLinux> hotKeyCodes;

    [Header("PS3/PS4 HotKeys")]
    public List<InputSources.PSEnumLinux> hotKeyPSCodes;
}

/// <summary>
/// Most spell loops run over one of spellButtons or spellHUDButtons and index the other with the
/// same i. Both lists must have the same length, with each dial button at the same index as its HUD
/// copy.
/// </summary>
public class PlayerSkills : MonoBehaviour 
{
    [Header("Active")]
    [SerializeField]
    TweenAlpha spellUI;

    [SerializeField]
    List<ActiveSpellButton> spellButtons;

    [SerializeField]
    List<ActiveSpellButton> spellHUDButtons;

    [Header("Passive")]

    [SerializeField]
    List<ActiveBuffUI> buffList;

    [SerializeField]
    List<ActiveBuffUI> pickedSkills;

    [SerializeField]
    List<ActiveBuffUI> consumableBuff;
    /// <summary>
    /// Set and cleared by the spellPause and spellResume events. It is passed to every
    /// ActiveBuffUI.Load and stops WaitForSecondsPausable from counting.
    /// </summary>
    bool spellPaused;

    [SerializeField]
    ActiveSpellButton currentSelectedSpell;
    /// <summary>
    /// Seconds since the last selection change. It grows in Update, is reset in
    /// SetCurrentSelectedSpell, and must pass 0.1 before CanTakeInput allows input.
    /// </summary>
    float inputDelay;

    [Header("Positions")]
    [SerializeField]
    List<Vector3> buffPositions;

    [SerializeField]
    List<Vector3> skillPositions;

    /// <summary>
    /// Indexed by InputManager.HotKeyIndex of a HUD button's key, so on a controller the HUD layout
    /// follows the key assignment rather than the slot order.
    /// </summary>
    [SerializeField]
    List<Vector3> skillControllerPositions;

    [Header("Windows")]
    [SerializeField]
    ControllerKeys windows;

    [SerializeField]
    ControllerKeysLinux linux;

    [SerializeField]
    ControllerKeysMAC mac;

    /// <summary>
    /// Once true, SetHotkeys keeps the current keys and only repositions the buttons. ResetSkills
    /// clears it so keys are assigned again.
    /// </summary>
    bool hotKeysReady;

    /// <summary>
    /// Set whenever the selection changes and cleared by ReleaseInput only when all four stick axes
    /// read exactly zero. Together with inputDelay it lets one stick push move the selection once.
    /// </summary>
    bool inputRegisterted;

    /// <summary>
    /// -1 means no cooldown. A positive value counts down by chakra gained in ChakraGain, not by
    /// time.
    /// </summary>
    int ashcharyaCD = -1;

    IEnumerator Start()
    {
        // Waits three seconds of scaled time before the first selection and key assignment.
        // spellButtons must be non-empty by then, because index 0 is read.
        yield return new WaitForSeconds(3);

        SetCurrentSelectedSpell(spellButtons[0]);
        SetHotkeys();
    }

    public void OnEnable()
    {
        EventManager.spellPause += SpellPause;
        EventManager.spellResume += SpellResume;
        // Returning to the main menu clears ashcharyaCD and every buff slot, then reapplies
        // hotkeys.
        EventManager.mainMenu += ResetStuff;
        EventManager.inputChanged += InputChanged;
    }

    void SpellPause()
    {
        spellPaused = true;
    }

    void SpellResume()
    {
        spellPaused = false;
    }

    void ResetStuff()
    {
        ashcharyaCD = -1;

        foreach (ActiveBuffUI item in buffList)
        {
            item.ForceReset();
        }

        foreach (ActiveBuffUI item in pickedSkills)
        {
            item.ForceReset();
        }

        foreach (ActiveBuffUI item in consumableBuff)
        {
            item.ForceReset();
        }

        // If hotKeysReady is still true, this only repositions the HUD buttons and keeps the
        // existing keys.
        SetHotkeys();
    }

    public void SetAshchrayaCD()
    {
        // Starts the cooldown from the player's attribute; ChakraGain then counts it down.
        ashcharyaCD = Player.player.GetAttribute().AscharayCD;
    }

    public float GetAscharyaCD()
    {
        return ashcharyaCD;
    }

    void InputChanged()
    {
        SetHotkeys();
    }

    public void ShieldUpdate()
    {
        // Bounded by the HUD list's count and indexes spellButtons with the same i.
        for (int i = 0; i < spellHUDButtons.Count; i++)
        {
            spellHUDButtons[i].UpdateShields();
            spellButtons[i].UpdateShields();
        }
    }

    public void TutorialFlash()
    {
        for (int i = 0; i < spellHUDButtons.Count; i++)
        {
            // The break means only the first HUD button holding Vidyut flashes.
            if (spellHUDButtons[i].GetActiveRune() == RuneManager.RuneType.Vidyut)
            {
                spellHUDButtons[i].Flash();
                break;
            }
        }
    }

    //////////////
    ///Positions

    Vector3 GetPosition(int index)
    {
        return buffPositions[index];
    }

    /// <summary>
    /// Returns the position after the occupied slots that come before self. With slots [A, empty,
    /// self=B], A counts once and the loop stops at B, giving position 1. If self is still empty,
    /// it never matches, so every occupied slot is counted and it lands at the end of the row. For
    /// [A, self=empty, B] that gives position 2.
    /// </summary>
    Vector3 GetNextPos(ActiveBuffUI self)
    {
        int pos = 0;
        foreach (ActiveBuffUI item in buffList)
        {
            if (item.GetRune() != RuneManager.RuneType.None)
            {
                if (item == self)
                {
                    break;
                }
                pos++;
            }
        }

        return GetPosition(pos);
    }

    ///////////////////
    ///BUFFS

    public void SetBuff(RuneManager.RuneType rType, float duration, bool isPassive = true)
    {
        // Runes rejected by CanAddBuffToList never take a slot.
        if (CanAddBuffToList(rType))
        {
            //For now, we wont stack durations
            foreach (ActiveBuffUI item in buffList)
            {
                // The first slot in list order wins if it holds rType, is empty, or holds the rune
                // DefaultRune returns for rType. An upgraded rune therefore reuses its base rune's
                // slot. Durations are replaced, not added.
                if (item.GetRune() == rType || item.GetRune() == RuneManager.RuneType.None || item.GetRune() == RuneManager.rManager.GetUpgrade().DefaultRune(rType))
                {
                    item.Load(GetNextPos(item), rType, duration, isPassive, spellPaused);
                    break;
                }
            }
        }
    }

    public void SetSkill(RuneManager.RuneType rType)
    {
        foreach (ActiveBuffUI item in pickedSkills)
        {
            if (item.GetRune() == rType || item.GetRune() == RuneManager.RuneType.None || item.GetRune() == RuneManager.rManager.GetUpgrade().DefaultRune(rType))
            {
                // Picked skills load at Vector3.zero with duration -1 and passive set, and do not
                // use buffPositions.
                item.Load(Vector3.zero, rType, -1, true, spellPaused);
                break;
            }
        }
    }

    /// <summary>
    /// Works in two passes. It first looks for a slot already holding rType or its DefaultRune, and
    /// only then for the first empty slot, so a retriggered buff refreshes its own slot instead of
    /// taking a second one. Unlike SetBuff it skips CanAddBuffToList and loads as non-passive.
    /// </summary>
    public void SetBuffOnTrigger(RuneManager.RuneType rType, float duration = -1f)
    {
        if (rType == RuneManager.RuneType.None)
        {
            return;
        }

        foreach (ActiveBuffUI item in buffList)
        {
            if (item.GetRune() == rType || item.GetRune() == RuneManager.rManager.GetUpgrade().DefaultRune(rType))
            {
                item.Load(GetNextPos(item), rType, duration, false, spellPaused);
                return;
            }
        }

        foreach (ActiveBuffUI item in buffList)
        {
            if (item.GetRune() == RuneManager.RuneType.None)
            {
                item.Load(GetNextPos(item), rType, duration, false, spellPaused);
                return;
            }
        }
    }

    public void ConsumeBuff(RuneManager.RuneType rType, float duration, bool isPassive = true)
    {
        foreach (ActiveBuffUI item in consumableBuff)
        {
            // Consumables match only the exact rune or an empty slot, with no DefaultRune mapping,
            // and always load at Vector3.zero.
            if (item.GetRune() == rType || item.GetRune() == RuneManager.RuneType.None)
            {
                item.Load(Vector3.zero, rType, duration, isPassive, spellPaused);
                break;
            }
        }
    }

    /// <summary>
    /// Packs the occupied buff slots into consecutive positions in list order; empty slots keep
    /// their position. With slots [empty, A, empty, B], A moves to buffPositions[0] and B to
    /// buffPositions[1].
    /// </summary>
    public void ReorderBuffs()
    {
        int pos = 0;
        foreach (ActiveBuffUI item in buffList)
        {
            if (item.GetRune() != RuneManager.RuneType.None)
            {
                item.SetPosition(GetPosition(pos));
                pos++;
            }
        }
    }

    public void RemoveBuff(RuneManager.RuneType rType)
    {
        // Only a removal from buffList triggers a reorder, because consumable slots are not laid
        // out by position.
        bool reorder = false;

        foreach (ActiveBuffUI item in buffList)
        {
            if (item.GetRune() == rType)
            {
                item.ForceReset();
                reorder = true;
                break;
            }
        }

        foreach (ActiveBuffUI item in consumableBuff)
        {
            if (item.GetRune() == rType)
            {
                item.ForceReset();
                break;
            }
        }

        if (reorder)
        {
            ReorderBuffs();
        }
    }

    //////////////////////
    ///SPELLS

    public void FinishSpell(RuneManager.RuneType _rune)
    {
        // First searches for the exact rune. Only if no slot holds it does it retry with the rune
        // UpgradeRune returns. Each pass stops at the first match and updates both the dial and
        // HUD button at that index.
        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (spellButtons[i].GetActiveRune() == _rune)
            {
                spellButtons[i].FinishSpell();
                spellHUDButtons[i].FinishSpell();
                return;
            }
        }

        _rune = RuneManager.rManager.GetUpgrade().UpgradeRune(_rune);

        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (spellButtons[i].GetActiveRune() == _rune)
            {
                spellButtons[i].FinishSpell();
                spellHUDButtons[i].FinishSpell();
                return;
            }
        }
    }

    public void TriggerDuration(RuneManager.RuneType _rune, float duration)
    {
        // The buff is set from the rune as passed in, before any upgrade lookup. SetBuffOnTrigger
        // returns at once for RuneType.None.
        SetBuffOnTrigger(_rune, duration);

        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (spellButtons[i].GetActiveRune() == _rune)
            {
                spellButtons[i].TriggerDuration(duration);
                spellHUDButtons[i].TriggerDuration(duration);
                return;
            }
        }

        _rune = RuneManager.rManager.GetUpgrade().UpgradeRune(_rune);

        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (spellButtons[i].GetActiveRune() == _rune)
            {
                spellButtons[i].TriggerDuration(duration);
                spellHUDButtons[i].TriggerDuration(duration);
                return;
            }
        }
    }

    /// <summary>
    /// With resetCD true, the runes stay and each button is only reset. With false, every slot is
    /// also emptied. Both paths clear hotKeysReady, so the InputChanged call below assigns keys
    /// again through NextHotKey.
    /// </summary>
    public void ResetSkills(bool resetCD)
    {
        hotKeysReady = false;

        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (resetCD)
            {
                spellButtons[i].ResetSpell();
                spellHUDButtons[i].ResetSpell();
            }
            else
            {
                spellButtons[i].SetActiveRune(RuneManager.RuneType.None);
                spellButtons[i].ResetSpell();
                spellHUDButtons[i].SetActiveRune(RuneManager.RuneType.None);
                spellHUDButtons[i].ResetSpell();
            }
        }
        InputChanged();
    }

    public void RefreshButtons()
    {
        for (int i = 0; i < spellButtons.Count; i++)
        {
            spellButtons[i].RefreshChakras();
            spellHUDButtons[i].RefreshChakras();
        }
    }

    public void ChakraGain(int value, RuneManager.RuneType rune)
    {
        // The cooldown only moves while positive. Starting at 5, a gain of 3 leaves 2, and a
        // second gain of 3 reaches -1, which is stored as -1. At -1 the value is left unchanged.
        if (ashcharyaCD > 0)
        {
            ashcharyaCD -= value;

            if (ashcharyaCD <= 0)
            {
                ashcharyaCD = -1;
            }
        }

        for (int i = 0; i < spellHUDButtons.Count; i++)
        {
            // The HUD button alone decides whether a slot fills. Its paired dial button then
            // receives the same amount.
            if (spellHUDButtons[i].CanFillChakra(rune))
            {
                spellHUDButtons[i].IncreaseChakra(value);
                spellButtons[i].IncreaseChakra(value);
            }
        }
    }

    /// <summary>
    /// Coroutine that counts Time.deltaTime only on frames where the game state is Running and
    /// spells are not paused. Paused frames still yield but add nothing, so a 2-second wait with
    /// one paused second in the middle takes about 3 seconds. A duration of zero or less ends on
    /// the first step without yielding.
    /// </summary>
    public IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        float t = 0;
        while (t < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !spellPaused)
            {
                t += Time.deltaTime;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Keys are handed out slot by slot. Each key is set on spellButtons[i] before the next
    /// NextHotKey call, which excludes keys already held, so slots get different keys from the
    /// configured list in its order.
    /// </summary>
    void SetHotkeys()
    {
        if (!hotKeysReady)
        {
            for (int i = 0; i < spellButtons.Count; i++)
            {
                KeyCode key = NextHotKey();
                spellButtons[i].SetHotKey(key);
                spellHUDButtons[i].SetHotKey(key);
            }

            // Marked ready only when slot 0 got a real key. When no controller list matches, as on
            // keyboard, NextHotKey returns None and the next call tries again.
            if (spellButtons[0].GetKey() != KeyCode.None)
            {
                hotKeysReady = true;
            }
        }

        SetSkillPosition();
    }

    /// <summary>
    /// Takes the first slot that is empty or whose rune CanUpgradeSkill allows newSpell to replace,
    /// and shows its HUD button. Returns false once the spell is placed and true when no slot
    /// accepted it.
    /// </summary>
    public bool AddNewSpell(RuneManager.RuneType newSpell)
    {
        for (int i = 0; i < spellButtons.Count; i++)
        {
            if (spellButtons[i].GetActiveRune() == RuneManager.RuneType.None || RuneManager.rManager.GetUpgrade().CanUpgradeSkill(newSpell, spellButtons[i].GetActiveRune()))
            {
                spellButtons[i].SetActiveRune(newSpell);
                spellHUDButtons[i].SetActiveRune(newSpell);
                spellHUDButtons[i].gameObject.SetActive(true);
                SetSkillPosition();
                return false;
            }
        }

        return true;
    }

    public KeyCode NextHotKey()
    {
        // Candidate keys come from the list for the current platform and controller, in configured
        // order, converted to KeyCode. If no branch matches, the list stays empty and the method
        // returns None.
        List<KeyCode> newKey = new List<KeyCode>();
        if (InputManager.input.IsLinux())
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                foreach (InputSources.X360EnumLinux key in linux.hotKeyCodes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
            else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
            {
                foreach (InputSources.PSEnumLinux key in linux.hotKeyPSCodes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
        }
        else if (InputManager.input.IsMAC())
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                foreach (InputSources.XboxEnumMac key in mac.hotKeyCodes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
            else if (InputManager.input.IsPS3())
            {
                foreach (InputSources.PS3EnumMac key in mac.hotKeyPS3Codes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
            else if (InputManager.input.IsPS4())
            {
                foreach (InputSources.PS4EnumMac key in mac.hotKeyPS4Codes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
        }
        else
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                foreach (InputSources.X360Enum key in windows.hotKeyCodes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
            else if (InputManager.input.IsPS3())
            {
                foreach (InputSources.PS3Enum key in windows.hotKeyPS3Codes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
            else if (InputManager.input.IsPS4())
            {
                foreach (InputSources.PS4Enum key in windows.hotKeyPS4Codes)
                {
                    newKey.Add(InputManager.input.GetKeyCode(key));
                }
            }
        }

        // List.Remove drops only the first occurrence of each key already held by a dial button.
        // The first remaining candidate is the next free key; if slots 0 and 1 hold the first two
        // list keys, the third is returned.
        for (int i = 0; i < spellButtons.Count; i++)
        {
            newKey.Remove(spellButtons[i].GetKey());
        }

        if (newKey.Count > 0)
        {
            return newKey[0];
        }

        return KeyCode.None;
    }

    /// <summary>
    /// After any cast, every slot on both lists is forced onto ForceCD(1).
    /// </summary>
    void UpdateCD()
    {
        for (int i = 0; i < spellButtons.Count; i++)
        {
            spellButtons[i].ForceCD(1);
            spellHUDButtons[i].ForceCD(1);
        }
    }

    public void SpellActivation(RuneManager.RuneType runeCast)
    {
        // The cast uses the rune DefaultRune returns, not the rune passed in.
        runeCast = RuneManager.rManager.GetUpgrade().DefaultRune(runeCast);

        UpdateCD();

        Player.player.GetSpell().CastSpell(runeCast);
    }

    ///////////////////////
    ///UI BUTTONS

    void Update()
    {
        // inputDelay keeps growing even while the dial is not running.
        inputDelay += Time.deltaTime;
        // The dial runs in both Pause and Running states. ReleaseInput below runs every frame in
        // any state.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause || GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            SpellDial();
        }

        ReleaseInput();
    }

    void SpellDial()
    {
        // The dial is frozen while a spell is active, the inventory is open, or the tutorial is
        // before Recharge.
        if (Player.player.GetAsuraMove().IsSpellActive() || PlayerInventory.inventory.IsInventOpen() || TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.Recharge))
        {
            return;
        }

        // While nothing is selected and the alpha is non-negative, a start button is picked from
        // the right stick on every frame.
        if (spellUI.value >= 0 && currentSelectedSpell == null)
        {
            SetCurrentSelectedSpell(GetStartNode());
        }

        // Casting and rebinding happen only when the dial alpha is exactly 1, that is, fully
        // shown.
        if (spellUI.value == 1 && currentSelectedSpell != null)
        {
            // Outside the tutorial, confirm casts the selected spell and closes the dial.
            // Otherwise a pressed allowed key is swapped onto the selected button if that button
            // holds a rune.
            if (InputManager.input.GetProcess().IsConfirm() && !TutorialManager.tManager.IsTutorial())
            {
                currentSelectedSpell.ActiveSpell();
                CloseSpellDial();
            }
            else
            {
                KeyCode input = KeyPressed();

                if (currentSelectedSpell.GetActiveRune() != RuneManager.RuneType.None && input != KeyCode.None)
                {
                    SwapHotKey(currentSelectedSpell, input);

                    if (TutorialManager.tManager.IsTutorial())
                    {
                        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.ControllerHotKey3);
                    }
                }
            }
           
        }

        // The spell input toggles the dial. It opens only at alpha exactly 0 and only for tutorial
        // states from ControllerHotKey1 up to, but not including, Move3. Any other alpha goes to
        // CloseSpellDial, which acts only at alpha 1, so a press mid-fade does nothing.
        if (InputManager.input.GetProcess().IsSpellPressed())
        {
            if (spellUI.value == 0)
            {
                if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.ControllerHotKey1) || TutorialManager.tManager.IsStateGreaterThanEqualTo(TutorialManager.TutorialState.Move3))
                {
                    return;
                }

                spellUI.PlayForward();
                ResetButtonFlash();
                // Clearing the selection makes the check near the top pick a start button from the
                // right stick on the next frame.
                SetCurrentSelectedSpell(null);
                EventManager.eManager.UIEventTrigger();

                TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.ControllerHotKey2);
            }
            else
            {
                CloseSpellDial();
            }
        }
        else if (InputManager.input.GetProcess().IsClose())
        {
            CloseSpellDial();
        }

    }

    public void CloseSpellDial()
    {
        // Closing is ignored while the tutorial is before Move3.
        if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.Move3))
        {
            return;
        }

        if (spellUI.value == 1)
        {
            // The game is resumed before the dial fades out.
            EventManager.eManager.ResumeGame();
            spellUI.PlayReverse();
        }
    }

    void ResetButtonFlash()
    {
        foreach (ActiveSpellButton item in spellButtons)
        {
            item.ResetFlash();
        }

        foreach (ActiveSpellButton item in spellHUDButtons)
        {
            item.ResetFlash();
        }
    }

    /// <summary>
    /// Passes the right-stick vector to each dial button and returns the first non-null
    /// StartingNode result. If none answers, slot 0 is used.
    /// </summary>
    public ActiveSpellButton GetStartNode()
    {
        ActiveSpellButton node = null;
        float x = InputManager.input.GetAxis().GetRightAnalogX();
        float y = InputManager.input.GetAxis().GetRightAnalogY();

        Vector3 pos = new Vector3(x, y, 0);

        for (int i = 0; i < spellButtons.Count; i++)
        {
            node = spellButtons[i].StartingNode(pos);

            if (node != null)
            {
                return node;
            }
        }

        return spellButtons[0];
    }

    public ActiveSpellButton GetCurrentSelected()
    {
        return currentSelectedSpell;
    }

    public bool CanTakeInput()
    {
        return (inputDelay > 0.1f && !inputRegisterted);
    }

    public void SetCurrentSelectedSpell(ActiveSpellButton ab)
    {
        // A new selection restarts the 0.1-second delay and marks input as registered, so
        // CanTakeInput stays false until the sticks are released.
        inputDelay = 0;
        inputRegisterted = true;

        // Hover is cleared on every dial button first, so at most one shows it.
        foreach (ActiveSpellButton item in spellButtons)
        {
            item.SelectHover(false);
        }

        currentSelectedSpell = ab;

        if (currentSelectedSpell != null)
        {
            currentSelectedSpell.SelectHover(true);
        }
    }

    bool CanAddBuffToList(RuneManager.RuneType _rune)
    {
        //Examples of Non Buff Usage
        if (_rune == RuneManager.RuneType.BoostHpDuringBoss)
        {
            return false;
        }
        else if (_rune == RuneManager.RuneType.BonusDmgPerArmor)
        {
            return false;
        }
        else if (_rune == RuneManager.RuneType.BonusHPPerArmour)
        {
            return false;
        }
        else if (_rune == RuneManager.RuneType.DmgIncreaseForMissingHP)
        {
            return false;
        }
        else if (_rune == RuneManager.RuneType.EveryKillIncreasesDmg)
        {
            return false;
        }
        else if (_rune == RuneManager.RuneType.SpellIncreasesDmg)
        {
            return false;
        }

        return true;
    }

    //The boolean is a question are we looking for active
    public void UpdateSpellDial(RuneManager.RuneType r, bool activeDial)
    {
        // True updates the HUD buttons and false the dial buttons. Every button holding r is
        // updated, with no early exit.
        if (activeDial)
        {
            for (int i = 0; i < spellHUDButtons.Count; i++)
            {
                if (spellHUDButtons[i].GetActiveRune() == r)
                {
                    spellHUDButtons[i].UpdateSpellCast();
                }
            }
        }
        else
        {
            for (int i = 0; i < spellButtons.Count; i++)
            {
                if (spellButtons[i].GetActiveRune() == r)
                {
                    spellButtons[i].UpdateSpellCast();
                }
            }
        }
    }

    KeyCode KeyPressed()
    {
        // Reads both a stick direction reported as a key and a detected button press.
        KeyCode axis = InputManager.input.GetAxis().AxisPressed();
        KeyCode key = InputManager.input.GetDetection().FetchKey();

        if (Input.anyKeyDown || axis != KeyCode.None || key != KeyCode.None)
        {
            // In the tutorial, any stick direction or button other than the index-2 hotkey for the
            // current platform and controller yields None, so only that third key can be bound
            // there.
            if (TutorialManager.tManager.IsTutorial())
            {
                if (InputManager.input.IsLinux())
                {
                    if (InputManager.input.IsX360() || InputManager.input.IsXBone())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(linux.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(linux.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                    else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(linux.hotKeyPSCodes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(linux.hotKeyPSCodes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                }
                else if (InputManager.input.IsMAC())
                {
                    if (InputManager.input.IsX360() || InputManager.input.IsXBone())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(mac.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(mac.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                    else if (InputManager.input.IsPS3())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(mac.hotKeyPS3Codes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(mac.hotKeyPS3Codes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                    if (InputManager.input.IsPS4())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(mac.hotKeyPS4Codes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(mac.hotKeyPS4Codes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                }
                else
                {
                    if (InputManager.input.IsX360() || InputManager.input.IsXBone())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(windows.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(windows.hotKeyCodes[2]))
                        {
                            return KeyCode.None;
                        }
                    }

                    if (InputManager.input.IsPS3())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(windows.hotKeyPS3Codes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(windows.hotKeyPS3Codes[2]))
                        {
                            return KeyCode.None;
                        }
                    }

                    if (InputManager.input.IsPS4())
                    {
                        if (axis != KeyCode.None && axis != InputManager.input.GetKeyCode(windows.hotKeyPS4Codes[2]))
                        {
                            return KeyCode.None;
                        }

                        if (key != KeyCode.None && key != InputManager.input.GetKeyCode(windows.hotKeyPS4Codes[2]))
                        {
                            return KeyCode.None;
                        }
                    }
                }
            }

            // The stick key is checked before the detected key, so when both are present the stick
            // wins.
            if (InputManager.input.IsAllowedHotKey(axis))
            {
                return axis;
            }

            if (InputManager.input.IsAllowedHotKey(key))
            {
                return key;
            }
        }

        return KeyCode.None;
    }

    public float GetSpellDialAlpha()
    {
        return spellUI.value;
    }

    void SetSkillPosition()
    {
        // On keyboard, HUD buttons use slot-order positions and are hidden when their slot has no
        // rune.
        if (InputManager.input.IsKeyboard())
        {
            for (int i = 0; i < spellHUDButtons.Count; i++)
            {
                spellHUDButtons[i].SetPos(skillPositions[i]);
                
                if (spellButtons[i].GetActiveRune() == RuneManager.RuneType.None)
                {
                    spellHUDButtons[i].gameObject.SetActive(false);
                }
                else
                {
                    spellHUDButtons[i].gameObject.SetActive(true);
                }

                spellHUDButtons[i].InputChanged();
                spellButtons[i].InputChanged();
            }
        }
        else
        {
            for (int i = 0; i < spellHUDButtons.Count; i++)
            {
                // On a controller, position follows the key: a button whose key has HotKeyIndex 2
                // moves to skillControllerPositions[2]. Every HUD button is shown regardless of
                // its rune.
                Vector3 pos = skillControllerPositions[InputManager.input.HotKeyIndex(spellHUDButtons[i].GetKey())];

                spellHUDButtons[i].SetPos(pos);
                spellHUDButtons[i].gameObject.SetActive(true);
                spellHUDButtons[i].InputChanged();
                spellButtons[i].InputChanged();
            }
        }
    }

    /// <summary>
    /// Swaps keys between slots. Any slot holding the new key takes the selected button's old key,
    /// then every slot with the selected button's rune gets the new key. The order matters: run the
    /// other way, the first loop would match the slot just given the new key. With slot 0 on A and
    /// slot 1 on B, choosing B for slot 0 leaves slot 1 on A and slot 0 on B.
    /// </summary>
    void SwapHotKey(ActiveSpellButton curKey, KeyCode _newKey)
    {
        if (_newKey != KeyCode.None)
        {
            KeyCode oldKey = curKey.GetKey();

            for (int i = 0; i < spellButtons.Count; i++)
            {
                if (spellButtons[i].GetKey() == _newKey)
                {
                    spellButtons[i].SetHotKey(oldKey);
                    spellHUDButtons[i].SetHotKey(oldKey);
                }
            }

            for (int i = 0; i < spellButtons.Count; i++)
            {
                if (spellButtons[i].GetActiveRune() == curKey.GetActiveRune())
                {
                    spellButtons[i].SetHotKey(_newKey);
                    spellHUDButtons[i].SetHotKey(_newKey);
                }
            }
        }
        SetSkillPosition();
    }

    public bool CanCastSpell(RuneManager.RuneType r)
    {
        // Both InfiniteArrows runes are refused when the armory reports Mage or Boomerang.
        if (r == RuneManager.RuneType.InfiniteArrows || r == RuneManager.RuneType.InfiniteArrowsUpgrade)
        {
            if (ArmoryManager.aManager.IsMage() || ArmoryManager.aManager.IsBoomerang())
            {
                return false;
            }
        }

        if (Player.player.GetPlayerEffects().IsStunned())
        {
            return false;
        }

        // Otherwise casting needs the player not stunned and no spell already active.
        return !Player.player.GetSpell().IsSpellActive();
    }

    /////////////////////
    ///SAVE & LOAD

    public void SaveChakras(bool death)
    {
        // Keys are ActiveSlotCD with the slot index appended. On death every slot is saved as 0;
        // otherwise the HUD button's chakra is saved.
        if (death)
        {
            for (int i = 0; i < spellButtons.Count; i++)
            {
                GameSave.SaveData(GameSave.DataType.ActiveSlotCD + i.ToString(), "0");
            }
        }
        else
        {
            for (int i = 0; i < spellButtons.Count; i++)
            {
                GameSave.SaveData(GameSave.DataType.ActiveSlotCD + i.ToString(), spellHUDButtons[i].GetChakra().ToString());
            }
        }
    }

    public void LoadChakras()
    {
        for (int i = 0; i < spellButtons.Count; i++)
        {
            int value = GameSave.LoadIntData(GameSave.DataType.ActiveSlotCD + i.ToString());

            // A stored 0, including the one written on death, is skipped, so those slots keep
            // their current chakra.
            if (value != 0)
            {
                spellButtons[i].SetChakra(value);
                spellHUDButtons[i].SetChakra(value);
            }
        }
    }

    void ReleaseInput()
    {
        float rAnalogX = InputManager.input.GetAxis().GetRightAnalogX();
        float rAnalogY = InputManager.input.GetAxis().GetRightAnalogY();
        float lAnalogX = InputManager.input.GetAxis().GetHorizontal();
        float lAnalogY = InputManager.input.GetAxis().GetVertical();

        // Exact zero on all four axes is needed, so a stick resting slightly off centre keeps
        // input registered.
        if (rAnalogX == 0 && rAnalogY == 0 && lAnalogX == 0 && lAnalogY == 0)
        {
            inputRegisterted = false;
        }
    }

    /// <summary>
    /// Returns the configured hotkey at _index for the current platform and controller, or None
    /// when no branch matches. _index must be within the chosen list.
    /// </summary>
    public KeyCode GetKey(int _index)
    {
        if (InputManager.input.IsLinux())
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                return InputManager.input.GetKeyCode(linux.hotKeyCodes[_index]);
            }
            else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
            {
                return InputManager.input.GetKeyCode(linux.hotKeyPSCodes[_index]);
            }
        }
        else if (InputManager.input.IsMAC())
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                return InputManager.input.GetKeyCode(mac.hotKeyCodes[_index]);
            }
            else if (InputManager.input.IsPS3())
            {
                return InputManager.input.GetKeyCode(mac.hotKeyPS3Codes[_index]);
            }
            else if (InputManager.input.IsPS4())
            {
                return InputManager.input.GetKeyCode(mac.hotKeyPS4Codes[_index]);
            }
        }
        else
        {
            if (InputManager.input.IsX360() || InputManager.input.IsXBone())
            {
                return InputManager.input.GetKeyCode(windows.hotKeyCodes[_index]);
            }
            else if (InputManager.input.IsPS3())
            {
                return InputManager.input.GetKeyCode(windows.hotKeyPS3Codes[_index]);
            }
            else if (InputManager.input.IsPS4())
            {
                return InputManager.input.GetKeyCode(windows.hotKeyPS4Codes[_index]);
            }
        }

        return KeyCode.None;
    }
}
