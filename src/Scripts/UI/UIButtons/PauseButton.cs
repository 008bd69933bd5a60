/*
 * Pause-menu and pause-settings button whose buttonID chooses what a press runs, such as resuming,
 * opening settings tabs, saving and exiting, or quitting. Only the button whose ID equals the
 * pause ID held by Settings reads navigation, and Select writes that ID, so focus passes from
 * button to button. Buttons flagged tutorialLock are greyed and ignore presses while the tutorial
 * runs. Buttons with left or right neighbours move only sideways between them; the others use the
 * base nearest-button search.
 */
using UnityEngine;

public class PauseButton : OgreButton
{
    [Header ("PopUps Only")]
    [SerializeField]
    OgreButton left;
    [SerializeField]
    OgreButton right;

    [SerializeField]
    bool tutorialLock;

    public override void Select ()
    {
        base.Select ();
        // Records this as the current pause button so that only it processes input in Update.
        Settings.set.SetPID (buttonID);

        TutorialButtonCheck ();
    }

    public override void UnSelect ()
    {
        base.UnSelect ();

        // Re-applied after the base resets the label to white, so a locked button stays grey even
        // when unselected.
        TutorialButtonCheck ();
    }

    void TutorialButtonCheck ()
    {
        //If Tutorial is active and the button is set to disable during this state, then restrict
        if (TutorialManager.tManager.IsTutorial ())
        {
            if (tutorialLock && buttonLabel != null)
                buttonLabel.color = Color.grey;
        }
    }

    public override void Event ()
    {
        //if active lock
        if (TutorialManager.tManager.IsTutorial())
        {
            if (tutorialLock)
                return;
        }
            
        if (buttonID == 0)
        {
            //Game Resume
            UIManager.manager.ResumeGame ();
        }
        else if (buttonID == 1)
        {
            //Enter Settings
            UIManager.manager.OpenPauseSettings ();
        }
        else if (buttonID == 3)
        {
            //CheckSaveRules
            if (EnemyManager.eManager.GetCreatureCount () > 0)
            {
                // Saving and exiting is refused while any creature remains: the game resumes and a
                // status label is shown instead.
                UIManager.manager.ResumeGame ();

                //NICE TRY BABY
                Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.NiceTry, 0f, true);
            }
            else
                UIManager.manager.SaveExit ();
        }
        else if (buttonID == 4)
        {
            //Quit To Menu
            UIManager.manager.QuitToMenu ();
        }
        else if (buttonID == 5)
        {
            UIManager.manager.QTD ();
        }
        else if (buttonID == 6)
        {
            //Close Prompt
            UIManager.manager.ClosePausePopUp ();
        }
        else if (buttonID == 7)
        {
            //Yes Quit to Menu
            UIManager.manager.Quit ();
            UIManager.manager.ClosePausePopUp ();
        }
        else if (buttonID == 8)
        {
            //Yes Quit to Desktop
            GameSave.ResetProgress ();
            // Progress is reset before the application quits to the desktop.
            Application.Quit ();
        }
        else if (buttonID == 9)
        {
            UIManager.manager.SaveQuit ();
        }
        else if (buttonID == 13)
        {
            UIManager.manager.PauseGame (true);
        }
        else if (buttonID == 20)
        {
            //Pause Quit
            Application.Quit ();
        }
        else if (buttonID == 21)
        {
            //Pause Game Resume
            UIManager.manager.ResumeGame ();
        }
        else if (buttonID == 40)
        {
            //Open Visual
            Settings.set.OpenPauseSettings ();
            // Each settings shortcut opens the shared settings in pause mode, closes the pause
            // settings panel, then opens the chosen tab.
            UIManager.manager.ClosePauseSettings ();
            Settings.set.OpenVisual ();
        }
        else if (buttonID == 41)
        {
            //Open Sound
            Settings.set.OpenPauseSettings ();
            UIManager.manager.ClosePauseSettings ();
            Settings.set.OpenSound ();
        }
        else if (buttonID == 42)
        {
            //Open Controls
            Settings.set.OpenPauseSettings ();
            UIManager.manager.ClosePauseSettings ();
            Settings.set.OpenControls ();
        }
        else if (buttonID == 43)
        {
            //Return to Pause
            UIManager.manager.PauseGame (true);
        }
        else if (buttonID == 44)
        {
            //Open Gampleay
            Settings.set.OpenPauseSettings ();
            UIManager.manager.ClosePauseSettings ();
            Settings.set.OpenGamePlay ();
        }
    }

    public override void Update ()
    {
        // Nothing is read while settings or input are blocked.
        if (!Settings.set.CanTakeInput () || !InputManager.input.CanTakeInput ())
            return;

        if (Settings.set.GetPauseID () == buttonID)
        {
            ProcessInput ();
        }
    }

    protected override void ProcessInput ()
    {
        if (!InputManager.input.CanTakeInput ())
            return;

        //Left and Right just need to select through the buttons not gon up and down
        if (left == null && right == null)
        {
            // Without neighbours, the base nearest-button search handles both axes.
            base.ProcessInput ();
            return;
        }

        float horizontal = InputManager.input.GetAxis ().GetHorizontal ();
        float dpadX = InputManager.input.GetAxis ().GetDpadX ();

        // Vertical input is not read here. For example, horizontal 0.7 selects right, while
        // horizontal 0 with d-pad -1 selects left.
        if (horizontal > 0f || dpadX > 0)
            right.Select ();
        else if (horizontal < 0f || dpadX < 0)
            left.Select ();
    }
}
