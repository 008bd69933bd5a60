/*
 * Drives the on-screen cinematic text and the switches into and out of cut-scene state: floor and
 * arena-wave title cards, the boss name card, the end-of-game screen, and the death camera that
 * slows time before repositioning the player. A single instance registers itself in the static
 * cutScene field on Awake so other managers can call it directly. Title cards fill two labels and
 * restart two alpha tweens from the beginning, so repeated calls replay the fade. ActivateCutscene
 * and DeactivateEntranceCam bracket cinematic sequences by switching the game state to CutScene
 * and back to Running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutSceneCamera : OgreBehaviour
{
    public static CutSceneCamera cutScene;

    [SerializeField]
    [Header("Cinematic")]
    private GameObject gameEnd;

    // ----- InGame Boss------
    [SerializeField]
    [Header("InGame")]
    private UILabel bossName;

    [SerializeField]
    private TweenAlpha bossTween;

    // ----- InGame ------
    [SerializeField]
    private TweenAlpha entryTextTween1;

    [SerializeField]
    private TweenAlpha entryTextTween2;

    [SerializeField]
    private UILabel entryText1;

    [SerializeField]
    private UILabel entryText2;

    private int skipCounter;

    void Awake()
    {
        cutScene = this;
    }

    /// <summary>
    /// Rewinds and disables both entry tweens and hides the end screen, so nothing from a previous
    /// run stays visible at the main menu.
    /// </summary>
    public override void MainMenuBehaviour()
    {
        entryTextTween1.ResetToBeginning();
        entryTextTween1.enabled = false;

        entryTextTween2.ResetToBeginning();
        entryTextTween2.enabled = false;

        skipCounter = 0;

        gameEnd.SetActive(false);
    }

    public override void ResetBehaviour()
    {
        skipCounter = 0;
    }

    public void GameEndCinematic()
    {
        GameManager.gManager.SetGameState(GameStates.GameState.GameWon);
        gameEnd.SetActive(true);
        EnemyPoolManager.poolManager.ForcePool();
    }

    /// <summary>
    /// Shows an arena title card with no start delay; for wave 3 the labels read "Arena" and "Wave
    /// 3", or "Finale" and "Wave 3" when the level manager reports the final boss.
    /// </summary>
    public void ArenaWave(int waveNumber)
    {
        string areaName = "Arena";
        string floorNumber = "Wave " + waveNumber;

        if(LevelManager.levelManager.IsFinalBoss())
        {
            areaName = "Finale";
        }

        entryText1.text = areaName;
        entryText2.text = floorNumber;

        entryTextTween1.delay = 0.0f;
        entryTextTween2.delay = 0.0f;

        entryTextTween1.ResetToBeginning();
        entryTextTween1.PlayForward();

        entryTextTween2.ResetToBeginning();
        entryTextTween2.PlayForward();
    }

    private void SetLevelEntryText()
    {
        // ----- InGame -----
        entryTextTween1.delay = 1.0f;
        entryTextTween2.delay = 1.0f;
        entryTextTween1.duration = 3.0f;

        string areaName = "Floor I";
        string floorNumber = "The Attack on Agman' Garh";

        switch (LevelManager.levelManager.GetLevelNumber())
        {
            case 1:
                areaName = "Floor II";
                floorNumber = "Fall of Van'Kila";
                break;
            case 2:
                areaName = "Floor III";
                floorNumber = "The Tainting of Hath'Durga";
                break;
            case 3:
                areaName = "Floor IV";
                floorNumber = "The Immortals of Nagr'Gad";
                break;
            case 4:
                areaName = "Floor V";
                floorNumber = "The Maha-yudh of Jwala'Mukhi";
                break;
            default:
                break;
        }

        // Tutorial levels get blank labels, while the tweens still play.
        if (TutorialManager.tManager.IsTutorial())
        {
            areaName = string.Empty;
            floorNumber = string.Empty;
        }


        // Turns literal backslash-n sequences into real line breaks so a title can span lines.
        entryText1.text = areaName.Replace(@"\n", "\n");
        entryText2.text = floorNumber.Replace(@"\n", "\n");
    }

    /// <summary>
    /// The labels are filled first because the tweens start fading as soon as PlayForward runs.
    /// </summary>
    public void EntryTween()
    {
        SetLevelEntryText();

        entryTextTween1.ResetToBeginning();
        entryTextTween1.PlayForward();

        entryTextTween2.ResetToBeginning();
        entryTextTween2.PlayForward();
    }

    public void EnemyIntro(string bName)
    {
        bossName.text = bName;
        bossTween.ResetToBeginning();
        bossTween.PlayForward();
    }

    public void ActivateCutscene()
    {
        GameManager.gManager.SetGameState(GameStates.GameState.CutScene);
        Player.player.Stop(true);
        Player.player.GetPlayerEffects().RemoveStun();
    }

    public void DeactivateEntranceCam()
    {
        GameManager.gManager.SetGameState(GameStates.GameState.Running);
    }

    /// <summary>
    /// Does nothing once the player is dead. With rePos set, the death plays in slow motion for one
    /// second and the player's spells are switched off before CutSceneSetUp runs.
    /// </summary>
    public void DeathCam(Enemy enemy, bool rePos = false)
    {
        if (!Player.player.IsDead())
        {
            UIManager.manager.BlackFadeInOut(2.0f);
            Player.player.ActivateCutSceneRun(enemy, 1000.0f);
            ActivateCutscene();

            if (rePos)
            {
                StartCoroutine(DeathDelay());

                Player.player.GetSpell().TurnOffAllSpells();
            }
        }
    }

    IEnumerator DeathDelay()
    {
        // Passes force so the one-second wait counts even when the game state is neither Running
        // nor CutScene; normal speed is restored afterwards.
        GameManager.gManager.SetSlowMo(0.2f);
        yield return StartCoroutine(WaitForSecondsPausable(1.0f, true));
        Player.player.CutSceneSetUp();
        GameManager.gManager.SetSlowMo(1.0f);
    }

    /// <summary>
    /// Counts seconds only while the state is Running or CutScene, or on every frame when force is
    /// set; other frames still yield but add nothing to the total.
    /// </summary>
    public override IEnumerator WaitForSecondsPausable(float numberOfSeconds, bool force = false)
    {

        float timeElapsed = 0;
        while (timeElapsed < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running || force || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
            {
                // Unscaled time keeps the wait in real seconds regardless of Time.timeScale, for
                // example during slow motion.
                timeElapsed += Time.unscaledDeltaTime;
            }

            yield return null;
        }
    }
}
