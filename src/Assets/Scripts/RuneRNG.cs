/*
 * Builds the list of runes that one draw must exclude. It uses the slot index, the spell rune
 * count, the player's skin and the runes already generated, and in hack mode the list stays empty.
 */
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class RuneRNG {

	public List<RuneManager.RuneType> RNG(RuneTween rt){
		List<RuneManager.RuneType> ignoreList = new List<RuneManager.RuneType>();
		if(!HackManager.hack.GetHackMode ()){
			// Slot index 8, or two or fewer spell runes, excludes SpellCostReduce.
			if (rt.GetRuneIndex () == 8 ||StatsScreen.stats.GetSpellRuneCount() <= 2) {
				ignoreList.Add(RuneManager.RuneType.SpellCostReduce);
			}
			if (rt.GetRuneIndex () == 0) {
				ignoreList.Add(RuneManager.RuneType.BonusDmgOnLowHP);
			}
			if (rt.GetRuneIndex () == 12) {
				ignoreList.Add(RuneManager.RuneType.StrongerShields);
			}
			//Random Magic
			if(AsuraStats.stats.GetSkin () == PlayerEnums.SkinType.Mage) {
				ignoreList.Add (RuneManager.RuneType.RandomMagic);
			}
			// Burns
			if (RuneManager.rManager.PickedRunes (RuneManager.RuneType.BurnAll) || RuneManager.rManager.PickedRunes (RuneManager.RuneType.OneShotOneKill)) {
				ignoreList.Add (RuneManager.RuneType.BurnAll);
				ignoreList.Add (RuneManager.RuneType.OneShotOneKill);
			}
			if (RuneManager.rManager.PickedRunes (RuneManager.RuneType.BonusDmgOnLowHP) || RuneManager.rManager.PickedRunes (RuneManager.RuneType.InsaneDmgHpLoss)
				|| RuneManager.rManager.PickedRunes (RuneManager.RuneType.BurnActive)) {
				ignoreList.Add (RuneManager.RuneType.BurnActive);
				ignoreList.Add (RuneManager.RuneType.InsaneDmgHpLoss);
				ignoreList.Add (RuneManager.RuneType.BonusDmgOnLowHP);
			}
		}
		return ignoreList;
	}
}
