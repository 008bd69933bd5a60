/*
 * Chooses the active lighting preset from the boss-kill count and runs short ambient-colour
 * flashes. It also counts and saves boss kills and picks the next boss. The kill count comes from
 * GetBossesKilled, which hack mode can replace. UpdateRenderSettings turns that count into one of
 * five floor presets. MainMenuReset switches to the menu preset with fog off. ExecuteInEditMode
 * makes Update run in the editor too, so changing forceLevelLighting in the inspector reapplies
 * lighting right away.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TelriTor;

[ExecuteInEditMode]
public class LevelManager : MonoBehaviour
{
	public static LevelManager levelManager;
	/// <summary>
	/// Ambient colour saved by AmbientChange and put back by AmbientReset; each change is undone
	/// before the next one, so it holds the pre-effect colour.
	/// </summary>
	Color tempAmbientLight;
	
	int bossKilled = 0;
	
	#region Ambient Settings
	
	[SerializeField, Header("Floor Lighting")]
	FloorLightBaseSettings menu;
	[SerializeField]
	FloorLightSettings floor1;
	[SerializeField]
	FloorLightSettings floor2;
	[SerializeField]
	FloorLightSettings floor3;
	[SerializeField]
	FloorLightSettings floor4;
	[SerializeField]
	FloorLightSettings floor5;

	/// <summary>
	/// Guard so only one ambient effect runs at a time; the coroutines clear it at their end, and
	/// ResetGame clears it too.
	/// </summary>
	bool lightFlicker;
	#endregion

	#region Hack

	[SerializeField, Header("Hack")]
	int forceLevelLighting = -1;
	/// <summary>
	/// Starts equal to forceLevelLighting's default, so Update does nothing until the inspector
	/// value changes.
	/// </summary>
	int changeDetect = -1;

	#endregion

	float ambientDelay = 0.5f;

	void Awake()
	{
		levelManager = this;
	}

	public void OnEnable()
	{
		EventManager.mainMenu += MainMenuReset;
	}

	#region Ambient Lighting Events

	/// <summary>
	/// Requests made while an effect runs are dropped. White or red starts a four-pulse flicker;
	/// any other colour is held once and then restored. A duration of 0 falls back to ambientDelay
	/// (0.5 s).
	/// </summary>
	public void SpellAmbientEffect(Color targetColor, float duration = 0, float startDelay = 0)
	{
		if (lightFlicker)
			return;

		lightFlicker = true;

		if (targetColor == Color.white || targetColor == Color.red)
			StartCoroutine(DelayAmbientFlicker(targetColor, duration, startDelay));
		else
			StartCoroutine(DelayAmbientReset(targetColor, duration, startDelay));
	}

	IEnumerator DelayAmbientReset(Color targetColor, float duration = 0, float startDelay = 0)
	{
		yield return new WaitForSeconds(startDelay);

		if (duration == 0)
			duration = ambientDelay;

		AmbientChange(targetColor);
		yield return new WaitForSeconds(duration);
		AmbientReset();
		lightFlicker = false;
	}

	IEnumerator DelayAmbientFlicker(Color targetColor, float delay = 0, float startDelay = 0)
	{
		yield return new WaitForSeconds(startDelay);

		if (delay == 0)
			delay = ambientDelay;

		AmbientChange(targetColor);
		// Seven waits of delay/6 follow, so the flicker lasts 7/6 of delay: with the 0.5 s
		// default, about 0.083 s per step and about 0.58 s in all.
		yield return new WaitForSeconds(delay / 6);
		AmbientReset();

		yield return new WaitForSeconds(delay / 6);
		AmbientChange(targetColor);
		yield return new WaitForSeconds(delay / 6);
		AmbientReset();
		
		yield return new WaitForSeconds(delay / 6);
		AmbientChange(targetColor);
		yield return new WaitForSeconds(delay / 6);
		AmbientReset();
		
		yield return new WaitForSeconds(delay / 6);
		AmbientChange(targetColor);
		yield return new WaitForSeconds(delay / 6);
		AmbientReset();

		lightFlicker = false;
	}

	void AmbientChange(Color targetColor)
	{
		tempAmbientLight = RenderSettings.ambientLight;
        RenderSettings.ambientLight = targetColor;
	}

	void AmbientReset()
	{
		RenderSettings.ambientLight = tempAmbientLight;
	}

	public void MainMenuReset()
	{
		ResetGame();
		RenderSettings.fog = false;
		SetRender(menu);
	}
	#endregion

	void Update()
	{
		// Reapplies lighting when the override changes; setting it back to -1 ends on the menu
		// preset.
		if (changeDetect != forceLevelLighting)
		{
			UpdateRenderSettings();
			changeDetect = forceLevelLighting;
			if (forceLevelLighting == -1)
				MainMenuReset();
		}
	}
	
	/// <summary>
	/// Every preset is switched off first, so only the chosen one's objects stay active.
	/// </summary>
	void SetRender(FloorLightBaseSettings curFLS)
	{
		// TURN ALL LIGHTS OFF
		menu.TurnOff();
		floor1.TurnOff();
		floor2.TurnOff();
		floor3.TurnOff();
		floor4.TurnOff();
		floor5.TurnOff();
		
		curFLS.TurnOn();
	}

	public void UpdateRenderSettings()
	{
		int forceNumber = -1;
		if (forceLevelLighting != -1)
			forceNumber = forceLevelLighting;

		RenderSettings.fog = true;

		// The checks are independent, not else-if. With kills 0 and force 3, floor1 is applied and
		// then floor3, and the later one wins. With 5 or more kills and no override, no preset is
		// applied, but fog is still enabled.
		if (GetBossesKilled() == 0 || forceNumber == 1)
			SetRender(floor1);
		if (GetBossesKilled() == 1 || forceNumber == 2)
			SetRender(floor2);
		if (GetBossesKilled() == 2 || forceNumber == 3)
			SetRender(floor3);
		if (GetBossesKilled() == 3 || forceNumber == 4)
			SetRender(floor4);
		if (GetBossesKilled() == 4 || forceNumber == 5)
			SetRender(floor5);
	}

	#region Boss Kill Tracker Functions

	public void BossKilled()
	{
		bossKilled++;
		// Stores the count as a string under LevelProgress and tells HackManager the level is
		// done.
		GameSave.SetProgression(bossKilled.ToString(), GameSave.DataType.LevelProgress);
		HackManager.hack.LevelFinished();
	}

	public void BossDeafeated()
	{
		string curBoss = GameManager.gManager.GetBoss().ToString();
		string bossesKilled = GameSave.LoadStrData(GameSave.DataType.BossesKilled);
		
		// The saved value is a colon-separated list. Empty entries are dropped, so the trailing
		// colon written below does no harm.
		System.Collections.Generic.List<string> tempBossKilled = new System.Collections.Generic.List<string>(bossesKilled.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).ToList());
			
		// The achievement counts each boss only once; "A:B:" with C killed is saved as "A:B:C:".
		if (!tempBossKilled.Contains(curBoss))
		{
			if (SteamManager.Instance != null)
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Boss, 1);
			
			tempBossKilled.Add(curBoss);
		}

		string tempString = string.Empty;
		foreach (string s in tempBossKilled)
			tempString += s + ":";

		GameSave.SaveData(GameSave.DataType.BossesKilled, tempString);
		
		// This list takes every kill, duplicates included, each added after a leading colon.
		string temp = GameSave.LoadStrData(GameSave.DataType.CurrentBossKilledList) + ":" + curBoss;
		GameSave.SaveData(GameSave.DataType.CurrentBossKilledList, temp);
	}
		
	public void LoadBossKills()
	{
		bossKilled = GameSave.LoadIntData(GameSave.DataType.BossKilled);
	}

	public void ResetBossKills()
	{
		bossKilled = 0;
	}
	#endregion

	public int GetBossesKilled()
	{
		// In hack mode the hack level number stands in for the real count everywhere the count is
		// read.
		if (HackManager.hack.GetHackMode())
			return HackManager.hack.GetLevelNumber();
		else 
			return bossKilled;
	}

	public bool IsFinalBoss()
	{
		if (GetBossesKilled() == 6)
			return true;
		return false;
	}

	public bool IsFinalBossKilled()
	{
		if (GetBossesKilled() == 5)
			return true;
		return false;
	}

	/// <summary>
	/// Floor data is loaded first. From 4 kills on, the boss is fixed. Otherwise a hack-chosen boss
	/// wins. Failing both, an entry from FloorManager's list is picked at the index
	/// OgreUltis.OgreRandValue returns for the list count.
	/// </summary>
	public GameStates.BossType RandBoss()
	{
		FloorManager.fManager.LoadFloorData();
		if (GetBossesKilled() >= 4)
			return GameStates.BossType.Hasirama;

		if (HackManager.hack.GetBoss() != GameStates.BossType.None)
			return HackManager.hack.GetBoss();
		
		System.Collections.Generic.List<GameStates.BossType> temp = new System.Collections.Generic.List<GameStates.BossType>(FloorManager.fManager.GetBoss());
		GameStates.BossType result = temp[OgreUltis.OgreRandValue(temp.Count)];
					
		return result;
	}

	/// <summary>
	/// Clears the flicker guard and kill count and applies floor lighting for a count of 0;
	/// MainMenuReset then switches to the menu preset.
	/// </summary>
	void ResetGame()
	{
		lightFlicker = false;
		ResetBossKills();
		UpdateRenderSettings();
	}

	#region MiniMap & Monster Locations

	public int GetLevelNumber()
	{
		return GetBossesKilled();
	}
	
	public int GetFloorNumber()
	{
		// Floor numbers are 1-based: with 0 kills this returns floor 1.
		return GetBossesKilled() + 1;
	}

	#endregion
}
