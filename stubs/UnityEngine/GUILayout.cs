// Stand-in for Unity's immediate-mode GUILayout (the developers' debug panels): each frame's OnGUI pass is kept as
// a list of its controls (labels, buttons, toolbars) that the host can show; a button or toolbar entry the host
// asked to click answers true (or its index) in the next pass. Layout (sizes, areas, scrolling) draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	// a control of an OnGUI pass, as the host lists it
	internal sealed class GUIControl
	{
		internal string kind;
		internal string[] texts;
		internal int selected = -1;

		public override string ToString()
		{
			var shown = new List<string>();
			for (int i = 0; i < texts.Length; i++) shown.Add(i == selected ? "[" + texts[i] + "]" : texts[i]);
			return kind + " " + string.Join(" | ", shown);
		}
	}

	public static class GUILayout
	{
		// the controls of the last whole pass, and of the one being made
		internal static List<GUIControl> controls = new List<GUIControl>();
		static List<GUIControl> making = new List<GUIControl>();

		static string click;
		static bool clickUsed;

		// the host clicks the button (or toolbar entry) with that text: it answers in the next pass. False when the
		// last pass showed no such control.
		internal static bool Click(string text)
		{
			foreach (GUIControl c in controls)
				if (c.kind != "label" && System.Array.IndexOf(c.texts, text) >= 0)
				{
					click = text;
					clickUsed = false;
					return true;
				}
			return false;
		}

		internal static void BeginPass() { making = new List<GUIControl>(); }

		internal static void EndPass()
		{
			controls = making;
			click = null;
		}

		static bool Clicked(string text)
		{
			if (click == null || clickUsed || click != text) return false;
			clickUsed = true;
			return true;
		}

		static void Add(string kind, string[] texts, int selected)
		{
			making.Add(new GUIControl { kind = kind, texts = texts, selected = selected });
		}

		public static void Label(string text, params GUILayoutOption[] options) { Add("label", new[] { text }, -1); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Add("button", new[] { text }, -1);
			return Clicked(text);
		}

		// the selected entry, or the one clicked; the list shows the selected entry in brackets
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
				if (Clicked(texts[i])) selected = i;
			Add("toolbar", (string[])texts.Clone(), selected);
			return selected;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }

		// empty room between controls: nothing to keep
		public static void Space(float pixels) { }

		// nothing is drawn, so nothing scrolls: the position stays as given
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}
}
