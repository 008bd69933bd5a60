// Stand-in for NGUI's controls (UIProgressBar, UISlider, UIScrollBar, UIScrollView, UIInput, TypewriterEffect, UIButton):
// they keep their state (a bar's value, a field's text, how much of a label is revealed) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField]
	UIWidget mFG;
	[SerializeField]
	float mValue = 1f;

	// how full the bar is, 0 to 1
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	// the widget that draws the filled part
	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { mFG = value; }
	}

	internal override string Describe() { return "value " + mValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

// a panel whose content the player scrolls up and down
public class UIScrollView : MonoBehaviour
{
	// how far the content moves for one unit of the mouse wheel, in pixels
	const float WheelStep = 100f;

	// the mouse wheel's turn: a positive delta (wheel up) moves the content down, towards its top
	public void Scroll(float delta)
	{
		transform.localPosition -= new Vector3(0f, delta * WheelStep, 0f);
	}
}

// a text field: while it is the selected object it takes what the player types
public class UIInput : MonoBehaviour
{
	// the label that shows the field's text (this object's own label if the scene names none)
	[SerializeField]
	UILabel label;
	[SerializeField]
	string mValue = "";

	static UIInput selection;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (Label() != null) Label().text = mValue;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	UILabel Label()
	{
		if (label == null) label = GetComponent<UILabel>();
		return label;
	}

	// UICamera tells the object when it gains or loses the selection
	void OnSelect(bool selected)
	{
		if (selected) selection = this;
		else if (selection == this) selection = null;
	}

	void Update()
	{
		if (!isSelected) return;
		string text = mValue;
		if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
		foreach (char c in Input.typed)
			if (c >= ' ') text += c;
		if (text != mValue) value = text;
	}
}

// reveals its label's text a few characters at a time, from when it is enabled or reset
public class TypewriterEffect : MonoBehaviour
{
	[SerializeField]
	int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText = "";
	int mOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	// what the scene wires to the end of the typing
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// still revealing
	public bool isActive { get { return mActive; } }

	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
		Update();
	}

	// shows the whole text at once
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (mReset) return;
		mOffset = mFullText.Length;
		mLabel.text = mFullText;
	}

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if (!mActive) return;
		float now = Time.realtimeSinceStartup;
		if (mReset)
		{
			mReset = false;
			mOffset = 0;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
			mNextChar = now;
		}
		while (mOffset < mFullText.Length && mNextChar <= now)
		{
			mOffset++;
			mNextChar += 1f / Mathf.Max(1f, charsPerSecond);
		}
		if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
		if (mOffset < mFullText.Length) return;
		mActive = false;
		foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
	}
}

// a button whose clicks call what the scene wires to it
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		foreach (EventDelegate d in onClick.ToArray()) d.Execute();
	}
}
