/*
 * Builds the campaign session and runs the level popup shown between levels. Setup wipes the save,
 * picks a seed and starts the LoadGame coroutine. LoadGame closes the menu behind the loading
 * screen, readies equipment and the player, and calls StartCampaignSetUp. StartCampaignSetUp
 * chooses a boss, from the save or at random, and LoadCampaign then sets the game up in full on
 * first entry or moves to the next level after that. LevelPopUp pauses or resumes the game around
 * the popup, and Update routes close and confirm input to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSetUp : OgreBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static GameSetUp setUp;

    /// <summary>
    /// The popup's root object; its active state is what Update tests to decide whether a close
    /// input should dismiss it.
    /// </summary>
    [SerializeField][Header("Level Popup")] private GameObject levelExit = null;
    [SerializeField] private List<LevelButton> levels = null;
    [SerializeField] private int selectionID = 0;

    /// <summary>
    /// Starts at -1 so CanTakeInput stays false for a little over a second after load.
    /// </summary>
    private float inputTimer = -1.0f;

    public void Awake()
    {
        setUp = this;
    }

    /// <summary>
    /// Opening the popup notifies off, frees and stops the player and moves the game to WaitPlease.
    /// Closing it only sets the state back to Running. The armory hover is cleared after the popup
    /// is shown.
    /// </summary>
    public void LevelPopUp(bool enable)
    {
        if(enable)
        {
            PlayerProgression.progress.NotifyOff();

            Player.player.Release();

            GameManager.gManager.SetGameState(GameStates.GameState.WaitPlease);

            Player.player.Stop(true);
        }
        else
        {
            GameManager.gManager.SetGameState(GameStates.GameState.Running);
        }

        levelExit.SetActive(enable);

        if (enable)
            ArmoryUI.armory.HoverOff();
    }

    /// <summary>
    /// Gives a short delay after each selection change. At 60 frames per second the timer passes
    /// 0.05 after about three to four frames. Update itself does not call this check.
    /// </summary>
    public bool CanTakeInput()
    {
        return inputTimer > 0.05f;
    }

    public int GetCurrentID()
    {
        return this.selectionID;
    }

    public void SetCurrentID(int id)
    {
        this.selectionID = id;

        // Restarting the timer blocks input for a short moment after each new selection.
        inputTimer = 0.0f;
    }

    public void Setup()
    {
        GameSave.FreshStart();

        GameManager.gManager.SetCurrentSeed();

        this.StartGame();
    }

    public override void Update()
    {
        inputTimer += Time.deltaTime;

        // Close takes priority, so a frame with both close and confirm never fires a button.
        if (InputManager.input.GetProcess().IsClose())
        {
            if (levelExit.activeInHierarchy)
            {
                LevelPopUp(false);
            }
        }
        else
        {
            if (InputManager.input.GetProcess().IsConfirm())
            {
                for (int i = 0; i < levels.Count; ++i)
                {
                    // Only the first active button whose ID matches the selection fires. Inactive
                    // buttons with the same ID are skipped.
                    if(levels[i].gameObject.activeInHierarchy && levels[i].GetButtonID() == GetCurrentID())
                    {
                        levels[i].Event();

                        break;
                    }
                }
            }
        }
    }

    //level transfer
    public void LevelTransit()
    {
        LevelPopUp(false);

        Player.player.GetSFX().PortalClosed();

        Player.player.SetCutScenePoint(null);

        Player.player.Stop();

        // The boss kill is recorded before the transit load starts.
        LevelManager.levelManager.BossKilled();

        EnemyManager.eManager.PauseHUD(false);

        LoadManager.manager.TransitLoading();
    }

    public void ExitDemo()
    {
        // Progress is reset before any teardown, so the menu opens on a cleared save.
        GameSave.ResetProgress();

        LevelPopUp(false);

        Player.player.GetSFX().PortalClosed();

        Player.player.SetCutScenePoint(null);

        Player.player.Stop();

        EnemyManager.eManager.PauseHUD(false);

        UIManager.manager.ExitToMenu();

        LoadManager.manager.LoadingScreen(false);
    }

    public void StartGame()
    {
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        GameManager.gManager.SetGameState(GameStates.GameState.Loading);
        
        LoadManager.manager.OpenLoadScreen();

        // Both waits run inside this coroutine, so the menu is closed only after the loading
        // screen has had a second in total to appear.
        yield return StartCoroutine(PauseForSecs(0.5f)); //wait for animation

        UIManager.manager.CloseMainMenu();

        yield return StartCoroutine(PauseForSecs(0.5f)); 

        UIManager.manager.CloseMainMenu();

        ArmoryManager.aManager.LoadEquipment();

        // Base attributes are set after the equipment loads and before the campaign setup runs.
        Player.player.SetBaseAttributes(100.0f, false);

        StartCampaignSetUp(false);

        Player.player.ReadyPlayer();
    }

    public void StartCampaignSetUp(bool nextLevel = false)
    {
        LoadManager.manager.LoadingScreen(true);

        EnemyManager.eManager.PauseHUD(false);

        string savedBossName = GameSave.LoadStrData(GameSave.DataType.SavedBossName);

        PlayerProgression.progress.Load();

        // A saved boss is used only when this is not a next-level call and the saved name is
        // non-empty. Enum.Parse throws if the name is not a BossType member.
        if (savedBossName != string.Empty && !nextLevel)
        {
            LevelManager.levelManager.LoadBossKills();

            GameManager.gManager.SetBoss(LevelManager.levelManager.RandBoss());

            GameManager.gManager.SetBoss((GameStates.BossType)System.Enum.Parse(typeof(GameStates.BossType), savedBossName));

            LoadCampaign();
        }
        else
        {
            GameManager.gManager.SetBoss(LevelManager.levelManager.RandBoss());

            LoadCampaign();
        }

        LoadManager.manager.UpdateLevelScreen();
    }

    void LoadCampaign()
    {
        Player.player.GetAsuraMove().SetSpeed(0.0f);

        GameManager.gManager.SetGameState(GameStates.GameState.Loading);

        // The first call does the full session set-up and then sets the type to Campaign. Every
        // later call goes through NextLevel instead.
        if (GameManager.gManager.GetGameType() != GameStates.GameType.Campaign)
        {
            PlayerProfile.profile.StartSession();

            ArmoryManager.aManager.ReloadItems();

            Player.player.SetBaseAttributes(0.0f, false);

            LevelGenerator.levelGen.Init();

            GameManager.gManager.SetGameType(GameStates.GameType.Campaign);

            Player.player.StartPlayer();

            Player.player.LoadPlayerData();

            PlayerInventory.inventory.ResetInvent();
        }
        else
            NextLevel();

        // These steps run on both paths: the coin display refreshes, the sound fades out,
        // generation starts and the camera starts.
        PlayerProfile.profile.UpdateCoins(0);

        SFXHandler.sfx.FadeOut();

        LevelGenerator.levelGen.StartGenerating();

        GameCam.cam.StartCam();
    }

    public void NextLevel()
    {
        // Only levels below 5 reset and reroll. For example, level 4 gets a new seed and boss, but
        // at level 5 nothing here changes, although LoadCampaign still starts generating.
        if (LevelManager.levelManager.GetLevelNumber() < 5)
        {
            GameSave.NextLevelReset();

            UIManager.manager.NextLevelReset();

            FloorManager.fManager.LoadFloorData();

            GameManager.gManager.SetCurrentSeed();

            GameManager.gManager.SetBoss(LevelManager.levelManager.RandBoss());

            LevelGenerator.levelGen.Init();
        }
    }
}
