/*
 * Runs the main menu. The public methods mostly switch one UIScreen on and its parent off. Update
 * turns Close input into a step back and Confirm input into the event of the button whose ID
 * matches the current selection. Every selection or tab change resets inputTimer, and input is
 * ignored until the timer passes 0.05 seconds, so one press cannot act on two screens in a row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuUI : MonoBehaviour
{
	[Header("Buttons")]
	[SerializeField] private List<MainMenuButton> buttonList;
	
	[Header("MainMenu")]
	[SerializeField] private GameObject mainMenu;
	[SerializeField] private GameObject mainMenuBG;
	[SerializeField] private UILabel pName;
	[SerializeField] private GameObject enterValidName;
	[SerializeField] private int selectionID;
	
	[Header("Tabs")]
	[SerializeField] private UIScreen mainMenuButtons;
	[SerializeField] private UIScreen difficultyTab;
	[SerializeField] private UIScreen settingsMenuButtons;
	[SerializeField] private UIScreen playModeButtons;
	[SerializeField] private UIScreen controlModeButtons;
	[SerializeField] private UIScreen leaderboardsButtons;
	
	[Header("Windows")]
	[SerializeField] private UIScreen veda;
	[SerializeField] private UIScreen aukaad;
	[SerializeField] private GameObject credits;
	[SerializeField] private UIScreen runeCodex;
	[SerializeField] private UIScreen characterSelection;
	
	[Header("Prompts")]
	[SerializeField] private UIScreen newGamePrompt;
	[SerializeField] private UIScreen tutorialPrompt;
	[SerializeField] private UIScreen tutorialConfirm;
	[SerializeField] private UIScreen tutorialConfirmAgain;
	
	[Header("Widget")]
	[SerializeField] private GameObject demoWidget;
	[SerializeField] private CharacterSelection charSelect;
	/// <summary>
	/// Seconds since the last selection or tab change. Starting at -1 blocks input for about 1.05
	/// seconds after the first Update, since CanTakeInput needs more than 0.05.
	/// </summary>
	float inputTimer = -1;
	
    // Start is called before the first frame update
    void Start()
    {
		// The demo widget is shown only when DesignCommander reports a demo.
		demoWidget.SetActive(DesignCommander.dCommander.IsDemo());
    }

	void OnEnable()
	{
		selectionID = 0;
	}

	public int GetCurrentID()
	{
		return selectionID;
	}
	
	public void SetCurrentID(int id)
	{
		// Changing selection restarts the timer, so Update ignores input for the next 0.05
		// seconds.
		inputTimer = 0;
		selectionID = id;
	}
	
	public bool CanTakeInput()
	{
		return inputTimer > 0.05f;
	}
	
	public void SettingsOpen()
	{
		Settings.set.OpenSettings();
		settingsMenuButtons.Enable(true);
		mainMenuButtons.Enable(false);
	}
	
	public void OpenLeaderboard()
	{
		// Without a leaderboard instance the call does nothing and the main menu widget stays
		// visible.
		if(SteamLeaderboards.instance != null)
		{
			SteamLeaderboards.instance.OpenLeaderBoard();
			Settings.set.MainMenuWidget(false);
		}
	}
	
	public void OpenCodex(bool enable)
	{
		mainMenuButtons.Enable(!enable);
		runeCodex.Enable(enable);
		// The codex is initialised on both open and close.
		CodexManager.manager.Init();
	}

	public void SettingsClose()
	{
		Settings.set.CloseSettings();
		settingsMenuButtons.Enable(false);
		mainMenuButtons.Enable(true);
	}
	
	public void Leaderboard(bool enable)
	{
		leaderboardsButtons.Enable(enable);
		mainMenuButtons.Enable(!enable);
	}
	
	public void PlayMode(bool enable)
	{
		playModeButtons.Enable(enable);
		mainMenuButtons.Enable(!enable);
		
		// Leaving play mode also closes newGamePrompt, tutorialConfirm and tutorialConfirmAgain.
		if(enable == false)
		{
			NewGamePrompt(false);
			TutorialPrompt(false);
			TutorialConfirmPrompt(false);
		}
	}
	
	public void ControlSelect(bool enable)
	{
		controlModeButtons.Enable(enable);
		settingsMenuButtons.Enable(!enable);
	}
	
	public void Veda(bool enable)
	{
		veda.Enable(enable);
		mainMenuButtons.Enable(!enable);
		// The main menu widget is hidden while the window is open and shown again on close.
		Settings.set.MainMenuWidget(!enable);
		
		//Close, play sfx
		if(!enable)
		{
			UISFX.sfx.ButtonClick();
		}
	}

	public void Aukaad(bool enable)
	{
		aukaad.Enable(enable);
		mainMenuButtons.Enable(!enable);
		Settings.set.MainMenuWidget(!enable);
		
		//Close, play sfx
		if(!enable)
		{
			UISFX.sfx.ButtonClick();
			CodexManager.manager.Init();
		}
	}
	
	public void CharacterSelection(bool enable)
	{
		difficultyTab.Enable(!enable);
		characterSelection.Enable(enable);
		Settings.set.MainMenuWidget(!enable);
	}
	
	public void Difficulty(bool enable)
	{
		difficultyTab.Enable(enable);
		playModeButtons.Enable(!enable);
	}
	
	public void Quit()
	{
		Application.Quit();
	}
	
	public void CloseCodex()
	{
		OpenCodex(false);
	}
	
	void Update()
	{
		// The timer advances before any gate below, so it keeps counting during loading and
		// transitions.
		inputTimer += Time.deltaTime;
		
		if(GameManager.gManager.GetGameState() == GameStates.GameState.UITransit || GameManager.gManager.GetGameState() == GameStates.GameState.Loading)
		{
			return;
		}
		
		// Input is dropped while the profile selector is open, while either input timer is still
		// running, or while the Steam leaderboard overlay is open.
		if(PlayerProfile.profile.IsProfileSelectorOn() || !PlayerProfile.profile.CanTakeInput() || !CanTakeInput() || (SteamLeaderboards.instance != null && SteamLeaderboards.instance.IsLeaderBoardOpen()))
		{
			return;
		}
		
		// The codex and credits windows swallow all other input: they return whether or not Close
		// was pressed.
		if(runeCodex.IsActive())
		{		
			if(InputManager.input.GetProcess().IsClose())
			{
				OpenCodex(false);
			}
			return;
		}
			
		//credits menu
		if(credits.activeInHierarchy)
		{
			//Back from credits
			if(InputManager.input.GetProcess().IsClose())
			{
				OpenCredits(false);
				Selection();
			}
			return;
		}
		
		//Back from settings
		if(settingsMenuButtons.IsActive())
		{
			// Settings and control-mode screens close only when no settings tab is open inside
			// them.
			if(!Settings.set.IsSettingsTabsOpen())
			{
				if(InputManager.input.GetProcess().IsClose())
				{
					SettingsClose();
					Selection();
					return;
				}
			}
		}

		//Back from controller mode
		if(controlModeButtons.IsActive())
		{
			if(!Settings.set.IsSettingsTabsOpen())
			{
				if(InputManager.input.GetProcess().IsClose())
				{
					ControlSelect(false);
					Selection();
					return;
				}
			}
		}
		
		// Each open screen closes on Close and then returns. Checks therefore run in this order
		// and at most one screen closes per frame, while an open screen that sees no Close falls
		// through to later checks.
		if(veda.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				Veda(false);
				Selection();
				return;
			}
		}
			
		if(characterSelection.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				UISFX.sfx.ButtonClick();
				CharacterSelection(false);
				Selection();
				return;
			}
		}

		if(aukaad.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				Aukaad(false);
				Selection();
				return;
			}
		}

		if(difficultyTab.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				Difficulty(false);
				Selection();
				return;
			}
		}

		if(leaderboardsButtons.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				Leaderboard(false);
				Selection();
				return;
			}
		}

		//Back from play mode
		if(playModeButtons.IsActive())
		{	
			if(InputManager.input.GetProcess().IsClose())
			{
				PlayMode(false);
				Selection();
				return;
			}
		}
		
		// An open settings tab or rune screen blocks Confirm but not the Close handling above.
		if(Settings.set.IsSettingsTabsOpen())
		{
			return;
		}
		
		if(StatsScreen.stats.IsRuneScreenOpen())
		{
			return;
		}
		
		//Menu Action
		if(InputManager.input.GetProcess().IsConfirm())
		{
			// Only the first button in list order that matches the ID and is active in the
			// hierarchy fires. Buttons on hidden tabs are skipped even when they share the ID.
			for(int i = 0; i < buttonList.Count; i++)
			{
				if(buttonList[i].GetButtonID() == GetCurrentID() && buttonList[i].gameObject.activeInHierarchy)
				{
					inputTimer = 0;//prevent input when changing tabs
					buttonList[i].Event();
					return;
				}
			}
		}
	}

	void Selection()
	{
		// Restarts the input timer so Update ignores all input for the next 0.05 seconds after a
		// screen change.
		inputTimer = 0;
	}
	
	public void CloseMenu()
	{
		mainMenu.SetActive(false);
		mainMenuBG.SetActive(false);
		charSelect.Close();
	}
	
	public void DefaultMenu()
	{
		difficultyTab.Enable(false);
		settingsMenuButtons.Enable(false);
		playModeButtons.Enable(false);
		leaderboardsButtons.Enable(false);
		controlModeButtons.Enable(false);
		veda.Enable(false);
		aukaad.Enable(false);
		characterSelection.Enable(false);
		mainMenuButtons.Enable(true);
	}
	
	public void PlayMenu()
	{
		// Opens the play-mode buttons directly and switches the other listed tabs off with
		// ForceOff instead of Enable(false). leaderboardsButtons is left as it is.
		difficultyTab.ForceOff();
		settingsMenuButtons.ForceOff();
		playModeButtons.Enable(true);
		controlModeButtons.ForceOff();
		veda.ForceOff();
		aukaad.ForceOff();
		characterSelection.ForceOff();
		mainMenuButtons.ForceOff();
	}
	
	public void ActivateMenu()
	{
		mainMenu.SetActive(true);
		mainMenuBG.SetActive(true);
		Selection();
	}
	
	public void NewGamePrompt(bool enable)
	{
		newGamePrompt.Enable(enable);
	}
	
	public void TutorialStartPrompt(bool enable)
	{
		tutorialPrompt.Enable(enable);
	}
	
	public void TutorialPrompt(bool enable)
	{
		tutorialConfirm.Enable(enable);
	}
	
	public void TutorialConfirmPrompt(bool enable)
	{
		tutorialConfirmAgain.Enable(enable);
	}
	
	public void OpenCredits(bool enable)
	{
		// The credits object must carry a Credits component.
		credits.GetComponent<Credits>().CreditsOpen(enable);
	}
}
