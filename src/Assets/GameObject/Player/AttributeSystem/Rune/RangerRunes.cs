/// <summary>
/// Applies a ranger rune's effect to the player. It reads the rune's colon-separated value string
/// from StatsScreen and writes the parsed fields into the player's attribute object, or into its
/// ammo for quivers. A rune and its Upgrade variant share one branch and one field layout, so the
/// upgrade overwrites the base values. PenetratingShot is the exception, because its two variants
/// write separate fields. Rune types that match no branch leave the player untouched, so a caller
/// can pass any rune here alongside the other class handlers.
/// </summary>
public class RangerRunes : OgreBehaviour {

	/// <summary>
	/// Branches are tested in order and at most one runs. A value string with too few fields throws
	/// IndexOutOfRangeException, and a non-numeric field throws FormatException from int.Parse or
	/// float.Parse; this method catches neither.
	/// </summary>
	public void AddRangerRune(RuneManager.RuneType rType){
		if(rType == RuneManager.RuneType.Vengeance || rType == RuneManager.RuneType.VengeanceUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			// RemoveEmptyEntries drops empty fields, so "12::3" yields ["12","3"] and later
			// indices shift left instead of reading an empty slot.
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().RangeDamage = int.Parse(rStrArr[0]);
			Player.player.GetAttribute().RangeDmgRange = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.Poison || rType == RuneManager.RuneType.PoisonUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Expects two integer fields; for "3:5" this calls InitPoison(3, 5, true).
			Player.player.GetAttribute().InitPoison(int.Parse(rStrArr[0]),int.Parse(rStrArr[1]),true);
		}
		else if(rType == RuneManager.RuneType.ChanceHealOnScavenge || rType == RuneManager.RuneType.ChanceHealOnScavengeUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Reads three fields, a float and then two integers, so "0.25:2:10" sets
			// BloodBathValue to 0.25 and calls InitBloodBath(2, 10).
			Player.player.GetAttribute().BloodBathValue = float.Parse(rStrArr[0]);
			Player.player.GetAttribute().InitBloodBath(int.Parse(rStrArr[1]),int.Parse(rStrArr[2]));
		}
		else if(rType == RuneManager.RuneType.BonusDmgBasedOnDistance || rType == RuneManager.RuneType.BonusDmgBasedOnDistanceUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// The first field is the current value and the second the maximum. Both are floats,
			// parsed with the current culture's decimal separator.
			Player.player.GetAttribute().WhistlingArrow = float.Parse(rStrArr[0]);
			Player.player.GetAttribute().MaxWhistlingArrow = float.Parse(rStrArr[1]);
		}
		else if(rType == RuneManager.RuneType.Quivers || rType == RuneManager.RuneType.QuiversUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// r is stored in RangeQuivers before the ammo calls below, so those calls run after
			// the attribute already holds the new count.
			int r = int.Parse(rStrArr[0]);
			Player.player.GetAttribute().RangeQuivers = r;
			// Both ammo calls run on every Quivers or QuiversUpgrade pick: ArrowPickUp with 1000
			// and true, then ResetArrows.
			Player.player.GetPlayerAmmo().ArrowPickUp (1000,true);
			Player.player.GetPlayerAmmo().ResetArrows();
		}
		else if(rType == RuneManager.RuneType.InfiniteArrows || rType == RuneManager.RuneType.InfiniteArrowsUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().InfiteArrowDur = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.BonusDmgToMeleeUnits || rType == RuneManager.RuneType.BonusDmgToMeleeUnitsUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BonusDmgToMelee = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.PenetratingShot){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().PenetratingShot = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.PenetratingShotUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().PenetratingShotUpgrade = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.SplitShot || rType == RuneManager.RuneType.SplitShotUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().SplitShotVal = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.GoldHeal || rType == RuneManager.RuneType.GoldHealUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().GoldHeal = float.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.GoldRefillQuiver || rType == RuneManager.RuneType.GoldRefillQuiverUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		else if(rType == RuneManager.RuneType.SpellGold || rType == RuneManager.RuneType.SpellGoldUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// This is an integer field, so a value such as "1.5" fails int.Parse here, unlike in
			// the float branches.
			Player.player.GetAttribute().SpellGold = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.Evasion || rType == RuneManager.RuneType.EvasionUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Passes two integer fields in order; "10:3" calls InitEvasion(10, 3).
			Player.player.GetAttribute().InitEvasion(int.Parse(rStrArr[0]),int.Parse(rStrArr[1]));
		}
		else if(rType == RuneManager.RuneType.KillXp || rType == RuneManager.RuneType.KillXpUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().KillXP = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.Discount || rType == RuneManager.RuneType.DiscountUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().Chindi = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.CheatDeath || rType == RuneManager.RuneType.CheatDeathUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().CheatDeath = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.BonusDmgAgainstBossAndChamp || rType == RuneManager.RuneType.BonusDmgAgainstBossAndChampUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().BonusAgainstBossAndChamp = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.EveryRangeUnitKilledWillGiveArrows || rType == RuneManager.RuneType.EveryRangeUnitKilledWillGiveArrowsUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().EveryRangeUnitKilledWillGiveArrows = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.RangeInvul || rType == RuneManager.RuneType.RangeInvulUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			Player.player.GetAttribute().RangeInvulDur = int.Parse(rStrArr[0]);
		}
		else if(rType == RuneManager.RuneType.StaminaSteal || rType == RuneManager.RuneType.StaminaStealUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Passes two integer fields in order; "5:2" calls InitStaminaSteal(5, 2).
			Player.player.GetAttribute().InitStaminaSteal(int.Parse(rStrArr[0]), int.Parse(rStrArr[1]));
		}
		else if(rType == RuneManager.RuneType.MSBoostRune || rType == RuneManager.RuneType.MSBoostRuneUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// Two integers share one string: "20:4" sets AgilityMS to 20 and AgilityDuration to 4.
			Player.player.GetAttribute().AgilityMS = int.Parse(rStrArr[0]);
			Player.player.GetAttribute().AgilityDuration = int.Parse(rStrArr[1]);
		}
		else if(rType == RuneManager.RuneType.StaminaDamage || rType == RuneManager.RuneType.StaminaDamageUpgrade){
			string rStr = StatsScreen.stats.GetRuneValueStr(rType);
			string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
			// StaminaDmg is parsed as a float, so fractional values such as "0.5" are accepted.
			Player.player.GetAttribute().StaminaDmg = float.Parse(rStrArr[0]);
		}
	}
}
