/*
 * Holds debug cheat settings in a serialized HackData and exposes them to the game. Most getters
 * return the configured override only while hack mode is on, and otherwise return a neutral value
 * such as None, 0 or Empty. When hack mode is on, Update polls function keys each frame outside
 * Loading to toggle god mode, set a weapon damage boost, heal, debug controllers or add runes.
 * Champ, boss and enemy-spawn overrides are stored as strings and parsed into enums when
 * requested.
 */
using System.Collections.Generic;
using UnityEngine;

public class HackManager : OgreBehaviour
{
    public static HackManager hack;

    [SerializeField]
    [Header("Data")]
    private HackInfo.HackData hackData = null;

    [Header("HackUI")]
    [SerializeField]
    private GameObject hackModeGo = null;

    /// <summary>
    /// None is the first member, so its underlying value is 0, the default for an unset field of
    /// these types.
    /// </summary>
    public enum WarriorType
    {
        None,
        IncreaseMeleeDmg,
        SpellIncreasesDmg,
        DmgBuffSpell,
        BonusDmgToRangeUnits,
        EveryKillIncreasesDmg,
        Critical,
        InsaneDmgHpLoss,
        Execute,
        GainDmgPerEnemyInRoom,
        DmgIncreaseForMissingHP,
        BonusDmgPerArmor,
        BonusDmgOnLowHP,
        DamageShield,
        ThickSkin,
        BurnActive,
        DamageSteal,
        BlinkStrike,
        CDReduce,
        StaminaDamage,
        LevelDamage,
        DestroyMeleeWeaponForDmg
    }

    public enum RangeType
    {
        None,
        BonusDmgBasedOnDistance,
        Quivers,
        InfiniteArrows,
        BonusDmgToMeleeUnits,
        PenetratingShot,

        SplitShot,

        GoldHeal,

        GoldRefillQuiver,
        SpellGold,

        Evasion,
        KillXp,

        Discount,

        CheatDeath,

        //EMERALDS
        BonusDmgAgainstBossAndChamp,
        EveryRangeUnitKilledWillGiveArrows,
        ChanceHealOnScavenge,
        Vengeance,
        Poison,
        RangeInvul,
        StaminaSteal,
        MSBoostRune
    }

    public enum MageType
    {
        None,
        Vidyut,
        GroundStomp,
        DecreasesEnemyHpSpell,
        ElectricWard,
        MeteorStrike,
        LightningStrike,
        AgniPrana,
        FreezeWard,
        RevolvingOrbs,
        Twister,
        DeathJump,
        OneShotOneKill,
        Hex,
        BurnAll,
        SpellCostReduce,
        EnemyOnDeathShootsFireBalls,
        ElementalHeal,
        MagicPiercing,

        //EMERALDS
        MagicStaminaChance,
        RandomMagic
    }

    public enum PaladinType
    {
        None,
        Heal,
        WindShield,
        FireShield,
        HealOnLevelUp,
        HealPerEnemyInRoom,
        BlastShield,
        FullHeal,
        StunShield,
        BonusHPPerArmour,
        BoostHpDuringBoss,
        HealAfterRoomEnd,
        StrongerShields,

        //EMERALDS
        ShrapitRekha,
        LifeSteal,
        BonusHealth,
        ElementalResistance,
        IncreasesHammerDamage,
        ForgeHeal,
        LevelHealth,
        BossAndChampKillHeal
    }

    private void Awake()
    {
        hack = this;
    }

    public bool GetHackMode()
    {
        return GetData().hackMode;
    }

    public void ToggleHackMode()
    {
        // The flag lives in the shared HackData, so the change is seen by every getter here.
        GetData().hackMode = !GetData().hackMode;
    }

    public RuneManager.RuneType GetWarriorRune()
    {
        return GetHackMode() ? GetData().warriorRune : RuneManager.RuneType.None;
    }

    public RuneManager.RuneType GetRangeRune()
    {
        return GetHackMode() ? GetData().rangeRune : RuneManager.RuneType.None;
    }

    public RuneManager.RuneType GetMageRune()
    {
        return GetHackMode() ? GetData().mageRune : RuneManager.RuneType.None;
    }

    public RuneManager.RuneType GetPaladinRune()
    {
        return GetHackMode() ? GetData().paladinRune : RuneManager.RuneType.None;
    }

    /// <summary>
    /// Unlike most getters, this returns the flag whether or not hack mode is on.
    /// </summary>
    public bool GetGodMode()
    {
        return GetData().isGod;
    }

    public float GetDamage()
    {
        return GetHackMode() ? GetData().weaponDmg : 0.0f;
    }

    /// <summary>
    /// Clears the boost only once it has reached the configured value. For example, with
    /// weaponDMGVal 500, F2 sets weaponDmg to 500 and this sets it back to 0.
    /// </summary>
    public void ResetWeaponDamage()
    {
        if(GetData().weaponDmg >= GetData().weaponDMGVal && GetHackMode())
            GetData().weaponDmg = 0.0f;
    }

    public EnemyEnums.Champ GetChamp()
    {
        // Enum.Parse throws if champHack is not a Champ member name, but only while hack mode is
        // on.
        return GetHackMode() ?
           (EnemyEnums.Champ)System.Enum.Parse(typeof(EnemyEnums.Champ), GetData().champHack) : EnemyEnums.Champ.None;
    }

    public GameStates.BossType GetBoss()
    {
        return GetHackMode() ?
            (GameStates.BossType)System.Enum.Parse(typeof(GameStates.BossType), GetData().bossHack) : GameStates.BossType.None;
    }

    public string GetHackItem()
    {
        // In hack mode, an item that IgnoreItem rejects becomes Empty. Outside hack mode the
        // result is always Empty.
        return GetHackMode() ?
            ItemDropManager.idManager.IgnoreItem(GetData().itemDropStr) ? 
            ItemEnums.ItemName.Empty.ToString() : GetData().itemDropStr : ItemEnums.ItemName.Empty.ToString();
    }

    public override void Update()
    {
        // The indicator follows the raw flag each frame, and a missing object is skipped.
        if (hackModeGo != null)
            hackModeGo.SetActive(GetData().hackMode);

        if (GetHackMode())
            Hacks();
    }

    public void AddHackRunes()
    {
        foreach(var i in GetData().runeHacks)
        {
            StatsScreen.stats.RuneSelected(i, false, false);
        }
    }

    public int GetLevelNumber()
    {
        // The stored floor number is one-based. A floorNumber of 3 yields 2, and with hack mode
        // off this returns 0.
        return GetHackMode() ? GetData().floorNumber - 1 : 0;
    }

    public void LevelFinished()
    {
        // Increments whether or not hack mode is on.
        GetData().floorNumber++;
    }

    public void Hacks()
    {
        // Keys are ignored while loading. GetKeyUp fires once, on the frame the key is released.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Loading)
            return;

        if (Input.GetKeyUp(KeyCode.F1))
        {
            GodMode();
        }

        if (Input.GetKeyUp(KeyCode.F2))
        {
            WeaponDPS();
        }

        if (Input.GetKeyUp(KeyCode.F3))
        {
            Heal();
        }

        if (Input.GetKeyUp(KeyCode.F5))
        {
            InputManager.input.DebugControllers();
        }

        if(Input.GetKeyUp(KeyCode.F9))
        {
            AddHackRunes();
        }
    }

    public HackInfo.HackData GetData()
    {
        return this.hackData;
    }

    /// <summary>
    /// Builds a new list on each call, which is empty when no spawns are set. Each string must name
    /// a FloorData.Enemy member or Enum.Parse throws.
    /// </summary>
    public List<FloorData.Enemy> GetSpawns()
    {
        List<FloorData.Enemy> enemyTypes = new List<FloorData.Enemy>();

        foreach (string spawn in GetData().enemySpawns)
        {
            enemyTypes.Add((FloorData.Enemy)System.Enum.Parse(typeof(FloorData.Enemy), spawn));
        }

        return enemyTypes;
    }

    public void GodMode()
    {
        GetData().isGod = !GetData().isGod;

        if (GetData().isGod)
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.Immortality);
        else
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.Mortal);
    }

    public void WeaponDPS()
    {
        // Raises the damage only when it is at or below the configured value. It never lowers a
        // higher value.
        if (GetData().weaponDmg <= GetData().weaponDMGVal)
        {
            GetData().weaponDmg = GetData().weaponDMGVal;

            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.MaxPower);
        }
    }

    public void Heal()
    {
        // Heals 100 and shows the Tasty label, then clears burning and poison effects.
        Player.player.BloodHeal(100.0f);

        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.Tasty);

        Player.player.GetPlayerEffects().Extinguish(false);

        Player.player.GetPlayerEffects().AntiDote(false);
    }

    public void SetOpenType(ItemEnums.ChestOpenType opType)
    {
        GetData().openType = opType;
    }

    public ItemEnums.ChestOpenType GetOpenType()
    {
        return GetData().openType;
    }
}
