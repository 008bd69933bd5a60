/*
 * Represents one selectable skin in the character-selection carousel. Enable shows or hides its
 * model, description and background. When shown, it applies the skin to AsuraStats and switches
 * the locked or unlocked visuals and label by checking whether the skin's enum name appears in the
 * saved unlocked-skins list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Character : OgreBehaviour {
	[SerializeField][Header("Skin")]
	private PlayerEnums.SkinType character;

	[SerializeField][Header("Desp")]
	private GameObject despGo;

	[SerializeField][Header("Lock/Unlock")]
	private GameObject unlockedGo;
	[SerializeField]
	private GameObject lockedGo;
	[SerializeField][Header("Locked")]
	private UILabel lockedState;

	[Header("BG")]
	[SerializeField]
	private GameObject bg;


	private StartingStats temp;

	public void Enable(bool enable){
		this.gameObject.SetActive (enable);
		despGo.SetActive (enable);
		bg.SetActive (enable);
		if (enable) {
			// SetSkin runs only when the description is really visible, which also requires every
			// parent object to be active.
			if (despGo.activeInHierarchy) {
				AsuraStats.stats.SetSkin (character);
			}
			// lockedGo is switched only when unlockedGo is assigned, but the Start/Locked label is
			// set either way.
			if (unlockedGo != null) {
				unlockedGo.SetActive (IsSkinUnlocked ());
				lockedGo.SetActive (!IsSkinUnlocked ());
			}
			if (IsSkinUnlocked ()) {
				lockedState.text = "Start";
			} else {
				lockedState.text = "Locked";
			}
		}
	}

	public PlayerEnums.SkinType GetCharacterType(){
		return character;
	}

	public bool IsSkinUnlocked(){
		// Unlocked skins are saved as one string joined by ':'. For example "A::B" splits to [A,
		// B], because empty entries are dropped.
		List<string> skins = GameSave.LoadStrData (GameSave.DataType.UnlockedSkins).Split (new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		return skins.Contains (GetCharacterType().ToString());
	}
}
