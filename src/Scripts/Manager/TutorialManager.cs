/*
 * Runs a scripted tutorial as a linear state machine over the TutorialState enum. Gameplay code
 * reports events (kills, dives, loots, confirms), and these call UpdateState, which moves one step
 * forward only from the state just before the requested one, either at once or after a real-time
 * delay. Each step fades in the TutorialScreen whose GameObject name matches the new state and
 * applies that state's side effects. The halt, wait and delay lists, filled in Awake, decide when
 * the player is stopped and when mouse input is blocked. StartTutorial and PrepTutorial reset the
 * counters and screens, and MainMenu and EndTutorial turn the tutorial off again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TutorialManager : MonoBehaviour 
{
	/// <summary>
	/// Singleton reference, set in Awake, through which other systems report events and query the
	/// current state.
	/// </summary>
	public static TutorialManager tManager;

	/// <summary>
	/// Declaration order is load-bearing. UpdateState advances by adding one to the value, and
	/// several queries compare states with &lt;, &lt;= and &gt;=. Each name must also equal the
	/// GameObject name of its TutorialScreen for ActivateTut to find it. Reordering or inserting
	/// members changes the sequence and every range check.
	/// </summary>
	public enum TutorialState
	{
		None,
		Intro1,
		Intro2,
		Move1,
		RangeEnemies,
		MeleeAttack,
		Stamina,
		Investigate,
		Corpse,
		Absorb1,
		Absorb2,
		LevelUp,

		ShastraScreen,
		ShastraTypes,
		Yodha,
		Chalak,
		Bal,
		Mantra,
		ActivePassive,
		Unlock,
		Death,

		SelectVidyut,
		VidyutSelected,
		Move2,
		Evasion,
		EvadeThrice,
		CastVidyut,
		CastingVidyut,
		VidyutMissed,
		Recharge,
		ControllerHotKey1,
		ControllerHotKey2,
		ControllerHotKey3,

		Move3,
		SwitchWeapons,
		RangeAttack,
		Inspect,
		Scavenge1,
		Scavenge2,

		LowHP,
		Repleninsh,
		Inventory,
		EatMeat,
		RefillQuiver,
		CloseInventory,
		Destiny,
		Quest,
		End
	}
	/// <summary>
	/// Current step. It advances only through UpdateState, except in IncrementKillCounter and
	/// IncrementState, which set it directly so that a following UpdateState call can pass its
	/// precondition.
	/// </summary>
	[SerializeField] TutorialState tState;

	#region Screens
	[Header("Screens")]
	[SerializeField] List<PathNode> rooms;
	[Header("Screens")]
	[SerializeField] List<TutorialScreen> tScreens;
	[Header("Misc")]
	[SerializeField] GameObject tutorialGo;
	[SerializeField] GameObject tutorialLevel;
	[SerializeField] List<UILabel> statusLabel;
	[SerializeField] List<UILabel> tweenLabel;
	#endregion

	#region Counters
	/// <summary>
	/// Kills counted toward the two-kill goals of MeleeAttack and RangeAttack, and the single kill
	/// during the Vidyut cast. It is reset when MeleeAttack, RangeAttack or CastVidyut is entered.
	/// </summary>
	int killCounter;
	int diveCounter;

	/// <summary>
	/// Index into tScreens of the screen currently shown. ButtonEvent and IsTypingComplete read it.
	/// </summary>
	int currentIndex;

	#endregion

	[Header("Debug Only")]
	[SerializeField] bool isTutorialOn;
	/// <summary>
	/// Stays true during Investigate until TypingEnd clears it. IsWait and CloseDeathWindow use it.
	/// </summary>
	bool waitPlayer=true;

	/// <summary>
	/// Extra items reported by IncrementNoOfDrops, which raise the loot count ScavengeCount needs.
	/// </summary>
	int noOfDrops;
	int lootCounter;

	bool mapOpened = false;
	[SerializeField] List<ItemEnums.ItemName> tutorialDrops;

	/// <summary>
	/// Halt states stop the player and wait for a confirm press (see Input). Wait and delay states
	/// block mouse input without needing a confirm.
	/// </summary>
	List<TutorialState> haltList;
	List<TutorialState> waitList;
	List<TutorialState> delayList;

	[SerializeField] GameObject spellDialText;
	[SerializeField] UIPanel tutorialPanel;
	[SerializeField] TweenAlpha tutorialComplete;
	void Awake()
	{
		tManager = this;
		tutorialDrops = new List<ItemEnums.ItemName>();
		// The lists must exist before any IsHalt, IsWait or IsDelay call, so they are built here
		// rather than on demand.
		SetDelays ();
	}

	/// <summary>
	/// Rebuilds tScreens in the order of copyList. A transform without a TutorialScreen adds a null
	/// entry.
	/// </summary>
	public void EditorPaste(Transform[] copyList)
	{
		tScreens = new List<TutorialScreen> ();
		foreach (Transform child in copyList)
		{
			tScreens.Add (child.GetComponent<TutorialScreen>());
		}
	}

	public void OnEnable()
	{
		EventManager.mainMenu += MainMenu;
	}

	void Reset()
	{
		// 8 is the default panel depth. Entering Move2 lowers it to 7.
		tutorialPanel.depth = 8;
		waitPlayer = true;
		mapOpened = false;
		killCounter = 0;
		lootCounter = 0;
		noOfDrops = 0;
		diveCounter = 0;
	}

	public void TutorialLoad()
	{
		// The tutorial level is shown only when the saved TutorialMode value is 1, which
		// StartTutorial writes.
		if (GameSave.LoadIntData (GameSave.DataType.TutorialMode) == 1) {
			tutorialLevel.SetActive (true);
		} else {
			tutorialLevel.SetActive (false);
		}

		if (isTutorialOn) {
			foreach (PathNode room in rooms) {
				room.TutorialReady ();
			}
		} else {
			if (tutorialLevel.activeInHierarchy) {
				foreach (PathNode room in rooms) {
					room.RevealRoom (false);
				}
			}
		}
	}

	void MainMenu()
	{
		tutorialComplete.enabled = false;
		tutorialComplete.value = 0f;
		isTutorialOn = false;
		tutorialGo.SetActive (false);
		tutorialLevel.SetActive (false);
		tState = TutorialState.None;
		Reset ();
		// Each screen is reset so that a later run starts with no leftover screen state.
		foreach (TutorialScreen tScreen in tScreens) {
			tScreen.ResetTut ();
		}
		spellDialText.SetActive (true);
	}
		
	/// <summary>
	/// main method for tutorial start 
	/// </summary>
	public void StartTutorial()
	{
		isTutorialOn = true;
		AsuraStats.stats.SetSkin (PlayerEnums.SkinType.Warrior);
		if (DesignCommander.dCommander.IsDemo ()) {
			GameManager.gManager.SetDifficulty (GameStates.Difficulty.RogueLike);
		} else {
			GameManager.gManager.SetDifficulty (GameStates.Difficulty.NoobLike);
		}
		GameSave.FreshStart ();
		GameManager.gManager.SetCurrentSeed (true);
		// Preparation runs before the TutorialMode flag is saved and before the game starts, so
		// the starting game sees fresh counters, the starting drops and an equipped melee weapon.
		PrepTutorial ();
		GameSave.SaveData (GameSave.DataType.TutorialMode,""+1);
		GameSetUp.setUp.StartGame ();
	}

	void PrepTutorial()
	{
		spellDialText.SetActive (false);
		tutorialGo.SetActive (true);
		Reset();
		tState = TutorialState.None;
		foreach (TutorialScreen tScreen in tScreens) {
			tScreen.ResetTut ();
		}
		tutorialDrops.Clear ();
		// GetDrops hands these out first in, first out: arrows first, then meat.
		tutorialDrops.Add (ItemEnums.ItemName.Arrows5);
		tutorialDrops.Add (ItemEnums.ItemName.SmallMeat);
		ArmoryManager.aManager.EquipWeapon (AsuraStats.stats.GetMeleeWeapon(), false);
	}

	/// <summary>
	/// Takes the first queued drop, or returns None when the queue is empty.
	/// </summary>
	public ItemEnums.ItemName GetDrops()
	{
		ItemEnums.ItemName itemName = ItemEnums.ItemName.None;
		if (tutorialDrops.Count > 0) {
			itemName = tutorialDrops [0];
		}
		tutorialDrops.Remove (itemName);
		return itemName;
	}

	public bool IsInvul()
	{
		if (isTutorialOn) {
			// The player cannot be harmed once three dives are done, or while in CastVidyut.
			return diveCounter >= 3 || tState == TutorialState.CastVidyut;
		}
		return false;
	}

	public void Dive()
	{
		if (isTutorialOn && tState == TutorialState.EvadeThrice) {
			ButtonEvent ();
			diveCounter++;
			// The count is capped at 3, so extra dives keep the label at 0 and cannot push it
			// negative. Example: the third dive gives a label of 0 and requests CastVidyut after
			// one second.
			if (diveCounter > 3) {
				diveCounter = 3;
			}
			LabelUpdate (3 - diveCounter);
			if (diveCounter >= 3) {
				UpdateState (TutorialState.CastVidyut, 1f);
			}
		}
	}

	public void ScavengeCount()
	{
		if (isTutorialOn) {
			ButtonEvent ();
			lootCounter++;
			// Looting finishes at two plus the reported extra drops. For example, with noOfDrops
			// at 1, the third loot requests LowHP.
			if (lootCounter >= 2 + noOfDrops) {
				UpdateState (TutorialState.LowHP, 1f);
			}
		}
	}

	public void IncrementNoOfDrops(int val)
	{
		if (isTutorialOn) {
			noOfDrops += val;
		}
	}

	public void AbsolveCounter()
	{
		if (isTutorialOn) {
			// Requested with -1, so the step happens at once, and only while the state is Corpse.
			UpdateState (TutorialState.Absorb1,-1f);
		}
	}

	void TutorialOff()
	{
		isTutorialOn = false;
		foreach (TutorialScreen tScreen in tScreens) {
			tScreen.ResetTut ();
		}
		tutorialGo.SetActive (false);
		EnemyManager.eManager.DisableSpawns ();
	}


	/// <summary>
	/// Status labels show the remaining count. When animated, the tween labels show the count plus
	/// one and replay their scale and alpha tweens, so the previous value animates out. Without
	/// animation the tween labels are blanked.
	/// </summary>
	public void LabelUpdate(int _val, bool animate = true)
	{
		foreach (UILabel label in statusLabel) 
		{
			label.text = _val.ToString ();
		}
		if (animate) {
			++_val;
			foreach (UILabel label in tweenLabel) {
				label.text = _val.ToString ();
				label.GetComponent<TweenScale> ().ResetToBeginning ();
				label.GetComponent<TweenScale> ().PlayForward ();
				label.GetComponent<TweenAlpha> ().ResetToBeginning ();
				label.GetComponent<TweenAlpha> ().PlayForward ();
			}
		} else {
			foreach (UILabel label in tweenLabel) {
				label.text = string.Empty;
			}
		}
	}

	public void IncrementKillCounter()
	{
		if(tState == TutorialState.MeleeAttack)
		{
			killCounter++;
			LabelUpdate (2 - killCounter);
			if (killCounter == 2) {
				UpdateState (TutorialState.Stamina, 0.5f);
			}
		}
		else if(tState == TutorialState.RangeAttack)
		{
			killCounter++;
			LabelUpdate (2 - killCounter);
			if (killCounter == 2) {
				UpdateState (TutorialState.Inspect, 1f);
			}
		}

		// This check sits outside the else-if chain, so it also runs in the same call as the kill
		// branches above. Forcing VidyutMissed makes Recharge the valid next step whichever of the
		// two states was current, and Recharge follows two seconds later.
		if (tState == TutorialState.CastingVidyut || tState == TutorialState.VidyutMissed) 
		{
			killCounter++;
			if (killCounter == 1) {
				tState = TutorialState.VidyutMissed;
				UpdateState (TutorialState.Recharge, 2f);
			}
		}

	}

	public bool DisableAttack()
	{
		// This range depends on enum order: it covers every state from ShastraScreen up to and
		// including Inspect.
		if (isTutorialOn && tState >= TutorialState.ShastraScreen && tState <= TutorialState.Inspect) {
			return true;
		}
		return false;
	}

	public void MapOpened()
	{
		mapOpened = true;
	}
	public bool IsTutorial()
	{
		return isTutorialOn;
	}

	public bool CanEnemySink()
	{
		// True only in the states strictly between CastVidyut and Move3, which are CastingVidyut
		// through ControllerHotKey3.
		return isTutorialOn && (tState > TutorialState.CastVidyut && tState < TutorialState.Move3);
	}

	public bool AbsorbState()
	{
		return IsStateLessThanEqualTo (TutorialState.Absorb2);
	}

	public bool LootState()
	{
		return IsStateGreaterThanEqualTo (TutorialState.Inspect);
	}

	public TutorialState GetState()
	{
		return tState;
	}

	public void Hit()
	{
		if(true == isTutorialOn && tState == TutorialState.EvadeThrice)
		{
			ButtonEvent ();
		}
	}

	public void ButtonEvent()
	{				
		// Flashes the screen at currentIndex. If no screen has been activated yet, this is index
		// 0.
		tScreens [currentIndex].ButtonFlash ();

	}
		
	/// <summary>
	/// Fades every screen out, then looks up the screen named after the state. If no screen has
	/// that name, nothing fades in and currentIndex keeps its old value.
	/// </summary>
	void ActivateTut(string indexStr)
	{
		int index = -1;
		foreach (TutorialScreen tScreen in tScreens) {
			tScreen.ScreenFadeOut ();
		}
		for (int i = 0; i < tScreens.Count; ++i) {
			if (tScreens [i].gameObject.name == indexStr) {
				index = i;
				break;
			}
		}
		if (index != -1) {
			StartCoroutine (DelayActivate (index));
		}
	}
		
	IEnumerator DelayActivate(int index)
	{
		// currentIndex changes before the half-second wait, so ButtonEvent and IsTypingComplete
		// already target the incoming screen while it is still hidden.
		currentIndex = index;
		yield return StartCoroutine (WaitForSecs (0.5f));
		tScreens [currentIndex].ScreenFadeIn ();
	}

	IEnumerator DelayUpdate(TutorialState curState, float delay)
	{
		// A delay of zero or less is raised to half a second. The precondition is checked again
		// when the call repeats, so a delayed step is dropped if the state changed in the
		// meantime.
		if (delay <= 0f) {
			delay = 0.5f;
		}
		yield return StartCoroutine (WaitForSecs (delay));

		UpdateState (curState,-1f);
	}

	/// <summary>
	/// The step is accepted only when tState equals the state just before curState. For example,
	/// UpdateState(Stamina) works only from MeleeAttack, and repeated or out-of-order requests are
	/// ignored. A delay of exactly -1 applies the step now. Any other delay defers it through
	/// DelayUpdate.
	/// </summary>
	public void UpdateState(TutorialState curState, float delay = -1)
	{
		if (false == isTutorialOn) {
			return;
		}
		curState = curState - 1;
		if (curState != tState) {
			return;
		}

		if (delay != -1f) {
			// The decrement above is undone so that DelayUpdate receives the original target
			// state.
			curState = curState + 1;
			StartCoroutine (DelayUpdate (curState, delay));
			return;
		}

		// The old screen's button flashes before the index moves on to the new screen.
		ButtonEvent ();
		tState = tState + 1;

		ActivateTut (tState.ToString ());

		// A halt state always stops the player. A wait state stops the player only when it is not
		// also a delay state.
		if(IsHalt() || (IsWait() && !IsDelay()))
		{
			Player.player.Stop (true);
		}

		if (tState == TutorialState.Intro1) 
		{
			ArmoryManager.aManager.EquipWeapon (AsuraStats.stats.GetMeleeWeapon(), false);
			Player.player.SetBaseAttributes (0f, false);
		}
		else if(tState == TutorialState.RangeEnemies)
		{
			LabelUpdate (2 - killCounter, false);
		}
		else if(tState == TutorialState.ShastraScreen)
		{
			StatsScreen.stats.PopUpOff ();
		}
		else if(tState == TutorialState.MeleeAttack || tState == TutorialState.RangeAttack)
		{
			killCounter = 0;
			LabelUpdate (2 - killCounter, false);
			GameCam.cam.SetTarget (null);

		}
		else if(tState == TutorialState.EvadeThrice)
		{
			GameCam.cam.SetTarget (null);
		}
		else if(tState == TutorialState.Yodha || tState == TutorialState.Chalak || tState== TutorialState.Bal || tState == TutorialState.Mantra || tState == TutorialState.ActivePassive)
		{
			StatsScreen.stats.TutorialState (1f);
		}
		else if(tState == TutorialState.SelectVidyut)
		{
			StatsScreen.stats.SelectVidyut ();
		}
		else if(tState == TutorialState.VidyutSelected || tState == TutorialState.Destiny)
		{
			EnemyManager.eManager.DisableSpawns ();
		}
		else if(tState == TutorialState.Move2)
		{
			tutorialPanel.depth = 7;
		}
		else if(tState == TutorialState.Move3)
		{
			Player.player.GetSkills ().CloseSpellDial ();
			EnemyManager.eManager.DisableSpawns ();
		}
		else if(tState == TutorialState.Evasion)
		{
			diveCounter = 0;
			LabelUpdate (3 - diveCounter, false);
		}
		else if(tState == TutorialState.CastVidyut)
		{
			diveCounter = 0;
			StartCoroutine (VidyutTrigger ());
			killCounter = 0;
		}
		else if(tState == TutorialState.Inspect)
		{
			Player.player.ForceIdle ();
		}
		else if(tState == TutorialState.Scavenge1)
		{
			Player.player.LooseOneHeart ();
			Player.player.ForceIdle ();
		}
		else if(tState == TutorialState.Scavenge2)
		{
			Player.player.ForceIdle ();
		}
		else if(tState == TutorialState.Repleninsh)
		{
			// The inventory hotkey flashes once a second until the Inventory state cancels the
			// repeat.
			InvokeRepeating ("InventoryButtonFlash", 0f, 1f);
			PlayerInventory.inventory.Refresh ();
		}
		else if(tState == TutorialState.Inventory)
		{
			CancelInvoke ("InventoryButtonFlash");
		}
		else if(tState == TutorialState.EatMeat)
		{
			PlayerInventory.inventory.TutorialFlash (ItemEnums.ItemName.SmallMeat);
		}
		else if(tState == TutorialState.RefillQuiver)
		{
			PlayerInventory.inventory.Refresh ();
			PlayerInventory.inventory.TutorialFlash (ItemEnums.ItemName.Arrows5);
		}
		else if(tState == TutorialState.CloseInventory)
		{
			PlayerInventory.inventory.TutorialFlash (ItemEnums.ItemName.None);
			PlayerInventory.inventory.InventoryClose ();
		}
		else if(tState == TutorialState.End)
		{
			StartCoroutine (EndTutorial ());
		}
		
	}

	IEnumerator EndTutorial()
	{
		tutorialComplete.PlayForward ();
		yield return StartCoroutine (WaitForSecs (0.5f));
		// The achievement is reported only when a Steam manager instance exists. The completion
		// flag is saved in every case.
		if (SteamManager.Instance != null) {
			SteamManager.Instance.GetStats ().AchivementTracker (AchivementState.Tutorial, 1);
		}
		GameSave.SaveData (GameSave.DataType.Tutorial, "" + 1 + string.Empty);
		TutorialOff ();
	}

	public void InventoryButtonFlash()
	{
		PlayerInventory.inventory.TutorialFlash (HotKeys.HotKey.Inventory);
	}

	/// <summary>
	/// Flashes the skills prompt every second for as long as the state remains CastVidyut.
	/// </summary>
	IEnumerator VidyutTrigger()
	{
		yield return StartCoroutine (WaitForSecs (1f));
		Player.player.GetSkills ().TutorialFlash ();
		if(GetState () == TutorialState.CastVidyut)
		{
			StartCoroutine (VidyutTrigger ());
		}
	}

	/// <summary>
	/// Counts real time since startup rather than scaled game time, so the waits still finish while
	/// Time.timeScale is paused or slowed.
	/// </summary>
	IEnumerator WaitForSecs(float numberOfSeconds)
	{
		float t = Time.realtimeSinceStartup;
		while(t + numberOfSeconds > Time.realtimeSinceStartup){
			yield return null;
		}
	}

	public void IncrementState()
	{
		TutorialState ts = GetState () + 1;
		if (InputManager.input.IsKeyboard()) {
			// On keyboard input the controller hotkey screens are skipped: forcing
			// ControllerHotKey3 makes Move3 the valid next step from Recharge.
			if (tState == TutorialState.Recharge) {
				tState = TutorialState.ControllerHotKey3;
				ts = TutorialState.Move3;
			}
		}
		UpdateState (ts, -1f);
	}

	public bool IsTypingComplete()
	{		
		if (isTutorialOn == false) {
			return true;
		}
		return tScreens [currentIndex].IsTypingComplete ();
	}


	public bool Input()
	{
		// A confirm press advances the tutorial only in a halt state and only after the current
		// screen has finished typing. It also cancels attacks and stops the player, so the press
		// does not also act in game.
		if(IsTypingComplete() && IsHalt() && InputManager.input.GetProcess().IsConfirm())
		{
			UISFX.sfx.ButtonClick ();
			Player.player.GetPlayerAttack ().DisableAttack ();
			Player.player.Stop (true);
			IncrementState ();
			return true;
		}
		return false;
	}

	public bool IsHalt()
	{
		if (isTutorialOn && haltList.Contains (tState)) {
			return true;
		}
		return false;
	}

	public bool IsDelay()
	{
		if (isTutorialOn && delayList.Contains (tState)) {
			return true;
		}
		return false;
	}

	public bool IsWait()
	{
		
		if (isTutorialOn) 
		{
			// Move2 also counts as waiting until MapOpened is called. Investigate waits only until
			// TypingEnd clears waitPlayer.
			if (waitList.Contains (tState) || haltList.Contains (tState)
			   || delayList.Contains (tState) || (GetState () == TutorialState.Move2 && !mapOpened)) 
			{
				if (tState == TutorialState.Investigate) 
				{
					return waitPlayer;
				}
				return true;
			}
		}
		return false;
	}
		
	void SetDelays()
	{
		haltList = new List<TutorialState> ();
		waitList = new List<TutorialState> ();
		delayList = new List<TutorialState> ();
		//add
		haltList.Add (TutorialState.Intro1);
		haltList.Add (TutorialState.Intro2);
		haltList.Add (TutorialState.RangeEnemies);
		haltList.Add (TutorialState.Stamina);
		waitList.Add (TutorialState.Investigate);
		// Absorb1 and LevelUp are also listed later; LevelUp appears in both the halt and delay
		// lists, and IsHalt still stops the player on entry.
		haltList.Add (TutorialState.Absorb1);//absorb
		haltList.Add (TutorialState.LevelUp);//level up
		haltList.Add (TutorialState.ShastraTypes);//shastra type
		haltList.Add (TutorialState.Yodha);//yodha
		haltList.Add (TutorialState.Chalak);//chalak
		haltList.Add (TutorialState.Bal);//bal
		haltList.Add (TutorialState.Mantra);//mantra
		haltList.Add (TutorialState.ActivePassive);//active passive
		haltList.Add (TutorialState.Unlock);//unlock
		haltList.Add (TutorialState.Death);
		haltList.Add( TutorialState.Evasion);
		haltList.Add (TutorialState.Recharge);
		haltList.Add (TutorialState.ControllerHotKey3);
		haltList.Add (TutorialState.LowHP);
		haltList.Add (TutorialState.Inventory);
		haltList.Add (TutorialState.Destiny);
		haltList.Add (TutorialState.Quest);

		//waitList
		waitList.Add(TutorialState.Corpse);
		waitList.Add(TutorialState.CastVidyut);
		waitList.Add (TutorialState.VidyutMissed);
		waitList.Add (TutorialState.SwitchWeapons);
		waitList.Add (TutorialState.Repleninsh);
		waitList.Add (TutorialState.ControllerHotKey1);
		waitList.Add (TutorialState.ControllerHotKey2);

		//delayList
		delayList.Add(TutorialState.LevelUp);
		delayList.Add (TutorialState.CastingVidyut);
	}

	public bool IsState(TutorialState ts)
	{
		if (isTutorialOn && GetState () == ts) {
			return true;
		}
		return false;
	}

	public bool IsStateLessThanEqualTo(TutorialState ts)
	{
		if (isTutorialOn && GetState () <= ts) {
			return true;
		}
		return false;
	}

	public bool IsStateGreaterThanEqualTo(TutorialState ts)
	{
		if (isTutorialOn && GetState () >= ts) {
			return true;
		}
		return false;
	}

	public bool IsStateLessThan(TutorialState ts)
	{
		if (isTutorialOn && GetState () < ts) {
			return true;
		}
		return false;
	}

	public bool CanTakeMouseInput()
	{
		if (IsWait ()) {
			return false;
		}
		return true;
	}

	public bool HighlightEnemies()
	{
		if (GetState () == TutorialState.RangeEnemies ||
		    GetState () == TutorialState.Investigate ||
		    GetState () == TutorialState.Corpse ||
		    GetState () == TutorialState.Absorb1 ||
		    GetState () == TutorialState.Absorb2 ||
		    GetState () == TutorialState.Evasion||
		    GetState () == TutorialState.SwitchWeapons||
		    GetState () == TutorialState.Inspect ||
		    GetState () == TutorialState.Scavenge1 ||
			GetState () == TutorialState.Scavenge2) {
			return true;
		}
		return false;
	}
		
	public bool CanRoll()
	{
		if (isTutorialOn == false) {
			return true;
		}
		// Rolling is locked for every state before EvadeThrice, and again during SwitchWeapons.
		if (GetState () < TutorialState.EvadeThrice || GetState () == TutorialState.SwitchWeapons) {
			return false;
		}
		return true;
	}

	public void TypingEnd()
	{
		if(GetState() == TutorialState.Investigate)
			waitPlayer = false;
	}

	public bool CloseDeathWindow()
	{
		// True through Investigate while typing is unfinished, and always in Absorb1.
		return (IsStateLessThanEqualTo (TutorialState.Investigate) && waitPlayer) || GetState() == TutorialState.Absorb1;
	}
}
