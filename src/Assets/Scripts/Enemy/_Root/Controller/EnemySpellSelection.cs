/*
 * Shows the spell object whose name matches the class type RuneManager looks up for the chosen
 * rune and hides every other listed spell; with no match, all end up hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpellSelection : OgreBehaviour 
{
    [Header("Runes")]
    [SerializeField]List<GameObject> spells;

	#region Selection
	public void SelectSpell(RuneManager.RuneType spell)
	{
		string spellName = RuneManager.rManager.FetchRuneDataStr (spell.ToString (), "classType");
		foreach (GameObject p in spells) {
			if(p.name == spellName.ToString ())
			{
				p.SetActive (true);
			}
			else
			{
				p.SetActive (false);
			}
		}
	}
	#endregion
}
