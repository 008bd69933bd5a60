/*
 * Holds the run's global state (game state, type, boss, difficulty and seed) and drives
 * Time.timeScale. Handlers registered in OnEnable form a small state machine. uiEvent and pause
 * act only while Running and move to Pause, stopping this object's coroutines, and pause also
 * freezes time. resume acts only from Pause, and the main-menu event resets everything. Timed slow
 * motion waits through WaitForSecondsPausable, which counts unscaled time only while Running or in
 * a CutScene.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager gManager;

    [SerializeField]
    [Header("Game Data")]
    private GameStates.BossType cType;
    [SerializeField]
    private GameStates.GameType gType;
    [SerializeField]
    private GameStates.GameState gState;
    [SerializeField]
    private GameStates.Difficulty gDiff;
    [SerializeField]
    private int curSeed;
    [SerializeField]
    [Header("Hack Seed")]
    private int hackSeed = -1;


    private void Awake()
    {
        gManager = this;
    }

    public void OnEnable()
    {
        EventManager.uiEvent += HoldGame;
        EventManager.pause += PauseGame;
        EventManager.resume += ResumeGame;
        EventManager.mainMenu += ResetState;
    }

    public void SlowMo(float val)
    {
        Time.timeScale = val;
    }


    //Events
    public void SetCurrentSeed(bool genSeed = true)
    {
        if (genSeed)
        {
            // Casting the long tick count to int keeps its low 32 bits in an unchecked context;
            // the other branch replays the seed saved under Seed.
            Random.seed = (int)System.DateTime.Now.Ticks;
        }
        else
        {
            Random.seed = GameSave.LoadIntData(GameSave.DataType.Seed);
        }

        curSeed = Random.seed;
        ShowSeed("Start Seed");
    }

    public void ShowSeed(string message)
    {
        Logger.Trace(message + ": " + Random.seed.ToString());
    }

    public int GetSeed()
    {
        return curSeed;
    }


    //State
    public void HoldGame()
    {
        if (gState == GameStates.GameState.Running)
        {
            SlowMo(1);
            SetGameState(GameStates.GameState.Pause);
            // Unlike PauseGame, this keeps timeScale at 1. Stopping coroutines cancels any running
            // SlowMoDuration, so its reset to 1 never comes.
            StopAllCoroutines();
        }
    }

    public void PauseGame()
    {
        if (gState == GameStates.GameState.Running)
        {
            SetGameState(GameStates.GameState.Pause);
            StopAllCoroutines();
            SlowMo(0);
        }
    }

    public void ResumeGame()
    {
        if (gState == GameStates.GameState.Pause)
        {
            SetGameState(GameStates.GameState.Running);
            SlowMo(1);
        }
    }

    public void SetGameState(GameStates.GameState state)
    {
        gState = state;
    }

    public GameStates.GameState GetGameState()
    {
        return gState;
    }


    //Types
    public void SetGameType(GameStates.GameType type)
    {
        gType = type;
    }

    public GameStates.GameType GetGameType()
    {
        return gType;
    }

    public void SetBoss(GameStates.BossType type)
    {
        cType = type;
    }

    public GameStates.BossType GetBoss()
    {
        return cType;
    }

    public GameStates.Difficulty GetDifficulty()
    {
        return gDiff;
    }

    public void SetDifficulty(GameStates.Difficulty d)
    {
        gDiff = d;
    }

    public void SetDifficulty(string d)
    {
        // Enum.Parse is case-sensitive here and throws on a name that is not a Difficulty member.
        gDiff = (GameStates.Difficulty)System.Enum.Parse(typeof(GameStates.Difficulty), d);
    }


    //SlowMo
    public float GetSlowMoValue()
    {
        return Time.timeScale;
    }

    public void SetSlowMo(float value = 1, float duration = -1, float delay = 0)
    {
        // Nothing happens unless a duration is given. For example, SetSlowMo(0.3f, 2, 0.5f) waits
        // 0.5 s, sets timeScale to 0.3, waits 2 s, then restores 1.
        if (duration != -1)
        {
            StartCoroutine(SlowMoDuration(duration, delay, value));
        }
    }

    private IEnumerator SlowMoDuration(float duration, float delay, float slowVal)
    {
        yield return StartCoroutine(WaitForSecondsPausable(delay));
        SlowMo(slowVal);
        yield return StartCoroutine(WaitForSecondsPausable(duration));
        SlowMo(1);
    }


    //Utilities
    private void ResetState()
    {
        SetGameType(GameStates.GameType.None);
        SetBoss(GameStates.BossType.None);
        SetGameState(GameStates.GameState.MainMenu);
        SlowMo(1);
    }

    private IEnumerator PauseForSecs(float numberOfSeconds)
    {
        float timer = Time.realtimeSinceStartup;
        // Counts real time since startup, ignoring game state and time scale.
        while (timer + numberOfSeconds > Time.realtimeSinceStartup)
            yield return null;
    }


    private IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        float timer = 0.0f;
        while (timer < numberOfSeconds)
        {
            // Time accrues only in Running or CutScene and uses the unscaled delta, so slow motion
            // does not stretch the wait and a pause freezes it.
            if (GetGameState() == GameStates.GameState.Running || GetGameState() == GameStates.GameState.CutScene)
            {
                timer = timer + Time.unscaledDeltaTime;
            }
            yield return null;
        }
    }



}
