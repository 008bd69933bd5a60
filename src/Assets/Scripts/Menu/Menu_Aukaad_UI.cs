/*
 * Base button for statistics entries. Subclasses set stat_name, and optionally stat_name2, before
 * calling EnableMore. The entry shows its stat graphic when a name is found in the killed-enemies,
 * weapon or armor save lists, and a placeholder otherwise. It shows a "new" badge while a
 * Stats_New entry exists, and DisableMore clears that entry. Selecting the entry tells
 * AukaadScreen which button is current and where to scroll. Update processes input only for that
 * current button.
 */
using UnityEngine;

public class AukaadUI : OgreButton
{
	protected string stat_name;
	/// <summary>
	/// Optional second name. An empty string means it is not used, so the second-name checks are
	/// skipped.
	/// </summary>
	protected string stat_name2;
	[SerializeField, Header("UI")]
	protected GameObject newObject;
	[SerializeField]
	protected GameObject noneTex;
	[SerializeField]
	protected GameObject statTex;

	[Header("Slider"), SerializeField]
	private float destPos;

	[SerializeField, Header("Aukaad")]
	private AukaadScreen aukaadScreen;

	public override void EnableMore()
	{
		base.EnableMore();

		if(GameSave.FetchData(stat_name, GameSave.DataType.EnemiesKilled)
			|| GameSave.FetchData(stat_name, GameSave.DataType.WeaponProgress)
			|| GameSave.FetchData(stat_name, GameSave.DataType.ArmorProgress))
		{
			EnableStat(true);
		}
		else
		{
			EnableStat(false);
		}

		// When a second name is set, its check runs after the first and sets the final stat
		// visibility.
		if(stat_name2 != string.Empty)
		{
			if(GameSave.FetchData(stat_name2, GameSave.DataType.EnemiesKilled)
				|| GameSave.FetchData(stat_name2, GameSave.DataType.WeaponProgress)
				|| GameSave.FetchData(stat_name2, GameSave.DataType.ArmorProgress))
			{
				EnableStat(true);
			}
			else
			{
				EnableStat(false);
			}
		}

		NewCheck();
	}

	public override void DisableMore()
	{
		base.DisableMore();
		// Leaving the screen clears the Stats_New marker, so the badge is hidden the next time the
		// entry is shown.
		GameSave.RemoveData(stat_name, GameSave.DataType.Stats_New);

		if(stat_name2 != string.Empty)
		{
			GameSave.RemoveData(stat_name2, GameSave.DataType.Stats_New);
		}

		NewCheck();
	}

	private void EnableStat(bool enable)
	{
		statTex.SetActive(enable);
		noneTex.SetActive(!enable);
	}

	private void NewCheck()
	{
		if(GameSave.FetchData(stat_name, GameSave.DataType.Stats_New))
		{
			newObject.SetActive(true);
		}
		else
		{
			newObject.SetActive(false);
		}

		// As with the stat check, the second name's result sets the final badge state when it is
		// present.
		if(stat_name2 != string.Empty)
		{
			if(GameSave.FetchData(stat_name2, GameSave.DataType.Stats_New))
			{
				newObject.SetActive(true);
			}
			else
			{
				newObject.SetActive(false);
			}
		}
	}

	public override void Select()
	{
		base.Select();

		aukaadScreen.SetCurrentID(buttonID);
		aukaadScreen.SetScroll(destPos);
	}

	public override void Update()
	{
		// Only the selected entry handles input. Other entries return without doing anything.
		if(aukaadScreen.GetCurrentID() == buttonID)
		{
			ProcessInput();
		}
	}
}
