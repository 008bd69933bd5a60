/*
 * A codex button for one rune. The rune is resolved by name from whichever of the four
 * class-specific fields is not None. When enabled, it shows the rune's sprite and colour if the
 * rune is unlocked, and a placeholder otherwise. Selecting it opens the rune pop-up and reports
 * its ID and scroll target to CodexManager. Disabling it clears its codex "new" entry and
 * refreshes the manager's counters. Update handles input only while this button is the selected
 * one.
 */
using UnityEngine;

public class CodexUI : OgreButton 
{
	[SerializeField, Header("Rune")]
	private HackManager.WarriorType warrior;
	[SerializeField]
	private HackManager.RangeType ranger;
	[SerializeField]
	private HackManager.MageType mage;
	[SerializeField]
	private HackManager.PaladinType paladin;
	/// <summary>
	/// Resolved in EnableMore from the first non-None class field. It stays unchanged after that
	/// because resolving runs only while it is None.
	/// </summary>
	private RuneManager.RuneType rune;

	[SerializeField, Header("UI")]
	private GameObject newObject;
	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private UISprite BGsprite;

	[SerializeField]
	private Transform popPos;
	[SerializeField]
	private RuneScreenPopUp runePop;

	[Header("Slider"), SerializeField]
	private float destPos;
	private bool isVisible;

	public override void EnableMore()
	{
		base.EnableMore();

		if(rune == RuneManager.RuneType.None)
		{
			if(warrior != HackManager.WarriorType.None)
			{
				// The rune is found by matching enum names. Enum.Parse throws if RuneType has no
				// member with the same name.
				rune = (RuneManager.RuneType)System.Enum.Parse(typeof(RuneManager.RuneType), warrior.ToString());
			}
			else if(ranger != HackManager.RangeType.None)
			{
				rune = (RuneManager.RuneType)System.Enum.Parse(typeof(RuneManager.RuneType), ranger.ToString());
			}
			else if(mage != HackManager.MageType.None)
			{
				rune = (RuneManager.RuneType)System.Enum.Parse(typeof(RuneManager.RuneType), mage.ToString());
			}
			else if(paladin != HackManager.PaladinType.None)
			{
				rune = (RuneManager.RuneType)System.Enum.Parse(typeof(RuneManager.RuneType), paladin.ToString());
			}
		}

		// Stored so that Select opens the pop-up only for unlocked runes.
		isVisible = RuneManager.rManager.IsRuneUnlocked(rune);
		// The colour is applied to both sprites whether the rune is locked or not. Only the sprite
		// name depends on whether it is unlocked.
		BGsprite.color = StatsScreen.stats.GetColor(rune);
		sprite.color = StatsScreen.stats.GetColor(rune);
		if(isVisible)
		{
			sprite.spriteName = RuneManager.rManager.FetchRuneDataStr(rune.ToString(), "texture");
		}
		else
		{
			sprite.spriteName = "NoneTex";
		}

		NewCheck();
	}

	public override void DisableMore()
	{
		base.DisableMore();

		// Removes this rune from the codex "new" list, then refreshes this badge and the manager's
		// counts and markers so they match the save.
		GameSave.RemoveData(rune.ToString(), GameSave.DataType.RuneCodex);
		NewCheck();
		CodexManager.manager.Init();
	}

	private void NewCheck()
	{
		if(RuneManager.rManager.IsCodexNew(rune))
		{
			newObject.SetActive(true);
		}
		else
		{
			newObject.SetActive(false);
		}
	}

	public override void Select()
	{
		base.Select();

		if(isVisible)
		{
			runePop.OpenRune(this);
		}

		CodexManager.manager.SetCurrentID(buttonID);
		CodexManager.manager.SetScroll(destPos);
	}

	public override void UnSelect()
	{
		base.UnSelect();

		runePop.Off();
	}

	/// <summary>
	/// popPos is the anchor the rune pop-up uses for placement.
	/// </summary>
	public Transform GetTrans()
	{
		return popPos;
	}

	public Vector3 GetPosition()
	{
		return popPos.position;
	}

	public RuneManager.RuneType GetRune()
	{
		return rune;
	}

	public override void Update()
	{
		if(CodexManager.manager.GetCurrentID() == buttonID)
		{
			ProcessInput();
		}
	}
}
