// Stand-in for NGUI's NGUITools (activating UI objects, key captions) and RealTime (time that ignores timeScale).
using UnityEngine;

public static class NGUITools
{
	// activates or deactivates the object; activating one whose children are all inactive activates them too
	// (the older way of nesting active states, which NGUI keeps)
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
	}

	// a short caption for a key, as a key-binding screen shows it
	public static string KeyToCaption(KeyCode key)
	{
		string name = key.ToString();
		if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return name.Substring("Alpha".Length);
		if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) return "Num " + name.Substring("Keypad".Length);
		if (key >= KeyCode.UpArrow && key <= KeyCode.LeftArrow) return name.Substring(0, name.Length - "Arrow".Length);
		if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19) return "Pad " + name.Substring("JoystickButton".Length);
		switch (key)
		{
			case KeyCode.None: return "";
			case KeyCode.Return: return "Enter";
			case KeyCode.Escape: return "Esc";
			case KeyCode.Mouse0: return "Left Click";
			case KeyCode.Mouse1: return "Right Click";
			case KeyCode.Mouse2: return "Middle Click";
			case KeyCode.LeftShift: return "L Shift";
			case KeyCode.RightShift: return "R Shift";
			case KeyCode.LeftControl: return "L Ctrl";
			case KeyCode.RightControl: return "R Ctrl";
			case KeyCode.LeftAlt: return "L Alt";
			case KeyCode.RightAlt: return "R Alt";
			default: return name;
		}
	}
}

public static class RealTime
{
	// the last frame's length in real time, whatever Time.timeScale is
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
