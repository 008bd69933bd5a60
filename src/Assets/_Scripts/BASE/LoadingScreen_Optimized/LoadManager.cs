/*
 * Runs the loading screen and level map between floors. LoadingScreen(true) clears the load state
 * and shows the screen. Callers report progress through LoadProgress, and Update eases the bar
 * toward it. Once the bar is past 0.98 and 3 s have passed since progress reached 0.98, ReadyUp
 * prepares the level and shows the finished text. FinishLoading, guarded against repeat presses,
 * fades out and starts play through DelayOff. The map markers tween between levelMap points
 * indexed by the level number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadManager : OgreBehaviour
{
	#region Objects
	
	public static LoadManager manager;
	
	[SerializeField, Header("Loading")]
	GameObject loading;
	[SerializeField]
	GameObject levelEndScreen;
	[SerializeField]
	GameObject loadingScreen;

	[SerializeField, Header("Modes")]
	GameObject noobLike;
	[SerializeField]
	GameObject otherLike;

	[SerializeField, Header("Sliders")]
	UISlider loadingBar;
	[SerializeField]
	float loadProgress;

	[SerializeField, Header("Progression")]
	List<TweenPosition> asuraLevelPos;
	[SerializeField]
	List<Vector3> levelMap;

	[SerializeField]
	List<GameObject> cache;

	/// <summary>
	/// Set by ReadyUp and cleared by ResetLoad; it makes ReadyUp run once per load.
	/// </summary>
	bool loadingComplete = false;

	[SerializeField, Header("Texts")]
	GameObject loadingText;
	[SerializeField]
	GameObject finishedLoadingText;

	[SerializeField, Header("Level Screens")]
	List<GameObject> levelScreens;

	/// <summary>
	/// -1 means progress has not yet reached 0.98. LoadProgress sets it to 0, and Update then
	/// counts up toward the 3 s hold.
	/// </summary>
	float waitTimer = -1;
	/// <summary>
	/// Time since the screen opened; the bar stays still until the fade-in tween's delay plus
	/// duration has passed.
	/// </summary>
	float delayStart;
	
	[SerializeField, Header("Tween")]
	TweenAlpha tween;
	[SerializeField]
	TweenAlpha endTween;

	
	bool buttonPressed = false;

	#endregion

	#region Base Functions

	public void Awake ()
	{
		manager = this;
	}

	public override void Start ()
	{
		// Cache objects are enabled only around the shader warm-up, then hidden again.
		Cache(true);
		Shader.WarmupAllShaders();
		Cache(false);

		ResetMap();
	}

	public override void ResetBehaviour ()
	{
		ResetMap();
	}

	public override void MainMenuBehaviour ()
	{
		ResetMap();
	}

	void ResetMap()
	{
		// Every marker tween's value goes back to the first map point.
		foreach(TweenPosition i in asuraLevelPos)
		{
			i.value = levelMap[0];
		}
	}
	#endregion

	#region Update Loop

	public override void Update ()
	{
		if(IsLoadingScreenActive())
		{
			delayStart += Time.deltaTime;
			if(delayStart >= tween.delay+tween.duration)
			{
				// Each frame the bar closes part of the gap; at 60 fps, Time.deltaTime*2 is about
				// 0.033, so about 3% of the remaining distance.
				loadingBar.value = Mathf.Lerp(loadingBar.value, loadProgress, Time.deltaTime * 2);
			}
			if(!loadingComplete && loadingBar.value >= 0.98f && waitTimer >= 3f)
			{
				ReadyUp();
			}
			if(waitTimer >= 0)
				waitTimer += Time.deltaTime;

		}
	}
	#endregion

	#region Load Progresses based on build
	public void LoadProgress(float val)
	{
		loadProgress = val;
		// The waitTimer check starts the hold timer and the warm-up only once per load, until
		// ResetLoad sets it back to -1.
		if(loadProgress >= .98f && waitTimer == -1f)
		{
			waitTimer = 0f;
			// Prewarming Shaders
			Shader.WarmupAllShaders();
		}
	}
	#endregion

	#region InGame Screen Level Update Related
	public void UpdateLevelScreen()
	{
		int num = LevelManager.levelManager.GetLevelNumber();
		
		// Only the screen at the level's index is shown; a level at or above the list count hides
		// them all.
		for(int i = 0; i < levelScreens.Count; i++)
		{
			if(num == i)
				levelScreens[i].SetActive(true);
			else
				levelScreens[i].SetActive(false);
		}
	}

	public void ReadyMap()
	{
		// At level 0 the index is -1 and the markers stay put; otherwise they jump to the previous
		// level's point.
		int levelIndex = LevelManager.levelManager.GetLevelNumber()-1;
		
		foreach(TweenPosition i in asuraLevelPos)
		{
			if(levelIndex != -1) {
				i.transform.position = levelMap[levelIndex];
			}
		}
	}
	#endregion

	#region Map System
	public void UpdateLevelMap()
	{
		int level = LevelManager.levelManager.GetLevelNumber();

		foreach(TweenPosition i in asuraLevelPos)
		{
			// Level 2 tweens from levelMap[1] to levelMap[2]; level 0 starts from each tween's
			// current value. levelMap needs at least level+1 entries.
			if(level != 0) {
				i.value = levelMap[level-1];
			}
		}
		
		foreach(TweenPosition i in asuraLevelPos)
		{
			i.from = i.value;
			i.to = levelMap[level];
			
			i.ResetToBeginning();
			i.PlayForward();
		}
		
		UpdateLevelScreen();
	}
	#endregion

	#region Loading Events

	/// <summary>
	/// Shows the level-end screen, hides the loading screen, clears the load state and readies the
	/// score, resetting it to 0.
	/// </summary>
	public void TransitLoading()
	{
		SFXHandler.sfx.StopAmbience();
		loading.SetActive(true);
		noobLike.SetActive(false);
		otherLike.SetActive(true);
		
		endTween.value = 0;
		
		ResetLoad();
		UIManager.manager.BlackFadeInOut(1f);
		
		levelEndScreen.SetActive(true);

		PlayerProfile.profile.ReadyScore();
		PlayerProfile.profile.SetScore(0);
		
		loadingScreen.SetActive(false);
	}

	/// <summary>
	/// Started by name from LoadingScreen(true), so the end screen hides 1 s after the loading
	/// screen opens.
	/// </summary>
	IEnumerator DelayEndOff()
	{
		yield return new WaitForSeconds(1);
		levelEndScreen.SetActive(false);
	}

	public void OpenLoadScreen()
	{
		loadingBar.value = 0;
		
		UpdateLevelScreen();
		loadingScreen.SetActive(true);
		
		UIManager.manager.BlackFadeInOut(2f);
	}

	public void LoadingScreen(bool enable)
	{
		if(enable)
		{
			// The fade runs only if the screen is not already visible.
			if(!loadingScreen.activeInHierarchy)
				UIManager.manager.BlackFadeInOut(2f);

			ResetLoad();
			SFXHandler.sfx.StopAmbience();
			
			StartCoroutine("DelayEndOff");

			loadingBar.value = 0f;
			UpdateLevelScreen();
			loadingScreen.SetActive(true);
			UpdateLevelScreen();

			loadingText.SetActive(true);
			finishedLoadingText.SetActive(false);

			loading.SetActive(true);

			// Restarts the bar's hold period and the fade tween for this load.
			delayStart = 0f;
			tween.value = 0;
		}
		else
		{
			loading.SetActive(false);
		}
	}

	public bool IsLoading()
	{
		return loading.activeInHierarchy;
	}

	public bool IsLoadingScreenActive()
	{
		return loadingScreen.activeInHierarchy;
	}

	public bool IsLevelEndScreen()
	{
		return levelEndScreen.activeInHierarchy;
	}
	#endregion

	#region Caching 
	public void Prefetch(int levelNumber)
	{
		ObjectPooler.poolManager.Prefetch(levelNumber);
		ParticlePooler.poolManager.Prefetch(levelNumber);
		LevelParticlePooling.poolManager.Prefetch(levelNumber);
	}
	#endregion


	void ResetLoad()
	{
		loadProgress = 0;
		waitTimer = -1;
		loadingComplete = false;
		buttonPressed = false;
	}

	public bool IsLoadComplete()
	{
		return loadingComplete;
	}

	#region Safe Guard to remove options so it is no longer pressed
	/// <summary>
	/// buttonPressed stays true until ResetLoad, so repeat presses during the fade do nothing.
	/// </summary>
	public void FinishLoading()
	{
		if(!buttonPressed)
		{
			buttonPressed = true;
			UISFX.sfx.HeavyButton();
			UIManager.manager.BlackFadeInOut(1f);
			
			StartCoroutine(DelayOff());
		}
	}

	#endregion

	#region Functions in Context to fading

	/// <summary>
	/// The camera and player are readied before the 0.5 s fade wait; the loading objects are hidden
	/// and play starts after it. Level 0 opens with PlayFly, later levels with AsuraEntry.
	/// </summary>
	IEnumerator DelayOff()
	{
		GameCam.cam.ReadyCam();
		Player.player.ResetPlayerPos(true);
		yield return new WaitForSeconds(0.5f);
		LoadingScreen(false); 
		EnemyManager.eManager.PauseHUD(true);

		SFXHandler.sfx.StartInGameBGM();
		GameManager.gManager.SetGameState(GameStates.GameState.Running);

		if(LevelManager.levelManager.GetLevelNumber() == 0)
			Player.player.PlayFly();
		else
			Player.player.AsuraEntry();
		
		LevelGenerator.levelGen.StartDistanceCheck(true);
	}
	#endregion

	#region Actual Ready Up
	/// <summary>
	/// waitTimer is set back to -1 so the hold timer stops. The lighting for the current level is
	/// applied here, before the rooms and ambience start.
	/// </summary>
	void ReadyUp()
	{
		Player.player.TurnOnBaseMesh();
		waitTimer = -1f;
		loadingText.SetActive(false);
		finishedLoadingText.SetActive(true);
		loadingComplete = true;
		
		LevelManager.levelManager.UpdateRenderSettings();

		ArmoryUI.armory.UpdateShopList();
		
		LevelGenerator.levelGen.ReadyRooms();
		SFXHandler.sfx.StartAmbience();
	}
	#endregion

	#region Safe Guard for Starting
	public void LoadStart()
	{
		StatsScreen.stats.PickRandStartingSlots();
	}
	#endregion

	void Cache (bool enable) {
		foreach(GameObject i in cache) {
			i.SetActive(enable);
		}
	}
}
