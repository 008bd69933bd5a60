// Stand-in for Unity's UnityEngine.Input and KeyCode: the keyboard, mouse and pad state, fed by the host's script.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly List<string> joysticks = new List<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		static Vector3 mouse, lastMouse;
		static float scroll;

		public static Vector3 mousePosition
		{
			get { return mouse; }
			internal set { mouse = value; }
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		// the keyboard's and the mouse's axes, as the project's input settings name them; the pad's axes, where the pad is now
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal") return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
			// the mouse's move this frame
			if (axisName == "MouseX") return (mouse.x - lastMouse.x) * 0.1f;
			if (axisName == "MouseY") return (mouse.y - lastMouse.y) * 0.1f;
			if (axisName == "Mouse ScrollWheel") return scroll;
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		static float Pair(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		public static string[] GetJoystickNames() { return joysticks.ToArray(); }

		// ---- fed by the host, between frames

		internal static void Press(KeyCode key)
		{
			if (held.Add(key)) down.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
		}

		// a pad plugged in under its name; none (empty) unplugs it, which lets go of its axes
		internal static void Plug(string pad)
		{
			joysticks.Clear();
			axes.Clear();
			if (pad.Length > 0) joysticks.Add(pad);
		}

		// an axis of the pad (a stick, the d-pad, a trigger) held at a value until it is set again
		internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		// the mouse wheel turned this frame
		internal static void Scroll(float amount) { scroll = amount; }

		// what the player typed this frame
		internal static string typed = "";

		internal static void Type(string text) { typed = text; }

		internal static void NextFrame()
		{
			lastMouse = mouse;
			scroll = 0f;
			typed = "";
			down.Clear();
			up.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350
	}
}
