/*
 * Central UI controller, reached through the static manager field set in Awake. Update runs the
 * pause flow, handling close and pause input in a fixed order of priority. The class plays screen
 * flashes and black fades through TweenAlpha components. It moves to the main menu or a fresh run
 * by setting the UITransit state, fading, waiting in real time and then raising the main-menu
 * reset event. It also tracks the selected gamepad and keyboard buttons and shows the chest,
 * skin-unlock and demo-finished popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    public static UIManager manager;

    [SerializeField]
    [Header("Skin Unlocked")]
    private SkinUnlock skinUnlocked;

    [Header("MainMenu")]
    [SerializeField]
    MainMenuUI mainMenu;

    [SerializeField]
    TweenAlpha flashUI;
    [SerializeField]
    TweenAlpha whiteFadeIn;

    [SerializeField]
    TweenAlpha redFlashUI;
    [SerializeField]
    TweenAlpha shieldFlashUI;
    [SerializeField]
    TweenAlpha fadeInOut;
    [SerializeField]
    TweenAlpha blackOut;
    [SerializeField]
    List<GameObject> uiList;

    [SerializeField]
    [Header("Pause")]
    UIScreen pauseScreen;
    [SerializeField]
    GameObject pauseMenu;
    [SerializeField]
    GameObject pauseSettingsMenu;
    [SerializeField]
    UIScreen saveConfirm;
    [SerializeField]
    UIScreen quitConfirm;
    [SerializeField]
    UIScreen qtdConfirm;

    [SerializeField]
    UIScreen blackFog;

    [SerializeField]
    [Header("Button")]
    OgreButton currentButton;
    [SerializeField]
    OgreButton currentKeyButton;

    [Header("ChestPopUps")]
    [SerializeField]
    ChestPopUp chestPopUp;

    [Header("Black Screen")]
    [SerializeField]
    GameObject blackScreen;
    [SerializeField]
    [Header("Demo Finished")]
    GameObject demoFinished;

    #region Initialise
    void Awake()
    {
        manager = this;
    }

    void Start()
    {
        BlackFadeOut(2f);
    }

    public void OnEnable()
    {
        // MainMenu then runs whenever EventManager.mainMenu is raised.
        EventManager.mainMenu += MainMenu;

    }
    #endregion

    #region Pause

    void Update()
    {
        // Order matters here. Transitions and loading block all input, and an open confirm popup
        // takes all input except close. A close press then backs out of the pause menu or its
        // settings page. Only after that is a pause press accepted, and only while the state is
        // Running.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.UITransit ||
            GameManager.gManager.GetGameState() == GameStates.GameState.Loading)
            return;

        if (quitConfirm.IsActive() || qtdConfirm.IsActive() || saveConfirm.IsActive())
        {
            if (InputManager.input.GetProcess().IsClose())
                ClosePausePopUp();
            return;
        }

        if (InputManager.input.GetProcess().IsClose())
        {
            if (pauseMenu.activeInHierarchy)
            {
                ResumeGame();
                return;
            }
            else if (pauseSettingsMenu.activeInHierarchy)
            {
                OpenPauseDefault();
                return;
            }
        }

        // Pause is ignored while the inventory is open, the spell dial has any alpha above zero,
        // or an in-game menu is up.
        if (PlayerInventory.inventory.IsInventOpen() || Player.player.GetSkills().GetSpellDialAlpha() > 0f || GameManager.gManager.GetGameState() == GameStates.GameState.InGameMenu)
            return;



        if (InputManager.input.GetProcess().Pause() && GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            PauseGame(true);
            EventManager.eManager.PauseGame();
        }
    }

    /// <summary>
    /// Also enables the pause screen, so settings open correctly even if the pause screen was not
    /// yet showing.
    /// </summary>
    public void OpenPauseSettings()
    {
        pauseScreen.Enable(true);
        pauseSettingsMenu.SetActive(true);
        pauseMenu.SetActive(false);
    }

    void OpenPauseDefault()
    {
        pauseSettingsMenu.SetActive(false);
        pauseMenu.SetActive(true);
    }

    public void ClosePauseSettings()
    {
        pauseScreen.CloseScreen();
    }

    public bool GetPauseMenu()
    {
        return (pauseScreen.IsActive() || Settings.set.IsSettingsOpen());
    }

    /// <summary>
    /// The fog and the pause screen both follow enable. Opening always starts on the default pause
    /// page, while closing also closes settings.
    /// </summary>
    public void PauseGame(bool enable)
    {
        OpenFog(enable);
        pauseScreen.Enable(enable);

        if (enable)
            OpenPauseDefault();
        else
            Settings.set.CloseSettings();

    }

    public void ResumeGame()
    {
        ClosePausePopUp();
        EventManager.eManager.ResumeGame();
        PauseGame(false);
        Settings.set.CloseSettings();
        Player.player.GetPlayerAttack().DisableAttack();
    }

    public void SaveExit()
    {
        saveConfirm.Enable(true);
    }

    public void QuitToMenu()
    {
        quitConfirm.Enable(true);
    }

    public void QTD()
    {
        qtdConfirm.Enable(true);
    }

    public void ClosePausePopUp()
    {
        saveConfirm.CloseScreen();
        qtdConfirm.CloseScreen();
        quitConfirm.CloseScreen();
    }
    #endregion

    #region Flash

    //Flash White
    public void Flash(float dur = 0.3f)
    {
        // The duration is set before the reset, so each call replays the white flash from the
        // start with the new length.
        flashUI.duration = dur;
        flashUI.ResetToBeginning();
        flashUI.PlayForward();
    }


    //Red Flash
    public void RedFlash()
    {
        redFlashUI.ResetToBeginning();
        redFlashUI.PlayForward();
    }

    //ShieldFlash
    public void ShieldFlash()
    {
        shieldFlashUI.ResetToBeginning();
        shieldFlashUI.PlayForward();
    }

    public void WhiteFadeIn()
    {
        whiteFadeIn.ResetToBeginning();
        whiteFadeIn.PlayForward();
    }

    //UI
    public void HideUI()
    {
        // Toggles each element on its own, so an element that was already hidden before the call
        // becomes visible.
        foreach (GameObject g in uiList)
        {
            if (g.activeInHierarchy)
                g.SetActive(false);
            else
                g.SetActive(true);
        }
    }

    //Black Fade
    public void BlackFadeInOut(float dur = 2)
    {
        fadeInOut.duration = dur;
        fadeInOut.ResetToBeginning();
        fadeInOut.PlayForward();
    }

    public void BlackFadeOut(float dur = 1)
    {
        // The delay is fixed at 5, so the fade started from Start waits 5 seconds and then runs
        // for 2.
        blackOut.delay = 5f;
        blackOut.duration = dur;
        blackOut.ResetToBeginning();
        blackOut.PlayForward();
    }
    #endregion
    #region MainMenu

    public void CloseMainMenu()
    {
        mainMenu.CloseMenu();
    }

    public void DefaultMainMenu()
    {
        mainMenu.ActivateMenu();
        mainMenu.DefaultMenu();
    }

    public void PlayMenu()
    {
        mainMenu.ActivateMenu();
        mainMenu.PlayMenu();
    }

    /// <summary>
    /// Builds the next level and resets the HUD, GUIs, events, enemies and player; the state
    /// becomes Running only after all of that.
    /// </summary>
    public void NextLevelReset()
    {
        LevelGenerator.levelGen.NextLevel();
        EnemyManager.eManager.PauseHUD(false);
        GUIManager.gui.ResetGUIs();
        EventList.eventList.ResetEvent();

        GameManager.gManager.SlowMo(1f);
        EnemyManager.eManager.ResetGame();
        Player.player.NextLevel();
        GameManager.gManager.SetGameState(GameStates.GameState.Running);
    }

    /// <summary>
    /// Progress is saved before the transition starts; Quit resets progress instead.
    /// </summary>
    public void SaveQuit()
    {
        GameManager.gManager.SlowMo(1f);
        GameSave.SaveProgress(false);
        StartCoroutine(Transit());
    }

    public void Quit()
    {
        GameManager.gManager.SlowMo(1f);
        GameSave.ResetProgress();
        StartCoroutine(Transit());
    }

    /// <summary>
    /// UITransit sets the state and starts a 1-second black fade; the reset event fires 0.5 seconds
    /// of real time later, partway through that fade.
    /// </summary>
    IEnumerator Transit()
    {
        UITransit(1f);
        yield return StartCoroutine(PauseForSecs(0.5f));
        EventManager.eManager.MainMenuReset();
    }

    /// <summary>
    /// The fade is started here and again by UITransit inside ExitTransit; each call resets the
    /// tween to its beginning.
    /// </summary>
    public void ExitToMenu()
    {
        BlackFadeInOut(1f);
        StartCoroutine(ExitTransit(0.5f));
    }

    IEnumerator ExitTransit(float delay)
    {
        UITransit(1f);
        yield return StartCoroutine(PauseForSecs(delay));
        EventManager.eManager.MainMenuReset();
    }

    public void RestartMenu()
    {
        BlackFadeInOut(1f);
        StartCoroutine(RestartTransit());
    }

    /// <summary>
    /// After the menu reset, closes the main menu, starts a fresh save, picks a new seed and starts
    /// a new run, in that order.
    /// </summary>
    IEnumerator RestartTransit()
    {
        UITransit(1f);
        yield return StartCoroutine(PauseForSecs(0.5f));
        EventManager.eManager.MainMenuReset();
        CloseMainMenu();
        GameSave.FreshStart();
        GameManager.gManager.SetCurrentSeed(true);
        GameSetUp.setUp.StartGame();
    }

    void MainMenu()
    {
        EnemyManager.eManager.PauseHUD(false);
        ClosePausePopUp();
        PauseGame(false);
        PlayMenu();
        whiteFadeIn.ResetToBeginning();
        EnableBlackScreen(false);
    }

    void GameEnd()
    {
        MainMenu();
        mainMenu.CloseMenu();
    }
    #endregion
    #region Get And Set

    /// <summary>
    /// Clears the stored button if its object is no longer active, so callers get null rather than
    /// a hidden button.
    /// </summary>
    public OgreButton GetCurrentButton()
    {
        if (currentButton != null && !currentButton.gameObject.activeInHierarchy)
            SetCurrentButton(null);

        return currentButton;
    }

    public OgreButton GetCurrentKBButton()
    {
        if (currentKeyButton != null && !currentKeyButton.gameObject.activeInHierarchy)
            SetKeyboardButton(null);

        return currentKeyButton;
    }

    public void SetCurrentButton(OgreButton ob)
    {
        currentButton = ob;
    }

    public void SetKeyboardButton(OgreButton ob)
    {
        currentKeyButton = ob;
    }

    /// <summary>
    /// Setting UITransit first makes Update ignore all input until the state changes again.
    /// </summary>
    public void UITransit(float delay = 1)
    {
        GameManager.gManager.SetGameState(GameStates.GameState.UITransit);
        BlackFadeInOut(delay);
    }

    #endregion

    public void OpenCredits(bool enable)
    {
        mainMenu.OpenCredits(enable);
    }

    public void ChestPopUp(ChestDrop.ChestType cType, Transform t)
    {
        chestPopUp.PopUp(cType, t);
    }

    public void EnableBlackScreen(bool enable)
    {
        blackScreen.SetActive(enable);
    }

    /// <summary>
    /// Enabling first stops notifications, releases and stops the player and sets the WaitPlease
    /// state; both directions then continue in DelayDemo.
    /// </summary>
    public void DemoFinished(bool enable)
    {
        if (enable)
        {
            PlayerProgression.progress.NotifyOff();
            Player.player.Release();
            GameManager.gManager.SetGameState(GameStates.GameState.WaitPlease);
            Player.player.Stop(true);
        }
        StartCoroutine(DelayDemo(enable));
    }

    public void OpenFog(bool enable)
    {
        blackFog.Enable(enable);
    }

    /// <summary>
    /// On enable the popup appears at once. On disable it stays up for 0.9 seconds of scaled time
    /// while ExitDemo runs and a 2-second fade starts, and only then is it hidden.
    /// </summary>
    IEnumerator DelayDemo(bool enable)
    {
        if (enable)
        {
            demoFinished.SetActive(enable);
            GameManager.gManager.SlowMo(0f);
            StatsScreen.stats.PopUpOff();
        }
        else
        {
            GameManager.gManager.SlowMo(1f);
            GameSetUp.setUp.ExitDemo();
            BlackFadeInOut(2f);
        }

        yield return new WaitForSeconds(0.9f);
        if (!enable)
            demoFinished.SetActive(false);
    }

    /// <summary>
    /// realtimeSinceStartup ignores Time.timeScale, so this wait ends on time even when game time
    /// is slowed or stopped.
    /// </summary>
    IEnumerator PauseForSecs(float numberOfSeconds)
    {
        float timeNow = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < timeNow + numberOfSeconds)
        {
            yield return null;
        }
    }

    public void CloseCharacterPopUp()
    {
        skinUnlocked.SetUI(string.Empty);
    }

    public bool IsCharacterUnlockPopUpOpen()
    {
        return skinUnlocked.IsOpen();
    }

    public void NewSkinUnlocked(RuneEnums.ClassType _type)
    {
        // Saved skins form a colon-separated list, and empty entries are dropped, so "A::B" yields
        // A and B.
        List<string> unlockedSkins = GameSave.LoadStrData(GameSave.DataType.UnlockedSkins).Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        // The skin is saved and the popup shown only the first time this class type appears in the
        // list.
        if (!unlockedSkins.Contains(_type.ToString()))
        {
            GameSave.SetData(_type.ToString(), GameSave.DataType.UnlockedSkins);
            skinUnlocked.SetUI(_type.ToString());
        }
    }
}
