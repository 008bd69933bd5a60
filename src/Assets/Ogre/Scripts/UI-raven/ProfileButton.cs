/*
 * Represents one save-profile slot in the profile selector, with buttonID 0–4 picking the slot.
 * LoadName reads the slot's stored name, or shows "Empty Slot" with recoloured labels when none is
 * saved, and fills in progression and the delete icon. ProfileSelection then marks the slot as
 * current if its profileCode matches GameSave's current profile. Event asks PlayerProfile for a
 * name on an empty slot, or switches to this profile and closes the screen. Update routes vertical
 * navigation only while this slot is focused and no popup is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileButton : OgreButton {
	const string newProfileStr = "Empty Slot";
	[Header("Profile")]
	[SerializeField]
	private UILabel profileName;
	[SerializeField]
	private UILabel progression;
	[SerializeField]
	private GameObject selectedProfile;
	[SerializeField]
	private UISprite profileBG;
	[SerializeField]
	private List<UILabel> labelList;
	//Private
	[SerializeField]
	private TweenAlpha flash;
	[SerializeField]
	private GameObject deleteIcon;
	[SerializeField]
	private string profileCode = "Profile1";
	//Public Functions
	public override void Select () {
		base.Select ();
		// Keeps PlayerProfile's focus ID in step with the selected slot, so only this button's
		// Update handles input.
		PlayerProfile.profile.SetCurrentID (buttonID);
	}
	public void DisableSelection ()
	{
		selectedProfile.SetActive (false);
		profileBG.color = Color.red;
	}
	public void ProfileSelection()
	{
		LoadName ();
		if (selectedProfile == null) {
			return;
		}
		// For the current profile, it re-applies the profile to GameSave and reloads input
		// settings through SaveAndLoad; every other slot is tinted red.
		if (profileCode == GameSave.GetCurrentProfile()) {
			selectedProfile.SetActive (true);
			PlayerProfile.profile.CurrentProfileSelection (true);
			GameSave.SetProfile (profileCode);
			InputManager.input.SaveAndLoad ();
			profileBG.color = Color.white;
		} else {
			DisableSelection ();
		}
	}
	public override void EnableMore () {
		base.EnableMore ();
		// ProfileSelection runs after a 0.1 s wait rather than at once.
		StartCoroutine (LoadData ());
	}
	private IEnumerator LoadData(){
		yield return new WaitForSeconds (0.1f);
		ProfileSelection ();
	}
	public void LoadName()
	{
		string temp = string.Empty;
		// buttonID picks which ProfileN save key is read; an ID outside 0–4 leaves temp empty, so
		// the slot shows as empty.
		switch (buttonID) {
		case 0:
			temp = GameSave.LoadStrGameData (GameSave.DataType.Profile1);
			break;
		case 1:
			temp = GameSave.LoadStrGameData (GameSave.DataType.Profile2);
			break;
		case 2:
			temp = GameSave.LoadStrGameData (GameSave.DataType.Profile3);
			break;
		case 3:
			temp = GameSave.LoadStrGameData (GameSave.DataType.Profile4);
			break;
		case 4:
			temp = GameSave.LoadStrGameData (GameSave.DataType.Profile5);
			break;
		}
		if(temp == string.Empty)
		{
			profileName.text = newProfileStr;
			foreach (UILabel label in labelList) {
				label.color = TelriTor.OgreUltis.OgreColor(103, 103, 103, 255);
			}
		}
		else
		{
			profileName.text = temp;
			foreach(UILabel label in labelList)
			{
				label.color = Color.white;
			}
		}
		progression.text = GameSave.GetProgression (buttonID) + "%";
		deleteIcon.SetActive (CanDelete ());
	}
	public void ClickDelete()
	{
		if (CanDelete ()) {
			PlayerProfile.profile.SetDelete (buttonID);
		}
	}
	public void DeleteProfile()
	{
		UISFX.sfx.HeavyButton ();
		// Deleting the active profile first tells PlayerProfile that no current profile is
		// selected, then removes the save data and refreshes the list.
		if (profileCode == GameSave.GetCurrentProfile ()) {
			PlayerProfile.profile.CurrentProfileSelection (false);
		}
		GameSave.DeleteProfile (buttonID);
		PlayerProfile.profile.RefreshProfile ();
	}
	public bool CanDelete()
	{
		// Emptiness is judged from the label text, so LoadName must have run first; a saved name
		// equal to "Empty Slot" would also count as empty.
		if (profileName.text.Equals (newProfileStr)) {
			return false;
		} else {
			return true;
		}
	}
	//Save Files
	public override void Event () {
		UISFX.sfx.ButtonClick ();
		if (profileName.text.Equals (newProfileStr)) {
			PlayerProfile.profile.NameQuery (profileCode);
		}else {
			//Unselect or Select Profile
			Flash ();
			GameSave.SetProfile (profileCode);
			PlayerProfile.profile.RefreshProfile ();
			PlayerProfile.profile.CloseProfileScreen ();
		}
	}
	//Private Functions
	private void Flash()
	{
		flash.ResetToBeginning ();
		flash.PlayForward ();
	}
	public override void Update ()
	{
		// Input is handled only while the selector is open and PlayerProfile's input delay has
		// passed. The name entry, delete popup and Xbox recommendation must all be closed, and
		// only the focused slot reacts.
		if (PlayerProfile.profile.IsProfileSelectorOn () && PlayerProfile.profile.CanTakeInput () && !PlayerProfile.profile.NameSelectionOn () && !PlayerProfile.profile.DeletePopUpOpen () && !PlayerProfile.profile.IsXboxRecommend ()) {	
			if (PlayerProfile.profile.GetCurrentID () == buttonID)
				ProcessInput ();
		}
	}
	protected override void ProcessInput ()
	{
		if (InputManager.input.CanTakeInput ()) {
			float h = InputManager.input.GetAxis ().GetHorizontal ();
			float v = InputManager.input.GetAxis ().GetVertical ();
			float dpadX = InputManager.input.GetAxis ().GetDpadX ();
			float dpadY = InputManager.input.GetAxis ().GetDpadY ();
			if (h != 0f || v != 0f || dpadX != 0f || dpadY != 0f) {
				OgreButton nearestWidget = null;
				// Only the vertical value is passed as the search direction. The stick is checked
				// before the d-pad, so the d-pad counts only when the stick is idle.
				if (h != 0f || v != 0f) {
					nearestWidget = NearestNode (new Vector3 (0f, v, 0f));
				} else if (dpadX != 0f || dpadY != 0f) {
					nearestWidget = NearestNode (new Vector3 (0f, dpadY, 0f));
				}
				if (nearestWidget != null)
					nearestWidget.Select ();
			}
		}
	}
}
