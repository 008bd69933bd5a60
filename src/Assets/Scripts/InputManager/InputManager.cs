/*
 * Keeps one scene-wide input manager that decides whether the game is driven by keyboard or by one
 * of several gamepad families, and loads, remaps, saves and describes the bindings for that
 * choice. On start it restores the saved source, loads that source's binding string (saved, or the
 * default preset from XML) into a 13-entry list mirrored onto the InputProcess key fields, and
 * starts a once-per-second poll that classifies the first named joystick. Each frame it first
 * clears the one-move latch, then either captures a key for the remap window or lets
 * InputDetection check for source changes, and finally tracks mouse versus keyboard use. Changing
 * the source goes through SaveScheme, which updates the status labels, may show the change popup,
 * raises an event and reloads bindings. The rest turns KeyCodes into per-platform button names,
 * texture names and shoulder or trigger slot indexes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;

public class InputManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the last instance that woke, so other scripts reach the manager through this
	/// field without a scene lookup.
	/// </summary>
	public static InputManager input;

	[Header("Components")]
	[SerializeField]
	private InputProcess inputProcess;
	[SerializeField]
	private InputDetection inputDetect;
	[SerializeField]
	private InputAxis inputAxis;

	[Header("Misc")]
	[SerializeField]
	private KeyCode newKey;
	[SerializeField]
	private InputSources.Key changeKey;
	/// <summary>
	/// Binding names split from the colon-separated scheme string, indexed 0 to 12 in the order
	/// LoadControlScheme assigns them (0 confirm, 1 cancel, 2 attack, 3 swap, 4 roll, 5 spell, 6
	/// minimap, 7 rune select, 8 inventory, 9 sell or destroy, 10 quick heal, 11 quick quiver, 12
	/// pause); SaveControls writes it back in the same order.
	/// </summary>
	[SerializeField]
	private List<string> controlsList;
	/// <summary>
	/// Remap window; while it is active in the hierarchy, Update captures the next key press
	/// instead of running dynamic input detection.
	/// </summary>
	[SerializeField]
	private GameObject enterKey;
	[SerializeField]
	private List<string> joys;

	[Header("Current Source")]
	[SerializeField]
	private InputSources.InputSource currentSource;
	/// <summary>
	/// The gamepad type guessed from the joystick name by JoyUpdate, kept apart from currentSource,
	/// which is the scheme actually in use and only changes through SaveScheme.
	/// </summary>
	private InputSources.InputSource currentController;
	//Control IDs
	private int controllerIndex = 1;

	[Header("PC Control")]
	[SerializeField]
	private InputSources.PCControl pcControl;

	//Accept logic
	private bool acceptInput;
	//Preset selection
	private string currenPreset = "Classic";
	//Joystick name
	private string firstJoyName;

	[Header("Status")]
	[SerializeField]
	private List<UILabel> status;

	[Header("MainMenu")]
	[SerializeField]private MainMenuUI mainMenu;

	[Header("Control Tween")]
	[SerializeField]private TweenAlpha keyboardTween;
	[SerializeField]private TweenAlpha joystickTween;

	/// <summary>
	/// Latched by RegisterInput and cleared by ReleaseInput once every stick and d-pad axis reads
	/// exactly zero, so CanTakeInput allows one action per push rather than one per frame.
	/// </summary>
	private bool inputRegisterted; 

	private void Awake(){
		input = this;
		// Starts empty so calls before InitialLoad see a list rather than null; LoadControlScheme
		// replaces it with the parsed bindings.
		controlsList = new List<string>();
	}

	public void Start(){
		InitialLoad();
		// The first pass of JoyUpdate runs synchronously here, so currentController and
		// firstJoyName are already filled in when Start returns.
		StartCoroutine(JoyUpdate());
	}

	public void LoadInput(){
		InitialLoad();
	}
		
	public InputSources.InputSource GetCurrentSource(){
		return currentSource;
	}

	public bool IsKeyboard(){
		return currentSource == InputSources.InputSource.Keyboard;
	}

	public bool IsX360(){
		return currentSource == InputSources.InputSource.X360;
	}

	public bool IsXBone(){
		return currentSource == InputSources.InputSource.XBone;
	}

	public bool IsPS3(){
		return currentSource == InputSources.InputSource.PS3;
	}

	public bool IsPS4(){
		return currentSource == InputSources.InputSource.PS4;
	}

	public InputProcess GetProcess(){
		return inputProcess;
	}

	public InputDetection GetDetection(){
		return inputDetect;
	}

	public InputAxis GetAxis(){
		return inputAxis;
	}

	public void SchemeSelect(InputSources.InputSource val, bool force=false){
		SaveScheme(val, force);
	}

	public void SchemeSelect(string val){
		// Enum.Parse throws ArgumentException when the string is not an InputSource member name,
		// so the UI must pass exact names such as Keyboard or PS4.
		InputSources.InputSource sourceVal = (InputSources.InputSource)Enum.Parse(typeof(InputSources.InputSource), val);
		SaveScheme(sourceVal);
	}

	//Handles initial game load
	private void InitialLoad(){
		// When the save holds no source, currentSource keeps its serialized Inspector value, and
		// that source's bindings are loaded below.
		string fileData = GameSave.LoadStrData(GameSave.DataType.ControlType);
		//If save file isn't empty, load control source from save file
		if(fileData != string.Empty){
			currentSource = (InputSources.InputSource)Enum.Parse(typeof(InputSources.InputSource), fileData);
		}
		//Update UI status
		StatusUpdate();
		//Load control scheme
		LoadControlScheme(false);
	}
	//Controls which status in status list is turned on/off
	private void StatusUpdate(){
		// Every label gets the same text; only Keyboard reads as keyboard, and any other source,
		// None included, shows the controller text.
		if(currentSource == InputSources.InputSource.Keyboard){
			foreach(UILabel e in status){
				e.text = "Keyboard Enabled";
			}
		}else{
			foreach(UILabel e in status){
				e.text = "Controller Enabled";
			}
		}
	}

	private void ShowControlChangeUI(){
		// The popup only appears while the game state is Running and no profile selector is open;
		// elsewhere a source change is silent.
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running 
			&& !PlayerProfile.profile.IsProfileSelectorOn()){
			GameManager.gManager.SlowMo(0);
			// Plays the tween for the new source forward and rewinds the other one, so only one
			// popup fades in. While either alpha is above zero, CanTakeInput refuses input.
			if(currentSource == InputSources.InputSource.Keyboard){
				joystickTween.PlayReverse();
				keyboardTween.PlayForward();
			}else{
				keyboardTween.PlayReverse();
				joystickTween.PlayForward();
			} 
		}
	}

	//Saves control scheme and updates UI
	private void SaveScheme(InputSources.InputSource saveSource, bool force=false){
		// Selecting the current source again does nothing: no event, no save and no reload of
		// bindings.
		if(currentSource != saveSource){
			//Save new source
			currentSource = saveSource;
			StatusUpdate();
			// force suppresses only the popup; the status labels, event and reload still happen.
			if(!force){
				// Runs before the event, so listeners of InputChangedEvent already see the new
				// currentSource.
				ShowControlChangeUI();
			}
			//Fire off input change event
			EventManager.eManager.InputChangedEvent();
			//If game already loaded
			if(GameSave.GetCurrentProfile() != string.Empty){
				//Save and load profile
				SaveAndLoad();
			}else{
				//Loads control schemes
				LoadControlScheme(true);
			}
		}
	}
	//Save and load
	public void SaveAndLoad()
	{
		//Save control source
		GameSave.SaveData(GameSave.DataType.ControlType, currentSource.ToString());
		//Loads control schemes
		LoadControlScheme(false);
	}
	//Returns the controller name
	public string GetControlName(){
		if(currentSource == InputSources.InputSource.Keyboard){
			return InputSources.InputSource.Keyboard.ToString();
		}else{
			
			// Null until a joystick name has been seen, because JoyUpdate only assigns it when the
			// joystick list is non-empty.
			return firstJoyName;
		}
	}

	public void DebugControllers(){
		joys = Input.GetJoystickNames().ToList();
		if(joys != null && joys.Count > 0){
			for(int i = 0; i < joys.Count; i++){
				Debug.LogError(joys[i]);
			}
		}
	}
		
	//Checks the type of controller in use
	IEnumerator JoyUpdate(){
		// Reset every pass, so unplugging all pads sets the detected type back to None within
		// about a second; firstJoyName keeps its last value in that case.
		currentController = InputSources.InputSource.None;
		joys = Input.GetJoystickNames().ToList();
		if(joys != null && joys.Count > 0){
			firstJoyName = string.Empty;
			//Fetch the right controller
			for(int i = 0; i < joys.Count; i++){
				// Empty slots and names of two characters or fewer are skipped, so the first
				// usable name wins. With names "", "Wireless Controller", the second is used and
				// controllerIndex becomes 2.
				if(joys[i] != null && joys[i] != string.Empty && joys[i].Length > 2){
					firstJoyName = joys[i];
					//Controller index (for axis version)
					controllerIndex = i+1;
					break;
				}
			}
			//If Microsoft GamePad in OSX is rebranded to Xbox 360
			if(IsMAC() && firstJoyName.Contains("Microsoft GamePad")){
				// The checks run top to bottom and the first match wins, so a name containing both
				// "Sony" and "Wireless Controller" is classed as PS3, and a name matching nothing
				// leaves the type at None.
				currentController = InputSources.InputSource.X360;
			}else if(firstJoyName.Contains("360") || firstJoyName.Contains("F710") || firstJoyName.Contains("F310") 
				|| firstJoyName.Contains("Generic")){
				currentController = InputSources.InputSource.X360;
			}else if(firstJoyName.Contains("XBOX One") || firstJoyName.Contains("Xbox One")){
				currentController = InputSources.InputSource.XBone;
			}else if(firstJoyName.Contains("Virtual") || firstJoyName.Contains("Sony")){
				currentController = InputSources.InputSource.PS3;
			}else if(firstJoyName.Contains("Wireless Controller")){
				currentController = InputSources.InputSource.PS4;
			}
		}
		//Joy update loop
		yield return StartCoroutine(PauseForSecs(1f));
		// Each pass waits one second of real time and then starts a fresh JoyUpdate coroutine, so
		// polling goes on until the object stops its coroutines or is disabled.
		StartCoroutine(JoyUpdate());
	}
		
	//Returns the correct controller
	public InputSources.InputSource GetControllerType(){
		return currentController;
	}

	public void SelectController(){
		// Switches the keyboard/mouse sub-mode off before adopting the detected pad; with no pad
		// detected this saves None as the source.
		ChangePCControl(InputSources.PCControl.None);
		SaveScheme(GetControllerType());
	}

	///Returns setting names
	private string FetchSettingsData(string name, string type){
		try{
			XmlNode node = null;
			//Depends on platform
			node = XMLManager.xmlManager.FetchJoyData(name+GetSuffix());
			// The XML node is keyed by source name plus platform suffix, for example PS4Linux on
			// Linux, PS4MAC on macOS and plain PS4 elsewhere, and the attribute name is the preset
			// (Classic by default).
			return node.Attributes[type].Value.ToString();
		}catch{
			// Any failure, such as a missing node or attribute, is logged as name_type and falls
			// through to an empty string, which LoadControlScheme cannot index into.
			Debug.LogError(name+"_"+type);
		}
		return string.Empty;
	}

	public KeyCode GetKeyCode(string keyStr){
		// Parses a stored binding name back to a KeyCode; an unknown name throws, so every entry
		// in a saved scheme must be a valid KeyCode name.
		return (KeyCode) Enum.Parse(typeof(KeyCode), keyStr);
	}

	public void EnterKey(bool enable){
		//Replace key window
		enterKey.SetActive(enable);
		if(enable){
			// Opening the window starts a short lockout; closing it only hides the window and
			// leaves acceptInput as it is.
			StartCoroutine(AcceptInput());
		}
	}

	public void NewKey(InputSources.Key k){
		changeKey = k;
	}

	//Return bool for ReplaceKey class
	public bool IsReplacKeyActive(){
		return enterKey.activeInHierarchy;
	}

	IEnumerator AcceptInput(){
		acceptInput = false;
		// PauseForSecs counts unscaled real time, so this 0.15 s lockout before a key can be
		// captured also ends while the game is slowed.
		yield return StartCoroutine(PauseForSecs(0.15f));
		acceptInput = true;
	}

	public void CloseEnterKey(){
		acceptInput = false;
		EnterKey(false);
	}

	void Update(){
		// Runs before anything else in the frame, so a stick returned to centre can register a new
		// move in the same frame.
		ReleaseInput();
		if(enterKey.activeInHierarchy && acceptInput){
			if(!inputProcess.IsClose()){
				//Accept input and close case window
				KeyCode axisKey = inputAxis.AxisPressed();
				// Stick or trigger axes are turned into a KeyCode by InputAxis; when an axis and a
				// button are pressed in the same frame, the axis takes priority.
				if(Input.anyKeyDown || axisKey != KeyCode.None){
					if(acceptInput){
						//Axis
						if(axisKey != KeyCode.None){
							newKey = axisKey;
						}else{
							newKey = inputDetect.FetchKey();
						}
						//Change the key in game
						acceptInput = false;
						if(CanAcceptKey(newKey)){
							ChangeKey();
						}
						EnterKey(false);
					}
				}
			}
		}else{
			//Constantly check if controller is in dynamic mode
			inputDetect.DynamicInput();
		}
		// Runs on every frame, also while the remap window is capturing.
		UIInput();
	}

	/// <summary>
	/// A key is refused if it is one of several listed shoulder or trigger codes, a left or right
	/// mouse button, or Return; otherwise the keyboard source accepts only names without the
	/// Joystick part and a controller source only names with it.
	/// </summary>
	bool CanAcceptKey(KeyCode _keyTest){
		//Conflicting keys for Xbox 360
		if(_keyTest == GetKeyCode(InputSources.X360Enum.LB) || _keyTest == GetKeyCode(InputSources.X360Enum.RB) 
			|| _keyTest == GetKeyCode(InputSources.X360Enum.LT) || _keyTest == GetKeyCode(InputSources.X360Enum.RT)){
			return false;
		}
		//Conflicting keys for Playstation 3
		if(_keyTest == GetKeyCode(InputSources.PS3Enum.L1) || _keyTest == GetKeyCode(InputSources.PS3Enum.R2) 
			|| _keyTest == GetKeyCode(InputSources.PS3Enum.L2) || _keyTest == GetKeyCode(InputSources.PS3Enum.R2)){
			return false;
		}
		//Conflicting keys for Playstation 4
		if(_keyTest == GetKeyCode(InputSources.PS4Enum.L1) || _keyTest == GetKeyCode(InputSources.PS4Enum.R2) 
			|| _keyTest == GetKeyCode(InputSources.PS4Enum.L2) || _keyTest == GetKeyCode(InputSources.PS4Enum.R2)){
			return false;
		}
		//Unallowed keys (mouse)
		if(_keyTest == KeyCode.Mouse0 || _keyTest == KeyCode.Mouse1){
			return false;
		}
		//Unallowed keys (enter)
		if(_keyTest == KeyCode.Return){
			return false;
		}
		if(IsKeyboard()){
			//Check if not joystick
			if(_keyTest.ToString().Contains(InputSources.Name.Joystick.ToString())){
				return false;
			}else{
				return true;
			}
		}else{
			//Check if it's not a keyboard key
			if(_keyTest.ToString().Contains(InputSources.Name.Joystick.ToString())){
				return true;
			}else{
				return false;
			}	
		}
	}

	/// <summary>
	/// Gives swapKey to the action that already holds newKey, so two remappable actions never share
	/// a key. The checks stop at the first match, and confirm, cancel and sell or destroy (entries
	/// 0, 1 and 9) are never searched.
	/// </summary>
	void SwapKey(KeyCode newKey, KeyCode swapKey){
		//Based on which slot its loaded
		if(newKey == inputProcess.attackKey){
			inputProcess.attackKey = swapKey;
			controlsList[2] = swapKey.ToString();
		}else if(newKey == inputProcess.swapKey){
			inputProcess.swapKey = swapKey;
			controlsList[3] = swapKey.ToString();
		}else if(newKey == inputProcess.rollKey){
			inputProcess.rollKey = swapKey;
			controlsList[4] = swapKey.ToString();
		}else if(newKey == inputProcess.spellKey){
			inputProcess.spellKey = swapKey;
			controlsList[5] = swapKey.ToString();
		}else if(newKey == inputProcess.miniMapKey){
			inputProcess.miniMapKey = swapKey;
			controlsList[6] = swapKey.ToString();
		}else if(newKey == inputProcess.runeSelectKey){
			inputProcess.runeSelectKey = swapKey;
			controlsList[7] = swapKey.ToString();
		}else if(newKey == inputProcess.inventoryKey){
			inputProcess.inventoryKey = swapKey;
			controlsList[8] = swapKey.ToString();
		}else if(newKey == inputProcess.quickHealKey){
			inputProcess.quickHealKey = swapKey;
			controlsList[10] = swapKey.ToString();
		}else if(newKey == inputProcess.quickQuiverKey){
			inputProcess.quickQuiverKey = swapKey;
			controlsList[11] = swapKey.ToString();
		}else if(newKey == inputProcess.pauseKey){
			inputProcess.pauseKey = swapKey;
			controlsList[12] = swapKey.ToString();
		}
	}

	void ChangeKey(){
		//Switch statement based on type of action the key it to be applied to
		switch(changeKey){
		// SwapKey must run before the assignment, while the action still holds its old key.
		// Example: attack A, roll B, attack remapped to B: SwapKey(B, A) sets roll to A and entry
		// 4 to "A", then attack becomes B and entry 2 "B".
		case InputSources.Key.Attack:
			SwapKey(newKey, inputProcess.attackKey);
			inputProcess.attackKey = newKey;
			controlsList[2] = newKey.ToString();
			break;
		case InputSources.Key.Switch:
			SwapKey(newKey, inputProcess.swapKey);
			inputProcess.swapKey = newKey;
			controlsList[3] = newKey.ToString();
			break;
		case InputSources.Key.Roll:
			SwapKey(newKey, inputProcess.rollKey);
			inputProcess.rollKey = newKey;
			controlsList[4] = newKey.ToString();
			break;
		case InputSources.Key.Spell:
			SwapKey(newKey, inputProcess.spellKey);
			inputProcess.spellKey = newKey;
			controlsList[5] = newKey.ToString();
			break;
		case InputSources.Key.MiniMap:
			SwapKey(newKey, inputProcess.miniMapKey);
			inputProcess.miniMapKey = newKey;
			controlsList[6] = newKey.ToString();
			break;
		case InputSources.Key.RuneSelection:
			SwapKey(newKey, inputProcess.runeSelectKey);
			inputProcess.runeSelectKey = newKey;
			controlsList[7] = newKey.ToString();
			break;
		case InputSources.Key.Inventory:
			SwapKey(newKey, inputProcess.inventoryKey);
			inputProcess.inventoryKey = newKey;
			controlsList[8] = newKey.ToString();
			break;
		case InputSources.Key.QuickHeal:
			SwapKey(newKey, inputProcess.quickHealKey);
			inputProcess.quickHealKey = newKey;
			controlsList[10] = newKey.ToString();
			break;
		case InputSources.Key.QuickQuiver:
			SwapKey(newKey, inputProcess.quickQuiverKey);
			inputProcess.quickQuiverKey = newKey;
			controlsList[11] = newKey.ToString();
			break;
		case InputSources.Key.Pause:
			SwapKey(newKey, inputProcess.pauseKey);
			inputProcess.pauseKey = newKey;
			controlsList[12] = newKey.ToString();
			break;
		}
		// The captured key is cleared after each remap, and the settings UI redraws from the
		// updated InputProcess.
		newKey = KeyCode.None;
		//Update UI keys
		Settings.set.ReloadControls();
	}

	//Returns the texture name
	public string GetTextureName(InputSources.Key keyType){
		// Keyboard keys have no texture name, so callers receive an empty string.
		if(IsKeyboard()){
			return string.Empty;
		}else{
			return GetTextureName(inputProcess.GetKey(keyType));
		}
	}

	public string GetTextureName(KeyCode keyType){
		if(IsKeyboard()){
			return string.Empty;
		}
		// The KeyCode value is reinterpreted as a member of the enum for this platform and pad
		// family, and that member's name is the result. Xbox One shares the 360 enums, and a value
		// with no named member comes out as its number, per C# enum ToString.
		string result = string.Empty;
		//Get texture name based on source
		if(IsLinux()){
			//Specific ones
			if(IsX360() || IsXBone()){
				InputSources.X360EnumLinux temp1 = (InputSources.X360EnumLinux)keyType;
				result = temp1.ToString();
			}else if(IsPS3() || IsPS4()){
				InputSources.PSEnumLinux tpes3 = (InputSources.PSEnumLinux)keyType;
				result = tpes3.ToString();
			}
		}else if(IsMAC()){
			if(IsX360() || IsXBone()){
				InputSources.XboxEnumMac temp1 = (InputSources.XboxEnumMac)keyType;
				result = temp1.ToString();
			}else if(IsPS3()){
				InputSources.PS3EnumMac tpes3 = (InputSources.PS3EnumMac)keyType;
				result = tpes3.ToString();
			}else if(IsPS4()){
				InputSources.PS4EnumMac tpes4 = (InputSources.PS4EnumMac)keyType;
				result = tpes4.ToString();
			}
		}else{
			if(IsX360() || IsXBone()){
				InputSources.X360Enum temp1 = (InputSources.X360Enum)keyType;
				result = temp1.ToString();
			}else if(IsPS3()){
				InputSources.PS3Enum temp2 = (InputSources.PS3Enum)keyType;
				result = temp2.ToString();
			}else if(IsPS4()){
				InputSources.PS4Enum temp3 = (InputSources.PS4Enum)keyType;
				result = temp3.ToString();
			}
		}
		return result;
	}

	//Fetch scheme
	public void LoadControlScheme(bool isReset=false){
		//setting string
		string setting = string.Empty;
		//fetch control scheme
		if(currentSource == InputSources.InputSource.Keyboard){
			//PC
			setting = GameSave.LoadStrData(GameSave.DataType.ControlScheme);
		}else if(currentSource == InputSources.InputSource.PS3){
			// Each source reads its own save slot, so remaps for one pad family leave the others
			// untouched; a None source leaves setting empty and falls to the XML default.
			setting = GameSave.LoadStrData(GameSave.DataType.ControlSchemePS3);
		}else if(currentSource == InputSources.InputSource.PS4){
			setting = GameSave.LoadStrData(GameSave.DataType.ControlSchemePS4);
		}else if(currentSource == InputSources.InputSource.X360){
			setting = GameSave.LoadStrData(GameSave.DataType.ControlSchemeX360);
		}else if(currentSource == InputSources.InputSource.XBone){
			setting = GameSave.LoadStrData(GameSave.DataType.ControlSchemeXBone);
		}
		//IF setting string is empty, load default scheme settings
		if(setting == string.Empty || isReset){
			// A reset always reloads the XML preset, even when a saved scheme exists; SaveScheme
			// uses this when no profile is loaded.
			setting = FetchSettingsData(currentSource.ToString(), currenPreset);
		}
		//Set list
		controlsList = new List<string>();
		// Empty pieces are dropped, which removes the trailing colon SaveControls writes: "A:B:"
		// gives ["A", "B"]. The steps below need at least 13 entries and throw
		// ArgumentOutOfRangeException when there are fewer.
		controlsList = setting.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries).ToList();
		//Load controls
		inputProcess.confirmKey = GetKeyCode(controlsList[0]);
		inputProcess.cancelKey = GetKeyCode(controlsList[1]);
		inputProcess.attackKey = GetKeyCode(controlsList[2]);
		inputProcess.swapKey = GetKeyCode(controlsList[3]);
		inputProcess.rollKey = GetKeyCode(controlsList[4]);
		inputProcess.spellKey = GetKeyCode(controlsList[5]);
		inputProcess.miniMapKey = GetKeyCode(controlsList[6]);
		inputProcess.runeSelectKey = GetKeyCode(controlsList[7]);
		inputProcess.inventoryKey = GetKeyCode(controlsList[8]);
		inputProcess.sellDestroyKey = GetKeyCode(controlsList[9]);
		inputProcess.quickHealKey = GetKeyCode(controlsList[10]);
		inputProcess.quickQuiverKey = GetKeyCode(controlsList[11]);
		inputProcess.pauseKey = GetKeyCode(controlsList[12]);
		//Update settings UI KEY TEXTIRES
		Settings.set.ReloadControls();
	}

	//Custom control scheme checker
	public bool IsCustom(){
		//Fetch default control data from xml
		List<string> defaultData = FetchSettingsData(currentSource.ToString(), currenPreset).Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries).ToList();
		// Compares the current bindings with the XML preset position by position and returns true
		// at the first difference.
		List<string> copyList = new List<string>();
		foreach(string e in controlsList){
			copyList.Add(e);
		}
		for(int i = 0; i < controlsList.Count; i++){
			if(!copyList[i].Equals(defaultData[i])){
				return true;
			}
		}
		return false;
	}

	//Saves control schemes
	public void SaveControls(){
		//New string of controls
		string controlSetting = string.Empty;
		// Every entry is followed by a colon, including the last, for example "A:B:".
		for(int i = 0; i < controlsList.Count; i++){
			controlSetting = controlSetting + controlsList[i] + ":";
		}
		//Save controls
		if(currentSource == InputSources.InputSource.Keyboard){
			GameSave.SaveData(GameSave.DataType.ControlScheme, controlSetting);
		}else if(currentSource == InputSources.InputSource.PS3){
			GameSave.SaveData(GameSave.DataType.ControlSchemePS3, controlSetting);
		}else if(currentSource == InputSources.InputSource.PS4){
			GameSave.SaveData(GameSave.DataType.ControlSchemePS4, controlSetting);
		}else if(currentSource == InputSources.InputSource.X360){
			GameSave.SaveData(GameSave.DataType.ControlSchemeX360, controlSetting);
		}else if(currentSource == InputSources.InputSource.XBone){
			GameSave.SaveData(GameSave.DataType.ControlSchemeXBone, controlSetting);
		}
	}

	//Close and load default controls
	public void DefaultControls(){
		// Reloads the XML preset for the current source and then overwrites that source's saved
		// slot with it.
		LoadControlScheme(true);
		SaveControls();
	}

	//Checks hot key index
	public int HotKeyIndex(KeyCode _key){
		//If Linux
		if(IsLinux()){
			//Linux
			if(IsX360() || IsXBone()){
				// Returns 0 for the left bumper or L1, 1 for the left trigger or L2, 2 for the
				// right bumper or R1, 3 for the right trigger or R2, and 4 for any other key or a
				// keyboard source. The enum family is chosen by platform, as in GetTextureName.
				InputSources.X360EnumLinux hotkey = (InputSources.X360EnumLinux)_key;
				if(hotkey == InputSources.X360EnumLinux.LB){
					return 0;
				}else if(hotkey == InputSources.X360EnumLinux.LT){
					return 1;
				}else if(hotkey == InputSources.X360EnumLinux.RB){
					return 2;
				}else if(hotkey == InputSources.X360EnumLinux.RT){
					return 3;
				}
			}else if(IsPS3() || IsPS4()){
				InputSources.PSEnumLinux hotkey = (InputSources.PSEnumLinux)_key;
				if(hotkey == InputSources.PSEnumLinux.L1){
					return 0;
				}else if(hotkey == InputSources.PSEnumLinux.L2){
					return 1;
				}else if(hotkey == InputSources.PSEnumLinux.R1){
					return 2;
				}else if(hotkey == InputSources.PSEnumLinux.R2){
					return 3;
				}
			}
		}else if(IsMAC()){
			//Mac
			if(IsX360() || IsXBone()){
				InputSources.XboxEnumMac hotkey = (InputSources.XboxEnumMac)_key;
				if(hotkey == InputSources.XboxEnumMac.LB){
					return 0;
				}else if(hotkey == InputSources.XboxEnumMac.LT){
					return 1;
				}else if(hotkey == InputSources.XboxEnumMac.RB){
					return 2;
				}else if(hotkey == InputSources.XboxEnumMac.RT){
					return 3;
				}
			}else if(IsPS3()){
				InputSources.PS3EnumMac hotkey = (InputSources.PS3EnumMac)_key;
				if(hotkey == InputSources.PS3EnumMac.L1){
					return 0;
				}else if(hotkey == InputSources.PS3EnumMac.L2){
					return 1;
				}else if(hotkey == InputSources.PS3EnumMac.R1){
					return 2;
				}else if(hotkey == InputSources.PS3EnumMac.R2){
					return 3;
				}
			}
			if(IsPS4()){
				InputSources.PS4EnumMac hotkey = (InputSources.PS4EnumMac)_key;
				if(hotkey == InputSources.PS4EnumMac.L1){
					return 0;
				}else if(hotkey == InputSources.PS4EnumMac.L2){
					return 1;
				}else if(hotkey == InputSources.PS4EnumMac.R1){
					return 2;
				}else if(hotkey == InputSources.PS4EnumMac.R2){
					return 3;
				}
			}
		}else{
			//Windows based controllers
			if(IsX360() || IsXBone()){
				InputSources.X360Enum hotkey = (InputSources.X360Enum)_key;
				if(hotkey == InputSources.X360Enum.LB){
					return 0;
				}else if(hotkey == InputSources.X360Enum.LT){
					return 1;
				}else if(hotkey == InputSources.X360Enum.RB){
					return 2;
				}else if(hotkey == InputSources.X360Enum.RT){
					return 3;
				}
			}
			if(IsPS3()){
				InputSources.PS3Enum hotkey = (InputSources.PS3Enum)_key;
				if(hotkey == InputSources.PS3Enum.L1){
					return 0;
				}else if(hotkey == InputSources.PS3Enum.L2){
					return 1;
				}else if(hotkey == InputSources.PS3Enum.R1){
					return 2;
				}else if(hotkey == InputSources.PS3Enum.R2){
					return 3;
				}
			}
			if(IsPS4()){
				InputSources.PS4Enum hotkey = (InputSources.PS4Enum)_key;
				if(hotkey == InputSources.PS4Enum.L1){
					return 0;
				}else if(hotkey == InputSources.PS4Enum.L2){
					return 1;
				}else if(hotkey == InputSources.PS4Enum.R1){
					return 2;
				}else if(hotkey == InputSources.PS4Enum.R2){
					return 3;
				}
			}
		}
		// 4 is the "not a hotkey" result, reached by every key outside the four shoulder and
		// trigger members.
		return 4;
	}

	//Checks is this is an allowed hot key
	public bool IsAllowedHotKey(KeyCode _key){
		// True only when the key matches one of the four shoulder or trigger members in this
		// platform's enum for the current pad family, so it accepts exactly the keys for which
		// HotKeyIndex returns 0 to 3.
		if(IsLinux()){
			if(IsX360() || IsXBone()){
				InputSources.X360EnumLinux hotkey = (InputSources.X360EnumLinux)_key;
				if(hotkey == InputSources.X360EnumLinux.RB){
					return true;
				}else if(hotkey == InputSources.X360EnumLinux.LB){
					return true;
				}else if(hotkey == InputSources.X360EnumLinux.RT){
					return true;
				}else if(hotkey == InputSources.X360EnumLinux.LT){
					return true;
				}
			}else if(IsPS3() || IsPS4()){
				InputSources.PSEnumLinux hotkey = (InputSources.PSEnumLinux)_key;
				if(hotkey == InputSources.PSEnumLinux.L1){
					return true;
				}else if(hotkey == InputSources.PSEnumLinux.L2){
					return true;
				}else if(hotkey == InputSources.PSEnumLinux.R1){
					return true;
				}else if(hotkey == InputSources.PSEnumLinux.R2){
					return true;
				}
			}
		}else if(IsMAC()){
			if(IsX360() || IsXBone()){
				InputSources.XboxEnumMac hotkey = (InputSources.XboxEnumMac)_key;
				if(hotkey == InputSources.XboxEnumMac.RB){
					return true;
				}else if(hotkey == InputSources.XboxEnumMac.LB){
					return true;
				}else if(hotkey == InputSources.XboxEnumMac.RT){
					return true;
				}else if(hotkey == InputSources.XboxEnumMac.LT){
					return true;
				}
			}else if(IsPS3()){
				InputSources.PS3EnumMac hotkey = (InputSources.PS3EnumMac)_key;
				if(hotkey == InputSources.PS3EnumMac.L1){
					return true;
				}else if(hotkey == InputSources.PS3EnumMac.L2){
					return true;
				}else if(hotkey == InputSources.PS3EnumMac.R1){
					return true;
				}else if(hotkey == InputSources.PS3EnumMac.R2){
					return true;
				}
			}
			if(IsPS4()){
				InputSources.PS4EnumMac hotkey = (InputSources.PS4EnumMac)_key;
				if(hotkey == InputSources.PS4EnumMac.L1){
					return true;
				}else if(hotkey == InputSources.PS4EnumMac.L2){
					return true;
				}else if(hotkey == InputSources.PS4EnumMac.R1){
					return true;
				}else if(hotkey == InputSources.PS4EnumMac.R2){
					return true;
				}
			}
		}else{
			//Windows based controllers
			if(IsX360() || IsXBone()){
				InputSources.X360Enum hotkey = (InputSources.X360Enum)_key;
				if(hotkey == InputSources.X360Enum.RB){
					return true;
				}else if(hotkey == InputSources.X360Enum.LB){
					return true;
				}else if(hotkey == InputSources.X360Enum.RT){
					return true;
				}else if(hotkey == InputSources.X360Enum.LT){
					return true;
				}
			}
			if(IsPS3()){
				InputSources.PS3Enum hotkey = (InputSources.PS3Enum)_key;
				if(hotkey == InputSources.PS3Enum.L1){
					return true;
				}else if(hotkey == InputSources.PS3Enum.L2){
					return true;
				}else if(hotkey == InputSources.PS3Enum.R1){
					return true;
				}else if(hotkey == InputSources.PS3Enum.R2){
					return true;
				}
			}
			if(IsPS4()){
				InputSources.PS4Enum hotkey = (InputSources.PS4Enum)_key;
				if(hotkey == InputSources.PS4Enum.L1){
					return true;
				}else if(hotkey == InputSources.PS4Enum.L2){
					return true;
				}else if(hotkey == InputSources.PS4Enum.R1){
					return true;
				}else if(hotkey == InputSources.PS4Enum.R2){
					return true;
				}
			}
		}
		return false;
	}

	//Returns a string for the key for GamePadManager to display
	public string GetKeyNameStr(InputSources.Key type){
		// The name is built from the key now bound to the action in InputProcess, so it follows
		// remaps at once.
		string key = inputProcess.GetKey(type).ToString();
		//Joystick remove prefix
		if(key.Contains(InputSources.Name.Joystick.ToString())){
			// Cuts the first nine characters, so Joystick1Button14 becomes Button14 and the d-pad
			// checks below can match it.
			key = key.Remove(0, 9);
		}
		//Alphakeys
		if(key.Contains("Alpha")){
			key = key.Replace("Alpha", string.Empty);
			return key;
		}else if(key == "Button17"){
			// Buttons 14 to 17 are given d-pad names before any pad-specific lookup, for every
			// source.
			return "D-Pad Left";
		}else if(key == "Button16"){
			return "D-Pad Right";
		}else if(key == "Button14"){
			return "D-Pad Up";
		}else if(key == "Button15"){
			return "D-Pad Down";
		}else{
			//Controller specific
			if(IsX360()){
				// Uses the Windows-layout enums whatever the platform, and Xbox One falls through
				// to the NGUI caption below.
				InputSources.X360Enum temp1 = (InputSources.X360Enum)inputProcess.GetKey(type);
				return temp1.ToString();
			}else if(IsPS3()){
				InputSources.PS3Enum temp2 = (InputSources.PS3Enum)inputProcess.GetKey(type);
				return temp2.ToString();
			}else if(IsPS4()){
				InputSources.PS4Enum temp3 = (InputSources.PS4Enum)inputProcess.GetKey(type);
				return temp3.ToString();
			}else{
				return NGUITools.KeyToCaption(inputProcess.GetKey(type));
			}
		}
	}

	//Resets all button focus 
	public void ResetButtons(){
		// Each optional UI singleton is cleared only when present; mainMenu is a serialized
		// reference and is always called.
		if(PlayerProfile.profile != null){
			PlayerProfile.profile.SetCurrentID(-1);
		}
		if(EndScreenUI.endScreen != null){
			EndScreenUI.endScreen.SetCurrentID(-1);
		}
		if(PlayerInventory.inventory != null){
			PlayerInventory.inventory.SetCurrentID(-1);
		}
		if(SteamLeaderboards.instance != null){
			SteamLeaderboards.instance.SetCurrentID(-1);
		}
		if(GameSetUp.setUp != null){
			GameSetUp.setUp.SetCurrentID(-1);
		}
		if(Settings.set != null){
			Settings.set.SetPID(-1);
		}
		mainMenu.SetCurrentID(-1);
	}

	/// <summary>
	/// These overloads cast each platform button enum straight to KeyCode, so a member's numeric
	/// value must equal the KeyCode it names.
	/// </summary>
	public KeyCode GetKeyCode(InputSources.PS3EnumMac _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.PS4EnumMac _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.X360EnumLinux _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.PSEnumLinux _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.XboxEnumMac _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.X360Enum _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.PS3Enum _key){
		return (KeyCode)_key;
	}

	public KeyCode GetKeyCode(InputSources.PS4Enum _key){
		return (KeyCode)_key;
	}

	IEnumerator PauseForSecs(float numberOfSeconds) {
		// Real time since startup is used, so the wait ignores Time.timeScale and goes on while
		// the game is slowed or stopped.
		float time = Time.realtimeSinceStartup;
		while (time + numberOfSeconds > Time.realtimeSinceStartup) {
			yield return null;
		}
	}

	public void RegisterInput(){
		inputRegisterted = true;
	}

	public bool CanTakeInput(){
		// Input is refused during UI transitions and while either change popup is visible, meaning
		// its alpha is above zero, and then until the sticks return to centre after a registered
		// move.
		if(GameManager.gManager.GetGameState() == GameStates.GameState.UITransit){
			return false;
		}else{
			if(keyboardTween.value > 0f || joystickTween.value > 0f){
				return false;
			}
		}
		return !inputRegisterted;
	}

	private void ReleaseInput(){
		float h = GetAxis().GetHorizontal();
		float v = GetAxis().GetVertical();
		float dx = GetAxis().GetDpadX();
		float dy = GetAxis().GetDpadY();
		// The exact float comparison means a stick resting slightly off centre keeps the latch
		// set.
		if(h == 0f && v == 0f && dx == 0f && dy == 0f){
			inputRegisterted = false;
		}
	}

	public bool CanHighlightButton(){
		// Controllers can always highlight; with the keyboard source, highlighting is allowed only
		// in keyboard mode, not mouse mode.
		if(IsKeyboard()){
			//If control is keyboard
			if(pcControl == InputSources.PCControl.Keyboard){
				return true;
			}else{
				return false;
			}
		}else{
			return true;
		}
	}

	public InputSources.PCControl GetPCControl(){
		return pcControl;
	}

	private void UIInput(){
		if(IsKeyboard()){
			// Mouse activity is checked first, so in a frame with both mouse movement and axis
			// input the mode becomes Mouse.
			if(inputAxis.IsMouseActive()){
				//Mouse control
				ChangePCControl(InputSources.PCControl.Mouse);
			}else if(inputAxis.GetVertical() != 0f || inputAxis.GetHorizontal() != 0f){
				//Keyboard control
				ChangePCControl(InputSources.PCControl.Keyboard);
			}
		}
	}

	private void ChangePCControl(InputSources.PCControl pc){
		// Events fire only on an actual change, so calling this every frame from UIInput does not
		// repeat them.
		if(pc != pcControl){
			if(pc == InputSources.PCControl.Keyboard){
				//Keyboard
				EventManager.eManager.KeyBoardControlEvent();
			}else if(pc == InputSources.PCControl.Mouse){
				// After the focus is reset, the button UIManager reports as current is selected
				// again, if there is one.
				EventManager.eManager.FocusReset();
				OgreButton obt = UIManager.manager.GetCurrentButton();
				if(obt != null){
					obt.Select();
				}
			}
			pcControl = pc;
		}
	}

	public bool IsLinux(){
		return Application.platform == RuntimePlatform.LinuxPlayer;
	}

	/// <summary>
	/// The editor counts as macOS here, while IsLinux and IsWindows test only the standalone
	/// players.
	/// </summary>
	public bool IsMAC(){
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer || 
			Application.platform == RuntimePlatform.OSXEditor){
			return true;
		}else{
			return false;
		}
	}

	public bool IsWindows(){
		return Application.platform == RuntimePlatform.WindowsPlayer;
	}

	public bool IsWindows10(){
		return false;
	}

	//Based on platform
	public string GetSuffix(){
		// Windows and any platform not listed get no suffix, so their XML node names are the bare
		// source names.
		string result = string.Empty;
		if(IsLinux()){
			result = "Linux";
		}else if(IsMAC()){
			result = "MAC";
		}
		return result;
	}
}
