/*
 * Runs the profile selection screen, the coin and key counters kept in GameSave, and the session
 * timers and end-of-level score tally. Start opens the selector after a short wait. Update then
 * routes keyboard or pad input to whichever layer is open: the name prompt, then the delete popup,
 * then the list of profile buttons. Update also adds frame time to the session timer while the
 * game is running. ReadyScore must run before SetScore: it computes the target values, and
 * SetScore animates the labels toward them with staggered coroutines. Stop cancels those
 * coroutines and writes the final values at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerProfile : OgreBehaviour
{
    /// <summary>
    /// Single instance assigned in Awake; other scripts reach this component through it, and
    /// whichever instance wakes last is the one kept.
    /// </summary>
    public static PlayerProfile profile;
    /// <summary>
    /// Save key of the slot being named, set by NameQuery and used by SelectedProfile both to store
    /// the typed name and to make that slot current.
    /// </summary>
    private string profileName;

    [Header("Labels")]
    [SerializeField]
    private UILabel playerInventoryName;
    [SerializeField]
    private UILabel ingamelabel;
    [SerializeField]
    private UILabel inventKeyLabel;

    [Header("Name Selection")]
    [SerializeField]
    private GameObject namePrompt;
    [SerializeField]
    private GameObject profileSelect;
    [SerializeField]
    private UIInput inputField;

    [Header("Buttons")]
    [SerializeField]
    private List<ProfileButton> profileButtons;
    [SerializeField]
    private int selectionID;

    [Header("Input")]
    [SerializeField]
    private GameObject pcInput;
    [SerializeField]
    private GameObject x360Input;

    [SerializeField]
    [Header("PopUp")]
    private TweenPosition profileTween;
    [SerializeField]
    private TweenAlpha profileAlpha;
    [SerializeField]
    private GameObject deletePopUp;
    [SerializeField]
    private List<OgreButton> profileDeleteButtons;
    [SerializeField]
    private TweenAlpha profileSelectPopUp;
    /// <summary>
    /// Set through CurrentProfileSelection; while false, CloseProfileScreen shows the warning popup
    /// instead of closing.
    /// </summary>
    private bool profileSelected;

    [Header("Session Timer")]
    [SerializeField]
    private float sessionTimer = -1;
    /// <summary>
    /// Displayed values that LerpTime and LerpSessionTime move toward sessionTimer and
    /// currentLevelTimer; the labels are formatted from these, not from the real timers.
    /// </summary>
    [SerializeField]
    private float showSessionTimer;
    [SerializeField]
    private float showTimer;
    [SerializeField]
    private float currentLevelTimer;
    /// <summary>
    /// Value of sessionTimer when the current level began; ReadyScore subtracts it to get the
    /// level's duration.
    /// </summary>
    private float levelStartTime;
    [SerializeField]
    private List<UILabel> sessionTimeLabels;
    [SerializeField]
    private List<UILabel> totalTimeLabels;

    [SerializeField]
    [Header("Recommended")]
    private TweenAlpha xboxRecommend;

    [Header("Score")]
    [SerializeField]
    private CurScore curscore;
    [SerializeField]
    private CurScore targetScore;

    [SerializeField]
    [Header("Lables")]
    private List<UILabel> exploreLabel;
    [SerializeField]
    private List<UILabel> durationLabel;
    [SerializeField]
    private List<UILabel> scoreLabel;
    [SerializeField]
    private List<UILabel> totalLabel;
    [SerializeField]
    private List<UILabel> percentLabel;

    [Header("Tween")]
    [SerializeField]
    private List<GameObject> mapGo;
    [SerializeField]
    private GameObject continueGo;

    [SerializeField]
    [Header("Continue")]
    private Continue continueObj;

    /// <summary>
    /// Seconds the controller recommendation has been visible; it can only be dismissed after two
    /// of them.
    /// </summary>
    private float xBoxAdviceInput;
    /// <summary>
    /// Input is accepted once this passes 0.05. CloseProfileSelector pushes it below zero by the
    /// close tween's length plus 0.25, so with a 0.5 s tween it starts at -0.75 and input stays
    /// blocked for about 0.8 s.
    /// </summary>
    private float inputTimer = -1;
    /// <summary>
    /// -1 means no delete is pending; otherwise DeleteConfirm uses it as an index into
    /// profileButtons.
    /// </summary>
    private int deleteID = -1;
    private int roomPercent;

    void Awake()
    {
        profile = this;
    }

    public override void Start()
    {
        StartCoroutine(DelayPlayerProfile());
    }

    IEnumerator DelayPlayerProfile()
    {
        // Opens the selector a tenth of a second after Start, then clears every button's selection
        // and marks no profile as chosen, so Escape shows the warning until one is picked.
        yield return new WaitForSeconds(0.1f);
        ProfileSelection();
        foreach (ProfileButton pb in profileButtons)
        {
            pb.DisableSelection();
        }
        CurrentProfileSelection(false);
    }

    public override void MainMenuBehaviour()
    {
        ResetGame();
    }

    public override void ResetBehaviour()
    {
        ResetGame();
    }

    public bool IsXboxRecommend()
    {
        // Counts as showing whenever its alpha is above zero, including mid-fade; while so, Update
        // returns before any other input handling.
        return xboxRecommend.value > 0;
    }

    void ResetGame()
    {
        // Stops every coroutine, which cancels score animations and any pending close of the
        // selector.
        StopAllCoroutines();
        deleteID = -1;
        // Adding zero re-reads the saved coin and key counts and refreshes both labels without
        // changing them; a zero coin update plays no pickup sound.
        UpdateCoins(0);
        UpdateKeys(0);
        sessionTimer = -1;
        currentLevelTimer = 0;
        levelStartTime = 0;
        showTimer = 0;
        showSessionTimer = 0;
    }

    void FixedUpdate()
    {
        if (InputManager.input.IsKeyboard())
        {
            pcInput.SetActive(true);
            x360Input.SetActive(false);
        }
        else
        {
            pcInput.SetActive(false);
            x360Input.SetActive(true);
        }

        // Each fixed step re-focuses the input field while the name prompt is open, so typed
        // characters keep going into it.
        if (NameSelectionOn())
        {
            if (UICamera.selectedObject != inputField.gameObject)
            {
                inputField.isSelected = true;
            }
        }
    }

    public void ProfileSelection()
    {
        selectionID = 0;
        // Saves before the selector is shown, and resets the highlight to the first slot.
        GameSave.SaveFile();
        profileSelect.SetActive(true);

    }

    public void RefreshProfile()
    {
        foreach (ProfileButton pb in profileButtons)
        {
            pb.ProfileSelection();
        }
        CodexManager.manager.Init();
    }

    public void NameQuery(string _profileName)
    {
        profileName = _profileName;
        namePrompt.SetActive(true);
        // Clears both the field's label text and its value so the prompt always opens blank.
        inputField.GetComponent<UILabel>().text = string.Empty;
        inputField.value = string.Empty;
        inputField.isSelected = true;
    }

    bool CanCloseNamePrompt()
    {
        // Rejects the placeholder "Empty Slot", an empty string and a single space; other
        // whitespace, such as two spaces, passes.
        if (inputField.value == "Empty Slot" || inputField.value == string.Empty || inputField.value == " ")
        {
            return false;
        }

        return true;
    }

    public void SelectedProfile()
    {
        // The name is written only when the prompt is open; picking an existing slot skips
        // straight to SetProfile and the refresh.
        if (namePrompt.activeInHierarchy)
        {
            GameSave.SaveGameData(profileName, inputField.value);
            foreach (ProfileButton pb in profileButtons)
            {
                pb.LoadName();
            }
            UISFX.sfx.HeavyButton();
        }
        namePrompt.SetActive(false);
        GameSave.SetProfile(profileName);
        RefreshProfile();
    }

    public void CloseProfileSelector()
    {
        // Reads the current profile's key first, then uses that key to load the name stored for it
        // by SelectedProfile.
        playerInventoryName.text = GameSave.LoadStrGameData(GameSave.LoadStrGameData(GameSave.DataType.CurrentProfile));
        StartCoroutine(DelayProfileClose());
        // Locks input until the close tween has finished plus a quarter second.
        inputTimer = -profileTween.duration - 0.25f;
        InputManager.input.SaveAndLoad();
        SFXHandler.sfx.MenuBGM();
        Settings.set.QualityCheck();
        continueObj.Init();
    }

    IEnumerator DelayProfileClose()
    {
        // Waits briefly, plays the open tweens backwards, and only deactivates the selector after
        // the position tween's duration, so IsProfileSelectorOn stays true until then.
        yield return new WaitForSeconds(0.15f);
        profileTween.PlayReverse();
        profileAlpha.PlayReverse();
        yield return new WaitForSeconds(profileTween.duration);
        profileSelect.SetActive(false);
    }

    public bool NameSelectionOn()
    {
        return namePrompt.activeInHierarchy;
    }

    public int GetCurrentID()
    {
        return selectionID;
    }

    public void SetCurrentID(int id)
    {
        selectionID = id;
        // Restarting the input timer means a new highlight blocks confirm for the next 0.05 s.
        inputTimer = 0;
    }

    public override void Update()
    {
        if (IsXboxRecommend())
        {
            xBoxAdviceInput += Time.deltaTime;
            // Dismissed only when fully visible (alpha exactly 1) and after at least two seconds
            // of display.
            if (Input.anyKeyDown && xboxRecommend.value == 1 && xBoxAdviceInput >= 2f)
            {
                xboxRecommend.PlayForward();
            }
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !LoadManager.manager.IsLoading())
        {
            sessionTimer += Time.deltaTime;
        }

        // Any key pressed during loading skips the score tally straight to its final values.
        if (LoadManager.manager.IsLoading() && Input.anyKeyDown)
        {
            Stop();
        }

        inputTimer += Time.deltaTime;

        if (IsProfileSelectorOn())
        {
            // The "choose a profile" warning closes on any key once fully shown.
            if (profileSelectPopUp.value == 1 && Input.anyKeyDown)
            {
                profileSelectPopUp.PlayReverse();
            }

            if (namePrompt.activeInHierarchy)
            {
                // Confirm closes the prompt only with a valid name; Escape closes it without
                // saving and refreshes the buttons.
                if (InputManager.input.GetProcess().DefaultConfirm() && CanCloseNamePrompt())
                {
                    SelectedProfile();
                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    namePrompt.SetActive(false);
                    RefreshProfile();
                }
            }
            else if (deletePopUp.activeInHierarchy)
            {
                if (InputManager.input.GetProcess().DefaultConfirm())
                {
                    // Fires the first delete-popup button whose ID matches the highlighted slot.
                    for (int i = 0; i < profileDeleteButtons.Count; i++)
                    {
                        if (profileDeleteButtons[i].GetButtonID() == GetCurrentID())
                        {
                            profileDeleteButtons[i].Event();
                            break;
                        }
                    }
                }

                if (Input.GetKeyDown(KeyCode.Escape) || InputManager.input.GetProcess().IsProfileClose())
                {
                    DeleteClose();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Escape) || InputManager.input.GetProcess().IsProfileClose())
                {
                    CloseProfileScreen();
                    return;
                }
                else if (InputManager.input.GetProcess().DefaultConfirm() && !profileTween.enabled)
                {
                    for (int i = 0; i < profileButtons.Count; i++)
                    {
                        if (profileButtons[i].GetButtonID() == GetCurrentID())
                        {
                            profileButtons[i].Event();
                        }
                    }
                }

                if (InputManager.input.GetProcess().DeleteDrop() && !profileTween.enabled)
                {
                    for (int i = 0; i < profileButtons.Count; i++)
                    {
                        // A delete is offered only for the highlighted slot if its button reports
                        // it can be deleted.
                        if (profileButtons[i].GetButtonID() == GetCurrentID() && profileButtons[i].CanDelete())
                        {
                            SetDelete(GetCurrentID());
                            break;
                        }
                    }
                }
            }
        }
    }

    public void SetDelete(int _delId)
    {
        deleteID = _delId;
        deletePopUp.SetActive(true);
    }

    public void CloseProfileScreen()
    {
        // Closes only once a profile has been chosen and no name is being typed; otherwise the
        // warning restarts from its beginning.
        if (profileSelected && !NameSelectionOn())
        {
            CloseProfileSelector();
        }
        else
        {
            CloseWarning();
        }
    }

    void CloseWarning()
    {
        profileSelectPopUp.ResetToBeginning();
        profileSelectPopUp.PlayForward();
    }

    public void DeleteConfirm()
    {
        deletePopUp.SetActive(false);
        // Indexes the list directly by the stored ID, whereas Update matches by GetButtonID; this
        // works when a button's list position equals its ID.
        profileButtons[deleteID].DeleteProfile();
        deleteID = -1;
        // Returns the highlight to the first slot and saves before the buttons refresh.
        ProfileSelection();
        RefreshProfile();
    }

    public void CurrentProfileSelection(bool enable)
    {
        profileSelected = enable;
    }

    public void DeleteClose()
    {
        deleteID = -1;
        deletePopUp.SetActive(false);
        ProfileSelection();
        RefreshProfile();
    }

    public bool DeletePopUpOpen()
    {
        return deletePopUp.activeInHierarchy;
    }

    public bool IsProfileSelectorOn()
    {
        return profileSelect.activeInHierarchy;
    }

    public bool CanTakeInput()
    {
        return inputTimer > 0.05f;
    }

    public void ResetInput()
    {
        inputTimer = 0;
    }

    public void KeyUsed()
    {
        EventList.eventList.ItemUsed(ItemEnums.ItemName.Key.ToString());
        UpdateKeys(-1);
        // Logs the key as used, removes one from the saved count and updates the status label.
        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.OpenSesame, 0, true);
    }

    public void UpdateCoins(int coinCount)
    {
        // The pickup sound plays only for gains; a negative count still lowers the total. The raw
        // count, negative or zero included, goes to the achievement tracker when Steam is present.
        if (coinCount > 0)
        {
            Player.player.GetSFX().CoinPick();
        }
        // Each call reads the saved total, applies the change, shows it and writes it straight
        // back.
        int curCoin = GameSave.LoadIntData(GameSave.DataType.Coins);
        curCoin += coinCount;
        ingamelabel.text = curCoin.ToString();
        GameSave.SaveData(GameSave.DataType.Coins, curCoin.ToString());
        if (SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Gold, coinCount);
        }
    }

    public void UpdateKeys(int count)
    {
        int curKeys = GameSave.LoadIntData(GameSave.DataType.Keys);
        curKeys += count;
        inventKeyLabel.text = curKeys.ToString();
        GameSave.SaveData(GameSave.DataType.Keys, curKeys.ToString());
    }

    public int GetKeys()
    {
        int curKeys = GameSave.LoadIntData(GameSave.DataType.Keys);
        return curKeys;
    }

    public bool HasRequiredCoins(int coinCount)
    {
        int curCoin = GameSave.LoadIntData(GameSave.DataType.Coins);
        if (curCoin >= coinCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares whole coins with a fractional price: 10 coins against 10.5 returns false.
    /// </summary>
    public bool HasRequiredCoins(float coinCount)
    {
        int curCoin = GameSave.LoadIntData(GameSave.DataType.Coins);
        if (curCoin >= coinCount)
        {
            return true;
        }

        return false;
    }

    public void CoinTransaction(int coinSubtract)
    {
        // Subtracts without checking the balance; only a prior HasRequiredCoins call keeps the
        // total from going below zero.
        int curCoin = GameSave.LoadIntData(GameSave.DataType.Coins);
        curCoin -= coinSubtract;
        ingamelabel.text = curCoin.ToString();
        GameSave.SaveData(GameSave.DataType.Coins, curCoin.ToString());

    }

    public void CoinTransaction(float coinSubtract)
    {
        // The cast truncates toward zero, so a price of 2.9 takes 2 coins.
        CoinTransaction((int)coinSubtract);
    }

    public void ReadyScore()
    {
        // Example with maxDurationScore 1000, scorePerSec 2 and a 120 s level: the duration score
        // is 1000 - 240 = 760, raised to minDurationScore if lower and set to 0 on game over. If
        // curscore.exploreScore is 0, with 75% explored and exploreScore 10, explore gives 750.
        // The level score is then 1510, added to the saved total and floored at 0.
        Score score = DesignCommander.dCommander.GetScore();
        roomPercent = FloorManager.fManager.GetExploredPercent();
        // Measures the level from the last recorded start, then makes this moment the start of the
        // next level.
        currentLevelTimer = sessionTimer - levelStartTime;
        levelStartTime = sessionTimer;
        targetScore.scorePerMin = score.maxDurationScore - (int)(currentLevelTimer * score.scorePerSec);
        if (targetScore.scorePerMin < score.minDurationScore)
        {
            targetScore.scorePerMin = score.minDurationScore;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.GameOver)
        {
            targetScore.scorePerMin = 0;
        }

        targetScore.exploreScore = curscore.exploreScore + (roomPercent * score.exploreScore);

        targetScore.curScore = targetScore.scorePerMin + targetScore.exploreScore;
        targetScore.totalScore = GameSave.LoadIntData(GameSave.DataType.TotalScore) + targetScore.curScore;

        if (targetScore.totalScore < 0)
        {
            targetScore.totalScore = 0;
        }

        // Labels are zeroed, and the total shows the saved total, so SetScore's animations start
        // from those values.
        foreach (UILabel label in exploreLabel)
        {
            label.text = "0";
        }

        foreach (UILabel label in durationLabel)
        {
            label.text = "0";
        }

        foreach (UILabel label in scoreLabel)
        {
            label.text = "0";
        }

        foreach (UILabel label in percentLabel)
        {
            label.text = "0";
        }

        foreach (UILabel label in totalLabel)
        {
            label.text = GameSave.LoadIntData(GameSave.DataType.TotalScore).ToString();
        }

        // Level time animates up from zero; the shown session time keeps its last value and
        // animates from there.
        showTimer = 0;
        SetTimeLabel();
        SetSessionTimeLabel();
    }

    public void SetScore(float delay = 0)
    {
        // Staggered starts: total at delay, percent and explore at 2.5 s, duration score at 3 s,
        // level score at 3.5 s.
        StartCoroutine(LerpSessionTime(showSessionTimer, sessionTimer, 2.0f, delay));
        StartCoroutine(LerpTime(showTimer, currentLevelTimer, 2.0f, delay));
        StartCoroutine(Lerp(0, targetScore.scorePerMin, durationLabel, 1f, 3f + delay, "+"));
        StartCoroutine(Lerp(0, roomPercent, percentLabel, 1f, 2.5f + delay, string.Empty, "%"));
        StartCoroutine(Lerp(curscore.exploreScore, targetScore.exploreScore, exploreLabel, 2f, 2.5f + delay, "+"));
        StartCoroutine(Lerp(0, targetScore.curScore, scoreLabel, 0.5f, 3.5f + delay, "+"));
        // The start value is read before the next line saves the new total; swapping them would
        // start the animation at the final value.
        StartCoroutine(Lerp(GameSave.LoadIntData(GameSave.DataType.TotalScore), targetScore.totalScore, totalLabel, 2f, 0 + delay, string.Empty));
        // Saving now means the new total stands even if Stop cuts the animation short.
        GameSave.SaveData(GameSave.DataType.TotalScore, targetScore.totalScore.ToString());
        StartCoroutine(DelayTweens(delay));
    }

    IEnumerator DelayTweens(float delay)
    {
        // Hides the map objects, shows them after 0.5 s plus the delay, then updates the level map
        // a second later unless the game is over.
        LoadManager.manager.ReadyMap();
        foreach (GameObject go in mapGo)
        {
            go.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f + delay);
        foreach (GameObject go in mapGo)
        {
            go.SetActive(true);
        }

        if (GameManager.gManager.GetGameState() != GameStates.GameState.GameOver)
        {
            yield return new WaitForSeconds(1.0f);
            LoadManager.manager.UpdateLevelMap();
        }
        yield return new WaitForSeconds(1.0f);        
    }

    /// <summary>
    /// Shorter map reveal used by Stop after it has cancelled DelayTweens.
    /// </summary>
    IEnumerator DelayPressTween()
    {
        foreach (GameObject go in mapGo)
        {
            go.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        LoadManager.manager.UpdateLevelMap();
        yield return new WaitForSeconds(0.5f);
    }

    public void Stop()
    {
        // Cancels every running tally and map coroutine; the map reveal restarts only if the level
        // timer animation had not reached its end.
        StopAllCoroutines();
        if (showTimer != currentLevelTimer)
        {
            StartCoroutine(DelayPressTween());
        }
        showTimer = currentLevelTimer;
        showSessionTimer = sessionTimer;
        SetTimeLabel();
        SetSessionTimeLabel();
        foreach (UILabel label in exploreLabel)
        {
            label.text = "+" + targetScore.exploreScore.ToString();
        }

        foreach (UILabel label in durationLabel)
        {
            label.text = "+" + targetScore.scorePerMin.ToString();
        }

        foreach (UILabel label in totalLabel)
        {
            label.text = targetScore.totalScore.ToString();
        }

        foreach (UILabel label in percentLabel)
        {
            // Reads the explored percent fresh from FloorManager rather than the roomPercent saved
            // in ReadyScore.
            label.text = FloorManager.fManager.GetExploredPercent() + "%";
        }

        foreach (UILabel label in scoreLabel)
        {
            label.text = "+" + targetScore.curScore.ToString();
        }
    }

    /// <summary>
    /// Waits the delay, then each frame shows the rounded interpolation. With start 0, end 750 and
    /// duration 2, the label reads 375 at t = 1. A duration of 0 skips the loop and shows the end
    /// value at once.
    /// </summary>
    IEnumerator Lerp(float start, float end, List<UILabel> label, float duration = 3, float delay = 2, string prefix = "+", string suffix = "")
    {
        yield return new WaitForSeconds(delay);
        float valueToLerp = 0;
        int display = 0;
        float t = 0;
        while (t < duration)
        {
            valueToLerp = Mathf.Lerp(start, end, t / duration);
            display = Mathf.RoundToInt(valueToLerp);

            foreach (UILabel l in label)
            {
                l.text = prefix + display.ToString() + suffix;
            }

            yield return null;
            t += Time.deltaTime;
        }

        //We know that t is at least the duration so the valueToLerp has reached the endValue by now
        valueToLerp = end;

        display = Mathf.RoundToInt(valueToLerp);
        foreach (UILabel l in label)
        {
            l.text = prefix + display.ToString() + suffix;
        }
    }

    public void StartSession()
    {
        // Restores both timers from the save; the level start is set to the restored session time,
        // so the next ReadyScore measures from here.
        sessionTimer = GameSave.LoadFloatData(GameSave.DataType.SessionTime);
        currentLevelTimer = GameSave.LoadFloatData(GameSave.DataType.CurLevelTime);
        levelStartTime = sessionTimer;
    }

    public float GetSessionTimer()
    {
        return sessionTimer;
    }

    public float GetScore()
    {
        return targetScore.totalScore;
    }

    public void SaveSessionTime()
    {
        // Timers are stored as strings using float ToString.
        GameSave.SaveData(GameSave.DataType.SessionTime, sessionTimer.ToString());
        GameSave.SaveData(GameSave.DataType.CurLevelTime, currentLevelTimer.ToString());
    }

    void SetTimeLabel()
    {
        // Writes the level time to sessionTimeLabels, while SetSessionTimeLabel writes the session
        // total to totalTimeLabels.
        TimeSpan timeSpan = TimeSpan.FromSeconds(showTimer);

        // Uses TimeSpan.Hours, which excludes whole days, so 90061 s (1 day, 1 h, 1 m, 1 s)
        // displays as 01h:01m:01s.
        string timeText = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        foreach (UILabel l in sessionTimeLabels)
        {
            l.text = timeText;
        }
    }

    void SetSessionTimeLabel()
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(showSessionTimer);

        string timeText = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        foreach (UILabel l in totalTimeLabels)
        {
            l.text = timeText;
        }
    }

    /// <summary>
    /// Drives the showTimer field that Stop also sets, so both must agree on it as the displayed
    /// level time.
    /// </summary>
    IEnumerator LerpTime(float start, float end, float duration = 3, float delay = 2)
    {
        yield return new WaitForSeconds(delay);
        float t = 0;
        while (t < duration)
        {
            showTimer = Mathf.Lerp(start, end, t / duration);
            SetTimeLabel();

            yield return null;
            t += Time.deltaTime;
        }

        showTimer = end;
        SetTimeLabel();
    }

    IEnumerator LerpSessionTime(float start, float end, float duration = 3, float delay = 2)
    {
        yield return new WaitForSeconds(delay);
        float t = 0;
        while (t < duration)
        {
            // Same pattern as LerpTime, but for the shown session total.
            showSessionTimer = Mathf.Lerp(start, end, t / duration);
            SetSessionTimeLabel();

            yield return null;
            t += Time.deltaTime;
        }

        showSessionTimer = end;
        SetSessionTimeLabel();
    }
}
