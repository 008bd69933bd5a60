// Stand-in for NGUI's UICamera (the UI's mouse events), UIEventTrigger and UIAnchor. The UI is laid out in screen
// pixels from the screen's centre, so the mouse finds the widget under it by plain rectangles: a widget's rect is
// its position plus or minus half its width and height. Only active objects with a widget and an enabled collider
// take the mouse; the topmost is the one drawn last (higher panel depth, then higher widget depth, then made later).
// It sends OnHover(bool) as the mouse enters and leaves them, OnPress(true) to the one under the mouse as the left
// button goes down and OnPress(false) to it as the button comes up, and OnSelect(bool) and OnClick on a click.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mHover;
	static GameObject mSelected;
	static GameObject mPressed;

	// the object the last click (or the game) selected; it gets OnSelect(false) when it loses the selection
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject was = mSelected;
			mSelected = value;
			if (was != null) Notify(was, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	// the UI camera that draws objects of that layer
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.activeInHierarchy || go.layer != layer) continue;
			UICamera cam = go.GetComponent<UICamera>();
			if (cam != null && cam.enabled) return cam;
		}
		return null;
	}

	// the mouse is looked for again every frame, as the UI under it changes
	void Update()
	{
		ProcessMouse();
		if (Input.GetMouseButtonDown(0))
		{
			mPressed = mHover;
			Notify(mPressed, "OnPress", true);
		}
		else if (mPressed != null && !Input.GetMouseButton(0))
		{
			GameObject was = mPressed;
			mPressed = null;
			Notify(was, "OnPress", false);
		}
	}

	// hovers the object under the mouse: OnHover(false) to the one it left, OnHover(true) to the new one
	internal static void ProcessMouse()
	{
		GameObject now = ObjectUnder(Input.mousePosition);
		if (mHover != null && !mHover.activeInHierarchy) mHover = null;
		if (now == mHover) return;
		GameObject was = mHover;
		mHover = now;
		if (was != null) Notify(was, "OnHover", false);
		if (now != null) Notify(now, "OnHover", true);
	}

	// clicks the active object of that name (one that takes the mouse first): it becomes the selected object and
	// its scripts get OnClick; false when nothing active has that name
	internal static bool Click(string name)
	{
		GameObject target = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.activeInHierarchy || go.name != name) continue;
			if (TakesMouse(go))
			{
				target = go;
				break;
			}
			if (target == null) target = go;
		}
		if (target == null) return false;
		selectedObject = target;
		Notify(target, "OnClick");
		return true;
	}

	// sends the message to every script on the object, as Unity's SendMessage does
	static void Notify(GameObject go, string message, params object[] args)
	{
		if (go == null || !go.activeInHierarchy) return;
		foreach (Component c in go.components.ToArray())
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed) Engine.Send(mb, message, args);
		}
	}

	static bool TakesMouse(GameObject go)
	{
		Collider col = go.GetComponent<Collider>();
		return col != null && col.enabled && go.GetComponent<UIWidget>() != null;
	}

	static GameObject ObjectUnder(Vector3 mouse)
	{
		float x = mouse.x - Screen.width * 0.5f;
		float y = mouse.y - Screen.height * 0.5f;
		UIWidget top = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.activeInHierarchy || !TakesMouse(go)) continue;
			UIWidget w = go.GetComponent<UIWidget>();
			Vector3 p = go.transform.position;
			if (x < p.x - w.width * 0.5f || x > p.x + w.width * 0.5f || y < p.y - w.height * 0.5f || y > p.y + w.height * 0.5f) continue;
			if (top == null || DrawnAfter(w, top)) top = w;
		}
		return top != null ? top.gameObject : null;
	}

	static bool DrawnAfter(UIWidget a, UIWidget b)
	{
		int pa = PanelDepth(a.transform), pb = PanelDepth(b.transform);
		if (pa != pb) return pa > pb;
		if (a.mDepth != b.mDepth) return a.mDepth > b.mDepth;
		return a.instanceId > b.instanceId;
	}

	static int PanelDepth(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel.depth;
		}
		return 0;
	}
}

// keeps an object at a side or corner of the screen; the UI camera's own anchor holds the screen's HUD
public class UIAnchor : MonoBehaviour { }

// the event delegates a widget calls as the mouse comes over it and leaves it, presses it and lets it go
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void OnHover(bool over)
	{
		foreach (EventDelegate d in over ? onHoverOver : onHoverOut) d.Execute();
	}

	void OnPress(bool pressed)
	{
		foreach (EventDelegate d in pressed ? onPress : onRelease) d.Execute();
	}
}
