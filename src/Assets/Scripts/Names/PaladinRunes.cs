/*
 * Applies a rune's effect to the player's attributes. AddPaladinRune handles each base rune type
 * and its Upgrade counterpart the same way. It asks StatsScreen.stats for that rune's value
 * string, splits it on ':', parses the fields by position and writes them into the object returned
 * by Player.player.GetAttribute(). Where a branch assigns fields, an upgrade overwrites what the
 * base rune set rather than adding to it. Rune types that match no branch leave the player
 * unchanged. LevelHealth is the only branch that also reads GameSave and writes PlayerProgression.
 */
using System;
using UnityEngine;

public class PaladinRunes : OgreBehaviour
{
	public void AddPaladinRune(RuneManager.RuneType rType)
	{
		if (rType == RuneManager.RuneType.Heal || rType == RuneManager.RuneType.HealUpgrade)
		{
			// Only the first field is read here, so "25" sets Arogya to 25. float.Parse uses the
			// current culture, so the decimal separator it accepts depends on that culture, and a
			// non-numeric field throws FormatException.
			string runeValueStr = StatsScreen.stats.GetRuneValueStr(rType);
			// RemoveEmptyEntries drops empty fields, so "10::0.5" yields two fields, not three,
			// and every later index shifts. A string with fewer fields than a branch reads throws
			// IndexOutOfRangeException.
			string[] array = runeValueStr.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().Arogya = float.Parse(array[0]);
		}
		else if (rType == RuneManager.RuneType.WindShield || rType == RuneManager.RuneType.WindShieldUpgrade)
		{
			// Two fields. "150:0.3" gives WindShieldHP 150 and WindShieldValue 0.3. The first
			// field goes through int.Parse, so a decimal there throws.
			string runeValueStr2 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array2 = runeValueStr2.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().WindShieldHP = int.Parse(array2[0]);
			Player.player.GetAttribute().WindShieldValue = float.Parse(array2[1]);
		}
		else if (rType == RuneManager.RuneType.FireShield || rType == RuneManager.RuneType.FireShieldUpgrade)
		{
			string runeValueStr3 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array3 = runeValueStr3.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			// A single integer field gives the shield HP.
			Player.player.GetAttribute().FireShieldHP = int.Parse(array3[0]);
		}
		else if (rType == RuneManager.RuneType.HealOnLevelUp || rType == RuneManager.RuneType.HealOnLevelUpUpgrade)
		{
			string runeValueStr4 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array4 = runeValueStr4.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().LevelupHeal = float.Parse(array4[0]);
		}
		else if (rType == RuneManager.RuneType.HealPerEnemyInRoom || rType == RuneManager.RuneType.HealPerEnemyInRoomUpgrade)
		{
			string runeValueStr5 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array5 = runeValueStr5.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().HealPerEnemyInRoom = float.Parse(array5[0]);
		}
		else if (rType == RuneManager.RuneType.BlastShield || rType == RuneManager.RuneType.BlastShieldUpgrade)
		{
			// Same layout as the wind shield, with HP first and value second, even though the
			// value is assigned first.
			string runeValueStr6 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array6 = runeValueStr6.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BlastShieldValue = float.Parse(array6[1]);
			Player.player.GetAttribute().BlastShieldHP = int.Parse(array6[0]);
		}
		else if (rType == RuneManager.RuneType.FullHeal || rType == RuneManager.RuneType.FullHealUpgrade)
		{
			string runeValueStr7 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array7 = runeValueStr7.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
		}
		else if (rType == RuneManager.RuneType.StunShield || rType == RuneManager.RuneType.StunShieldUpgrade)
		{
			string runeValueStr8 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array8 = runeValueStr8.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().StunShieldHP = int.Parse(array8[0]);
		}
		else if (rType == RuneManager.RuneType.BonusHPPerArmour || rType == RuneManager.RuneType.BonusHPPerArmourUpgrade)
		{
			string runeValueStr9 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array9 = runeValueStr9.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BonusHPPerArmour = float.Parse(array9[0]);
		}
		else if (rType == RuneManager.RuneType.BonusHealth || rType == RuneManager.RuneType.BonusHealthUpgrade)
		{
			string runeValueStr10 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array10 = runeValueStr10.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BonusHealth = float.Parse(array10[0]);
		}
		else if (rType == RuneManager.RuneType.BoostHpDuringBoss || rType == RuneManager.RuneType.BoostHpDuringBossUpgrade)
		{
			string runeValueStr11 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array11 = runeValueStr11.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BoostHP = float.Parse(array11[0]);
		}
		else if (rType == RuneManager.RuneType.HealAfterRoomEnd || rType == RuneManager.RuneType.HealAfterRoomEndUpgrade)
		{
			string runeValueStr12 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array12 = runeValueStr12.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().HealAfterRoomEnd = float.Parse(array12[0]);
		}
		else if (rType == RuneManager.RuneType.StrongerShields || rType == RuneManager.RuneType.StrongerShieldsUpgrade)
		{
			string runeValueStr13 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array13 = runeValueStr13.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			// An integer, so "20" works but "20.5" throws FormatException.
			Player.player.GetAttribute().BonusShieldHP = int.Parse(array13[0]);
		}
		else if (rType == RuneManager.RuneType.ShrapitRekha || rType == RuneManager.RuneType.ShrapitRekhaUpgrade)
		{
			// The first field is the damage and the second is the ShrapitRekha value, so "40:2"
			// gives 40 and 2.
			string runeValueStr14 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array14 = runeValueStr14.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().ShrapitRekhaDamage = float.Parse(array14[0]);
			Player.player.GetAttribute().ShrapitRekha = float.Parse(array14[1]);
		}
		else if (rType == RuneManager.RuneType.LifeSteal || rType == RuneManager.RuneType.LifeStealUpgrade)
		{
			// Three fields: a float for LifeSteal, then two integers passed to InitLifeSteal in
			// order. For example, "0.1:3:5" gives 0.1, then 3 and 5.
			string runeValueStr15 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array15 = runeValueStr15.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().LifeSteal = float.Parse(array15[0]);
			Player.player.GetAttribute().InitLifeSteal(int.Parse(array15[1]), int.Parse(array15[2]));
		}
		else if (rType == RuneManager.RuneType.ElementalResistance || rType == RuneManager.RuneType.ElementalResistanceUpgrade)
		{
			// Both fields are integers, passed to InitElementalResistance in order.
			string runeValueStr16 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array16 = runeValueStr16.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().InitElementalResistance(int.Parse(array16[0]), int.Parse(array16[1]));
		}
		else if (rType == RuneManager.RuneType.IncreasesHammerDamage || rType == RuneManager.RuneType.IncreasesHammerDamageUpgrade)
		{
			string runeValueStr17 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array17 = runeValueStr17.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().IncreasesHammerDamage = float.Parse(array17[0]);
		}
		else if (rType == RuneManager.RuneType.ForgeHeal || rType == RuneManager.RuneType.ForgeHealUpgrade)
		{
			string runeValueStr18 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array18 = runeValueStr18.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().ForgeHeal = float.Parse(array18[0]);
		}
		else if (rType == RuneManager.RuneType.LevelHealth)
		{
			string runeValueStr19 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array19 = runeValueStr19.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			// When the saved LevelHealth integer is 0, the current asura level is stored in
			// PlayerProgression.progress.LevelHealth; a non-zero saved value leaves it alone.
			if (GameSave.LoadIntData(GameSave.DataType.LevelHealth) == 0)
			{
				PlayerProgression.progress.LevelHealth = PlayerProgression.progress.GetAsuraLevel();
			}
			Player.player.GetAttribute().LevelHealth = float.Parse(array19[0]);
		}
		else if (rType == RuneManager.RuneType.LevelHealthUpgrade)
		{
			// Sets only the attribute. Unlike the base rune, it never reads GameSave or writes
			// PlayerProgression, so any level already recorded there stays.
			string runeValueStr20 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array20 = runeValueStr20.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().LevelHealth = float.Parse(array20[0]);
		}
		else if (rType == RuneManager.RuneType.BossAndChampKillHeal || rType == RuneManager.RuneType.BossAndChampKillHealUpgrade)
		{
			string runeValueStr21 = StatsScreen.stats.GetRuneValueStr(rType);
			string[] array21 = runeValueStr21.Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BossAndChampKillHeal = float.Parse(array21[0]);
		}
	}
}
