/*
 * Represents one rune slot on the end screen. SetRune assigns a rune by its enum name and loads
 * its texture, colour and "new" marker. Selecting the slot opens the shared RuneScreenPopUp for it
 * and records its ID with EndScreenUI. Only the slot matching EndScreenUI's current ID reads input
 * and moves to its neighbours.
 */
using System;
using UnityEngine;

public class RuneButtons : OgreButton {
	[SerializeField]
	private RuneManager.RuneType rune;
	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private Transform popPos;
	[SerializeField]
	private RuneScreenPopUp runePop;

	[Header("Buttons")]
	[SerializeField]
	private OgreButton left;
	[SerializeField]
	private OgreButton right;
	[SerializeField]
	private OgreButton up;
	[SerializeField]
	private OgreButton down;

	[SerializeField][Header("New")]
	private GameObject newObject;

	public override void Select () {
		base.Select ();
		runePop.OpenRune (this);
		EndScreenUI.endScreen.SetCurrentID (this.buttonID);
	}

	public override void UnSelect ()
	{
		base.UnSelect ();
		runePop.Off ();
	}

	public void SetRune(string _rune){
		sprite.spriteName = RuneManager.rManager.FetchRuneDataStr (_rune, "texture");
		// _rune must be a RuneType name; Enum.Parse throws otherwise, after the sprite name has
		// already been set.
		rune = (RuneManager.RuneType)(int)Enum.Parse (typeof(RuneManager.RuneType), _rune);	
		sprite.color = StatsScreen.stats.GetColor (rune);
		if (RuneManager.rManager.IsNewRune (rune)) {
			newObject.SetActive (true);
		}else{
			newObject.SetActive (false);
		}
	}

	public Vector3 GetPosition ()
	{
		return popPos.position;
	}

	public RuneManager.RuneType GetRune ()
	{
		return rune;
	}

	public override void Update (){
		if (EndScreenUI.endScreen.CanTakeInput () && InputManager.input.CanTakeInput ()) {
			if (EndScreenUI.endScreen.GetCurrentID () == buttonID) {
				ProcessInput ();
			}
		}
	}

	protected override void ProcessInput ()
	{
		// Explicit neighbours are used only when all four are assigned; otherwise the base
		// OgreButton navigation applies.
		if (right == null || left == null || up == null || down == null) {
			base.ProcessInput ();
		} else {
			float dpadX = InputManager.input.GetAxis ().GetHorizontal ();
			float dpadPadX = InputManager.input.GetAxis ().GetDpadX ();
			float dpadY = InputManager.input.GetAxis ().GetVertical ();
			float dpadPadY = InputManager.input.GetAxis ().GetDpadY ();
			// Horizontal is checked before vertical, so a diagonal with any rightward part selects
			// right, not up.
			if (dpadX > 0f || dpadPadX > 0f) {
				if (right != null)
					right.Select ();
			} else if (dpadX < 0f || dpadPadX < 0f) {
				if (left != null)
					left.Select ();
			} else if (dpadY > 0f || dpadPadY > 0f) {
				if (up != null)
					up.Select ();
			} else if (dpadY < 0f || dpadPadY < 0f) {
				if (down != null)
					down.Select ();
			}
		}
	}
}
