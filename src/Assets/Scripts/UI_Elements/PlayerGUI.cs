/*
 * Keeps a fixed pool of labels near the player and shows status, rune, XP or stat text on a free
 * one after a pausable delay. A slot counts as free when its label's GameObject is inactive in the
 * hierarchy and its index is not in indexUsed. Callers reserve and release slots through AddIndex
 * and RemoveIndex. Status requests that are already showing on an active label are skipped.
 * EnableMore creates indexUsed, so it must run before any other method that reads or changes that
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class PlayerGUI : OgreBehaviour {

	[SerializeField]
	private List<PlayerGUILabel> playerLabels = null;

	Camera mainCam = null;
	Camera nguiCam = null;

	[SerializeField]
	[Header("Debug Only!")]
	List<int> indexUsed = null;

	/// <summary>
	/// Also hooks ResetGUIs to the main-menu event, so returning to the menu releases every
	/// reserved slot and resets every label.
	/// </summary>
	public override void EnableMore() {
		indexUsed = new List<int> ();
		EventManager.mainMenu += ResetGUIs;

	}


	public void ResetGUIs() {
		indexUsed.Clear ();
		foreach (PlayerGUILabel label in playerLabels) {
			label.ResetLabel ();
		}
	}

	/// <summary>
	/// Resets only the first active label showing this status; any later duplicates stay on screen.
	/// </summary>
	public void Fade(Statuses.Status text) {
		for(int i = 0; i < playerLabels.Count; i++) {
			if (playerLabels [i].gameObject.activeInHierarchy && playerLabels [i].GetStatus () == text) {
				playerLabels [i].ResetLabel ();
				break;
			}
		}

	}

	/// <summary>
	/// Releases all reservations first, then starts a fade on every label in the pool, active or
	/// not.
	/// </summary>
	public void FadeAll() {
		indexUsed.Clear ();
		foreach (PlayerGUILabel label in playerLabels) {
			label.TriggerFade ();
		}
	}

	public void AddIndex(int i) {
		indexUsed.Add (i);
	}

	public void RemoveIndex(int i) {
		indexUsed.Remove (i);
	}

	bool ContainsIndex(int i) {
		return indexUsed.Contains (i);
	}
		
	public void Init() {
		mainCam 	= Camera.main;
		nguiCam 	= GameObject.FindGameObjectWithTag (Tags.Tag.NGUIcam.ToString()).GetComponent<Camera> ();

	}

	/// <summary>
	/// Only labels active in the hierarchy count, so an inactive label still holding an old status
	/// does not block a new one.
	/// </summary>
	bool IsAlreadyActive(Statuses.Status text) {
		for(int i = 0; i < playerLabels.Count; i++) {
			if (playerLabels [i].gameObject.activeInHierarchy && playerLabels [i].GetStatus () == text) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the lowest free slot, or -1 when every label is active or reserved. It does not
	/// reserve the slot; the caller must call AddIndex itself.
	/// </summary>
	public int GetFreeIndex() {
		for (int i = 0; i < playerLabels.Count; i++) {
			if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex (i)) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Builds the status name plus "Upgrade" (for example, X becomes XUpgrade). If
	/// RuneManager.RuneType defines that name and the player has picked that rune, the same name is
	/// parsed as a Status. Otherwise the input is returned unchanged.
	/// </summary>
	public Statuses.Status UpgradeStatusCheck(Statuses.Status _newRune) {
		string runeName = _newRune.ToString () + RuneEnums.RuneType.Upgrade.ToString ();
		if (Enum.IsDefined (typeof(RuneManager.RuneType), runeName)) {
			RuneManager.RuneType upgradedRune = (RuneManager.RuneType)Enum.Parse (typeof (RuneManager.RuneType), runeName);
			if (StatsScreen.stats.GetPickedRunes ().Contains (upgradedRune)) {
				string statusName = _newRune.ToString () + RuneEnums.RuneType.Upgrade.ToString ();
				return (Statuses.Status)Enum.Parse (typeof(Statuses.Status), runeName);
			}
		}

		return _newRune;
	}

	/// <summary>
	/// Passing false for activeCheck skips only this early test. The coroutine still rejects a
	/// status that is already showing once the delay ends.
	/// </summary>
	public void SetLabel(Statuses.Status text, float delay = 0, bool activeCheck = true) {
		text = UpgradeStatusCheck (text);
		if(!activeCheck || !IsAlreadyActive(text)) {
			StartCoroutine (AppearAfterDelay (text, delay));
		}
	}
		
	public void SetSpellLabel(Statuses.Status text, float delay = 0, bool activeCheck = true) {
	}

	public void DynamicLabel(Statuses.Status text, string textToAdd, float delay = 0, bool activeCheck = true){
		text = UpgradeStatusCheck (text);
		if (activeCheck && IsAlreadyActive (text))
			return;
				
		StartCoroutine (AppearAfterTextDelay(text, textToAdd, delay));
	}

	/// <summary>
	/// Unlike the other status overload, this one does not pass the status through
	/// UpgradeStatusCheck.
	/// </summary>
	public void SetLabel(Statuses.Status text, string texName, float delay = 0, bool activeCheck = true) {
		if(activeCheck && IsAlreadyActive(text))
			return;

		StartCoroutine (AppearAfterDelay (text, texName, delay));
	}
		
	public void SetRuneLabel(string text, float delay = 0) {
		StartCoroutine (AppearAfterRuneDelay(text, delay));
	}

	public void SetXPLabel(string text, float delay = 0) {
		StartCoroutine (AppearAfterDelayXP (text, delay));
	}

	public void SetStatLabel(string text, float delay) {
		StartCoroutine (AppearAfterDelayStat (text, delay));
	}

	/// <summary>
	/// Checks again after the wait, because a matching label may have appeared during the delay. If
	/// no slot is free, the request is dropped.
	/// </summary>
	IEnumerator AppearAfterDelay(Statuses.Status text, string texName, float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
		if (!IsAlreadyActive (text)) {
			
			for(int i = 0; i < playerLabels.Count; i++) {

				if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex (i)) {
					playerLabels [i].SetLabel (text, transform, i, texName);
			
					break;
				}

			}
		}
	}

	/// <summary>
	/// Rune, XP and stat labels have no duplicate check, so the same text can show on several
	/// labels. Each is dropped if no slot is free.
	/// </summary>
	IEnumerator AppearAfterRuneDelay(string text, float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
	
		for(int i = 0; i < playerLabels.Count; i++) {
			if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex (i)) {
				playerLabels [i].RuneLabel(text, transform, i);
				break;
			}
		}
	}

		
	IEnumerator AppearAfterDelay(Statuses.Status text, float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
		if (!IsAlreadyActive (text)) {
			for(int i = 0; i < playerLabels.Count; i++) {
			
				if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex (i)) {
					playerLabels [i].SetLabel (text, transform, i);

					break;
				}

			}
		}
	}

	IEnumerator AppearAfterTextDelay(Statuses.Status text, string textToAdd ,float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
		if (!IsAlreadyActive(text)) {
			for(int i = 0; i < playerLabels.Count; i++) {

				if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex(i)) {
					playerLabels [i].SetLabel (text, textToAdd, transform, i);
					break;
				}
			}
		}


	}

	IEnumerator AppearAfterDelayXP(string text, float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
		for(int i = 0; i < playerLabels.Count; i++) {

			if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex(i)) {
				playerLabels [i].XpLabel (text, transform, i);
				break;
			}
		}


	}

	IEnumerator AppearAfterDelayStat(string text, float delay) {
		yield return StartCoroutine (WaitForSecondsPausable (delay));
		for(int i = 0; i < playerLabels.Count; i++) {

			if (!playerLabels [i].gameObject.activeInHierarchy && !ContainsIndex(i)) {
				playerLabels [i].StatLabel (text, transform, i);
				break;
			}
		}


	}

}
