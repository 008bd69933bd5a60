/*
 * A statistics entry for one or two enemy types. It passes the enemy names to AukaadUI as stat
 * names, which decide the unlocked and new display. When selected, it opens the enemy pop-up for
 * the first enemy, but only if the entry is unlocked.
 */
using UnityEngine;

public class EnemyUI : AukaadUI 
{
	[Header("PopUp"), SerializeField]
	private EnemyPopUp popUp;

	[Header("Name"), SerializeField]
	private EnemyEnums.EnemyEnum enemy_name1 = EnemyEnums.EnemyEnum.None;
	[SerializeField]
	private EnemyEnums.EnemyEnum enemy_name2 = EnemyEnums.EnemyEnum.None;

	public override void EnableMore()
	{
		stat_name = enemy_name1.ToString();
		if(enemy_name2 != EnemyEnums.EnemyEnum.None)
		{
			stat_name2 = enemy_name2.ToString();
		}
		else
		{
			// An empty string tells AukaadUI to skip every second-name check.
			stat_name2 = string.Empty;
		}

		base.EnableMore();
	}

	public override void Select()
	{
		base.Select();

		// statTex is active only when AukaadUI found the entry in the save data, so locked entries
		// open no pop-up.
		if(statTex.activeInHierarchy)
		{
			popUp.Open(enemy_name1, transform);
		}
	}

	public override void UnSelect()
	{
		base.UnSelect();

		popUp.Close();
	}
}
