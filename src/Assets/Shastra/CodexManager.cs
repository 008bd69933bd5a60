/*
 * Manages the rune codex screen and is reached through the static manager set in Awake. Init
 * counts saved rune progress entries and shows them as a count out of 82 and as a slider fraction.
 * It also turns on the "new" markers when the rune-codex or Stats_New save lists have entries.
 * CodexUI buttons report their ID and scroll target through SetCurrentID and SetScroll, and call
 * Init again when they are disabled. Scroll works the same way as the Aukaad screen: the mouse
 * wheel in mouse mode, otherwise easing toward the selected button's target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CodexManager : OgreBehaviour 
{
	/// <summary>
	/// Singleton reference, assigned in Awake. CodexUI buttons reach the manager through it.
	/// </summary>
	public static CodexManager manager;

	[SerializeField, Header("Buttons")]
	private List<CodexUI> codexButtons;

	/// <summary>
	/// ID of the selected CodexUI. Each button processes input only when this matches its own ID.
	/// </summary>
	private int selectionID;

	[Header("Slider"), SerializeField]
	private UIScrollBar scrollBar;

	[Header("Rune Prpogress"), SerializeField]
	private List<UISlider> runeProgress;
	[SerializeField]
	private UILabel runeText;

	[SerializeField, Header("Shastra New")]
	private GameObject shastraNew;
	[SerializeField, Header("New")]
	private GameObject newGo;
	private float runeVal;

	private float dest;
	private float mouseScroll = 0f;

	private void Awake()
	{
		manager = this;
	}

	public override void MainMenuBehaviour()
	{
		Init();
	}

	public int GetCurrentID()
	{
		return selectionID;
	}

	public void SetCurrentID(int id)
	{
		selectionID = id;
	}

	public void SetScroll(float _val)
	{
		dest = _val;
	}

	private bool IsNewStats()
	{
		List<string> _data = new List<string>();
		// A list counts as having something new when the colon-separated save string has at least
		// one non-empty entry.
		_data = GameSave.LoadStrData(GameSave.DataType.Stats_New).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
		return _data.Count > 0;
	}

	private bool IsNewRune()
	{
		List<string> _data = new List<string>();
		_data = GameSave.LoadStrData(GameSave.DataType.RuneCodex).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
		return _data.Count > 0;
	}

	public override void Update()
	{
		Scroll();
	}

	public void Init()
	{
		// runeVal is a float, so the slider division below uses floating-point division. For
		// example, 41 entries give "41/82" and a value of 0.5.
		runeVal = GameSave.LoadStrData(GameSave.DataType.RuneProgress).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
		runeText.text = runeVal + "/" + "82";
		foreach(UISlider s in runeProgress)
		{
			s.value = runeVal / 82f;
		}

		shastraNew.SetActive(IsNewRune());
		newGo.SetActive(IsNewStats());
	}

	private void Scroll()
	{
		if(InputManager.input.GetPCControl() == InputSources.PCControl.Mouse)
		{
			// Wheel input is ignored while the left button is held, so the wheel does not compete
			// with dragging the scrollbar.
			if(!InputManager.input.GetProcess().IsLeftClick(false))
			{
				float s = InputManager.input.GetAxis().GetMouseScroll();
				if(s > 0)
				{
					mouseScroll = scrollBar.value - 0.1f;
				}
				else if(s < 0)
				{
					mouseScroll = scrollBar.value + 0.1f;
				}
				
				mouseScroll = Mathf.Clamp01(mouseScroll);
				scrollBar.value = Mathf.Lerp(scrollBar.value, mouseScroll, Time.deltaTime * 10f);
			}
		}
		else
		{
			// Non-mouse mode eases toward the selected button's target, at a slower rate than the
			// wheel. mouseScroll follows the bar, so switching to the mouse does not cause a jump.
			scrollBar.value = Mathf.Lerp(scrollBar.value, dest, Time.deltaTime * 2f);
			mouseScroll = scrollBar.value;
		}
	}
}
