/*
 * Fills the continue-game panel from save data when the main menu runs. The level is the saved
 * boss-kill count plus one. That number also picks the preview texture: the first texture in the
 * list whose name contains that number as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Continue : OgreBehaviour 
{
	[SerializeField]
	private UITexture texture;
	[SerializeField, Header("Data")]
	private UILabel levelLabel;
	[SerializeField]
	private UILabel dateLabel;
	[SerializeField]
	private UILabel timeLabel;
	[SerializeField]
	private UILabel nameLabel;

	[SerializeField, Header("Textures")]
	private List<Texture> textureList;

	public override void MainMenuBehaviour()
	{
		Init();
	}

	public void Init()
	{
		// For example, a saved count of 2 gives "Level: 3", and the texture is the first one whose
		// name contains "3".
		int bossKilled = GameSave.LoadIntData(GameSave.DataType.BossKilled) + 1;
		foreach(Texture t in textureList)
		{
			if(t.name.Contains(bossKilled.ToString()))
			{
				texture.mainTexture = t;
				// Matching is by substring, and the first match in list order wins. If nothing
				// matches, the previous texture stays.
				break;
			}
		}

		levelLabel.text = "Level: " + (bossKilled);
		dateLabel.text = "Date: " + GameSave.LoadStrData(GameSave.DataType.Date);
		timeLabel.text = "Time: " + GameSave.LoadStrData(GameSave.DataType.Time);
		nameLabel.text = "Character: " + AsuraStats.stats.GetCharName();
	}
}
