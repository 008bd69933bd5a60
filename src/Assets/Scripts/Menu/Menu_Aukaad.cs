/*
 * Drives a statistics screen. EnableMore fills the labels from saved data, and Update scrolls the
 * list. The save lists are colon-separated strings, so each count is the number of non-empty
 * entries. Those counts are shown against fixed totals. AukaadUI buttons call SetCurrentID and
 * SetScroll when selected. In controller mode the scrollbar eases toward that destination; in
 * mouse mode the wheel moves it instead.
 */
using UnityEngine;
using System.Linq;

public class AukaadScreen : OgreBehaviour 
{
	[SerializeField, Header("Scroll")]
	private UIScrollBar scroll;
	/// <summary>
	/// Scroll target that the selected AukaadUI button sets. It is used only when the input device
	/// is not the mouse.
	/// </summary>
	private float dest;
	/// <summary>
	/// Mouse-wheel target. In non-mouse mode it keeps following the scrollbar, so switching to the
	/// mouse starts from where the list already is.
	/// </summary>
	private float mouseScroll = 0f;
	/// <summary>
	/// ID of the selected AukaadUI button. Each button compares this with its own ID to decide
	/// whether it handles input.
	/// </summary>
	private int selectionID;

#region Label
	[SerializeField, Header("Labels")]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel progressionLabel;
	[SerializeField]
	private UILabel deathCountLabel;
	[SerializeField]
	private UILabel enemiesKilledLabel;
	[SerializeField]
	private UILabel completedLabel;
	[SerializeField]
	private UILabel bossesKilledLabel;
	[SerializeField]
	private UILabel champsKilledLabel;
	[SerializeField]
	private UILabel itemsLabel;
	[SerializeField]
	private UILabel weaponsLabel;
	[SerializeField]
	private UILabel armorsLabel;
	[SerializeField]
	private UILabel devaLabel;
	[SerializeField]
	private UILabel vanaraLabel;
	[SerializeField]
	private UILabel hathiraLabel;
	[SerializeField]
	private UILabel nagaLabel;
#endregion

	[SerializeField]
	private float speed = 0.5f;

	public override void EnableMore()
	{
		UpdateStats();
	}

	private void UpdateStats()
	{
		nameLabel.text = EventList.eventList.GetPlayerName();

		progressionLabel.text = GameSave.GetCurrentProgression();
		enemiesKilledLabel.text = GameSave.LoadIntData(GameSave.DataType.Stats_TotalEnemies) + string.Empty;
		deathCountLabel.text = GameSave.LoadIntData(GameSave.DataType.Stats_DeathCount) + string.Empty;
		completedLabel.text = GameSave.LoadIntData(GameSave.DataType.Stats_Completions) + string.Empty;
		// RemoveEmptyEntries means a trailing colon or an empty save string adds nothing. For
		// example, "a:b:" counts as 2 and "" counts as 0.
		bossesKilledLabel.text = GameSave.LoadStrData(GameSave.DataType.BossesKilled).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 12";
		champsKilledLabel.text = GameSave.LoadStrData(GameSave.DataType.ChampsKilled).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 9";

		int wep = GameSave.LoadStrData(GameSave.DataType.WeaponProgress).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count;
		int arm = GameSave.LoadStrData(GameSave.DataType.ArmorProgress).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count;

		// The combined total of 98 is the weapon total (57) plus the armor total (41).
		itemsLabel.text = (wep + arm) + " / 98";
		weaponsLabel.text = wep + " / 57";
		armorsLabel.text = arm + " / 41";
		
		devaLabel.text = GameSave.LoadStrData(GameSave.DataType.Stats_Deva).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 23";
		vanaraLabel.text = GameSave.LoadStrData(GameSave.DataType.Stats_Vanara).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 12";
		hathiraLabel.text = GameSave.LoadStrData(GameSave.DataType.Stats_Hathira).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 8";
		nagaLabel.text = GameSave.LoadStrData(GameSave.DataType.Stats_Naga).Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList().Count
			+ " / 6";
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

	public override void Update()
	{
		if(InputManager.input.GetPCControl() == InputSources.PCControl.Mouse)
		{
			// Wheel scrolling is skipped while the left button is held, so it does not compete
			// with dragging the scrollbar.
			if(!InputManager.input.GetProcess().IsLeftClick(false))
			{
				float s = InputManager.input.GetAxis().GetMouseScroll();
				// Each wheel notch moves the target 0.1 from the current value. With no wheel
				// input, the last target is kept and the bar keeps easing toward it.
				if(s > 0)
				{
					mouseScroll = scroll.value - 0.1f;
				}
				else if(s < 0)
				{
					mouseScroll = scroll.value + 0.1f;
				}
				
				mouseScroll = Mathf.Clamp01(mouseScroll);
				scroll.value = Mathf.Lerp(scroll.value, mouseScroll, Time.deltaTime * 10f);
			}
		}
		else
		{
			scroll.value = Mathf.Lerp(scroll.value, dest, Time.deltaTime * 2f);
			mouseScroll = scroll.value;
		}
	}
}
