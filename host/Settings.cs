// Scene "Asura", its settings window as the scene file lays it out: the visual, gameplay, sound and controls tabs
// that the settings menu's buttons open, each row a SettingsButton (by the id and value type the code gives it) or a
// KeyBind (by the action it binds), with its value label, its arrows (LeftClick/RightClick) and the volume sliders;
// the key layouts for the keyboard and for a pad, the control status, the FPS counter and the camera's ambient
// occlusion. The window sits right of the menu (screen pixels from the centre).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const float Column = 600f, Row = 55f;

		// the actions a player can rebind (InputManager.ChangeKey), in the order the tab lists them
		static readonly InputSources.Key[] bindable =
		{
			InputSources.Key.Attack, InputSources.Key.Switch, InputSources.Key.Roll, InputSources.Key.Spell,
			InputSources.Key.MiniMap, InputSources.Key.RuneSelection, InputSources.Key.Inventory,
			InputSources.Key.QuickHeal, InputSources.Key.QuickQuiver, InputSources.Key.Pause,
		};

		static void SettingsScreens(Transform ui, Settings settings, InputManager input, MainMenuUI menu)
		{
			GameObject window = Make("SettingsWindow", ui, false);
			Set(settings, "settingsOpen", window);

			UILabel title = Label("AsuraTitle", menu.transform, "ASURA", 0f, 480f);
			Set(settings, "mainMenuWidget", Fade(title.gameObject, 0f, 1f));
			GameObject fps = Label("FPS", ui, "FPS", 900f, 500f).gameObject;
			fps.SetActive(false);
			Set(settings, "fps", fps);
			Set(settings, "AO", Camera.main.gameObject.AddComponent<SSAOEffect>());

			// visual: the preset by GPU family, the display, the quality switches
			UIScreen visuals = Screen("VisualTab", window.transform, false);
			Set(settings, "visuals", visuals);
			Set(settings, "gpuName", Label("GPU", visuals.transform, "", Column, 400f));
			Set(settings, "lowFamily", new List<string> { "Intel(R) HD Graphics", "GeForce GT " });
			Set(settings, "medFamily", new List<string> { "GeForce GTX 9", "Radeon R9" });
			Set(settings, "highFamily", new List<string> { "GeForce GTX 10", "GeForce RTX", "Radeon RX" });
			var visualRows = new[]
			{
				Setting("Preset", 0, GameSave.DataType.VisualPreset, "Preset", true),
				Setting("Resolution", 7, GameSave.DataType.Resoultion, "Resolution", true),
				Setting("Window", 1, GameSave.DataType.Window, "Windowed"),
				Setting("AntiAliasing", 2, GameSave.DataType.AA, "Anti-aliasing"),
				Setting("AmbientOcclusion", 3, GameSave.DataType.AO, "Ambient occlusion"),
				Setting("Anisotropic", 4, GameSave.DataType.AF, "Anisotropic filtering"),
				Setting("VSync", 5, GameSave.DataType.Vsync, "V-sync"),
				Setting("Bloom", 6, GameSave.DataType.Bloom, "Bloom"),
				Setting("Lighting", 9, GameSave.DataType.LightQuality, "Lighting", true),
				Setting("Shadows", 13, GameSave.DataType.Shadows, "Shadows", true),
				Setting("FPSCap", 17, GameSave.DataType.FPS_Cap, "Frame rate cap", true),
				Setting("VisualDefault", 10, GameSave.DataType.None, "Default"),
				Setting("VisualBack", 11, GameSave.DataType.None, "Back"),
			};
			List<SettingsButton> visualButtons = SettingsRows(visuals.transform, visualRows);
			for (int i = 0; i < visualButtons.Count; i++)
				Set(visualButtons[i], "scrollVal", i / (visualButtons.Count - 1f));
			Set(settings, "visualButtons", visualButtons);
			UIScrollBar scroll = Widget<UISprite>("VisualScroll", visuals.transform, Column + 450f, 0f, 20, 700).gameObject.AddComponent<UIScrollBar>();
			scroll.value = 0f;
			Set(settings, "scroll", scroll);

			// gameplay: the switches a profile keeps (GameSave.GamePlayInit)
			UIScreen gameplay = Screen("GameplayTab", window.transform, false);
			Set(settings, "gameplay", gameplay);
			List<SettingsButton> gameplayButtons = SettingsRows(gameplay.transform, new[]
			{
				Setting("Blood", 8, GameSave.DataType.Blood, "Blood"),
				Setting("CamShake", 12, GameSave.DataType.CamShake, "Camera shake"),
				Setting("Vibration", 14, GameSave.DataType.Vibration, "Vibration"),
				Setting("ShowFPS", 16, GameSave.DataType.FPS, "Show FPS"),
				Setting("GameplayDefault", 15, GameSave.DataType.None, "Default"),
				Setting("GameplayBack", 11, GameSave.DataType.None, "Back"),
			});
			Set(settings, "gameplayButtons", gameplayButtons);

			var controlButtons = new List<OgreButton>();

			// sound: the volumes on sliders, their defaults, back
			UIScreen sound = Screen("SoundTab", window.transform, false);
			Set(settings, "sound", sound);
			List<SettingsButton> volumes = SettingsRows(sound.transform, new[]
			{
				Setting("SFXVolume", 20, GameSave.DataType.SFXVolume, "Sound effects"),
				Setting("BGMVolume", 21, GameSave.DataType.BGMVolume, "Music"),
			});
			UISlider sfx = Slider(volumes[0]);
			UISlider bgm = Slider(volumes[1]);
			controlButtons.AddRange(volumes);
			KeyBind volumeDefault = Bind("SoundDefault", sound.transform, 34, InputSources.Key.None, "Default", 2);
			Set(volumeDefault, "sfx", sfx);
			Set(volumeDefault, "bgm", bgm);
			controlButtons.Add(volumeDefault);
			controlButtons.Add(Bind("SoundBack", sound.transform, 33, InputSources.Key.None, "Back", 3));

			// controls: the scheme's status and name, the keys of the keyboard or of the pad, load, save, default, back
			UIScreen controls = Screen("ControlsTab", window.transform, false);
			Set(settings, "controls", controls);
			UILabel status = Label("ControlStatus", controls.transform, "", Column, 400f);
			UILabel modeStatus = Label("ControlStatus", menu.transform.Find("ControlModeButtons"), "", 0f, 280f);
			Set(input, "status", new List<UILabel> { status, modeStatus });
			controlButtons.Add(Bind("ControlScheme", controls.transform, 91, InputSources.Key.Preset, "Scheme", 0));
			GameObject pcOnly = Make("KeyboardKeys", controls.transform);
			GameObject controllerOnly = Make("PadKeys", controls.transform, false);
			Set(settings, "pcOnly", pcOnly);
			Set(settings, "controllerOnly", controllerOnly);
			foreach (GameObject layout in new[] { pcOnly, controllerOnly })
			{
				for (int i = 0; i < bindable.Length; i++)
				{
					KeyBind bind = Bind(bindable[i].ToString(), layout.transform, 40 + i, bindable[i], bindable[i].ToString(), 1 + i);
					bind.defaultFocus = i == 0;
					controlButtons.Add(bind);
				}
			}
			Set(settings, "pcHighlight", pcOnly.transform.GetChild(0).GetComponent<KeyBind>());
			Set(settings, "controllerHighlight", controllerOnly.transform.GetChild(0).GetComponent<KeyBind>());
			List<SettingsButton> schemes = SettingsRows(controls.transform, new[]
			{
				Setting("LoadScheme", 23, GameSave.DataType.None, "Load"),
				Setting("SaveScheme", 24, GameSave.DataType.None, "Save"),
				Setting("DefaultScheme", 25, GameSave.DataType.None, "Default"),
			}, 1 + bindable.Length);
			controlButtons.AddRange(schemes);
			controlButtons.Add(Bind("ControlsBack", controls.transform, 33, InputSources.Key.None, "Back", 4 + bindable.Length));
			Set(settings, "controlButtons", controlButtons);

			visualButtons[0].defaultFocus = true;
			gameplayButtons[0].defaultFocus = true;
			volumes[0].defaultFocus = true;
		}

		struct SettingRow
		{
			public string name, text;
			public int id;
			public GameSave.DataType type;
			public bool arrows;
		}

		static SettingRow Setting(string name, int id, GameSave.DataType type, string text, bool arrows = false)
		{
			return new SettingRow { name = name, id = id, type = type, text = text, arrows = arrows };
		}

		// a column of settings, from the top, the first one after `skip` rows: each a label with its value beside it
		// (a setting's on/off, level or size), and arrows where left and right step through its values
		static List<SettingsButton> SettingsRows(Transform tab, SettingRow[] rows, int skip = 0)
		{
			var buttons = new List<SettingsButton>();
			for (int i = 0; i < rows.Length; i++)
			{
				float y = 300f - Row * (skip + i);
				SettingsButton button = Button<SettingsButton>(rows[i].name, tab, rows[i].id, rows[i].text, Column, y);
				Set(button, "valueType", rows[i].type);
				Placeholders.Empty(button, "up", "down", "slider", "despPos");
				if (rows[i].type != GameSave.DataType.None)
					Set(button, "value", Label("Value", button.transform, "", 250f, 0f));
				if (rows[i].arrows)
				{
					Arrow(rows[i].name + "Left", button, "LeftClick", 150f);
					Arrow(rows[i].name + "Right", button, "RightClick", 350f);
				}
				buttons.Add(button);
			}
			return buttons;
		}

		static void Arrow(string name, SettingsButton button, string method, float x)
		{
			UISprite arrow = Widget<UISprite>(name, button.transform, x, 0f, 40, 40);
			arrow.gameObject.AddComponent<BoxCollider>();
			arrow.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(button, method));
		}

		// a volume's slider, beside its label
		static UISlider Slider(SettingsButton button)
		{
			UISlider slider = Widget<UISprite>("Slider", button.transform, 250f, 0f, 200, 20).gameObject.AddComponent<UISlider>();
			Set(button, "slider", slider);
			return slider;
		}

		// a key's row: the action's name, and the key bound to it, as a name (keyboard) or the pad's button icon; the
		// scheme's row shows its name; a row that binds nothing (default volumes, back) shows no key
		static KeyBind Bind(string name, Transform tab, int id, InputSources.Key key, string text, int row)
		{
			KeyBind bind = Button<KeyBind>(name, tab, id, text, Column, 300f - Row * row);
			Set(bind, "keyType", key);
			Placeholders.Empty(bind, "up", "down", "despPos");
			if (key == InputSources.Key.None)
			{
				Placeholders.Empty(bind, "keyLabel", "texture");
				return bind;
			}
			Set(bind, "keyLabel", Label(name + "Key", bind.transform, "", 250f, 0f));
			if (key == InputSources.Key.Preset)
			{
				Placeholders.Empty(bind, "texture");
				return bind;
			}
			UISprite icon = Widget<UISprite>("Icon", bind.transform, 250f, 0f, 40, 40);
			icon.alpha = 0f;
			Set(bind, "texture", icon);
			return bind;
		}
	}
}
