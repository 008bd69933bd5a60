/*
 * Shows a pop-up when a new boss or champion is unlocked, and hides it again. BossUnlockPopUp gets
 * the boss from FloorManager. ChampUnlockPopUp uses a champion that SetChampName must have stored
 * first. Both fill the header, texture and name label, then call Load, which puts the game into
 * the CutScene state. Update lets any key start the fade-out once the pop-up has been open for 3
 * seconds. DelayClose waits for the fade to finish and then returns the game to Running.
 */
using UnityEngine;
using System.Collections;

public class BossUnlock : OgreBehaviour 
{
	[SerializeField]
	private GameStates.BossType boss;
	[SerializeField]
	private UILabel header;
	[SerializeField]
	private UITexture texture;
	[SerializeField]
	private GameObject popUp;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private TweenAlpha tAlpha;

	/// <summary>
	/// Seconds since the pop-up last opened. Load resets it to zero, and Update compares it with
	/// the 3-second threshold.
	/// </summary>
	private float delayBeforeClose = 0f;
	/// <summary>
	/// True while the fade-out runs, so extra key presses cannot start a second close coroutine.
	/// </summary>
	private bool isClosing = false;
	private EnemyEnums.Champ champName = EnemyEnums.Champ.None;

	public void BossUnlockPopUp()
	{
		isClosing = false;
		champName = EnemyEnums.Champ.None;
		// The boss type's name is used for both lookups below: Resources.Load gets the name plus
		// "Tex", and the enemy data gets the name as its key.
		boss = FloorManager.fManager.GetBossUnlock();
		if(boss != GameStates.BossType.None)
		{
			header.text = "New Boss Unlocked!";
			texture.mainTexture = Resources.Load(boss.ToString() + "Tex") as Texture;
			label.text = EnemyManager.eManager.FetchEnemyData(boss.ToString(), "name");
			Load();
		}
	}

	public void ChampUnlockPopUp()
	{
		isClosing = false;
		// Nothing is shown unless SetChampName has set a champion since the last close, because
		// DelayClose resets champName to None.
		if(champName != EnemyEnums.Champ.None)
		{
			header.text = "New Champion Unlocked!";
			texture.mainTexture = Resources.Load(champName + "Tex") as Texture;
			label.text = EnemyManager.eManager.FetchEnemyData(champName.ToString(), "name");
			Load();
		}
	}

	private void Load()
	{
		popUp.SetActive(true);
		delayBeforeClose = 0f;
		UIManager.manager.Flash(0.3f);
		GameManager.gManager.SetGameState(GameStates.GameState.CutScene);
		GameCam.cam.EnableDOF();
	}

	public void SetChampName(EnemyEnums.Champ _name)
	{
		champName = _name;
	}

	public void ClosePopUp()
	{
		StartCoroutine(DelayClose());
	}

	/// <summary>
	/// Fades the pop-up out, waits exactly the tween's duration, and only then turns off depth of
	/// field, restores the Running state and hides the pop-up.
	/// </summary>
	IEnumerator DelayClose()
	{
		champName = EnemyEnums.Champ.None;
		tAlpha.PlayReverse();
		isClosing = true;
		yield return new WaitForSeconds(tAlpha.duration);
		isClosing = false;
		GameCam.cam.EnableDOF(false);
		GameManager.gManager.SetGameState(GameStates.GameState.Running);
		popUp.SetActive(false);
	}

	public override void Update()
	{
		delayBeforeClose += Time.deltaTime;
		// After 3 seconds, and only when no close is already running, any key press closes the
		// pop-up.
		if(delayBeforeClose >= 3f && !isClosing)
		{
			if(Input.anyKeyDown)
			{
				ClosePopUp();
			}
		}
	}
}
