using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	// through the host, and the rule the controls rest on (in this process, on the game's own code)
	[Collection("Game")]
	public class SettingsTests
	{
		/// <summary>
		/// past the first two screens with Space
		/// </summary>
		const string Boot = "wait 0.5\npress Space\nwait 1.2\npress Space\nwait 1\n";
		/// <summary>
		/// a new profile typed in and confirmed
		/// </summary>
		const string NewProfile = "press Return\nwait 0.3\ntype Arjun\nwait 0.1\npress Return\nwait 0.5\npress Return\nwait 1.5\n";

		static string Lines(params string[] lines) { return string.Join("\n", lines) + "\n"; }

		// the window mode, resolution, shadows and music volume changed in the tabs are applied to the screen,
		// the quality and the music, saved, and applied again when the next start picks the profile
		[Fact]
		public void SettingsAreAppliedSavedAndAppliedAgainAtTheNextStart()
		{
			string save = HostRun.NewSaveFolder();
			HostRun first = HostRun.Play(Boot + NewProfile + Lines(
				"click Settings", "wait 0.5", "click Visual", "wait 0.5",
				"click Window", "wait 0.3", "click ResolutionLeft", "wait 0.3", "click ShadowsLeft", "wait 0.3",
				"show Value", "show Screen", "show QualitySettings",
				"click VisualBack", "wait 0.5", "click Sound", "wait 0.5",
				"press DownArrow", "wait 0.2", "press DownArrow", "wait 0.2", "hold LeftArrow 0.6", "wait 0.2", "show Music",
				"click SoundBack", "wait 0.5", "click SettingsBack", "wait 0.5", "click Quit", "wait 1"), save);
			Assert.Contains("Window/Value (850.0, 190.0, 0.0) text \"On\"", first.After("show Value"));
			// changing the shadows turns the preset to Custom
			Assert.Contains("Preset/Value (850.0, 300.0, 0.0) text \"Custom\"", first.After("show Value"));
			// one step left on the resolution gave 1600x900, in a window
			Assert.Contains("Screen 1600x900 windowed", first.After("show Screen"));
			Assert.Contains("QualitySettings level 1,", first.After("show QualitySettings"));
			Assert.Contains("Music (0.0, 0.0, 0.0) playing MainMenuTheme at volume 0.40", first.After("show Music"));
			Assert.Contains("Application.Quit", first.Output);

			// Return picks the profile saved by the first start
			HostRun second = HostRun.Play(Boot + Lines("press Return", "wait 2", "show Screen", "show QualitySettings", "show Music"), save);
			Assert.Contains("Screen 1600x900 windowed", second.After("show Screen"));
			Assert.Contains("QualitySettings level 1,", second.After("show QualitySettings"));
			Assert.Contains("playing MainMenuTheme at volume 0.40", second.After("show Music"));
		}

		// the attack key is rebound, a key that another action holds swaps the two, the scheme is saved and
		// found at the next start, where an unsaved change is dropped by "load" and "default" restores the preset;
		// a pad plugged in and pressed is detected, and the pad scheme is what the next start begins with
		[Fact]
		public void KeysAreReboundSavedAndRestoredAndThePadIsDetected()
		{
			string save = HostRun.NewSaveFolder();
			HostRun first = HostRun.Play(Boot + NewProfile + Lines(
				"click Settings", "wait 0.5", "click Controls", "wait 0.5", "click KeyboardControls", "wait 0.5",
				"show ControlSchemeKey",
				"click Attack", "wait 0.3", "show PressAKey", "press K", "wait 0.3",
				"click Roll", "wait 0.3", "press R", "wait 0.3", "show Key",
				"click SaveScheme", "wait 0.5",
				"pad Xbox 360 Controller", "wait 1.1", "press JoystickButton3", "wait 0.5", "show ControlStatus", "show Layout"), save);
			Assert.Contains("text \"Classic\"", first.After("show ControlSchemeKey"));
			Assert.Contains("PressAKey (0.0, 0.0, 0.0) text \"Press a key\"", first.After("show PressAKey"));
			string keys = first.After("show Key");
			Assert.Contains("AttackKey (850.0, 245.0, 0.0) text \"K\"", keys);
			Assert.Contains("RollKey (850.0, 135.0, 0.0) text \"R\"", keys);
			Assert.Contains("SwitchKey (850.0, 190.0, 0.0) text \"L Shift\"", keys);
			Assert.Contains("ControlSchemeKey (850.0, 300.0, 0.0) text \"Custom\"", keys);
			Assert.Contains("ControlStatus (0.0, 280.0, 0.0) text \"Controller Enabled\"", first.After("show ControlStatus"));
			Assert.Contains("XboxLayout", first.After("show Layout"));

			HostRun second = HostRun.Play(Boot + Lines(
				"show PadHints", "press Return", "wait 2",
				"click Settings", "wait 0.5", "click Controls", "wait 0.5", "show ControlStatus", "click KeyboardControls", "wait 0.5",
				"show AttackKey",
				"click Attack", "wait 0.3", "press J", "wait 0.3", "click LoadScheme", "wait 0.5",
				"click KeyboardControls", "wait 0.5", "show Attack",
				"click DefaultScheme", "wait 0.3", "show Key"), save);
			Assert.Contains("PadHints (0.0, -380.0, -1000.0) text \"A: pick\"", second.After("show PadHints"));
			Assert.Contains("ControlStatus (0.0, 280.0, 0.0) text \"Keyboard Enabled\"", second.After("show ControlStatus"));
			Assert.Contains("AttackKey (850.0, 245.0, 0.0) text \"K\"", second.After("show AttackKey"));
			Assert.Contains("AttackKey (850.0, 245.0, 0.0) text \"K\"", second.After("show Attack"));
			keys = second.After("show Key");
			Assert.Contains("AttackKey (850.0, 245.0, 0.0) text \"Space\"", keys);
			Assert.Contains("RollKey (850.0, 135.0, 0.0) text \"L Shift\"", keys);
			Assert.Contains("ControlSchemeKey (850.0, 300.0, 0.0) text \"Classic\"", keys);
		}

		static void Field(object target, string name, object value)
		{
			// DeclaredOnly finds only a type's own fields, so each base type is searched in turn,
			// which reaches a base's private fields; a name found nowhere sets nothing
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
		}

		// the input manager with its parts, the settings it reports to and the data it reads the presets from
		static InputManager Controls()
		{
			InputManager input = null;
			Game.Load(() =>
			{
				new GameObject("XMLManager").AddComponent<XMLManager>();
				Settings settings = new GameObject("Settings").AddComponent<Settings>();
				settings.enabled = false;
				Field(settings, "controlButtons", new List<OgreButton>());
				GameObject tab = new GameObject("ControlsTab");
				tab.SetActive(false);
				Field(settings, "controls", tab.AddComponent<UIScreen>());
				input = new GameObject("InputManager").AddComponent<InputManager>();
				Field(input, "inputProcess", new InputProcess());
				Field(input, "inputDetect", new InputDetection());
				Field(input, "inputAxis", new InputAxis());
				GameObject enterKey = new GameObject("PressAKey");
				enterKey.SetActive(false);
				Field(input, "enterKey", enterKey);
				Field(input, "status", new List<UILabel>());
			});
			// the profile is set once the objects exist, then a tenth of a second of frames before
			// use
			GameSave.SetProfile("Profile1");
			Game.Frames(0.1f);
			return input;
		}

		static void Rebind(InputManager input, InputSources.Key action, KeyCode key)
		{
			input.NewKey(action);
			// 0.2 seconds waiting for a key before it goes down; the press and the release each
			// get their own frame
			input.EnterKey(true);
			Game.Frames(0.2f);
			Input.Press(key);
			Game.Frames(0.02f);
			Input.Release(key);
			Game.Frames(0.02f);
		}

		static bool Attacks(InputProcess process, KeyCode key)
		{
			Input.Press(key);
			// read in the frame the key went down; NextFrame after the release so the next call
			// starts with no key held
			bool attacks = process.IsAttacking();
			Input.Release(key);
			Input.NextFrame();
			return attacks;
		}

		// an action answers to the key it is bound to, and only to it
		[Fact]
		public void AReboundActionAnswersToItsNewKeyOnly()
		{
			InputManager input = Controls();
			InputProcess process = input.GetProcess();
			Assert.True(Attacks(process, KeyCode.Space));

			Rebind(input, InputSources.Key.Attack, KeyCode.K);
			Assert.True(Attacks(process, KeyCode.K));
			Assert.False(Attacks(process, KeyCode.Space));

			// the roll takes the attack's key: the attack gets the roll's old one
			Rebind(input, InputSources.Key.Roll, KeyCode.K);
			// the attack got LeftShift, the roll's old key
			Assert.True(Attacks(process, KeyCode.LeftShift));
			Assert.False(Attacks(process, KeyCode.K));

			// Return and the mouse buttons are kept for the menus
			Rebind(input, InputSources.Key.Attack, KeyCode.Return);
			// Return is refused, so the attack keeps LeftShift
			Assert.True(Attacks(process, KeyCode.LeftShift));
		}
	}
}
