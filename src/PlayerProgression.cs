/*
 * Tracks the player's level, experience and spendable points, and animates two experience bars
 * from that state. Enemy kills call DropOrbs, which works out an experience amount, caps it at
 * what the current level still needs, and spawns that many orb objects. CalculateXp adds
 * experience after a pausable delay and then runs CheckForLevelUp, SetLabel and ExpTween in that
 * order. Load must run once before play to read saved values. ResetCalculatedFame, hooked to the
 * main-menu event, clears all state so the next Load reads the save again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlayerProgression : OgreBehaviour
{
    /// <summary>
    /// Single instance set in Awake, read by other classes through this field.
    /// </summary>
    public static PlayerProgression progress;

    [SerializeField]
    [Header("Debug Only")]
    private int playerLevel = 1;
    public float currentXP;
    [SerializeField]
    private List<int> levelRequirement;
    /// <summary>
    /// Set on each level-up and cleared only by NotifyOff or a reset.
    /// </summary>
    private bool notifyLevelUp;
    private int astraPoints;
    /// <summary>
    /// Guards Load so saved data is read once until a reset clears it.
    /// </summary>
    private bool dataLoaded;

    private float levelDamage;
    private float levelHealth;

    public float LevelDamage
    {
        get { return levelDamage; }
        set { levelDamage = value; }
    }

    public float LevelHealth
    {
        get { return levelHealth; }
        set { levelHealth = value; }
    }

    public UISlider gloryExpBar;
    public UISlider inventoryXpBar;
    private float sliderValue;
    /// <summary>
    /// Target fill that Update eases sliderValue toward.
    /// </summary>
    private float destPos;
    [SerializeField]
    private UILabel expLabel;
    public UILabel currentLevelLabel;
    public UILabel currentLevelRuneLabel;

    void Awake()
    {
        progress = this;
    }

    public override void EnableMore()
    {
        EventManager.mainMenu += ResetCalculatedFame;
    }

    /// <summary>
    /// A drop in progress means a level-up just happened. The bar first fills to 1, then
    /// DelaySlider sets it to 0 and calls this again. The second call targets the new, lower
    /// progress.
    /// </summary>
    void ExpTween()
    {
        destPos = GetProgress();
        if (destPos < sliderValue)
        {
            destPos = 1;
            StartCoroutine(DelaySlider());
        }
    }

    public int GetAstraPoints()
    {
        return astraPoints;
    }

    /// <summary>
    /// Removes points, floors the total at 0 and refreshes the stats screen.
    /// </summary>
    public void UseAstra(int pts)
    {
        astraPoints -= pts;
        if (astraPoints <= 0)
        {
            astraPoints = 0;
        }
        StatsScreen.stats.UpdateStats();
    }

    IEnumerator DelaySlider()
    {
        yield return new WaitForSeconds(0.11f);
        sliderValue = 0;
        ExpTween();
    }

    public void Load()
    {
        if (!dataLoaded)
        {
            dataLoaded = true;
            playerLevel = GameSave.LoadIntData(GameSave.DataType.PlayerLevel);
            astraPoints = GameSave.LoadIntData(GameSave.DataType.AstraPoints);
            currentXP = GameSave.LoadFloatData(GameSave.DataType.CurrentXP);
            levelHealth = GameSave.LoadIntData(GameSave.DataType.LevelHealth);
            levelDamage = GameSave.LoadIntData(GameSave.DataType.LevelDamage);
            sliderValue = GetProgress();
            SetLabel();
            ExpTween();
        }
    }

    public override void Update()
    {
        // Eases about five times the frame time toward the target each frame, so the bar glides
        // rather than jumps.
        sliderValue = Mathf.Lerp(sliderValue, destPos, Time.deltaTime * 5f);
        gloryExpBar.value = sliderValue;
        inventoryXpBar.value = sliderValue;
    }

    public bool IsLevelUpNotify()
    {
        return notifyLevelUp;
    }

    /// <summary>
    /// StopAllCoroutines cancels pending XP, orb, fog and slider coroutines so none write state
    /// after the reset.
    /// </summary>
    public void ResetCalculatedFame()
    {
        StopAllCoroutines();
        dataLoaded = false;
        sliderValue = 0;
        playerLevel = 1;
        currentXP = 0;
        notifyLevelUp = false;
        SetLabel();
        destPos = 0;
        astraPoints = 0;
        levelHealth = 0;
        levelDamage = 0;
    }

    IEnumerator Fog()
    {
        EnemyManager.eManager.GetFogOfWar().SetActive(true);
        yield return new WaitForSeconds(1f);
        EnemyManager.eManager.GetFogOfWar().SetActive(false);
    }

    public void DropOrbs(Enemy e)
    {
        // Shows the fog-of-war object for one second of scaled time.
        StartCoroutine(Fog());
        float expCount = e.GetXP();

        expCount += Player.player.GetAttribute().KillXP + Player.player.GetAttribute().XpBoost + Player.player.GetAttribute().TaveezXPBoost;
        // Example: base 20 becomes 80. ptsGiven below turns it back to 20.
        expCount *= 4;
        Player.player.GetSpell().Agraman();

        float expToLevelUp = TargetRequirement() - currentXP;
        float ptsGiven = (expCount * 0.25f);
        // Caps the gain at what the level still needs. With requirement 100, currentXP 90 and base
        // 20, ptsGiven 20 ≥ 10, so expCount becomes round(10 / 0.25) = 40.
        if (ptsGiven >= expToLevelUp)
        {
            expCount = Mathf.RoundToInt(expToLevelUp / 0.25f);
        }

        if (TutorialManager.tManager.IsTutorial())
        {
            // Applied after the cap, so a tutorial drop can exceed the remaining requirement.
            expCount *= 2.5f;
        }

        EventList.eventList.XpGained(expCount.ToString(), e);

        Player.player.GetPlayerGUI().SetXPLabel(expCount.ToString(), 1);
        Vector3 pos = e.transform.position;
        pos = e.GetEnemyPositions().chestPos.position;
        StartCoroutine(DelayOrbs(pos, expCount));
    }

    /// <summary>
    /// Unlike the Enemy overload, only val is multiplied by 4, and no tutorial bonus is applied.
    /// </summary>
    public void DropOrbs(int val, Vector3 t)
    {
        StartCoroutine(Fog());
        float expCount = val*4;

        expCount += Player.player.GetAttribute().KillXP + Player.player.GetAttribute().XpBoost + Player.player.GetAttribute().TaveezXPBoost;
        Player.player.GetSpell().Agraman();

        float expToLevelUp = TargetRequirement() - currentXP;
        float ptsGiven = (expCount * 0.25f);
        if (ptsGiven >= expToLevelUp)
        {
            expCount = Mathf.RoundToInt(expToLevelUp / 0.25f);
        }

        EventList.eventList.XpGained(expCount.ToString());

        Player.player.GetPlayerGUI().SetXPLabel(expCount.ToString(), 1);
        StartCoroutine(DelayOrbs(t, expCount));
    }

    IEnumerator DelayOrbs(Vector3 pos, float orbCount)
    {
        // A fractional count rounds up. For 2.5, i takes 0, 1 and 2, giving three orbs.
        for (int i = 0; i < orbCount; i++)
        {
            GameObject g = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Orb, false);
            g.transform.position = pos + new Vector3(0, 0.5f, 0.3f);
            yield return StartCoroutine(WaitForSecondsPausable(0));
        }
    }

    public override IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        var t = 0f;
        while (t < numberOfSeconds)
        {
            // Time counts only while running or in a cutscene. Dividing by timeScale undoes time
            // scaling for the count.
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
            { t += Time.deltaTime * (1f / Time.timeScale); }
            yield return null;
        }
    }

    public void CalculateXp(float val)
    {
        StartCoroutine(DelayXP(val));
        Player.player.OrbPickUp();
    }

    IEnumerator DelayXP(float val)
    {
        yield return StartCoroutine(WaitForSecondsPausable(0.25f));        
        currentXP += val;
        // CheckForLevelUp raises at most one level per call.
        if (GetProgress() >= 1)
        {
            CheckForLevelUp();
        }
        SetLabel();
        ExpTween();
    }    

    public int TargetRequirement()
    {
        // Levels past the list fall back to a fixed requirement of 50.
        if (playerLevel > levelRequirement.Count)
        {
            return 50;
        }
        // Example: level 3 with entry 40 needs 3 × 40 = 120.
        return playerLevel * levelRequirement[playerLevel - 1];
    }

    public void ForceLevelUp()
    {
        if (!IsMaxedLeveledUp())
        {
            // One more than the requirement, so the check passes and 1 XP carries over.
            currentXP = TargetRequirement() + 1;
            CheckForLevelUp();
            StatsScreen.stats.SlotAssignment();
            StatsScreen.stats.UpdateStats();
        }
    }

    public void CheckForLevelUp()
    {
        if (!IsMaxedLeveledUp())
        {
            float levelReq = TargetRequirement();
            // The Count check keeps levelRequirement[playerLevel - 1] in range.
            if (currentXP >= levelReq && !Player.player.IsDead() && playerLevel <= levelRequirement.Count)
            {
                notifyLevelUp = true;
                Player.player.LeveledUp();
                StatsScreen.stats.SlotAssignment();
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ILeveledUp, 0, true);
                TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.LevelUp);
                // Surplus experience carries into the new level.
                currentXP -= levelReq;
                astraPoints++;
                playerLevel++;
                StatsScreen.stats.ReadyRunes();
                SetLabel();

                if (LevelHealth > 0)
                {
                    Player.player.SetBaseAttributes(LevelHealth, false);
                }
            }
        }        
        // Runs on every call once past level 10, not only on the level-up itself.
        if (IsMaxedLeveledUp() && SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Reach10, 1);
        }
    }

    public void NotifyOff()
    {
        notifyLevelUp = false;
    }

    public void SetLabel()
    {
        // Shows one less than the internal level, so a new player sees 0.
        currentLevelLabel.text = (playerLevel - 1).ToString();
        currentLevelRuneLabel.text = (playerLevel - 1).ToString();
        expLabel.text = currentXP + "/" + TargetRequirement();
    }

    public float GetProgress()
    {
        // Example: 60 XP of 120 gives 0.5. A value of 1 or more means a level-up is due.
        return currentXP / TargetRequirement();
    }

    public int GetAsuraLevel()
    {
        return playerLevel;
    }

    public bool IsMaxedLeveledUp()
    {
        // Level 11 is the cap, which the labels show as 10.
        return playerLevel > 10;
    }

    public void SaveProgress()
    {
        GameSave.SaveData(GameSave.DataType.PlayerLevel, GetAsuraLevel().ToString());
        GameSave.SaveData(GameSave.DataType.AstraPoints, GetAstraPoints().ToString());
        GameSave.SaveData(GameSave.DataType.CurrentXP, currentXP.ToString());
        GameSave.SaveData(GameSave.DataType.LevelHealth, levelHealth.ToString());
        GameSave.SaveData(GameSave.DataType.LevelDamage, levelDamage.ToString());
        // Also stores an attribute from Player, not from this class's own state.
        GameSave.SaveData(GameSave.DataType.DamageStacked, Player.player.GetAttribute().DmgGainFromWeaponDestroyed.ToString());
    }
}
