// The Unity player's part: loads the boot scene, then plays the player's script one command a line
// (wait, press, hold, down, up, type, mouse, scroll, click, pad, axis, show) and runs the frames.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
			Scenes.Register();
			Engine.LoadScene("GameBoot");
			foreach (string raw in script.Split('\n'))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				Console.WriteLine("> " + line);
				if (!Run(line)) return 2;
				if (Engine.quit) return 0;
			}
			return 0;
		}

		static bool Run(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(words[0].Length).Trim();
			KeyCode key;
			switch (words[0])
			{
				case "wait":
					Frames(Seconds(words[1]));
					return true;
				case "press":
				case "hold":
					if (!Enum.TryParse(words[1], out key)) return Fail("no such key: " + words[1]);
					if (key >= KeyCode.JoystickButton0 && Input.GetJoystickNames().Length == 0) return Fail("no pad is plugged in");
					Input.Press(key);
					Frames(words[0] == "hold" ? Seconds(words[2]) : 1);
					Input.Release(key);
					return true;
				case "down":
				case "up":
					if (!Enum.TryParse(words[1], out key)) return Fail("no such key: " + words[1]);
					if (words[0] == "down") Input.Press(key);
					else Input.Release(key);
					Frames(1);
					return true;
				case "type":
					Input.Type(rest);
					Frames(1);
					return true;
				case "mouse":
					Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
					UICamera.ProcessMouse();
					Frames(1);
					return true;
				case "scroll":
					Input.Scroll(Number(words[1]));
					Frames(1);
					return true;
				case "click":
					// a button of the debug panel (IMGUI, drawn over everything) with that text, else an NGUI widget
					if (!GUILayout.Click(rest) && !UICamera.Click(rest)) return Fail("nothing active is named " + rest);
					Frames(1);
					return true;
				case "pad":
					Input.Plug(rest);
					Frames(1);
					return true;
				case "axis":
					if (Input.GetJoystickNames().Length == 0) return Fail("no pad is plugged in");
					Input.SetAxis(words[1], Number(words[2]));
					Frames(1);
					return true;
				case "show":
					Show(rest);
					return true;
				default:
					return Fail("unknown command: " + words[0]);
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static int Seconds(string s) { return Math.Max(1, (int)Math.Round(Number(s) / Engine.FrameTime)); }

		static bool Fail(string message)
		{
			Console.Error.WriteLine(message);
			return false;
		}

		static void Frames(int count)
		{
			for (int i = 0; i < count && !Engine.quit; i++)
			{
				Engine.Frame();
				Input.NextFrame();
			}
		}

		// the screen, as text: each active object whose name holds the text, with its position and what it shows
		static void Show(string text)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "-- scene {0}, {1:0.00} s", Engine.sceneName, Time.realtimeSinceStartup));
			// the display, the quality it renders at and the cursor, under the names the game sets them by
			if ("Screen".IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0) Console.WriteLine("Screen " + Screen.Describe());
			if ("QualitySettings".IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0) Console.WriteLine("QualitySettings " + QualitySettings.Describe());
			if ("Cursor".IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0) Console.WriteLine("Cursor " + Cursor.Describe());
			// the debug panel's controls (IMGUI), as its last OnGUI pass drew them
			if ("GUILayout".IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
				foreach (GUIControl control in GUILayout.controls) Console.WriteLine("GUILayout " + control);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || go.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) continue;
				string what = string.Join("; ", go.components.Where(c => !(c is Behaviour) || ((Behaviour)c).enabled).Select(c => c.Describe()).Where(d => d != null));
				Console.WriteLine(go.transform.Path() + " " + go.transform.position + (what.Length > 0 ? " " + what : ""));
			}
		}
	}
}
