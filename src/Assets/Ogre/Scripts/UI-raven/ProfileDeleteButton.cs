/*
 * Yes/no button of the profile delete popup. ID 10 confirms and ID 11 closes, and horizontal input
 * moves focus to the right or left neighbour.
 */
using UnityEngine;

public class ProfileDeleteButton : OgreButton {
	[SerializeField]
	private OgreButton left;
	[SerializeField]
	private OgreButton right;
	public override void Select () {
		base.Select ();
		PlayerProfile.profile.SetCurrentID (buttonID);
	}
	public override void Event () {
		if (buttonID == 10)
			PlayerProfile.profile.DeleteConfirm ();
		else if (buttonID == 11)
			PlayerProfile.profile.DeleteClose ();
	}
	protected override void ProcessInput (){
		if (InputManager.input.CanTakeInput ()) {
			float h = InputManager.input.GetAxis ().GetHorizontal ();
			float dpad = InputManager.input.GetAxis ().GetDpadX ();
			if (h > 0f || dpad > 0f)
				right.Select ();
			else if (h < 0f || dpad < 0f)
				left.Select ();
		}
	}
	public override void Update (){
		if (PlayerProfile.profile.DeletePopUpOpen () && PlayerProfile.profile.CanTakeInput ()) {
			if (PlayerProfile.profile.GetCurrentID () == buttonID) {
				// ResetInput is called before the axes are read, on every frame this button is
				// focused and input is allowed.
				PlayerProfile.profile.ResetInput ();
				ProcessInput ();
			}
		}
	}
}
