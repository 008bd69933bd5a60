/*
 * Drives the character-selection screen by keeping an index into the characters list. Increment
 * and Decrement wrap that index, and each change enables only the chosen Character, resets the
 * turntable rotation and plays a flash tween. Update reads skill-key input every frame to step
 * through characters or spin rotNode. On confirm, it fires the button whose ID matches
 * selectionID. StartGame hides the screens and calls GameSetUp only when the current character's
 * skin is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelection : OgreBehaviour {
	[SerializeField][Header("Screen")]
	private List<GameObject> screens;
	[SerializeField]
	private List<Character> characters;
	[SerializeField]
	private Transform rotNode;
	[SerializeField][Header("Buttons")]
	private List<CharacterSelectionButton> buttons;

	private int selectionID;

	private int index;

	[SerializeField]
	private MainMenuUI mainMenu;

	private float speed;
	/// <summary>
	/// Starts below zero, so input is refused until about 0.15 s of frame time has built up;
	/// SetCurrentID resets it to 0 to start that wait again.
	/// </summary>
	private float inputTimer =-1;

	[SerializeField]
	private TweenAlpha flash;

	// Input
	public bool CanTakeInput()
	{
		return inputTimer > 0.15f;
	}
	public int GetCurrentID()
	{
		return selectionID;
	}
	public void SetCurrentID(int id)
	{
		selectionID = id;
		inputTimer = 0f;
	}
	// Functions
	public void Awake(){
	}
	public override void Start () {
	}
	private void Flash(){
		flash.ResetToBeginning ();
		flash.PlayForward ();
	}
	/// <summary>
	/// Shows the screens and re-applies the current index, so reopening shows the last chosen
	/// character.
	/// </summary>
	public override void EnableMore () {
		Enable (true);
		CharacterSelect ();
	}
	public override void Update (){
		inputTimer += Time.deltaTime;
		ChangeAndRotate ();
		if (InputManager.input.GetProcess ().IsConfirm ()) {
			// Every active button whose ID matches gets its Event, so buttons sharing an ID all
			// fire on one confirm.
			for(int i = 0; i < buttons.Count; i++) {
				if (buttons [i].GetButtonID () == GetCurrentID ()) {
					if (buttons [i].gameObject.activeInHierarchy) {
						buttons [i].Event ();
					}
				}
			}
		}
	}

	public void RotLeft(){
		speed = 100f;
	}
	public void RotRight(){
		speed = -100f;
	}
	public void RotReset(){
		speed = 0f;
	}
	private void ChangeAndRotate(){
		if (InputManager.input.GetProcess().ButtonPress (Player.player.GetSkills().GetKey(0), true)) {
			Decrement ();
		} else if (InputManager.input.GetProcess().ButtonPress (Player.player.GetSkills().GetKey(2), true)) {
			Increment ();
		}
		// Keys 1 and 3 (or Q/E) are read as held, so the speed applies on each frame they are
		// down. With neither held and the left mouse button up, rotation stops; a held mouse
		// button keeps the last speed.
		if (InputManager.input.GetProcess().ButtonPress (Player.player.GetSkills().GetKey(1), false) ||
			Input.GetKey (KeyCode.Q)) {
			RotLeft ();
		} else if (InputManager.input.GetProcess().ButtonPress (Player.player.GetSkills().GetKey(3), false) ||
			Input.GetKey (KeyCode.E)) {
			RotRight ();
		}else if(!Input.GetMouseButton(0)){
			RotReset ();
		}
		// speed is in degrees per second; at 100 and 60 fps the node turns about 1.67 degrees per
		// frame.
		rotNode.transform.RotateAround (rotNode.transform.position, Vector3.up, speed * Time.deltaTime);
	}
	public void Close(){
		mainMenu.CharacterSelection (false);
	}
	public bool StartGame(){
		Enable (false);
		// The screens are hidden before the unlock check, so a locked skin still closes the screen
		// and returns false.
		if (characters [index].IsSkinUnlocked ()) {
			GameSetUp.setUp.Setup ();
			return true;
		}
		return false;
	}
	public void Enable(bool enable){
		foreach (GameObject go in screens) {
			go.SetActive (enable);
		}
	}
	/// <summary>
	/// Wraps in both directions: with 4 characters, Increment from 3 goes to 0 and Decrement from 0
	/// goes to 3.
	/// </summary>
	public void Increment(){
		if (index < characters.Count - 1) {
			index++;
			CharacterSelect ();
		} else {
			index = 0;
			CharacterSelect ();
		}
	}
	public void Decrement(){
		if (index > 0) {
			index--;
			CharacterSelect ();
		} else {
			index = characters.Count - 1;
			CharacterSelect ();
		}
	}
	private void CharacterSelect(){
		// Each change snaps the turntable back to -15 degrees about Y before showing the new
		// character.
		rotNode.transform.localEulerAngles = new Vector3 (0f, -15f, 0f);
		for(int i = 0; i < characters.Count; i++){
			if (i == index){
				characters[i].Enable (true);
			} else {
				characters[i].Enable (false);
			}
		}
		Flash ();
	}
	public void RunePopUp(string _skin){
		Enable (true);
		foreach (Character go in characters) {
			// Matches on the SkinType name string, so _skin must equal it exactly. Unlike
			// CharacterSelect, this leaves index and rotation unchanged.
			if (go.GetCharacterType ().ToString () == _skin)
				go.Enable (true);
			else
				go.Enable (false);
		}
	}
	public void ClosePopUp(){
		Enable (false);
	}
}
