/*
 * Drives the end-of-run screens. YouDied and GameWon choose which panel shows under the parent
 * screen, and SetRunes fills the rune slots and progress bar from saved colon-separated strings.
 * Update turns a confirm press into the Event of the matching active button. The selection lives
 * in selectionID, read with GetCurrentID and changed with SetCurrentID, and after each change the
 * input timer must pass 0.05 seconds before CanTakeInput allows another. A main-menu event hides
 * every panel and turns the enemy camera off.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class EndScreenUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the last instance that woke, which gives other code one global handle.
    /// </summary>
    public static EndScreenUI endScreen;

    [Header("Parent Screen")]
    [SerializeField]
    private GameObject parentEndScreen;

    [SerializeField]
    [Header("Tweens For Leaderboard")]
    private TweenAlpha leaderBoardTween;

    [SerializeField]
    [Header("Screens")]
    private GameObject noobLike;

    [SerializeField]
    private GameObject otherLike;

    [SerializeField]
    private GameObject gameWon;

    [SerializeField]
    private GameObject gameFinished;

    [SerializeField]
    [Header("Buttons List")]
    private List<OgreButton> buttonList;

    private int selectionID;

    [Header("Unit Info")]
    [SerializeField]
    private List<UILabel> unitLabel;

    [SerializeField]
    private List<UITexture> unitTex; 

    [Header("Runes")]
    [SerializeField]
    private List<RuneButtons> runes;

    [SerializeField]
    private List<RuneButtons> runesGameWon;

    [SerializeField]
    private UILabel runeText;

    [SerializeField]
    private UILabel newRunes;

    [SerializeField]
    private UISlider runeBar;

    private float runeProgress;

    [Header("Enemy Cam")]
    [SerializeField]
    private EnemyCam enemyCam;

    /// <summary>
    /// Starts at -1, so Update does not count it and CanTakeInput stays false until SetCurrentID
    /// first runs.
    /// </summary>
    private float inputTimer = -1f;

    private void Awake()
    {
        endScreen = this;
    }

    public void OnEnable()
    {
        selectionID = 0;
        EventManager.mainMenu += MainMenuReset;
    }

    private void DisableAll()
    {
        otherLike.SetActive(false);
        noobLike.SetActive(false);
        gameFinished.SetActive(false);
        gameWon.SetActive(false);
    }

    public int GetCurrentID()
    {
        return selectionID;
    }

    /// <summary>
    /// Restarting the timer at zero blocks input for the next 0.05 unscaled seconds, so a single
    /// press cannot move the selection more than once.
    /// </summary>
    public void SetCurrentID(int id)
    {
        selectionID = id;
        inputTimer = 0f;
    }

    public bool CanTakeInput()
    {
        return inputTimer > 0.05f;
    }

    private void MainMenuReset()
    {
        DisableAll();
        parentEndScreen.SetActive(false);
        enemyCam.TurnOff();
    }
    
    /// <summary>
    /// The label text is the nickname, a newline, and the death name in brackets. The Replace turns
    /// any two-character backslash-n sequence already inside those strings into a real line break.
    /// </summary>
    public void KilledUnit(Enemy e)
    {
        if (e != null)
        {
            enemyCam.AsuraKilled(e.GetUnitName());
            AnalyticsManager.manager.Murderer(e);

            string name = e.GetNickName() + "\n(" + e.GetDeathName() + ")";

            name = name.Replace(@"\n", "\n");

            foreach(UILabel label in unitLabel)
            {
                label.text = name;
            }
        }
    }

    /// <summary>
    /// A trap is reported as the killer only while the player is dead; a trap hit that did not kill
    /// leaves the labels alone.
    /// </summary>
    public void KilledUnit(TrapBase e)
    {
        if (Player.player.IsDead())
        {
            if (e != null)
            {
                AnalyticsManager.manager.Murderer(e);
                enemyCam.AsuraKilled(e.GetObType());

                AnalyticsManager.manager.Murderer(e);

                string name = DesignCommander.dCommander.GetTrapName(e.GetObType());

                foreach(UILabel label in unitLabel)
                {
                    label.text = name;
                }
            }
        }
    }

    public void SetRunes()
    {
        // RemoveEmptyEntries drops blanks left by doubled or trailing colons, so "a:b::" yields
        // two saved runes.
        string[] SaveList = GameSave.LoadStrData(GameSave.DataType.RunesPicked).Split(new string[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries);

        // Every slot is cleared to None first, so slots past the saved list do not keep runes from
        // an earlier run. The loop counts runes, and runesGameWon is indexed with the same i.
        for (int i = 0; i < runes.Count; i++)
        {
            runesGameWon[i].SetRune(RuneManager.RuneType.None.ToString());
            runes[i].SetRune(RuneManager.RuneType.None.ToString());
        }

        for (int i = 0; i < SaveList.Length; i++)
        {
            runes[i].SetRune(SaveList[i]);
            runesGameWon[i].SetRune(SaveList[i]);
        }

        // Progress is the number of saved entries divided by 82. For example, 41 entries give a
        // runeProgress of 0.5 and the text "41/82".
        float length = GameSave.LoadStrData(GameSave.DataType.RuneProgress).Split(new string[] {":"}, System.StringSplitOptions.RemoveEmptyEntries).Length;
        int newLength = GameSave.LoadStrData(GameSave.DataType.NewRunes).Split(new string[] {":"}, System.StringSplitOptions.RemoveEmptyEntries).Length;

        runeProgress = length / 82f;
        runeText.text = (length + "/" + 82f);

        // With zero new runes nothing is shown rather than "+0"; three new runes show "+3".
        if (newLength <= 0)
        {
            newRunes.text = string.Empty;
        }
        else
        {
            newRunes.text = "+" + newLength;
        }

        // The bar starts at zero so that Update can ease it up toward runeProgress.
        runeBar.value = 0f;
    }

    /// <summary>
    /// The steps run in order: the state goes to GameOver, runes and score are prepared, the score
    /// is posted when a leaderboard instance exists, lives are checked, and only then is the lives
    /// count read to choose a panel. Exactly one life shows noobLike and turns the enemy camera
    /// off. Any other count sets the score with 3 and shows otherLike. The parent screen is not
    /// activated here; YouHaveDied does that.
    /// </summary>
    public void YouDied()
    {
        DisableAll();
        GameManager.gManager.SetGameState(GameStates.GameState.GameOver);

        SetRunes();

        PlayerProfile.profile.ReadyScore();

        if (SteamLeaderboards.instance != null)
        {
            SteamLeaderboards.instance.PostScore();
        }

        GameSave.CheckLives();

        int lives = GameSave.LoadIntData(GameSave.DataType.Lives);

        if (lives == 1)
        {
            noobLike.SetActive(true);
            enemyCam.TurnOff();
        }
        else
        {
            PlayerProfile.profile.SetScore(3f);
            otherLike.SetActive(true);
        }
    }

    public void YouHaveDied()
    {
        parentEndScreen.SetActive(true);
    }

    private void Update()
    {
        // Advances only once SetCurrentID has moved it off -1. Unscaled time keeps it running
        // while the game is paused.
        if (inputTimer >= 0)
        {
            inputTimer += Time.unscaledDeltaTime;
        }

        if (parentEndScreen.activeInHierarchy || DesignCommander.dCommander.IsDemo())
        {

            // While the leaderboard is open, confirm is ignored and the rune bar stays where it
            // is.
            if (SteamLeaderboards.instance != null)
            {
                if (SteamLeaderboards.instance.IsLeaderBoardOpen())
                {
                    return;
                }
            }

            if (InputManager.input.GetProcess().IsConfirm())
            {
                // Every active button whose ID equals the selection fires, so two active buttons
                // that share an ID would both run.
                for (int i = 0; i < buttonList.Count; i++)
                {
                    if (buttonList[i].gameObject.activeInHierarchy)
                    {
                        if (buttonList[i].GetButtonID() == GetCurrentID())
                        {
                            buttonList[i].Event();
                        }
                    }
                }
            }

            // Each frame the bar moves a fraction of the remaining gap, scaled by Time.deltaTime.
            runeBar.value = Mathf.Lerp(runeBar.value, runeProgress, Time.deltaTime * 1f);
        }
    }

    /// <summary>
    /// When the finished panel is hidden, this leaves for the menu through OpenGameFinished(false).
    /// When it is showing, it is swapped for the win panel.
    /// </summary>
    public void VictoryContinue()
    {
        if (gameFinished.activeInHierarchy)
        {
            gameFinished.SetActive(false);
            GameWon();
        }
        else
        {
            OpenGameFinished(false);
        }
    }

    public void OpenGameFinished(bool enable)
    {
        if (enable)
        {
            LoadManager.manager.ReadyMap();
            LoadManager.manager.UpdateLevelMap();

            DisableAll();
            parentEndScreen.SetActive(true);
            gameFinished.SetActive(true);
        }
        else
        {
            UIManager.manager.ExitToMenu();
        }
    }

    public void GameWon()
    {
        parentEndScreen.SetActive(true);

        EnemyManager.eManager.PauseHUD(false);
        DisableAll();
        UIManager.manager.EnableBlackScreen(true);
        LoadManager.manager.ReadyMap();
        LoadManager.manager.UpdateLevelMap();

        PlayerProfile.profile.SetScore(0);

        gameWon.SetActive(true);
    }

    /// <summary>
    /// Dims the end screen to 0.2 alpha over half a second when enabled, and restores full alpha
    /// when disabled. Does nothing while the parent screen is hidden.
    /// </summary>
    public void LeaderboardTween(bool enable)
    {
        if(parentEndScreen.activeInHierarchy)
        {
            leaderBoardTween.duration = 0.5f;
            leaderBoardTween.delay = 0f;

            if (enable)
            {
                leaderBoardTween.from = 1f;
                leaderBoardTween.to = 0.2f;
            }
            else
            {
                leaderBoardTween.from = 0.2f;
                leaderBoardTween.to = 1f;
            }

            leaderBoardTween.ResetToBeginning();
            leaderBoardTween.PlayForward();
        }
    }
}
