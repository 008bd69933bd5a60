/*
 * Routes a picked rune into player stats. The scene instance registers itself as runeStat in
 * Awake. Unless forced, IncrementStat runs only while StatsScreen reports that a rune is being
 * inserted. It rewrites the base stats from the rune's base value string, then for non-upgrade
 * runes overrides one class stat group from DesignCommander. Finally it hands the rune to all four
 * class handlers, and each one ignores types it does not handle.
 */
using UnityEngine;

public class RuneStatManager : OgreBehaviour {
	
	[SerializeField]
	private MageRunes mageRune;
	[SerializeField]
	private RangerRunes rangerRune;
	[SerializeField]
	private WarriorRunes warriorRune;
	[SerializeField]
	private PaladinRunes paladinRunes;

	public static RuneStatManager runeStat;

	private void Awake(){
		runeStat = this;
	}

	/// <summary>
	/// Reads fields 0 to 4 and field 9, skipping fields 5 to 8. With "2:3:4:100:5:0:0:0:0:6" and
	/// val 1, melee becomes 2, health 100 and stamina 6. Stamina multiplies by (int)val, so a val
	/// of 1.5 counts as 1.
	/// </summary>
	public void BaseStatVal(RuneManager.RuneType rType, float val) {
		string rStr = StatsScreen.stats.GetRuneBaseValueStr(rType);
		string[] rStrArr = rStr.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		Player.player.GetAttribute().MeleeDamage = float.Parse(rStrArr[0]) * val;
		Player.player.GetAttribute().RangeDamage = float.Parse(rStrArr[1]) * val;
		Player.player.GetAttribute().MageDamage = float.Parse(rStrArr[2]) * val;
		Player.player.GetAttribute().Health = float.Parse(rStrArr[3]) * val;
		Player.player.GetAttribute().Agility = float.Parse(rStrArr[4]) * val;
		Player.player.GetAttribute().Stamina = int.Parse(rStrArr[9]) * (int)val;
	}

	public void IncrementStat(RuneManager.RuneType rType, bool force = false){
		if(!StatsScreen.stats.GetInsertRune() && !force)
			return;

		BaseStatVal (rType,1f);

		#region Calling Methods
		string ct =  RuneManager.rManager.FetchRuneDataStr(rType.ToString(), "classType");
		// Upgrade runes are detected by their enum name containing "Upgrade". They skip the class
		// overrides and keep only the base values just applied.
		if(!rType.ToString().Contains(RuneEnums.RuneType.Upgrade.ToString())){
			if(ct.Equals(RuneEnums.ClassType.Warrior.ToString())){
				Player.player.GetAttribute ().MeleeDamage = DesignCommander.dCommander.GetDamageVal ();
				Player.player.GetAttribute ().RangeDamage = DesignCommander.dCommander.GetDamageVal ();
				Player.player.GetAttribute ().MageDamage = DesignCommander.dCommander.GetDamageVal ();

				Player.player.GetAttribute ().MeleeDmgRange = DesignCommander.dCommander.GetDamageVal ();
				Player.player.GetAttribute ().RangeDmgRange = DesignCommander.dCommander.GetDamageVal ();
				Player.player.GetAttribute ().MageDmgRange = DesignCommander.dCommander.GetDamageVal ();
			}
			else if(ct.Equals(RuneEnums.ClassType.Ranger.ToString())){
				Player.player.GetAttribute ().Stamina = DesignCommander.dCommander.GetStaminaVal ();
			}
			else if(ct.Equals(RuneEnums.ClassType.Paladin.ToString())){
				Player.player.GetAttribute ().Health = DesignCommander.dCommander.GetHealthVal ();
			}
			else if(ct.Equals(RuneEnums.ClassType.Mage.ToString())){
				Player.player.GetAttribute ().SetBurn(DesignCommander.dCommander.GetBurn(),1);
				Player.player.GetAttribute ().SetPoison (DesignCommander.dCommander.GetPoison (), 1);
			}
		}

		rangerRune.AddRangerRune (rType);
		mageRune.AddMageRune (rType);
		warriorRune.AddWarriorRune (rType);
		paladinRunes.AddPaladinRune (rType);

		#endregion
	}
}
