/*
 * Main-menu button whose buttonID selects what a press does: opening menus and prompts, starting
 * or continuing a run, choosing a difficulty, picking a control scheme or opening leaderboards.
 * Only the button whose ID equals the menu's current ID reads navigation input, and Select writes
 * that ID back to the menu, so focus moves by one button selecting another. Label colour carries
 * state: red when selected, white otherwise, and grey when CheckButtonActivation fails, a disable
 * flag is set, or a difficulty is still locked by save data. Controller detection in FixedUpdate
 * can flip disableButton on and off every physics step, and while enabled the button subscribes
 * UnSelect to the focus event.
 */
using UnityEngine;
using System.Collections;

public class MainMenuButton : OgreButton
{
    /// <summary>
    /// Set by controller detection when no controller is found; it greys the label and blocks ID
    /// 32.
    /// </summary>
    [SerializeField]
    bool disableButton;
    /// <summary>
    /// Only greys the label; Event does not check it.
    /// </summary>
    [SerializeField]
    bool disableFunction;
    /// <summary>
    /// Turns on the no-lives check in CheckButtonActivation and stops DisableMore from handing
    /// focus on.
    /// </summary>
    [SerializeField]
    bool enableCheck;
    /// <summary>
    /// Played forward on select and reversed on unselect; demoTab is used in its place in demo
    /// builds.
    /// </summary>
    [SerializeField]
    TweenAlpha tab;
    [SerializeField]
    TweenAlpha demoTab;
    [SerializeField]
    MainMenuUI mainmenu;

    //For Controller Problems
    [SerializeField]
    bool detectController;
    /// <summary>
    /// Marks this as the RogueLike difficulty button, locked until at least one completion is
    /// saved.
    /// </summary>
    [SerializeField]
    bool rogueUnlock;
    /// <summary>
    /// Marks this as the DemonLike difficulty button, locked until the saved TrueEnding value is
    /// non-zero.
    /// </summary>
    [SerializeField]
    bool demonUnlock;

    /// <summary>
    /// Controller type last read in FixedUpdate and passed to SchemeSelect by IDs 30 and 32; with
    /// detectController off it keeps its serialized value.
    /// </summary>
    [SerializeField]
    InputSources.InputSource inputDetect = InputSources.InputSource.None;

    /// <summary>
    /// When either neighbour is set, horizontal input moves only between these two and vertical
    /// input is ignored.
    /// </summary>
    [Header ("Navigate")]
    [SerializeField]
    OgreButton left;
    [SerializeField]
    OgreButton right;

    /// <summary>
    /// Fallback focus target in DisableMore when transferControl is missing or inactive.
    /// </summary>
    [SerializeField]
    OgreButton transferControl2;

    public override void Select ()
    {
        // A gamepad user landing on an inactive button is passed straight to transferControl, so
        // the greyed button does not keep focus; keyboard users stay on it.
        if (!CheckButtonActivation () && transferControl != null && !InputManager.input.IsKeyboard ()) {
            transferControl.Select ();
        } else {
            base.Select ();
            // Registers this button as current so that Update lets it process navigation.
            mainmenu.SetCurrentID (buttonID);

            if (DesignCommander.dCommander.IsDemo ()) {
                if (demoTab != null && CheckButtonActivation ()) {
                    demoTab.ResetToBeginning ();
                    demoTab.PlayForward ();
                }
            } else {
                // Locked difficulty buttons show the tab only while locked, the reverse of other
                // buttons, which show it only while active.
                if (rogueUnlock) {
                    if (RogueLock () && tab != null) {
                        tab.ResetToBeginning ();
                        tab.PlayForward ();
                    }
                } else if (demonUnlock) {
                    if (DemonLock () && tab != null) {
                        tab.ResetToBeginning ();
                        tab.PlayForward ();
                    }
                } else if (tab != null && CheckButtonActivation ()) {
                    tab.ResetToBeginning ();
                    tab.PlayForward ();
                }
            }
        }
    }

    public override void EnableMore ()
    {
        // Unlike the base, the scale tween is not reset and default focus waits for DelayFocus;
        // the label is cleared first, then greyed if the button is disabled or locked.
        UnSelect ();
        EventManager.focus += UnSelect;
        DisableButtons ();

        StartCoroutine (DelayFocus());
    }

    public override void InputChanged ()
    {
        // While the profile selector is open, switching input leaves the menu highlight alone.
        if (!PlayerProfile.profile.IsProfileSelectorOn()) {
            if (InputManager.input.IsKeyboard ())
                UnSelectAll ();
            else if (defaultFocus)
                Select ();
        }
    }

    public override void KeyboardControl ()
    {
        if (!PlayerProfile.profile.IsProfileSelectorOn())
            base.KeyboardControl ();
    }

    IEnumerator DelayFocus ()
    {
        // Waits a tenth of a second of scaled time before taking default focus.
        yield return new WaitForSeconds (0.1f);

        if (defaultFocus && InputManager.input.CanHighlightButton ())
            Select ();
    }

    public override void DisableMore ()
    {
        // Focus passes to transferControl if it is active, else to transferControl2; buttons with
        // enableCheck, and keyboard users, get no hand-off.
        if (!enableCheck && transferControl != null && transferControl.gameObject.activeInHierarchy && !InputManager.input.IsKeyboard())
            transferControl.Select ();
        else if (!enableCheck && transferControl2 != null && transferControl2.gameObject.activeInHierarchy && !InputManager.input.IsKeyboard())
            transferControl2.Select ();

        // Pairs with the subscription in EnableMore, so a disabled button stops reacting to the
        // focus event.
        EventManager.focus -= UnSelect;
    }

    public override void UnSelect ()
    {
        base.UnSelect ();
        // Runs after the base resets the label to white, so a disabled or locked button returns to
        // grey rather than white.
        DisableButtons ();

        // The demo tab is reversed only when HackManager exists as well; otherwise the normal tab
        // is reversed.
        if (HackManager.hack != null && DesignCommander.dCommander.IsDemo()) {
            if (demoTab != null)
                demoTab.PlayReverse ();
        } else {
            if (tab != null)
                tab.PlayReverse ();
        }
    }

    //For Controller Problems
    void FixedUpdate ()
    {
        // Runs every physics step, so the label colour follows controller connection without
        // needing an event.
        InputButtonDisable ();
    }
        
    void InputButtonDisable ()
    {
        if (detectController)
        {
            inputDetect = InputManager.input.GetControllerType();

            if (inputDetect == InputSources.InputSource.None)
            {
                // No controller found: flag the button disabled and grey its label; finding one
                // clears the flag and restores red or white.
                disableButton = true;
                DisableButtons ();
            }
            else
            {
                disableButton = false;
                EnableButtons ();
            }
        }
    }

    /// <summary>
    /// Restores red if the selection object is active, white otherwise, and does nothing while
    /// disableButton is set; buttonSelection must be assigned whenever buttonLabel is.
    /// </summary>
    public void EnableButtons ()
    {
        if (!disableButton)
        {
            if (buttonLabel != null)
            {
                if (buttonSelection.activeInHierarchy)
                    buttonLabel.color = Color.red;
                else
                    buttonLabel.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Locked only when this is the DemonLike button, hack mode is off and the saved TrueEnding
    /// value is 0; for example, TrueEnding 1 unlocks it.
    /// </summary>
    public bool DemonLock ()
    {
        if (demonUnlock && !HackManager.hack.GetHackMode())
            return GameSave.LoadIntData (GameSave.DataType.TrueEnding) == 0;
        return false;
    }

    /// <summary>
    /// A saved Stats_Completions of 0 locks the button and any other count unlocks it; hack mode
    /// always unlocks it.
    /// </summary>
    public bool RogueLock ()
    {
        if (rogueUnlock && !HackManager.hack.GetHackMode())
            return GameSave.LoadIntData (GameSave.DataType.Stats_Completions) == 0;
        return false;
    }

    /// <summary>
    /// Only ever greys the label; clearing the grey is left to Select, UnSelect or EnableButtons.
    /// </summary>
    public void DisableButtons ()
    {
        //Dissable Button for difficulty
        if (!CheckButtonActivation () || disableButton || disableFunction || DemonLock() || RogueLock()) {
            if (buttonLabel != null)
                buttonLabel.color = Color.grey;
        }
    }
        
    public override bool CheckButtonActivation ()
    {
        // Only the Continue button (ID 20) with enableCheck is gated: with 0 or fewer saved lives
        // there is no run to continue, so it reports inactive. Every other button reports active.
        if (enableCheck && buttonID == 20 && GameSave.LoadIntData (GameSave.DataType.Lives) <= 0)
            return false;
        return true;
    }

    public override void Event ()
    {
        // The press tween runs for every ID, including IDs that then do nothing.
        ButtonScale ();

        if (buttonID == 0)
        {
            //Play button
            UISFX.sfx.ButtonClick ();
            mainmenu.PlayMode (true);
        }
        else if (buttonID == 1)
        {
            //Profile
            UISFX.sfx.ButtonClick ();
            PlayerProfile.profile.ProfileSelection ();
        }
        else if (buttonID == 2)
        {
            //Veda
            UISFX.sfx.ButtonClick ();
            mainmenu.Veda (true);
        }
        else if (buttonID == 3)
        {
            //Settings 
            UISFX.sfx.ButtonClick ();
            mainmenu.SettingsOpen ();
        }
        else if (buttonID == 4)
        {
            //Quit
            UISFX.sfx.ButtonClick ();
            mainmenu.Quit ();
        }
        else if (buttonID == 6)
        {
            //Codex
            UISFX.sfx.ButtonClick ();
            mainmenu.OpenCodex (true);
        }
        else if (buttonID == 7)
        {
            //Ability
            UISFX.sfx.ButtonClick ();
            mainmenu.Aukaad (true);
        }
        else if (buttonID == 10)
        {
            //Graphics/Visual Settings

            Settings.set.OpenVisual ();
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 11)
        {
            //Controls
            mainmenu.ControlSelect (true);
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 12)
        {
            //Sound 
            Settings.set.OpenSound ();
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 13)
        {
            //Return
            mainmenu.SettingsClose ();
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 14)
        {
            //Credits
            UIManager.manager.OpenCredits (true);
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 15)
        {
            //Gameplay
            Settings.set.OpenGamePlay ();
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 21)
        {
            //Start
            UISFX.sfx.ButtonClick ();

            // On the first start the tutorial flag is saved as "1" before the prompt is shown, so
            // later starts skip straight to the lives check.
            if (GameSave.LoadIntData (GameSave.DataType.Tutorial) == 0)
            {
                //SAVE TUTORIAL BOOLEAN
                GameSave.SaveData (GameSave.DataType.Tutorial, 1 + string.Empty);

                mainmenu.TutorialPrompt (true);
            }
            else
            {
                // With lives left a run already exists, so the player is asked before starting a
                // new game; otherwise difficulty selection opens directly.
                if (GameSave.LoadIntData (GameSave.DataType.Lives) > 0)
                    mainmenu.NewGamePrompt (true);
                else
                    mainmenu.Difficulty (true);
            }
        }
        else if (buttonID == 20)
        {
            //Continue from last save 
            if (CheckButtonActivation ())
            {
                UISFX.sfx.HeavyButton ();
                GameSave.LoadProgress ();
                GameSetUp.setUp.StartGame ();
            }
        }
        else if (buttonID == 22)
        {
            //Skip 1
            UISFX.sfx.HeavyButton ();

            // Going to the tutorial with a run in progress asks first; with no lives it starts at
            // once.
            if (GameSave.LoadIntData (GameSave.DataType.Lives) > 0)
                mainmenu.TutorialStartPrompt (true);
            else
                TutorialManager.tManager.StartTutorial ();
        }
        else if (buttonID == 23)
        {
            //Resume
            UISFX.sfx.ButtonClick ();
            mainmenu.PlayMode (false);
        }
        else if (buttonID == 24 || buttonID == 25)
        {
            //Yes
            UISFX.sfx.HeavyButton ();
            mainmenu.TutorialConfirmPrompt (false);
            mainmenu.TutorialPrompt (false);
            TutorialManager.tManager.StartTutorial ();
        }
        else if (buttonID == 26)
        {
            //No
            UISFX.sfx.ButtonClick ();
            mainmenu.TutorialPrompt (false);
            mainmenu.TutorialConfirmPrompt (true);
        }
        else if (buttonID == 27)
        {
            //Skip
            UISFX.sfx.ButtonClick ();
            mainmenu.TutorialConfirmPrompt (false);
            mainmenu.TutorialPrompt (false);
            mainmenu.Difficulty (true);
        }
        else if (buttonID == 30)
        {
            UISFX.sfx.ButtonClick ();
            // Passes the controller type read in FixedUpdate as the scheme to select.
            InputManager.input.SchemeSelect (inputDetect, true);
            Settings.set.OpenControls();
        }
        else if (buttonID == 32)
        {
            // Same as ID 30, but refused while no controller is detected.
            if (!disableButton)
            {
                UISFX.sfx.ButtonClick ();
                InputManager.input.SchemeSelect (inputDetect, true);
                Settings.set.OpenControls();
            }
        }
        else if (buttonID == 33)
        {
            UISFX.sfx.ButtonClick ();
            mainmenu.ControlSelect (false);
        }
        else if (buttonID == 43)
        {
            UISFX.sfx.ButtonClick ();
            mainmenu.Veda (false);
        }
        else if (buttonID == 60)
        {
            //NoobLike
            UISFX.sfx.HeavyButton ();
            GameManager.gManager.SetDifficulty (GameStates.Difficulty.NoobLike);

            mainmenu.CharacterSelection (true);
        }
        else if (buttonID == 61)
        {
            //RogueLike
            UISFX.sfx.HeavyButton ();

            // A locked or demo press still plays the sound but sets no difficulty.
            if (!DesignCommander.dCommander.IsDemo() && !RogueLock()) {
                UISFX.sfx.HeavyButton ();
                GameManager.gManager.SetDifficulty (GameStates.Difficulty.RogueLike);

                mainmenu.CharacterSelection (true);
            }
        }
        else if (buttonID == 63)
        {
            //DemonLike
            if (!DesignCommander.dCommander.IsDemo() && !DemonLock()) {
                UISFX.sfx.HeavyButton ();
                GameManager.gManager.SetDifficulty (GameStates.Difficulty.DemonLike);

                mainmenu.CharacterSelection (true);
            }
        }
        else if (buttonID == 62)
        {
            //Back
            mainmenu.Difficulty (false);
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 70)
        {
            //Yes
            mainmenu.NewGamePrompt (false);
            mainmenu.Difficulty (true);
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 71)
        {
            //No
            mainmenu.NewGamePrompt (false);
            mainmenu.TutorialStartPrompt (false);
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 72)
        {
            mainmenu.TutorialStartPrompt (false);
            TutorialManager.tManager.StartTutorial ();
            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 5)
        {
            // Leaderboards are not offered in demo builds.
            if (!DesignCommander.dCommander.IsDemo ())
            {
                UISFX.sfx.ButtonClick ();
                mainmenu.Leaderboard (true);
            }
        }

        //Leader Board Selection
        else if (buttonID == 81)
        {
            // Without a leaderboard instance the press only plays the click.
            if (SteamLeaderboards.instance != null) {
                mainmenu.OpenLeaderboard ();
                SteamLeaderboards.instance.OpenBestTime ();
            }

            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 82)
        {
            if (SteamLeaderboards.instance != null) {
                mainmenu.OpenLeaderboard ();
                SteamLeaderboards.instance.OpenLevelScore ();
            }

            UISFX.sfx.ButtonClick ();
        }
        else if (buttonID == 84)
        {
            mainmenu.Leaderboard (false);
            UISFX.sfx.ButtonClick ();
        }
    }

    public override void Update ()
    {
        // Overlays such as the profile selector, the settings tabs or an open leaderboard take
        // input away from the menu buttons.
        if (PlayerProfile.profile.IsProfileSelectorOn() || !mainmenu.CanTakeInput () || Settings.set.IsSettingsTabsOpen ())
            return;

        if (SteamLeaderboards.instance != null && SteamLeaderboards.instance.IsLeaderBoardOpen ())
            return;

        // Only the current button processes navigation, so input is read in one place rather than
        // by every button.
        if (mainmenu.GetCurrentID () == buttonID)
            ProcessInput ();
    }

    protected override void ProcessInput ()
    {
        if (!InputManager.input.CanTakeInput ())
            return;

        //Left and Right just need to select through the buttons not going up and down
        float horizontal = InputManager.input.GetAxis ().GetHorizontal ();
        float vertical = InputManager.input.GetAxis ().GetVertical ();

        float dpadX = InputManager.input.GetAxis ().GetDpadX ();
        float dpadY = InputManager.input.GetAxis ().GetDpadY ();

        // Any axis or d-pad value starts navigation; with neighbours set, a purely vertical push
        // matches neither branch and does nothing.
        if (horizontal != 0f || vertical != 0f || dpadX != 0 || dpadY != 0) {
            if (left != null || right != null) {
                if (horizontal > 0f || dpadX > 0) {
                    if (right != null)
                        right.Select ();
                } else if (horizontal < 0f || dpadX < 0) {
                    if (left != null)
                        left.Select ();
                }
            }else
            {
                OgreButton button = null;

                // The analog stick wins when both it and the d-pad are non-zero.
                if (horizontal != 0f || vertical != 0f)
                    button = NearestNode (new Vector3 (horizontal, vertical, 0f));
                else if (dpadX != 0f || dpadY != 0)
                    button = NearestNode (new Vector3 (dpadX, dpadY, 0f));

                if (button != null)
                    button.Select ();
            }
        }
    }
}
