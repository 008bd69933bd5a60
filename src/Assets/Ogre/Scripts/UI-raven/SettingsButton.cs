/*
 * Represents one row of the settings menu, with its behaviour chosen by valueType and buttonID.
 * Load fills the row from saved data: preset name, resolution list, volume slider, quality level,
 * FPS cap, control name or a plain stored string. Event and Toggle flip On/Off values, and
 * LeftClick/RightClick step through resolutions, quality levels and presets; each change is saved
 * through GameSave and pushed to Settings. Update saves the slider every frame and runs scrolling
 * and navigation only for the row that Settings has focused. delayInput blocks repeat steps for
 * 0.15 s after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsButton : OgreButton {

	[SerializeField][Header("Hover")]
	private UISprite hoverSprite;

	[SerializeField][Header("Button")]
	private UILabel value;
	[SerializeField]
	private GameSave.DataType valueType;
	[SerializeField]
	private UISlider slider;

	[SerializeField][Header("Description")]
	private Transform despPos;
	[SerializeField]
	private GameObject despGo;

	[SerializeField][Header("Scroll")]
	private float scrollVal;

	[SerializeField][Header("Toggle")]
	private List<GameObject> toggles;

	//Resoultion
	private List<string> controlList;
	private Resolution[] resolutions;
	/// <summary>
	/// Holds a position in the resolution list, or a GameStates.Quality value in 0–3 for light,
	/// shadows and the FPS cap.
	/// </summary>
	private int selectedIndex;
	/// <summary>
	/// True for 0.15 s after a change (see DelayInput); while set, clicks and stepped scroll input
	/// are ignored.
	/// </summary>
	private bool delayInput;
	/// <summary>
	/// Held state of the slider arrow buttons, set by DecreamentSlider/IncrementSlider and cleared
	/// by Release; HorizontalScroll moves the slider while either is set.
	/// </summary>
	private bool isDecrement;
	private bool isIncrement;

	[SerializeField][Header("Special Buttons")]
	private OgreButton left;
	[SerializeField]
	private OgreButton right;
	[SerializeField]
	private OgreButton up;
	[SerializeField]
	private OgreButton down;

	/// <summary>
	/// Resolution strings as "widthxheight", kept in the same order as resolutions, so one index
	/// serves both.
	/// </summary>
	private List<string> list = new List<string>();
	//MonoBehaviours
	public override void EnableMore () {
		base.EnableMore ();
		Load ();
	}

	public override void Select ()
	{
		base.Select ();
		if (hoverSprite != null) {
			hoverSprite.color = Color.white;
		}
		// Rows with no valueType keep their label colour when selected.
		if (buttonLabel != null && valueType != GameSave.DataType.None) {
			buttonLabel.color = Color.white;
		}
		Settings.set.SetDesp (valueType);
		Settings.set.Scroll (scrollVal);
		Settings.set.SetCurrentID (buttonID);
		if (valueType == GameSave.DataType.None) {
			despGo.SetActive (false);
		} else {
			// The description appears after a 0.05 s pause; UnSelect hides it again.
			StartCoroutine (DelayOpen ());
			if (despPos != null) {
				despGo.transform.position = despPos.position;
				// Both kinds are first placed at despPos, but the visual-preset description is
				// parented to despPos's parent rather than to despPos itself.
				if (valueType != GameSave.DataType.VisualPreset)
					despGo.transform.parent = despPos;
				else
					despGo.transform.parent = despPos.parent;
			}
		}
	}

	private IEnumerator DelayOpen(){
		yield return StartCoroutine (PauseForSecs (0.05f));
		despGo.SetActive (true);
	}

	public override void UnSelect ()
	{
		base.UnSelect ();
		if (hoverSprite != null) {
			hoverSprite.color = TelriTor.OgreUltis.OgreColor (180, 180, 180, 255);
		}
		if (despGo != null) {
			despGo.SetActive (false);
		}
	}

	public void Load(){
		if (valueType == GameSave.DataType.VisualPreset) {
			value.text = Settings.set.GetPresetName ();
		} else if (valueType == GameSave.DataType.Resoultion) {
			SetInitRes ();
		}else if (valueType == GameSave.DataType.SFXVolume) {
			slider.value = GameSave.LoadFloatData (GameSave.DataType.SFXVolume);
		}else if (valueType == GameSave.DataType.BGMVolume) {
			slider.value = GameSave.LoadFloatData (GameSave.DataType.BGMVolume);
		}else if (valueType == GameSave.DataType.LightQuality) {
			SetInitLight ();
		} else if (valueType == GameSave.DataType.Shadows) {
			SetInitShadows ();
		}else if (valueType == GameSave.DataType.FPS_Cap) {
			SetInitFPS ();
		} else if (valueType == 0) {
			value.text = InputManager.input.GetControlName ();
		}else {
			value.text = GameSave.LoadStrData (valueType);
		}
		// Each toggle child is shown only if its GameObject name equals the label text, for
		// example objects named "On" and "Off".
		ToggleObjects (value.text);
	}

	public void Toggle(){
		var temp = GameSave.LoadStrData (valueType);
		// Anything other than exactly "On", including an empty value, switches to On.
		if (!temp.Equals ("On")) {
			value.text = "On";
			Settings.set.Process (true, valueType);
		}else{
			Settings.set.Process (false, valueType);
			value.text = "Off";
		}
		ToggleObjects (value.text);
		GameSave.SaveData (valueType, value.text);
	}

	private void ToggleObjects(string txt){
		foreach (GameObject go in toggles) {
			if (go.name == txt) {
				go.SetActive (true);
			} else {
				go.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Misc Function that get called after events
	/// </summary>
	public void ButtonPress(){
		// ID 10 restores default visuals, 15 reinitialises gameplay settings and refreshes, and 11
		// deselects and closes the sub-panel; other IDs do nothing here.
		if (buttonID == 10) {
			Settings.set.DefaultVisuals ();
		} else if (buttonID == 15) {
			GameSave.GamePlayInit (true);
			Settings.set.Refresh ();
		}else if (buttonID == 11) {
			ButtonSelect (false);
			Settings.set.ClosePartial ();
		}
	}
	
	public override void Event ()
	{
		// IDs 23–25 are control-scheme actions handled here directly. Any other ID runs Event(0f)
		// and then ButtonPress, so toggles and the misc actions share one path.
		if (buttonID == 23) {
			ButtonSelect (false);
			InputManager.input.LoadControlScheme (false);
			Settings.set.ClosePartial ();
		} else if (buttonID == 24) {
			InputManager.input.SaveControls ();
			Settings.set.ClosePartial ();
		} else if (buttonID == 25) {
			InputManager.input.DefaultControls ();
			Settings.set.ReloadControls ();
		} else {
			Event (0f);
			ButtonPress ();
		}
	}
	
	/// <summary>
	/// IDs 1–6, 8, 12, 14 and 16 toggle their saved On/Off value. Other IDs change nothing, but
	/// every call still starts the input delay and refreshes Settings.
	/// </summary>
	public override void Event (float dpad){
		if (buttonID == 0) {
		}else if (buttonID == 1) {
			Toggle ();
		}else if (buttonID == 2) {
			Toggle ();
		}else if (buttonID == 3) {
			Toggle ();
		}else if (buttonID == 4) {
			Toggle ();
		}else if (buttonID == 5) {
			Toggle ();
		}else if (buttonID == 6) {
			Toggle ();
		}else if (buttonID == 7) {
		} else if (buttonID == 8) {
			Toggle ();
		} else if (buttonID == 9) {
		}else if (buttonID == 16) {
			Toggle ();
		}else if (buttonID == 12) {
			Toggle ();
		}else if (buttonID == 14) {
			Toggle ();
		}else if (buttonID == 13) {
		}
		StartCoroutine (DelayInput ());
		Settings.set.Refresh ();
	}

	//Graphic
	private void SetInitRes(){
		// Each supported display mode is stored as, for example, "1920x1080", so it can be
		// compared with the saved string.
		resolutions = Screen.resolutions;
		list.Clear ();
		foreach(Resolution _resolution in resolutions)
		{
			list.Add (_resolution.width + "x" + _resolution.height);
		}
		// If the saved resolution is not in the list, selectedIndex keeps its previous value (0 on
		// first load) and that entry is shown.
		for(int index = 0; index < list.Count; index++) {
			if (list [index] == GameSave.LoadStrData (GameSave.DataType.Resoultion)) {
				selectedIndex = index;
				break;
			}
		}
		value.text = list[selectedIndex];
	}
	private void SetInitLight(){
		string quality = GameSave.LoadStrData (GameSave.DataType.LightQuality);
		// The saved string must be a GameStates.Quality name; its numeric value becomes
		// selectedIndex for stepping with Increase and Decrease.
		GameStates.Quality state = (GameStates.Quality)(int)Enum.Parse (typeof(GameStates.Quality), quality);
		selectedIndex = (int)state;
		value.text = state.ToString ();
	}
	private void SetInitShadows(){
		string quality = GameSave.LoadStrData (GameSave.DataType.Shadows);
		GameStates.Quality state = (GameStates.Quality)(int)Enum.Parse (typeof(GameStates.Quality), quality);
		selectedIndex = (int)state;
		value.text = state.ToString ();
	}
	private void SetInitFPS(){
		string quality = GameSave.LoadStrData (GameSave.DataType.FPS_Cap);
		GameStates.Quality state = (GameStates.Quality)(int)Enum.Parse (typeof(GameStates.Quality), quality);
		selectedIndex = (int)state;
		// The FPS cap is stored as a Quality name and only its label differs. ApplySettings, used
		// when stepping, saves and shows the Quality name itself.
		if (state == GameStates.Quality.High) {
			value.text = "Unlimited";
		} else if (state == GameStates.Quality.Medium) {
			value.text = "120";
		} else if (state == GameStates.Quality.Low) {
			value.text = "60";
		} else if (state == GameStates.Quality.Off) {
			value.text = "30";
		}
	}
	public void LeftClick (){
		if (!delayInput) {
			// Resolution steps by one and relies on UpdateRes to clamp. The quality types step and
			// save their index, presets ask Settings for the previous one, and any other type
			// falls back to Event.
			if (valueType == GameSave.DataType.Resoultion) {
				selectedIndex -= 1;
				UpdateRes ();
			}else if (valueType == GameSave.DataType.LightQuality) {
				Decrease ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.Shadows) {
				Decrease ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.FPS_Cap) {
				Decrease ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.VisualPreset) {
				Settings.set.NextPreset (-1f);
				StartCoroutine (DelayInput ());
			}else {
				Event ();
			}
		}
	}
	public void RightClick (){
		if (!delayInput) {
			if (valueType == GameSave.DataType.Resoultion) {
				selectedIndex += 1;
				UpdateRes ();
			}else if (valueType == GameSave.DataType.LightQuality) {
				Increase ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.Shadows) {
				Increase ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.FPS_Cap) {
				Increase ();
				ApplySettings ();
			}else if (valueType == GameSave.DataType.VisualPreset) {
				Settings.set.NextPreset (1f);
				StartCoroutine (DelayInput ());
			}else {
				Event ();
			}
		}
	}
	private void UpdateRes(){
		// Clamps to the list: with 5 resolutions, -1 becomes 0 and 7 becomes 4.
		if (selectedIndex <= 0) {
			selectedIndex = 0;
		} else if (selectedIndex >= (resolutions.Length - 1)) {
			selectedIndex = resolutions.Length - 1;
		}
		value.text = list[selectedIndex];
		StartCoroutine (DelayInput ());
		// The third argument is the negation of Settings.CheckEnable on the saved Window value.
		Settings.set.SetRes (resolutions [selectedIndex].width,
			resolutions [selectedIndex].height,
			!Settings.set.CheckEnable (GameSave.LoadStrData (GameSave.DataType.Window)));
		GameSave.SaveData (GameSave.DataType.Resoultion, resolutions [selectedIndex].width + "x" + resolutions [selectedIndex].height);
	}
	private void Increase(){
		selectedIndex += 1;
		// Quality indices run 0–3, so stepping up from 3 stays at 3.
		if (selectedIndex >= 3) {
			selectedIndex = 3;
		}
	}
	private void Decrease(){
		selectedIndex -= 1;
		if (selectedIndex <= 0) {
			selectedIndex = 0;
		}
	}
	private void ApplySettings(){
		// The index is cast straight to GameStates.Quality, relying on Increase and Decrease
		// having kept it in 0–3.
		GameStates.Quality quality = (GameStates.Quality)selectedIndex;
		value.text = quality.ToString ();
		GameSave.SaveData (valueType, value.text);
		Settings.set.Refresh ();
		StartCoroutine (DelayInput ());
	}

	//Sound Control
	public void Release(){
		isDecrement = false;
		isIncrement = false;
	}
	public void DecreamentSlider(){
		isDecrement = true;
	}
	public void IncrementSlider(){
		isIncrement = true;
	}
	private void HorizontalScroll(){
		var dpad = InputManager.input.GetAxis ().GetDpadX ();
		var scroll = InputManager.input.GetAxis ().GetHorizontal ();
		if (slider != null) {
			// The slider moves by RealTime.deltaTime each frame it is pushed, for example about
			// 0.0167 per frame at 60 fps.
			if (isDecrement || dpad < 0f || scroll < 0f) {
				slider.value -= RealTime.deltaTime;
			} else if (isIncrement || dpad > 0f || scroll > 0f) {
				slider.value += RealTime.deltaTime;
			}
		}
		//Graphics
		if (!delayInput) {
			if (valueType == GameSave.DataType.Resoultion ||
				valueType == GameSave.DataType.LightQuality ||
				valueType == GameSave.DataType.Shadows ||
				valueType == GameSave.DataType.FPS_Cap ||
				valueType == GameSave.DataType.VisualPreset) {
				if (InputManager.input.GetPCControl () == InputSources.PCControl.Keyboard) {
					if (scroll == 1f) {
						RightClick ();
					} else if (scroll == -1f) {
						LeftClick ();
					}
				} else {
					if (dpad == 1f) {
						RightClick ();
					} else if (dpad == -1f) {
						LeftClick ();
					}
				}
			}
		} else {
			// While delayInput is set, sliders still move by deltaTime from the active input
			// source.
			if (slider != null) {
				if (InputManager.input.GetPCControl () == InputSources.PCControl.Keyboard) {
					if (scroll > 0f) {
						slider.value += RealTime.deltaTime;
					} else if (scroll < 0f) {
						slider.value -= RealTime.deltaTime;
					}
				} else {
					if (dpad > 0f) {
						slider.value += RealTime.deltaTime;
					} else if (dpad < 0f) {
						slider.value -= RealTime.deltaTime;
					}
				}
			} else if (valueType != GameSave.DataType.None && !delayInput) {
				if (InputManager.input.GetPCControl () == InputSources.PCControl.Keyboard) {
					if (scroll == 1f || scroll == -1f)
						Event (scroll);
				} else {
					if (dpad == 1f || dpad == -1f)
						Event (dpad);
				}
			}
		}
	}
	// Functions
	private IEnumerator DelayInput(){
		// Each call clears the flag when its own pause ends, so overlapping calls release input
		// when the first one finishes.
		delayInput = true;
		yield return StartCoroutine (PauseForSecs (0.15f));
		delayInput = false;
	}

	public override void Update ()
	{
		// Slider rows save their value every frame, formatted with the invariant culture so the
		// decimal separator is always '.'.
		if (slider != null)
			GameSave.SaveData (valueType, slider.value.ToString (System.Globalization.CultureInfo.InvariantCulture));
		// Only the focused row handles scrolling and navigation, and only when both Settings and
		// InputManager allow input.
		if (Settings.set.GetCurrentID () == buttonID) {
			if (Settings.set.CanTakeInput () && InputManager.input.CanTakeInput ()) {
				HorizontalScroll ();
				ProcessInput ();
			}
		}
	}

	protected override void ProcessInput (){
		var h = InputManager.input.GetAxis ().GetHorizontal ();
		var v = InputManager.input.GetAxis ().GetVertical ();
		var dpadX = InputManager.input.GetAxis ().GetDpadX ();
		var dpadY = InputManager.input.GetAxis ().GetDpadY ();

		// Assigned neighbours are tried in the order right, left, up, down; the first matching
		// direction is selected and the method returns.
		if (left != null || right != null || up != null || down != null) {
			if (right != null) {
				if (h > 0f || dpadX > 0f) {
					right.Select ();
					return;
				}
			}
			if (left != null) {
				if (h < 0f || dpadX < 0f) {
					left.Select ();
					return;
				}
			}
			if (up != null) {
				if (v > 0f || dpadY > 0f) {
					up.Select ();
					return;
				}
			}
			if (down != null) {
				if (v < 0f || dpadY < 0f) {
					down.Select ();
					return;
				}
			}
		}

		// With no matching neighbour, NearestNode is searched with the vertical stick value, or
		// with the d-pad's when the stick is idle vertically.
		if (h != 0f || v != 0f || dpadX != 0f || dpadY != 0f) {
			OgreButton nearestWidget = null;
			if (v != 0f) {
				nearestWidget = NearestNode (new Vector3 (0f, v, 0f));
			} else if (dpadY != 0f) {
				nearestWidget = NearestNode (new Vector3 (0f, dpadY, 0f));
			}
			if (nearestWidget != null)
				nearestWidget.Select ();
		}
	}
}
