/*
 * Turns mouse and controller input into player look, click-to-move, interaction, weapon switching,
 * rolling and attacks. InputProcess first turns the player toward the cursor and records what a
 * mouse press hit. It then runs at most one action from a priority chain: tutorial input, shop,
 * chest, scavenge drop, weapon switch, roll, attack. Finally MouseProcess walks the player toward
 * the recorded point. MouseInput writes click, tempPos and target, FaceIt copies tempPos into
 * destination, and Stop clears click. FixedUpdate separately halts a run when something blocks the
 * path just ahead.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInput {

	/// <summary>
	/// Click points and the player position are flattened to this height, so distance checks ignore
	/// vertical offset. LookRot's plane sits at three times this value, 1.5.
	/// </summary>
	const float groundHeight = 0.5f;
		
	ChestDrop nearChest = null;
	Shop shop;
	Vector3 destination;


	/// <summary>
	/// Records what the last accepted press hit. None means MouseProcess has nothing to follow and
	/// keeps stopping.
	/// </summary>
	InputSources.Click click = InputSources.Click.None;
	Vector3 tempPos;
	/// <summary>
	/// Transform of a clicked chest or item. It is set to null on ground clicks.
	/// </summary>
	Transform target;

	[Header("Debug")]
	[SerializeField]
	bool pressed = false;

	[SerializeField]
	OgreCursor clickPoint = null;

	public void SetShop(Shop s){
		shop = s;
	}

	public void SetChest(ChestDrop chest){
		nearChest = chest;
	}

	public ChestDrop GetChest(){
		return nearChest;
	}

	public void Reset(){
		nearChest = null;
		shop = null;
	}

	public void PressAndHold(bool enable){
		pressed = enable;
	}

	public void InputProcess() {
		if (InputManager.input.IsKeyboard ()) {
			MouseLookAt ();

			// During the tutorial, clicks are taken only when the tutorial allows mouse input and
			// its text has finished typing.
			if (TutorialManager.tManager.IsTutorial ()) {
				if (CanMove () && TutorialManager.tManager.CanTakeMouseInput () && TutorialManager.tManager.IsTypingComplete()) {
					MouseInput ();

				}
			} else if (AcceptInput () && CanMove()) {
				MouseInput ();

			}
		}
		// When the tutorial consumes the input, the whole action chain is skipped, but
		// MouseProcess below still runs.
		if (TutorialManager.tManager.Input ()) {
			
		} else {
			// An open shop takes this branch, which does nothing, yet it still blocks every later
			// action.
			if (shop != null && AcceptInput ()) {
				//ShopInteraction
			} else if (!InputManager.input.IsKeyboard () && nearChest != null && AcceptInput () && InputManager.input.GetProcess().IsConfirm()) {
				nearChest.ChestInteract ();
			} else if (ItemDropManager.idManager.GetScavengeDrop () != null && AcceptInput () && InputManager.input.GetProcess().IsConfirm()) {
				ItemDropManager.idManager.GetScavengeDrop ().Interact ();
			} else if (InputManager.input.GetProcess().SwitchWeapons() && AcceptInput ()) {
				if (!InputManager.input.IsKeyboard () && LootManager.manager.IsDeathWindowActive ())
					return;
				// Before the Inspect tutorial stage, switching is allowed only while the tutorial
				// is at its SwitchWeapons state.
				if (TutorialManager.tManager.IsStateLessThan (TutorialManager.TutorialState.Inspect) && TutorialManager.tManager.GetState () != TutorialManager.TutorialState.SwitchWeapons)
					return;

				if (ItemDropManager.idManager.GetScavengeDrop () == null && EnemyManager.eManager.GetNearestEnemy () == null) {
					TutorialManager.tManager.UpdateState (TutorialManager.TutorialState.RangeAttack);
					Player.player.GetSwap ().SwitchWeapons ();
				}
			} else if (InputManager.input.GetProcess().Roll() && CanRoll () && AcceptInput ()) {
				Player.player.GetPlayerBar().StaminaConsume();
				Player.player.Stop (false);
				TutorialManager.tManager.Dive ();
				Player.player.GetAsuraMove ().SetCharState (AsuraMove.CharacterState.Roll);

			} else if (click != InputSources.Click.Chest && click != InputSources.Click.Item && AcceptInput () && !TutorialManager.tManager.IsWait ()) {

				bool meleeState = Player.player.GetSwap ().GetHeroType () == PlayerEnums.HeroType.Melee;
				bool rangeState = Player.player.GetSwap ().GetHeroType () == PlayerEnums.HeroType.Range;

				bool attacking = InputManager.input.GetProcess().IsAttacking ();
				if (attacking) {
					if (meleeState && Player.player.GetPlayerAttack ().CanAttack (true)) {
						Player.player.Attack (PlayerEnums.HeroType.Melee);
					} else if (rangeState && Player.player.GetPlayerAttack ().CanAttack (false)) {
						Player.player.Attack (PlayerEnums.HeroType.Range);
					}

					// A right click turns the player toward tempPos without changing the move
					// destination.
					if (InputManager.input.GetProcess().IsRightClick(true)) {
						FaceIt (false); //freeLook
					}
				}

			}
		}


		MouseProcess ();
	}

	/// <summary>
	/// Uses the same weapon choice as the attack branch in InputProcess, but without the click
	/// filter or right-click facing.
	/// </summary>
	public void Attack() {
		if (AcceptInput () && !TutorialManager.tManager.IsWait ()) {
			bool meleeState = Player.player.GetSwap ().GetHeroType () == PlayerEnums.HeroType.Melee;
			bool rangeState = Player.player.GetSwap ().GetHeroType () == PlayerEnums.HeroType.Range;
			if (meleeState && Player.player.GetPlayerAttack ().CanAttack (true)) {
				Player.player.Attack (PlayerEnums.HeroType.Melee);
			} else if (rangeState && Player.player.GetPlayerAttack ().CanAttack (false)) {
				Player.player.Attack (PlayerEnums.HeroType.Range);
			}
		}
	}

	void MouseProcess() {
		if (InputManager.input.IsKeyboard ()) {
			// Flattened to groundHeight so it compares directly with the flattened tempPos and
			// destination.
			Vector3 currentPos = new Vector3 (Player.player.transform.position.x, groundHeight, Player.player.transform.position.z);

			//Stop to prevent illegible movement
			if (!Player.player.HasFlightEnded ())
				return;
			// Clears the click and resets movement directly, without going through Stop and its
			// TryStop call.
			if (!CanMove ()) {
				SetClick (InputSources.Click.None);
				Player.player.GetAsuraMove ().ResetMove ();
				return;
			} else if (!TutorialManager.tManager.IsTypingComplete ()) {
				Stop ();
				return;
			}

			if (Player.player.GetAsuraMove ().GetCharState () == AsuraMove.CharacterState.Roll && InputManager.input.GetProcess().IsLeftClick (false)) {
				FaceIt (false); //freeLook
			}
					
			//follow mouse
			if (click == InputSources.Click.Ground || click == InputSources.Click.Chest || click == InputSources.Click.Item) {

				// Runs every frame, so destination is refreshed from tempPos while the player
				// follows the click.
				FaceIt (true);

				// A chest opens once the player is within 1.68 units on the flat plane and a chest
				// has been registered through SetChest. Otherwise the player keeps walking.
				if (click == InputSources.Click.Chest && target != null
						&& Vector3.Distance (currentPos, new Vector3 (target.position.x, groundHeight, target.position.z)) < 1.68f) {
					if (nearChest != null && nearChest.CanOpenChest ()) {
						Stop ();
						nearChest.ChestInteract ();
					} 
				} else if (click == InputSources.Click.Item && ItemDropManager.idManager.GetScavengeDrop () != null
						&& Vector3.Distance (currentPos, target.position) < ItemDropManager.idManager.GetScavengeDrop ().GetDistance ()) {
					Stop ();
					ItemDropManager.idManager.GetScavengeDrop ().Interact ();
				} else if (click == InputSources.Click.Ground && Vector3.Distance (currentPos, destination) < 0.2f) {
					Stop ();

				} else {
					Player.player.GetAsuraMove().SetSpeed(1f); //Resets Player Previously Stunned
				}
				
			} else {
				Stop ();
						
			}
		}
	}

	/// <summary>
	/// With canMove false the player only turns, which is free-look. With true the point also
	/// becomes the walk destination. The click marker plays at tempPos either way.
	/// </summary>
	void FaceIt(bool canMove) {
		Player.player.LookAt (tempPos);
		Player.player.GetAsuraMove ().UpdateMoveDir ();
		if (canMove)
			destination = tempPos;
		clickPoint.Play (tempPos);
	}

	public void Stop() {
		// During a cutscene movement is left untouched, but the click is still cleared.
		if (GameManager.gManager.GetGameState () != GameStates.GameState.CutScene) { //Not during CutScene
			Player.player.GetAsuraMove ().TryStop ();
		}
		SetClick (InputSources.Click.None);
	}

	void SetClick(InputSources.Click c) {
		if (c != click) {
			click = c;
		}
	}

	/// <summary>
	/// Turns the player to face the cursor's floor point without touching tempPos or destination.
	/// </summary>
	void MouseLookAt() {
		if (!TutorialManager.tManager.IsWait () && TutorialManager.tManager.IsTypingComplete () 
			&& GameManager.gManager.GetGameState () == GameStates.GameState.Running //no Cutscene
			&& !LoadManager.manager.IsLoading () //no loading shenanigans
			&& Player.player.GetAsuraMove ().RotateLook () //player state allows look rot
			&& Camera.main != null) {
			int accessLayers = 1 << (int)Layers.Layer.Floor;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1000f, accessLayers)) {
				Vector3 target = new Vector3 (hit.point.x, groundHeight, hit.point.z);
				Player.player.LookAt (target);
			}
		}
	}

	void MouseInput() {
		if (!pressed)
			return;

		if (InputManager.input.GetProcess().IsLeftClick(false)) {
			int accessLayers = 1 << (int)Layers.Layer.Floor; //ground
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1000f, accessLayers)) {
				target = null;
				tempPos = new Vector3 (hit.point.x, groundHeight, hit.point.z);
					
				SetClick (InputSources.Click.Ground);
			}
		} if(InputManager.input.GetProcess().IsAttacking()) { //Right Mouse Hold
			PressAndHold (false);
			int accessChests = 1 << (int)Layers.Layer.Chest; // chest
			int accessItems = 1 << (int)Layers.Layer.Dropling; // item
			int accessLayers = 1 << (int)Layers.Layer.Floor; //ground
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Chests take priority over items, and items over the floor. A floor hit only sets an
			// aim point through LookRot and sets the click to None, so MouseProcess stops the
			// player.
			if (Physics.Raycast (ray, out hit, 1000f, accessChests)) {
				target = hit.transform;
				tempPos = new Vector3 (hit.point.x, groundHeight, hit.point.z);
				SetClick (InputSources.Click.Chest); 
			} else if (Physics.Raycast (ray, out hit, 1000f, accessItems)) {
				target = hit.transform;
				tempPos = new Vector3 (hit.point.x, groundHeight, hit.point.z);
				SetClick (InputSources.Click.Item);
			} else if (Physics.Raycast (ray, out hit, 1000f, accessLayers)) {
				target = null; 
				LookRot ();
				SetClick (InputSources.Click.None);
			}
		}
	}

	void LookRot() {
		Plane plane = new Plane(Vector3.up, new Vector3(0,groundHeight*3,0));
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		float distance = 0;
		// If the ray misses the plane, for example when it runs parallel to it, tempPos keeps its
		// previous value.
		if(plane.Raycast(ray, out distance)){
			Vector3 otherPosition = ray.GetPoint(distance);
			tempPos = otherPosition;
		}
	}

	public void FixedUpdate() {
		if (InputManager.input.IsKeyboard ()) {
			if (click == InputSources.Click.Ground || click == InputSources.Click.None) {
				if (!InputManager.input.GetProcess().IsLeftClick (false) && Player.player.GetAsuraMove ().GetCharState () == AsuraMove.CharacterState.Running) {
					// Stops a run when a wall, chest, collision-check or enemy layer lies within
					// 0.75 units ahead of a point 0.2 above the player. This applies only with no
					// chest or item target and no left button held.
					int accessLayers = (1 << (int)Layers.Layer.Wall) | (1 << (int)Layers.Layer.Chest) | (1 << (int)Layers.Layer.CollisionCheck) | (1 << (int)Layers.Layer.Enemy);
					Vector3 playerCenter = Player.player.transform.position + new Vector3 (0, 0.2f, 0);
					RaycastHit hit;
					if (Physics.Raycast (playerCenter, Player.player.transform.forward, out hit, (0.5f * 1.5f), accessLayers)) {
						//possible enemy obstacle
						Stop ();
					} 
				}
			}
		}
	}

	/// <summary>
	/// Shared gate for every action: no open inventory, the game must be running, and tutorial text
	/// must be fully typed.
	/// </summary>
	bool AcceptInput() {
		if (PlayerInventory.inventory.IsInventOpen ())
			return false;
		if (GameManager.gManager.GetGameState () != GameStates.GameState.Running)
			return false;

		if (!TutorialManager.tManager.IsTypingComplete ())
			return false;


		return true;
	}

	/// <summary>
	/// Movement is blocked by open menus, loading, a paused timescale, or a Reaction or Charge
	/// state.
	/// </summary>
	bool CanMove() {

		if (PlayerInventory.inventory.IsInventOpen ())
			return false;
		if (Player.player.GetAsuraMove ().GetCharState () == AsuraMove.CharacterState.Reaction)
			return false;
		if (StatsScreen.stats.IsRuneScreenOpen ()) {
			return false;
		}
		if (LoadManager.manager.IsLoading ())
			return false;
		if (Time.timeScale == 0)
			return false;

		if(Player.player.GetAsuraMove ().GetCharState () == AsuraMove.CharacterState.Charge)
			return false;

		return true;
	}

	/// <summary>
	/// Returns false whenever a shop, chest, scavenge drop or nearby enemy is present, so rolling
	/// is never possible next to them.
	/// </summary>
	public bool CanPerformAction() {
		if (LoadManager.manager.IsLoading ())
			return false;
		if (Player.player.GetSkills ().GetSpellDialAlpha () > 0)
			return false;
		if (shop != null || nearChest != null)
			return false;
		
		if (PlayerInventory.inventory.IsInventOpen ())
			return false;
		if (ItemDropManager.idManager.GetScavengeDrop () != null)
			return false;
		if (EnemyManager.eManager.GetNearestEnemy () != null)
			return false;

		return true;
	}

	bool CanRoll() {
		if (TutorialManager.tManager.GetState () == TutorialManager.TutorialState.CastVidyut)
			return false;
		if (TutorialManager.tManager.GetState () == TutorialManager.TutorialState.VidyutMissed)
			return false;
		if (Player.player.IsStonned ())
			return false;
		if (!TutorialManager.tManager.CanRoll ())
			return false;

		if (!Player.player.GetAsuraMove ().CanRoll ())
			return false;
		
		if (!CanPerformAction ())
			return false;

		if (Player.player.GetAsuraMove ().GetCharState () == AsuraMove.CharacterState.Charge)
			return false;

		// The stamina check comes last because failing it shows the NoStamina label and shakes the
		// bar. Earlier failures return without that feedback.
		if (Player.player.GetPlayerBar ().GetCurrentStamina () >= AsuraStats.stats.RollStamina) {
			return true;
		} else {
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.NoStamina);
			Player.player.StaminaShake ();
			return false;
		}
			
	}

}
