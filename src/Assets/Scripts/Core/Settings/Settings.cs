/*
 * Runs the settings menu and applies saved graphics and gameplay options. On first run
 * QualityCheck picks a visual preset by matching the GPU name, writes that preset's fields from
 * XML into GameSave, and then Refresh and ProcessVisualData push the saved values into Unity's
 * Screen, QualitySettings and camera. Tab screens open and close through the Open and Close
 * methods. Update drives menu input: each press is gated by inputTimer, which the selection and
 * screen methods reset to zero, and confirm fires the button whose ID equals the current
 * selection. Other code reads gameplay flags through the static set instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TelriTor;
using System.Xml;

public class Settings : OgreBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the last Settings to wake is the one other code reaches.
	/// </summary>
	public static Settings set;

	/// <summary>
	/// Button ID highlighted in the open tab; on confirm, Update fires the active button in that
	/// tab whose GetButtonID equals it.
	/// </summary>
	[SerializeField] int	       selectionID;
	/// <summary>
	/// Same role for the pause menu buttons.
	/// </summary>
	[SerializeField] int	       pSelectionID;
	/// <summary>
	/// Seconds since input was last reset; input is taken only above 0.05. Starting at -1 blocks
	/// input for about 1.05 seconds unless a method resets it first.
	/// </summary>
	[SerializeField] float		   inputTimer = -1;

	[SerializeField] GameObject settingsOpen;
	[SerializeField] UIScreen visuals;
	[SerializeField] UIScreen gameplay;
	[SerializeField] UIScreen controls;
	[SerializeField] UIScreen sound;
	
	[SerializeField] List<SettingsButton> visualButtons;
	[SerializeField] List<SettingsButton> gameplayButtons;
	[SerializeField] List<OgreButton> controlButtons;
	[SerializeField] List<OgreButton> pauseButtons;

	[SerializeField] SSAOEffect AO;
	[SerializeField] bool lighting;
	[SerializeField] List<Light> lights;
	[SerializeField] GameObject fps;

	[Header("Widget")]
	[SerializeField] TweenAlpha mainMenuWidget;
	[Header("PC/Controller")]
	[SerializeField] GameObject controllerOnly;
	[SerializeField] GameObject pcOnly;

	[Header("Scroll")]
	[SerializeField] UIScrollBar scroll;
	/// <summary>
	/// Scroll target that the bar eases toward when not in mouse mode; set by Scroll.
	/// </summary>
	float destVal;

	[Header("Preset")]
	[SerializeField] string			currentPreset = string.Empty;
	/// <summary>
	/// Colon-separated fields of the current preset read from XML; indices 1 to 9 map to Window,
	/// AA, AO, AF, Vsync, Bloom, LightQuality, Shadows and FPS_Cap.
	/// </summary>
	[SerializeField] List<string>	presetData;

	[Header("Descriptions")]
	[SerializeField] List<GameObject>despList;


	[Header("GamePlay")]
	[SerializeField] bool 			camShake;
	[SerializeField] bool 			blood;
	[SerializeField] bool 			vibration;

	[Header("Button Highlight")]
	[SerializeField] OgreButton 	pcHighlight;
	[SerializeField] OgreButton 	controllerHighlight;
	
	//----------Preset-------------------------------------------------
	[Header("Presets")]
	[SerializeField] UILabel gpuName;

	/// <summary>
	/// Substrings searched for in the GPU name; all three family lists are tried before the
	/// exact-name lists below.
	/// </summary>
	[SerializeField] List<string>lowFamily;
	[SerializeField] List<string>medFamily;
	[SerializeField] List<string>highFamily;
	
	/// <summary>
	/// Whole GPU names, compared for exact equality only after every family list fails.
	/// </summary>
	[SerializeField] List<string>lowPreset;
	[SerializeField] List<string>mediumPreset;
	[SerializeField] List<string>highPreset;

	float avgFps;
	float avg;

	//-------------------GameLoop---------------------------------
	void Awake()
	{
		set = this;
		presetData = new List<string>();
	}
	
	public override void Start()
	{
		gpuName.text = SystemInfo.graphicsDeviceName;
	}
	
	public override void EnableMore()
	{
		selectionID = 0;
		pSelectionID = 0;
	}

	//------------------Preset-------------------
	float AvgFramesPerSec
	{
		get { return avgFps;}
		// Setting adds to the stored value rather than replacing it.
		set { avgFps += value; }
	}

	public void QualityCheck()
	{
		// An empty saved resolution means no settings are stored yet, so a preset is chosen and
		// written; otherwise the saved values are applied as they are.
		if(GameSave.LoadStrData(GameSave.DataType.Resoultion) == string.Empty)
		{
			SetPreset(GetPreset());
			Logger.Trace("Preset Selected: " + GetPreset());
		}
		else
		{
			LoadPreset();
		}
	}

	public void DefaultVisuals()
	{
		// Reruns GPU detection and overwrites every preset-controlled setting.
		SetPreset(GetPreset());
	}

	/// <summary>
	/// Tries the low, medium and high substring lists in that order, then the exact-name lists, and
	/// falls back to Medium. For example, a name matching an entry in lowFamily and also listed in
	/// highPreset returns Low, because the substring lists are checked first.
	/// </summary>
	InputSources.VisualPreset GetPreset()
	{
		string gpuInfo = SystemInfo.graphicsDeviceName;
		
		foreach(string name in lowFamily)
		{
			if(gpuInfo.Contains(name))
			{
				return InputSources.VisualPreset.Low;
			}
		}
		
		foreach(string name in medFamily)
		{
			if(gpuInfo.Contains(name))
			{
				return InputSources.VisualPreset.Medium;
			}
		}
		
		foreach(string name in highFamily)
		{
			if(gpuInfo.Contains(name))
			{
				return InputSources.VisualPreset.High;
			}
		}
		
		
		if(lowPreset.Contains(gpuInfo))
		{
			return InputSources.VisualPreset.Low;
		}
		else if(mediumPreset.Contains(gpuInfo))
		{
			return InputSources.VisualPreset.Medium;
		}
		else if(highPreset.Contains(gpuInfo))
		{
			return InputSources.VisualPreset.High;
		}
		
		return InputSources.VisualPreset.Medium;
	}
	
	void SetPreset(InputSources.VisualPreset vp)
	{
		// The name is saved first because LoadPreset reads the preset back from GameSave instead
		// of taking it as a parameter.
		currentPreset = vp.ToString();
		GameSave.SaveData(GameSave.DataType.VisualPreset, vp.ToString());
		LoadPreset(true);
	}
	
	void LoadPreset(bool _set = false)
	{
		currentPreset = GameSave.LoadStrData(GameSave.DataType.VisualPreset);
		// Reads the "settings" attribute of the preset's XML node; on failure FetchVisualData
		// returns an empty string.
		string data = FetchVisualData(currentPreset, "settings");
		presetData.Clear();
		// Empty fields are dropped, so positions shift if the XML holds two colons in a row.
		presetData = data.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries).ToList();

		// With _set, the preset's fields overwrite the saved values; field 0 is not stored and the
		// resolution comes from GetMaxRes instead. Without it, presetData is kept only for
		// GetPresetName.
		if(_set)
		{
			GameSave.SaveData(GameSave.DataType.Resoultion, GetMaxRes(currentPreset));
			GameSave.SaveData(GameSave.DataType.Window, presetData[1]);
			GameSave.SaveData(GameSave.DataType.AA, presetData[2]);
			GameSave.SaveData(GameSave.DataType.AO, presetData[3]);
			GameSave.SaveData(GameSave.DataType.AF, presetData[4]);
			GameSave.SaveData(GameSave.DataType.Vsync, presetData[5]);
			GameSave.SaveData(GameSave.DataType.Bloom, presetData[6]);
			GameSave.SaveData(GameSave.DataType.LightQuality, presetData[7]);
			GameSave.SaveData(GameSave.DataType.Shadows, presetData[8]);
			GameSave.SaveData(GameSave.DataType.FPS_Cap, presetData[9]);
		}

		// Buttons reload and flags are read before ProcessVisualData applies screen and quality
		// values.
		Refresh();
		ProcessVisualData();
	}
	
	public string GetPresetName()
	{
		List<string> tempData = new List<string>();
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.Resoultion));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.Window));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.AA));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.AO));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.AF));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.Vsync));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.Bloom));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.LightQuality));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.Shadows));
		tempData.Add(GameSave.LoadStrData(GameSave.DataType.FPS_Cap));
		
		if(presetData.Count > 0)
		{
			// Starts at 1, so the saved resolution is never compared; any other saved field that
			// differs from the preset's field makes the result Custom. With no preset data loaded,
			// the stored preset name is returned unchanged.
			for(int i=1;i<tempData.Count;i++)
			{
				if(!tempData[i].Equals(presetData[i]))
				{
					return InputSources.VisualPreset.Custom.ToString();
				}
			}
		}
		return currentPreset;
	}

	string FetchVisualData(string name, string type)
	{
		try
		{
		XmlNode visualNode = null;
		visualNode = XMLManager.xmlManager.FetchVisualData(name);
		// Any failure, such as no node or no such attribute, is caught and logged as name_type.
		return visualNode.Attributes[type].Value.ToString();
		}
		catch
		{
			Debug.LogError(name + "_" + type);
		}

		return string.Empty;
	}

	//-------------------SCROLL--------------------

	public void Scroll(float val)
	{
		// Only stored here; Update eases the scroll bar toward it each frame.
		destVal = val;
	}
	
	public bool CheckEnable(string val)
	{
		// Only the exact string "On" counts; "Off", empty or any other text gives false.
		if(val == "On")
			return true;

		return false;
	}
	
	public void InitVisuals()
	{
		// Resolution is applied here only when none has been saved.
		if(GameSave.LoadStrData(GameSave.DataType.Resoultion) == string.Empty)
		{
			ApplyRes();	
		}
	}

	public string GetMaxRes(string _preset)
	{
		List<Resolution> resolutions = Screen.resolutions.ToList();
		List<string> resList = new List<string>();
		
		foreach(Resolution res in resolutions)
		{
			resList.Add(res.width.ToString() + "x" + res.height.ToString());
		}
		
		// The Low preset prefers exactly 1280x720 if the display lists it; otherwise, and for
		// every other preset, the last entry of Screen.resolutions is returned as "WxH".
		if(_preset == InputSources.VisualPreset.Low.ToString())
		{
			foreach(Resolution res in resolutions)
			{
				if(res.width == 1280 && res.height == 720)
				{
					return res.width.ToString() + "x" + res.height.ToString();
				}
			}
		}
		
		return resList[resList.Count - 1];
	}

	void ApplyRes()
	{
		Resolution[] resolutions = Screen.resolutions;
		List<string> resList = new List<string>();

		foreach(Resolution res in resolutions)
		{
			resList.Add(res.width.ToString() + "x" + res.height.ToString());
		}

		// Defaults to the last listed resolution and keeps it if the saved string matches none of
		// the entries.
		int currentRes = resList.Count - 1;
		
		string savedRes = GameSave.LoadStrData(GameSave.DataType.Resoultion);

		if(savedRes == string.Empty)
		{
			// With nothing saved, the default goes fullscreen.
			SetRes(resolutions[currentRes].width, resolutions[currentRes].height, true);	
		}
		else
		{
			for(int i=0;i<resList.Count;i++)
			{
				if(resList[i] == savedRes)
				{
					currentRes = i;
					break;
				}
			}
			// Fullscreen unless the Window setting is "On"; for example, saved "1920x1080" found
			// at index 4 selects index 4 and, with Window "Off", goes fullscreen.
			SetRes(resolutions[currentRes].width, resolutions[currentRes].height, !CheckEnable(GameSave.LoadStrData(GameSave.DataType.Window)));
		}

	}

	void ProcessVisualData()
	{
		// ApplyRes runs first, then the Window entry sets Screen.fullScreen again from the same
		// saved value. Shadow, light and frame-rate levels are applied by Refresh.
		ApplyRes();
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Window)), GameSave.DataType.Window);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.AO)), GameSave.DataType.AO);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.AA)), GameSave.DataType.AA);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.AF)), GameSave.DataType.AF);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Vsync)), GameSave.DataType.Vsync);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Shadows)), GameSave.DataType.Shadows);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Bloom)), GameSave.DataType.Bloom);

		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Blood)), GameSave.DataType.Blood);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.FPS)), GameSave.DataType.FPS);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.CamShake)), GameSave.DataType.CamShake);
		Process(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Vibration)), GameSave.DataType.Vibration);
	}
	
	public void SetDesp(GameSave.DataType _desp)
	{
		// If no panel name matches, all panels end up hidden.
		foreach(GameObject despBox in despList)
		{
			if(despBox.name.Equals(_desp.ToString()))
			{
				despBox.SetActive(true);	
			}
			else
			{
				despBox.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Same as the other overload, keyed by an input key name.
	/// </summary>
	public void SetDesp(InputSources.Key _desp)
	{
		foreach(GameObject despBox in despList)
		{
			if(despBox.name.Equals(_desp.ToString()))
			{
				despBox.SetActive(true);	
			}
			else
			{
				despBox.SetActive(false);
			}
		}
	}

	public void NextPreset(float dpad)
	{
		// dpad 0 steps down and wraps High, Medium, Low, High; -1 steps down and stops at Low; any
		// other value steps up and stops at High. If currentPreset matches none of the three
		// names, nothing is saved.
		if(dpad == 0)
		{
			if(currentPreset.Equals(InputSources.VisualPreset.High.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.Medium.ToString());
			else if(currentPreset.Equals(InputSources.VisualPreset.Medium.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.Low.ToString());
			else if(currentPreset.Equals(InputSources.VisualPreset.Low.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.High.ToString());
		}
		else if(dpad == -1)
		{
			if(currentPreset.Equals(InputSources.VisualPreset.High.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.Medium.ToString());
			else if(currentPreset.Equals(InputSources.VisualPreset.Medium.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.Low.ToString());
		}
		else
		{
			if(currentPreset.Equals(InputSources.VisualPreset.Low.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.Medium.ToString());
			else if(currentPreset.Equals(InputSources.VisualPreset.Medium.ToString()))
				GameSave.SaveData(GameSave.DataType.VisualPreset, InputSources.VisualPreset.High.ToString());
		}
		
		// Always reloads with _set, so the preset's fields overwrite the saved values even when
		// the preset did not change.
		LoadPreset(true);
	}

	public void SetRes(int w, int h, bool fullScreen)
	{
		Screen.SetResolution(w, h, fullScreen);
	}

	public void Refresh()
	{
		foreach(SettingsButton but in visualButtons)
		{
			but.Load();
		}
		
		foreach(SettingsButton but in gameplayButtons)
		{
			but.Load();
		}

		// Resets the input gate, so Update waits another 0.05 seconds before taking a press.
		inputTimer = 0;
		EnableBlood(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Blood)));
		EnableCamShake(CheckEnable(GameSave.LoadStrData(GameSave.DataType.CamShake)));
		EnableVibration(CheckEnable(GameSave.LoadStrData(GameSave.DataType.Vibration)));
		
		// These parse saved values with Enum.Parse, so Shadows, LightQuality and FPS_Cap must hold
		// GameStates.Quality names or Parse throws.
		InitShadow();
		InitLights();
		InitFPSCap();
	}

	public void CloseSettings()
	{
		settingsOpen.SetActive(false);

		CloseAll();
	}

	public void EnableBloom(bool enable)
	{
		// Skipped in the main menu; the call reaches GameCam only in other states.
		if(GameManager.gManager.GetGameState() != GameStates.GameState.MainMenu)
		{
			GameCam.cam.ApplyBloom(enable);
		}
	}
	
	//----------CheckState-----------
	public bool IsSettingsOpen()
	{
		return settingsOpen.activeInHierarchy;
	}

	public bool IsSettingsTabsOpen()
	{
		return visuals.IsActive() || controls.IsActive() || sound.IsActive() || gameplay.IsActive();
	}

	public bool IsControlsTabsOpen()
	{
		return controls.IsActive();
	}
	//-------------------------------
	
	public int GetPauseID()
	{
		return pSelectionID;
	}
	
	public void SetPID(int id)
	{
		pSelectionID = id;
		// Selection changes reset the gate, so Update waits 0.05 seconds before the next press.
		inputTimer = 0;
	}

	public int GetCurrentID()
	{
		return selectionID;
	}

	public void SetCurrentID(int id)
	{
		selectionID = id;
		inputTimer = 0;
	}

	public void ReloadControls()
	{
		foreach(OgreButton but in controlButtons)
		{
			but.Reload();
		}
	}

	public void ClosePartial()
	{
		inputTimer = 0;
		// In game, the tabs close and the pause settings menu reopens; in the main menu, the
		// settings root stays open with its tabs closed.
		if(GameManager.gManager.GetGameState() != GameStates.GameState.MainMenu)
		{
			CloseAll();
			UIManager.manager.OpenPauseSettings();
		}
		else
		{
			OpenSettings();
			CloseAll();
		}
	}

	public void OpenGamePlay()
	{
		UIManager.manager.OpenFog(true);
		gameplay.OpenScreen();
		visuals.CloseScreen();
		controls.CloseScreen();
		sound.CloseScreen();
		MainMenuWidget(false);
	}

	public void OpenVisual()
	{
		UIManager.manager.OpenFog(true);
		OpenSettings();
		gameplay.CloseScreen();
		visuals.OpenScreen();
		controls.CloseScreen();
		sound.CloseScreen();
		MainMenuWidget(false);
	}

	public void OpenControls()
	{
		UIManager.manager.OpenFog(true);
		OpenSettings();
		// Reloads bindings before the tab opens. Keyboard users get the PC section and its
		// highlight; everyone else gets the controller section.
		InputManager.input.LoadControlScheme(false);
		gameplay.CloseScreen();
		visuals.CloseScreen();
		controls.OpenScreen();
		sound.CloseScreen();
		MainMenuWidget(false);

		if(InputManager.input.IsKeyboard())
		{
			pcOnly.SetActive(true);
			controllerOnly.SetActive(false);
			pcHighlight.EnableHighlight(true);
		}
		else
		{
			pcOnly.SetActive(false);
			controllerOnly.SetActive(true);
			controllerHighlight.EnableHighlight(true);
		}
	}

	public void OpenSound()
	{
		UIManager.manager.OpenFog(true);
		OpenSettings();
		gameplay.CloseScreen();
		visuals.CloseScreen();
		controls.CloseScreen();
		sound.OpenScreen();
		MainMenuWidget(false);
	}
	
	public void CloseAll()
	{
		// Fog is removed only in the main menu; in other states it stays.
		if(GameManager.gManager.GetGameState() == GameStates.GameState.MainMenu)
		{
			UIManager.manager.OpenFog(false);
		}

		gameplay.CloseScreen();
		visuals.CloseScreen();
		controls.CloseScreen();
		sound.CloseScreen();
		
		// Plays the main menu widget forward; the tab opening methods play it in reverse.
		MainMenuWidget(true);

		pcHighlight.EnableHighlight(false);
		controllerHighlight.EnableHighlight(false);
	}

	public void EnableAO(bool enable)
	{
		AO.enabled = enable;
	}

	public void EnableBlood(bool enable)
	{
		blood = enable;
	}

	public void EnableCamShake(bool enable)
	{
		camShake = enable;
	}

	public void EnableVibration(bool enable)
	{
		vibration = enable;
	}

	public void EnableLighting(bool enable)
	{
		lighting = enable;
		// The flag is set before SetLightning runs.
		LevelGenerator.levelGen.SetLightning();
	}

	public bool IsCamShake()
	{
		return camShake;
	}
	
	public bool IsLightingOn()
	{
		return lighting;
	}

	public bool IsVibrationOn()
	{
		return vibration;
	}

	public void OpenPauseSettings()
	{
		settingsOpen.SetActive(true);
		inputTimer = 0;
	}

	public void OpenSettings()
	{
		settingsOpen.SetActive(true);
		inputTimer = 0;
	}
	
	//------------Self Operation------------------
	void InitShadow()
	{
		string quality = GameSave.LoadStrData(GameSave.DataType.Shadows);

		// Maps High, Medium, Low and Off to Unity quality levels 3, 2, 1 and 0, indices into the
		// project's quality list.
		GameStates.Quality op = (GameStates.Quality)System.Enum.Parse(typeof(GameStates.Quality), quality);

		if(op == GameStates.Quality.High)
		{
			QualitySettings.SetQualityLevel(3);	
		}
		else if(op == GameStates.Quality.Medium)
		{
			QualitySettings.SetQualityLevel(2);	
		}
		else if(op == GameStates.Quality.Low)
		{
			QualitySettings.SetQualityLevel(1);	
		}
		else if(op == GameStates.Quality.Off)
		{
			QualitySettings.SetQualityLevel(0);
		}
	}

	void InitLights()
	{
		string lightQuality = GameSave.LoadStrData(GameSave.DataType.LightQuality);
		
		GameStates.Quality op = (GameStates.Quality)System.Enum.Parse(typeof(GameStates.Quality), lightQuality);
		
		if(op == GameStates.Quality.High)
		{
			EnableLighting(true);
			// pixelLightCount is 20, 10 or 2 for High, Medium or Low; Off turns lighting off and
			// leaves the count as it was.
			QualitySettings.pixelLightCount = 20;
		}
		else if(op == GameStates.Quality.Medium)
		{
			EnableLighting(true);
			QualitySettings.pixelLightCount = 10;
		}
		else if(op == GameStates.Quality.Low)
		{
			EnableLighting(true);
			QualitySettings.pixelLightCount = 2;
		}
		else if(op == GameStates.Quality.Off)
		{
			EnableLighting(false);
		}
	}

	void InitFPSCap()
	{
		string quality = GameSave.LoadStrData(GameSave.DataType.FPS_Cap);

		GameStates.Quality op = (GameStates.Quality)System.Enum.Parse(typeof(GameStates.Quality), quality);

		// High removes the cap, since -1 leaves the rate to the platform default; Medium, Low and
		// Off cap at 120, 60 and 30 frames per second.
		if(op == GameStates.Quality.High)
		{
			Application.targetFrameRate = -1;	
		}
		else if(op == GameStates.Quality.Medium)
		{
			Application.targetFrameRate = 120;	
		}
		else if(op == GameStates.Quality.Low)
		{
			Application.targetFrameRate = 60;	
		}
		else if(op == GameStates.Quality.Off)
		{
			Application.targetFrameRate = 30;
		}
	}

	public void Process(bool enable, GameSave.DataType valueType)
	{
		// enable is the saved value read through CheckEnable. For Window, "On" means windowed, so
		// true clears Screen.fullScreen. Types with no branch are ignored.
		if(enable)
		{
			if(valueType == GameSave.DataType.Window)
			{
				Screen.fullScreen = false;
			}
			else if(valueType == GameSave.DataType.AO)
			{
				EnableAO(true);
			}
			else if(valueType == GameSave.DataType.AA)
			{	
				// The QualitySettings anti-aliasing stays at 0 either way; anti-aliasing is
				// toggled only on GameCam.
				QualitySettings.antiAliasing = 0;
				GameCam.cam.AntiAliasing(true);
			}
			else if(valueType == GameSave.DataType.AF)
			{
				QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
			}
			else if(valueType == GameSave.DataType.Blood)
			{
				EnableBlood(true);
			}
			else if(valueType == GameSave.DataType.CamShake)
			{
				EnableCamShake(true);
			}
			else if(valueType == GameSave.DataType.Vibration)
			{
				EnableVibration(true);
			}
			else if(valueType == GameSave.DataType.Vsync)
			{
				QualitySettings.vSyncCount = 1;
			}
			else if(valueType == GameSave.DataType.Bloom)
			{
				EnableBloom(true);
			}
			else if(valueType == GameSave.DataType.FPS)
			{
				fps.SetActive(true);
			}
		}
		else
		{
			if(valueType == GameSave.DataType.Window)
			{
				Screen.fullScreen = true;
			}
			else if(valueType == GameSave.DataType.AO)
			{
				EnableAO(false);
			}
			else if(valueType == GameSave.DataType.AA)
			{
				GameCam.cam.AntiAliasing(false);	
				QualitySettings.antiAliasing = 0;
			}
			else if(valueType == GameSave.DataType.AF)
			{
				QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			}
			else if(valueType == GameSave.DataType.Blood)
			{
				EnableBlood(false);
			}
			else if(valueType == GameSave.DataType.CamShake)
			{
				EnableCamShake(false);
			}
			else if(valueType == GameSave.DataType.Vibration)
			{
				EnableVibration(false);
			}
			else if(valueType == GameSave.DataType.Vsync)
			{
				QualitySettings.vSyncCount = 0;
			}
			else if(valueType == GameSave.DataType.Bloom)
			{
				EnableBloom(false);
			}
			else if(valueType == GameSave.DataType.FPS)
			{
				fps.SetActive(false);
			}
		}
	}

	public bool CanTakeInput()
	{
		// Strictly greater: exactly 0.05 seconds is still blocked.
		return inputTimer > 0.05f;
	}

	public override void Update()
	{
		// Scrolling runs before the input gate, so it still works while presses are blocked.
		if(scroll.gameObject.activeInHierarchy)
		{
			// Mouse mode scrolls by wheel; other modes ease toward destVal by 5 times the frame
			// time each frame.
			if(InputManager.input.GetPCControl() == InputSources.PCControl.Mouse)
			{
				// The wheel is ignored while the left button is held. Each wheel unit moves the
				// value by -500 times the frame time; for example, 0.1 of wheel at 0.016 seconds
				// gives -0.8.
				if(!InputManager.input.GetProcess().IsLeftClick())
					scroll.value += InputManager.input.GetAxis().GetMouseScroll() * RealTime.deltaTime * -500;
			}
			else
			scroll.value = Mathf.Lerp(scroll.value, destVal, RealTime.deltaTime * 5);
		}
		
		// RealTime.deltaTime keeps the gate counting while the game is paused.
		inputTimer += RealTime.deltaTime;
		
		if(!CanTakeInput()) return;
		
		//-----------------------Pause----------------------------------
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause && UIManager.manager.GetPauseMenu())
		{
			// In the pause menu, confirm fires the first active pause button whose ID equals the
			// pause selection and ends the frame.
			if(InputManager.input.GetProcess().IsConfirm())
			{
				for(int i=0;i<pauseButtons.Count;i++)
				{
					if(pauseButtons[i].gameObject.activeInHierarchy && pauseButtons[i].GetButtonID() == GetPauseID())
					{
						pauseButtons[i].Event();
						return;
					}
				}
			}

			// Close in the pause menu always ends the frame here; it steps back from an open tab
			// but never reaches the CloseAll below.
			if(InputManager.input.GetProcess().IsClose())
			{
				if(visuals.IsActive() || controls.IsActive() || sound.IsActive() || gameplay.IsActive())
					ClosePartial();
				return;
			}
		}

		// While a key is being rebound, only close is handled, and it cancels the rebinding.
		if(InputManager.input.IsReplacKeyActive())
		{
			if(InputManager.input.GetProcess().IsClose())
			{
				inputTimer = 0;
				InputManager.input.CloseEnterKey();
			}
			
			return;
		}
		
		// Menu input is ignored during UI transitions and loading.
		if(GameManager.gManager.GetGameState() == GameStates.GameState.UITransit || 
		   GameManager.gManager.GetGameState() == GameStates.GameState.Loading) 
			return;

		if(IsSettingsTabsOpen())
		{
			// No input is taken while any tab is animating.
			if(visuals.InTransit() || controls.InTransit() || sound.InTransit() || gameplay.InTransit()) 
				return;
			
			if(InputManager.input.GetProcess().IsClose())
			{
				if(visuals.IsActive() || controls.IsActive() || sound.IsActive() || gameplay.IsActive())
					ClosePartial();
				else
					CloseSettings();
				return;
			}
			
			if(InputManager.input.GetProcess().IsConfirm())
			{	
				// Unlike the pause menu, every matching button fires, not just the first. The
				// controls and sound tabs share the controlButtons list.
				if(visuals.IsActive())
				{
					for(int i=0;i<visualButtons.Count;i++)
					{
						if(visualButtons[i].gameObject.activeInHierarchy && visualButtons[i].GetButtonID() == GetCurrentID())
						{
							visualButtons[i].Event();
						}
					}
				}
				else if(gameplay.IsActive())
				{
					for(int i=0;i<gameplayButtons.Count;i++)
					{
						if(gameplayButtons[i].gameObject.activeInHierarchy && gameplayButtons[i].GetButtonID() == GetCurrentID())
						{
							gameplayButtons[i].Event();
						}
					}
				}
				else if(controls.IsActive() || sound.IsActive())
				{
					for(int i=0;i<controlButtons.Count;i++)
					{
						if(controlButtons[i].gameObject.activeInHierarchy && controlButtons[i].GetButtonID() == GetCurrentID())
						{
							controlButtons[i].Event();
						}
					}
				}
			}
		}
		
		// A close press reaches here only when no tab is open and the pause menu did not consume
		// it.
		if(InputManager.input.GetProcess().IsClose())
		{
			CloseAll();
		}
	}

	public void MainMenuWidget(bool enable)
	{
		// Tweens run only when the widget is active in the hierarchy; otherwise the call does
		// nothing.
		if(mainMenuWidget.gameObject.activeInHierarchy)
		{
			if(enable)
				mainMenuWidget.PlayForward();
			else
				mainMenuWidget.PlayReverse();
		}
	}
}
