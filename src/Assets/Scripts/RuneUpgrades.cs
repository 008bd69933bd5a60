/*
 * Converts between a base rune and its upgrade. Upgrade members are named as the base name plus
 * "Upgrade", as in Quivers and QuiversUpgrade.
 */
using UnityEngine;

public class RuneUpgrades {

	public RuneUpgrades(){}

	public RuneManager.RuneType Upgrade(RuneTween rt){
		RuneManager.RuneType s = rt.GetRuneType();
		RuneManager.RuneType r = RuneManager.RuneType.None;
		// IsDefined is checked before parsing, so a rune without an upgrade member, such as
		// Hatred, yields None.
		if (System.Enum.IsDefined (typeof(RuneManager.RuneType), (s.ToString () + RuneEnums.RuneType.Upgrade.ToString ()))) {
			r = (RuneManager.RuneType)System.Enum.Parse (typeof(RuneManager.RuneType), (s.ToString () + RuneEnums.RuneType.Upgrade.ToString ()));
		} 
		return r;
	}

	public bool CanUpgradeSkill(RuneManager.RuneType _newRune, RuneManager.RuneType _slotRune){
		string s = _newRune.ToString ();
		// True only when the new rune is an upgrade and removing "Upgrade" gives the slot's rune,
		// as with QuiversUpgrade over Quivers.
		if (s.Contains(RuneEnums.RuneType.Upgrade.ToString ())) {
			s = s.Replace (RuneEnums.RuneType.Upgrade.ToString(), string.Empty);
			if ((int)_slotRune == (int)(RuneManager.RuneType)System.Enum.Parse (typeof(RuneManager.RuneType), s)) {
				return true;
			}
		}
		return false;
	}

	public RuneManager.RuneType UpgradeRune(RuneManager.RuneType _newRune){
		string s = _newRune.ToString ();
		if (!s.Contains (RuneEnums.RuneType.Upgrade.ToString ())) {
			s = s + RuneEnums.RuneType.Upgrade.ToString ();
			// Enum.Parse throws ArgumentException when the base rune has no upgrade member, as
			// with Hatred or None.
			return  (RuneManager.RuneType)System.Enum.Parse (typeof(RuneManager.RuneType), s);
		} 
		return _newRune;
	}

	public RuneManager.RuneType DefaultRune(RuneManager.RuneType _newRune){
		string s = _newRune.ToString ();
		if (s.Contains (RuneEnums.RuneType.Upgrade.ToString ())) {
			s = s.Replace (RuneEnums.RuneType.Upgrade.ToString(),string.Empty);
			return  (RuneManager.RuneType)System.Enum.Parse (typeof(RuneManager.RuneType), s);
		} 
		return _newRune;
	}

	/// <summary>
	/// Returns the upgrade variant if StatsScreen lists it among the picked runes, and otherwise
	/// returns the rune unchanged.
	/// </summary>
	public RuneManager.RuneType UpgradeStatusCheck(RuneManager.RuneType _newRune){
		RuneManager.RuneType upgrade = UpgradeRune (_newRune);
		if (StatsScreen.stats.GetPickedRunes ().Contains (upgrade))
			return upgrade;
		return _newRune;
	}
}
