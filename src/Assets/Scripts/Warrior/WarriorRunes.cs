/*
 * Applies one warrior rune to the player's attributes. A base rune and its Upgrade twin usually
 * share a branch. Each branch gets a colon-separated value string from StatsScreen, splits it and
 * parses fields by position into attribute setters or init methods. Only the first matching branch
 * runs, and a type that matches no branch changes nothing. DamageShield has no Upgrade in its
 * branch, LevelDamageUpgrade has a branch of its own, and two branches also read save data.
 */
using UnityEngine;

public class WarriorRunes : OgreBehaviour {

    public WarriorRunes()
    {

    }

    public void AddWarriorRune(RuneManager.RuneType rType)
    {
        // Both attributes take the first field, so "12" sets MeleeDamage and MeleeDmgRange to 12.
        if (rType == RuneManager.RuneType.IncreaseMeleeDmg || rType == RuneManager.RuneType.IncreaseMeleeDmgUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            // RemoveEmptyEntries drops blank fields, so "5::3" gives two values and the later
            // indices shift. A missing field throws IndexOutOfRangeException, and a non-numeric
            // field throws FormatException.
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().MeleeDamage = int.Parse(vals[0]);
            Player.player.GetAttribute().MeleeDmgRange = int.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.SpellIncreasesDmg || rType == RuneManager.RuneType.SpellIncreasesDmgUpgrade)
        { 
            // Three fields in order give increase, max damage and duration, so "0.1:2:5" sets 0.1,
            // 2 and 5.
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().MagicBladeIncrease = float.Parse(vals[0]);
            Player.player.GetAttribute().MagicBladeMaxDamage = float.Parse(vals[1]);
            Player.player.GetAttribute().MagicBladeDuration = float.Parse(vals[2]);
        }
        else if (rType == RuneManager.RuneType.DmgBuffSpell || rType == RuneManager.RuneType.DmgBuffSpellUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Both fields use int.Parse, so they must be whole numbers; "1.5" would throw
            // FormatException.
            Player.player.GetAttribute().ArdharIncrease = int.Parse(vals[0]);
			Player.player.GetAttribute().ArdharDuration = int.Parse(vals[1]);
		}
        else if (rType == RuneManager.RuneType.BonusDmgToRangeUnits || rType == RuneManager.RuneType.BonusDmgToRangeUnitsUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A single field, parsed as a float.
            Player.player.GetAttribute().BonusDmgToRangeEnemies = float.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.EveryKillIncreasesDmg || rType == RuneManager.RuneType.EveryKillIncreasesDmgUpgrade)
        {
            // Gain per kill, cap and duration come from fields 0, 1 and 2 in that order.
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().DamageGain = float.Parse(vals[0]);
            Player.player.GetAttribute().DamageGainMax = float.Parse(vals[1]);
            Player.player.GetAttribute().DamageGainDuration = float.Parse(vals[2]);
        }
        else if (rType == RuneManager.RuneType.Critical || rType == RuneManager.RuneType.CriticalUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The first two integer fields go to InitCrit, with true as the third argument.
            Player.player.GetAttribute().InitCrit(int.Parse(vals[0]), int.Parse(vals[1]), true);
        }
        else if (rType == RuneManager.RuneType.InsaneDmgHpLoss || rType == RuneManager.RuneType.InsaneDmgHpLossUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().TyaagDmgVal = float.Parse(vals[0]);
            Player.player.GetAttribute().TyaagDuration = float.Parse(vals[1]);
        }
        else if (rType == RuneManager.RuneType.Execute || rType == RuneManager.RuneType.ExecuteUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Same shape as Critical: two integer fields are passed to InitExecute with true.
            Player.player.GetAttribute().InitExecute(int.Parse(vals[0]), int.Parse(vals[1]), true);
        }
        else if (rType == RuneManager.RuneType.GainDmgPerEnemyInRoom || rType == RuneManager.RuneType.GainDmgPerEnemyInRoomUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A single float field.
            Player.player.GetAttribute().UnfairAdvantageVal = float.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.DmgIncreaseForMissingHP || rType == RuneManager.RuneType.DmgIncreaseForMissingHPUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Fields 0, 1 and 2 map to BAHpDamage, BAHpLost and BAHpMax.
            Player.player.GetAttribute().BAHpDamage = float.Parse(vals[0]);
            Player.player.GetAttribute().BAHpLost = float.Parse(vals[1]);
            Player.player.GetAttribute().BAHpMax = float.Parse(vals[2]);
        }
        else if (rType == RuneManager.RuneType.BonusDmgPerArmor || rType == RuneManager.RuneType.BonusDmgPerArmorUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().BonusDmgPerArmor = float.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.DamageShield)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Reads only the first field as an int.
            Player.player.GetAttribute().DamageShieldHP = int.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.BonusDmgOnLowHP || rType == RuneManager.RuneType.BonusDmgOnLowHPUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The first field goes to AscharayCD and the second to Ashchray, both as integers.
            Player.player.GetAttribute().AscharayCD = int.Parse(vals[0]);
            Player.player.GetAttribute().Ashchray = int.Parse(vals[1]);
        }
        else if (rType == RuneManager.RuneType.ThickSkin || rType == RuneManager.RuneType.ThickSkinUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The duration comes from field 1, so the string needs at least two non-empty fields.
            Player.player.GetAttribute().ThickSkinDur = int.Parse(vals[1]);
        }
        else if (rType == RuneManager.RuneType.BurnActive || rType == RuneManager.RuneType.BurnActiveUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The burn duration is the first field, parsed as an int.
            Player.player.GetAttribute().BurnActiveDur = int.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.DamageSteal || rType == RuneManager.RuneType.DamageStealUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().DamageStealDMG = int.Parse(vals[0]);
            // The duration is field 2, so at least three non-empty fields are needed.
            Player.player.GetAttribute().DamageStealDur = int.Parse(vals[2]);
        }
        else if (rType == RuneManager.RuneType.BlinkStrike || rType == RuneManager.RuneType.BlinkStrikeUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Strike damage is the first field, as an int.
            Player.player.GetAttribute().BlinkStrikeDmg = int.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.CDReduce || rType == RuneManager.RuneType.CDReduceUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The first two fields go to InitcdReduceChance and the third to CdReduceValue, so
            // "20:40:2" passes 20 and 40 and then sets 2.
            Player.player.GetAttribute().InitcdReduceChance(int.Parse(vals[0]), int.Parse(vals[1]), true);
            Player.player.GetAttribute().CdReduceValue = int.Parse(vals[2]);
        }
        else if (rType == RuneManager.RuneType.LevelDamage)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // When the saved LevelDamage reads 0, the progression's LevelDamage is set to the
            // current Asura level; otherwise that value is left alone.
            if (GameSave.LoadIntData(GameSave.DataType.LevelDamage) == 0)
            {
                PlayerProgression.progress.LevelDamage = PlayerProgression.progress.GetAsuraLevel();
            }
            Player.player.GetAttribute().LevelDamage = float.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.LevelDamageUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The upgrade sets only the attribute value and does not touch PlayerProgression.
            Player.player.GetAttribute().LevelDamage = float.Parse(vals[0]);
        }
        else if (rType == RuneManager.RuneType.DestroyMeleeWeaponForDmg || rType == RuneManager.RuneType.DestroyMeleeWeaponForDmgUpgrade)
        {
            string result = StatsScreen.stats.GetRuneValueStr(rType);
            string[] vals = result.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().DestroyWeaponDamage = float.Parse(vals[0]);

            // Stacked damage is restored only when the saved value read as an int is non-zero; the
            // value itself is then read as a float.
            if (GameSave.LoadIntData(GameSave.DataType.DamageStacked) != 0)
            {
                Player.player.GetAttribute().DmgGainFromWeaponDestroyed = GameSave.LoadFloatData(GameSave.DataType.DamageStacked);
            }
        }
    }
}
