/*
 * Draws an IMGUI debug panel that switches a shared hack-mode flag and, while it is on, either
 * presets run options from the main menu (starting floor, boss and champion, enemy spawn list,
 * per-class rune) or triggers actions while the game is running or paused (god mode, heal,
 * currency, map reveal, drops, chests, teleports). Choices are written into the object returned by
 * hack.GetData(), which outside code reads. Start calls Init once to fill the name lists. After
 * that, OnGUI draws the panel whenever hackGo is active, running Generic, InfoRender,
 * ToolBarRender and then a body chosen by game state, in that order.
 */
using UnityEngine;
using System.Collections.Generic;

class AsuraHack : MonoBehaviour {

	/// <summary>
	/// Supplies the shared data object; ItemButton and the chest buttons separately go through the
	/// static HackManager.hack.
	/// </summary>
	[SerializeField] HackManager hack;
	/// <summary>
	/// Visibility gate for the whole panel; Toggle flips its own active flag, and OnGUI draws
	/// nothing while it is inactive in the hierarchy.
	/// </summary>
	[SerializeField] GameObject hackGo;

		
	/// <summary>
	/// Selected tab indices are fed back into GUILayout.Toolbar each pass, which is how a selection
	/// survives across frames; toolbarInt drives the main-menu tabs and toolInGamebarInt the
	/// in-game tabs.
	/// </summary>
	int toolbarInt;
	int toolInGamebarInt;
	int runeInt;
	int bossBarInt;
	int enemyBarInt;
	int itemBarInt;

	/// <summary>
	/// Kept between frames so BeginScrollView remembers how far the list was scrolled.
	/// </summary>
	Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Holds the name lists built in Init; the toolbar captions (toolbarStrings, itemStrings and so
	/// on) are not assigned here and come with the HackInfo.Hack instance.
	/// </summary>
	HackInfo.Hack gameHack;

	/// <summary>
	/// Display-only copies of the chosen rune names for InfoRender; they read "None" until a rune
	/// button is pressed and are never read back from the shared data.
	/// </summary>
	string warrior = "None";
	string ranger = "None";
	string paladin = "None";
	string mage = "None";

	void Start() {

		Init();
	}

	void OnGUI() {
		if (hackGo.activeInHierarchy) {
			Buttons();
		}
	}

	void Toggle() {
		hackGo.SetActive(!hackGo.activeInHierarchy);
	}

	/// <summary>
	/// Replaces enemySpawns with a new empty list, so spawns queued before this component started
	/// are dropped; the arrays filled below must exist before Buttons reads their Length.
	/// </summary>
	void Init() {
		//initialize the hack!

		hack.GetData().enemySpawns = new List<string>();

		gameHack = new HackInfo.Hack();
		gameHack.warriorRunes = XMLManager.xmlManager.GetRunes(RuneEnums.RuneClassType.Warrior);
		gameHack.rangerRunes = XMLManager.xmlManager.GetRunes(RuneEnums.RuneClassType.Ranger);
		gameHack.paladinRunes = XMLManager.xmlManager.GetRunes(RuneEnums.RuneClassType.Paladin);
		gameHack.mageRunes = XMLManager.xmlManager.GetRunes(RuneEnums.RuneClassType.Mage);

		gameHack.swords = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Sword);
		gameHack.claws = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Claw);
		gameHack.hammers = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Hammer);
		gameHack.bows = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Bow);
		gameHack.boomerangs = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Boomerang);
		gameHack.javelins = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Spear);
		gameHack.mage = XMLManager.xmlManager.GetWeapons(ArmoryEnums.ItemClass.Mage);

		gameHack.hand = XMLManager.xmlManager.GetArmors(ItemEnums.EquipType.Hand);
		gameHack.leg = XMLManager.xmlManager.GetArmors(ItemEnums.EquipType.Leg);
		gameHack.shoulder = XMLManager.xmlManager.GetArmors(ItemEnums.EquipType.Shoulder);
	}

	/// <summary>
	/// Generic is drawn before the early return so hack mode can be switched on from the off state.
	/// </summary>
	void Buttons() {
		Generic();

		if (!hack.GetData().hackMode)
			return;
			
		InfoRender();

		//Toolbar
		
		ToolBarRender();

		// Fixed 400x550 scroll area; in any game state other than MainMenu, Pause or Running it is
		// drawn empty.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(400), GUILayout.Height(550));
		if (GameManager.gManager.GetGameState() == GameStates.GameState.MainMenu) {
			MainMenuHack();
		}
		else if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause
			|| GameManager.gManager.GetGameState() == GameStates.GameState.Running) {
			InGameHack();
		}

		GUILayout.EndScrollView();

	}

	void Generic() {
		GUILayout.Label("---Hack Mode---");
		string hackMode = hack.GetData().hackMode ? "On" : "Off";
		if (GUILayout.Button(hackMode, GUILayout.Width(100))) {
			hack.GetData().hackMode = !hack.GetData().hackMode;
		}

		GUILayout.Space(50);

	}

	/// <summary>
	/// Main-menu tabs 2 and 3 get a secondary toolbar here, whose index EnemyHack and RuneHack
	/// read; tab 1 draws its sub-toolbar inside BossHack instead, so it sits within the scroll
	/// view.
	/// </summary>
	void ToolBarRender() {
		if (GameManager.gManager.GetGameState() == GameStates.GameState.MainMenu) {
			toolbarInt = GUILayout.Toolbar(toolbarInt, gameHack.toolbarStrings);

			//secondary toolbar

			if (toolbarInt == 2) {
				GUILayout.Label("---Enemy Hack---");
				enemyBarInt = GUILayout.Toolbar(enemyBarInt, gameHack.enemyBarStrings);
				GUILayout.Space(5);
			}
			else if (toolbarInt == 3) {
				GUILayout.Label("---Rune Hack---");
				runeInt = GUILayout.Toolbar(runeInt, gameHack.runeStrings);
				GUILayout.Space(5);
			}
		}
		else {
			toolInGamebarInt = GUILayout.Toolbar(toolInGamebarInt, gameHack.toolInGamebarStrings, GUILayout.Width(200));

			if (toolInGamebarInt == 0) {
				GUILayout.Label("---General---");
			}
			else if (toolInGamebarInt == 1) {
				GUILayout.Label("---Items---");
				itemBarInt = GUILayout.Toolbar(itemBarInt, gameHack.itemStrings);
				GUILayout.Space(5);
			}
		}

	}

	/// <summary>
	/// Dispatches on toolbarInt; the index order must match the captions in
	/// gameHack.toolbarStrings.
	/// </summary>
	void MainMenuHack() {
		GUILayout.Space(5);

		if (toolbarInt == 0) {
			GeneralHack();
		}
		else if (toolbarInt == 1) {
			BossHack();
		}
		else if (toolbarInt == 2) {
			EnemyHack();
		}
		else if (toolbarInt == 3) {
			RuneHack();
		}
	}

	/// <summary>
	/// bossBarInt 0 lists bosses and 1 lists champions; only the last pressed name of each kind is
	/// kept.
	/// </summary>
	void BossHack() {
		bossBarInt = GUILayout.Toolbar(bossBarInt, gameHack.bossBarStrings);

		if (bossBarInt == 0) {
			for (int i = 0; i < gameHack.bossStrings.Length; i++) {
				BossButton(gameHack.bossStrings[i]);
			}
		}
		else if (bossBarInt == 1) {
			for (int i = 0; i < gameHack.champStrings.Length; i++) {
				ChampButton(gameHack.champStrings[i]);
			}
		}
	}

	/// <summary>
	/// Appends without checking, so pressing the same enemy twice queues it twice, and the list
	/// keeps press order until Reset EnemySpawns clears it.
	/// </summary>
	void EnemyButton(string enemyName) {
		if (GUILayout.Button(enemyName)) {
			hack.GetData().enemySpawns.Add(enemyName);
		}
	}

	/// <summary>
	/// Turns the shown name into the stored item via GetItemName and sets itemDropStr and the open
	/// type before HackChest is called, then hides the panel.
	/// </summary>
	void ItemButton(string item) {
		if (GUILayout.Button(item)) {
			hack.GetData().itemDropStr = XMLManager.xmlManager.GetItemName(item);
			HackManager.hack.SetOpenType(ItemEnums.ChestOpenType.Item);
			ItemDropManager.idManager.HackChest();
			Toggle();
		}
	}

	void BossButton(string bossName) {
		if (GUILayout.Button(bossName)) {
			hack.GetData().bossHack = bossName;
		}
	}

	void ChampButton(string champName) {
		if (GUILayout.Button(champName)) {
			hack.GetData().champHack = champName;
		}
	}

	/// <summary>
	/// Each button overwrites floorNumber with a fixed value from 1 to 5, which InfoRender then
	/// shows.
	/// </summary>
	void GeneralHack() {
		GUILayout.Label("---Level Hack---");

		if (GUILayout.Button("Level 1", GUILayout.Width(100))) {
			hack.GetData().floorNumber = 1;
		}
		if (GUILayout.Button("Level 2", GUILayout.Width(100))) {
			hack.GetData().floorNumber = 2;
		}
		if (GUILayout.Button("Level 3", GUILayout.Width(100))) {
			hack.GetData().floorNumber = 3;
		}
		if (GUILayout.Button("Level 4", GUILayout.Width(100))) {
			hack.GetData().floorNumber = 4;
		}
		if (GUILayout.Button("Level 5", GUILayout.Width(100))) {
			hack.GetData().floorNumber = 5;
		}

		GUILayout.Space(5);
	}

	void EnemyHack() {
		GUILayout.Label("---Enemy Spawn Hack---");
		GUILayout.Label("Min 3 Spawns Please");
		// InfoRender lists the queued spawns only while this flag is on.
		string enemySpawnHack = hack.GetData().enemySpawnHack ? "On" : "Off";
		if (GUILayout.Button(enemySpawnHack, GUILayout.Width(100))) {
			hack.GetData().enemySpawnHack = !hack.GetData().enemySpawnHack;
		}

		if (GUILayout.Button("Reset EnemySpawns", GUILayout.Width(200))) {
			hack.GetData().enemySpawns.Clear();
		}

		// enemyBarInt 0 to 3 selects the deva, vanara, hathira or naga name list.
		if (enemyBarInt == 0) {
			for (int i = 0; i < gameHack.devaStrings.Length; i++) {
				EnemyButton(gameHack.devaStrings[i]);
			}
		}
		else if (enemyBarInt == 1) {
			for (int i = 0; i < gameHack.vanaraStrings.Length; i++) {
				EnemyButton(gameHack.vanaraStrings[i]);
			}
		}
		else if (enemyBarInt == 2) {
			for (int i = 0; i < gameHack.hathiraStrings.Length; i++) {
				EnemyButton(gameHack.hathiraStrings[i]);
			}
		}
		else if (enemyBarInt == 3) {
			for (int i = 0; i < gameHack.nagaStrings.Length; i++) {
				EnemyButton(gameHack.nagaStrings[i]);
			}
		}
	}

	void InfoRender() {
		// The area is anchored 300 px left of the right screen edge at y 250; on a 1920-wide
		// screen it starts at x 1620. It is drawn outside the scroll view, and BeginArea must be
		// paired with the EndArea below.
		GUILayout.BeginArea(new Rect(Screen.width - 300, 250, 500, 1000));
		GUILayout.Label("---Level Hack---");
		GUILayout.Label("Level: " + hack.GetData().floorNumber);
		GUILayout.Space(5);
		GUILayout.Label("---Rune Hacks---");
		GUILayout.Label("Warrior: " + warrior);
		GUILayout.Label("Ranger: " + ranger);
		GUILayout.Label("Mage: " + mage);
		GUILayout.Label("Paladin: " + paladin);
		GUILayout.Space(5);
		GUILayout.Label("---Boss & Champ---");
		GUILayout.Label("Boss: " + hack.GetData().bossHack);
		GUILayout.Label("Champ: " + hack.GetData().champHack);

		if (hack.GetData().enemySpawnHack) {
			GUILayout.Space(5);
			GUILayout.Label("---Enemy Spawns---");
			for (int i = 0; i < hack.GetData().enemySpawns.Count; i++) {
				GUILayout.Label(hack.GetData().enemySpawns[i]);
			}
		}
		GUILayout.EndArea();
	}

	void RuneHack() {

		// Tab order here is Warrior, Ranger, Mage, Paladin, which must match gameHack.runeStrings
		// even though Init fills them in a different order.
		if (runeInt == 0) {
			for (int i = 0; i < gameHack.warriorRunes.Length; i++) {
				RuneButton(gameHack.warriorRunes[i], RuneEnums.RuneClassType.Warrior);
			}
		}
		else if (runeInt == 1) {
			for (int i = 0; i < gameHack.rangerRunes.Length; i++) {
				RuneButton(gameHack.rangerRunes[i], RuneEnums.RuneClassType.Ranger);
			}
		}
		else if (runeInt == 2) {
			for (int i = 0; i < gameHack.mageRunes.Length; i++) {
				RuneButton(gameHack.mageRunes[i], RuneEnums.RuneClassType.Mage);
			}
		}
		else if (runeInt == 3) {
			for (int i = 0; i < gameHack.paladinRunes.Length; i++) {
				RuneButton(gameHack.paladinRunes[i], RuneEnums.RuneClassType.Paladin);
			}
		}
	}

	/// <summary>
	/// Stores the value GetRuneName resolves for the class's slot in the shared data, and keeps the
	/// raw button text in the matching local field for display.
	/// </summary>
	void RuneButton(string runeName, RuneEnums.RuneClassType runeClass) {
		if (GUILayout.Button(runeName)) {

			if (runeClass == RuneEnums.RuneClassType.Warrior) {
				hack.GetData().warriorRune = XMLManager.xmlManager.GetRuneName(runeName);
				this.warrior = runeName;
			}
			else if (runeClass == RuneEnums.RuneClassType.Ranger) {
				hack.GetData().rangeRune = XMLManager.xmlManager.GetRuneName(runeName);
				this.ranger = runeName;
			}
			else if (runeClass == RuneEnums.RuneClassType.Paladin) {
				hack.GetData().paladinRune = XMLManager.xmlManager.GetRuneName(runeName);
				this.paladin = runeName;
			}
			else if (runeClass == RuneEnums.RuneClassType.Mage) {
				hack.GetData().mageRune = XMLManager.xmlManager.GetRuneName(runeName);
				this.mage = runeName;
			}
		}
	}

	/// <summary>
	/// Dispatches on toolInGamebarInt; only tabs 0 and 1 have bodies.
	/// </summary>
	void InGameHack() {
		GUILayout.Space(5);
		if (toolInGamebarInt == 0) {
			GeneralInGameHack();
		}
		else if (toolInGamebarInt == 1) {
			ItemHack();
		}
	}

	void GeneralInGameHack() {
		GUILayout.Label("---InGame Hacks---");
		GUILayout.Space(5);

		
		// God mode, weapon DPS and heal are handed straight to HackManager.
		if (GUILayout.Button("God Mode", GUILayout.Width(150))) {
			hack.GodMode();
		}
		GUILayout.Space(5);

		if (GUILayout.Button("Weapon DPS", GUILayout.Width(150))) {
			hack.WeaponDPS();
		}

		GUILayout.Space(5);

		if (GUILayout.Button("Heal", GUILayout.Width(150))) {
			hack.Heal();
		}
		GUILayout.Space(5);
		
		if (GUILayout.Button("Cooldown Refresh", GUILayout.Width(150))) {
			Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
		}
		GUILayout.Space(5);

		if (GUILayout.Button("Level Up", GUILayout.Width(150))) {
			PlayerProgression.progress.ForceLevelUp();
		}
		GUILayout.Space(5);

		if (GUILayout.Button("Keys & Coins", GUILayout.Width(150))) {
			PlayerProfile.profile.UpdateCoins(1000);
			PlayerProfile.profile.UpdateKeys(20);
		}
		GUILayout.Space(5);

		if (GUILayout.Button("Reveal Map", GUILayout.Width(150))) {
			// Reveals the level first, then shows the status label to the player.
			LevelGenerator.levelGen.RevealAll();
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ISeeEverything, 0f, true);
		}

		GUILayout.Space(25);
		//Item Drop Hack
		GUILayout.Label("---Drops---");
		// Captions come from the enum names, so renaming an ItemName value renames its button;
		// each press drops one item and hides the panel.
		if (GUILayout.Button(ItemEnums.ItemName.Arrows5.ToString(), GUILayout.Width(150))) {
			LootDrop(ItemEnums.ItemName.Arrows5);
			Toggle();
		}

		if (GUILayout.Button(ItemEnums.ItemName.Arrows15.ToString(), GUILayout.Width(150))) {
			LootDrop(ItemEnums.ItemName.Arrows15);
			Toggle();
		}

		if (GUILayout.Button(ItemEnums.ItemName.ArrowsFull.ToString(), GUILayout.Width(150))) {
			LootDrop(ItemEnums.ItemName.ArrowsFull);
			Toggle();
		}

		if (GUILayout.Button(ItemEnums.ItemName.SmallMeat.ToString(), GUILayout.Width(150))) {
			LootDrop(ItemEnums.ItemName.SmallMeat);
			Toggle();
		}

		GUILayout.Label("---Chest---");
		//Chest Drop Hack
		if (GUILayout.Button("Gold Chest", GUILayout.Width(150))) {
			HackManager.hack.SetOpenType(ItemEnums.ChestOpenType.Gold);
			ItemDropManager.idManager.HackChest();
			Toggle();
		}

		if (GUILayout.Button("Exp Chest", GUILayout.Width(150))) {
			HackManager.hack.SetOpenType(ItemEnums.ChestOpenType.Exp);
			ItemDropManager.idManager.HackChest();
			Toggle();
		}

		GUILayout.Space(25);
		//Teleport room
		GUILayout.Label("---Teleport---");
		// Copies only X and Z from the tagged object and keeps the player's current height.
		if (GUILayout.Button("Boss Room", GUILayout.Width(150))) {
			GameObject bossPortal = GameObject.FindGameObjectWithTag(Tags.Tag.BossSpawnPoint.ToString());
			Player.player.transform.position = new Vector3(bossPortal.transform.position.x, Player.player.transform.position.y, bossPortal.transform.position.z);
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HereICome, 0f, true);
		}
		GUILayout.Space(5);
		// If no object carries the tag, the player stays put and is shown PlayerCantDoThat
		// instead.
		if (GUILayout.Button("Champ Room", GUILayout.Width(150))) {
			GameObject champPortal = GameObject.FindGameObjectWithTag(Tags.Tag.ChampionSpawnPoint.ToString());
			if (champPortal != null) {
				Player.player.transform.position = new Vector3(champPortal.transform.position.x, Player.player.transform.position.y, champPortal.transform.position.z);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HereICome, 0f, true);
			}
			else {
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat, 0f, true);
			}
		}
		GUILayout.Space(5);
		if (GUILayout.Button("Shop Room", GUILayout.Width(150))) {
			GameObject shopPortal = GameObject.FindGameObjectWithTag(Tags.Tag.ShopPoint.ToString());
			if (shopPortal != null) {
				Player.player.transform.position = new Vector3(shopPortal.transform.position.x, Player.player.transform.position.y, shopPortal.transform.position.z);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HereICome, 0f, true);
			}
			else {
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat, 0f, true);
			}
		}
		GUILayout.Space(5);
		if (GUILayout.Button("BlackSmith Room", GUILayout.Width(150))) {
			GameObject blackSmithPortal = GameObject.FindGameObjectWithTag(Tags.Tag.BlackSmithPoint.ToString());
			if (blackSmithPortal != null) {
				Player.player.transform.position = new Vector3(blackSmithPortal.transform.position.x, Player.player.transform.position.y, blackSmithPortal.transform.position.z);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HereICome, 0f, true);
			}
			else {
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat, 0f, true);
			}
		}
	}

	/// <summary>
	/// Builds a one-entry dictionary keyed 0 holding a count of 1, dropped 2 units along the
	/// player's forward vector; a player at (0,0,0) facing +Z gets the drop at (0,0,2).
	/// </summary>
	void LootDrop(ItemEnums.ItemName _loot) {
		Invent dropItem = new Invent();
		dropItem.item = _loot;
		dropItem.itemCount = 1;
		Vector3 infrontOfPlayer = Player.player.transform.position + Player.player.transform.forward * 2f;
		Dictionary<int, Invent> itemAmount = new Dictionary<int, Invent>();
		// Runs once, so the dictionary holds only key 0.
		for (int i = 0; i < 1; i++) {
			itemAmount.Add(i, dropItem);
		}
		ItemDropManager.idManager.DropScavengeLoot(itemAmount, infrontOfPlayer);
	}

	/// <summary>
	/// itemBarInt 0 to 9 maps to swords, hammers, claws, bows, javelins, boomerangs, mage,
	/// shoulder, hand and leg, an order that must match gameHack.itemStrings rather than the order
	/// Init fills the lists.
	/// </summary>
	void ItemHack() {
		GUILayout.Label("---Item Hack---");
		GUILayout.Space(5);
		if (itemBarInt == 0) {
			for (int i = 0; i < gameHack.swords.Length; i++) {
				ItemButton(gameHack.swords[i]);
			}
		}
		else if (itemBarInt == 1) {
			for (int i = 0; i < gameHack.hammers.Length; i++) {
				ItemButton(gameHack.hammers[i]);
			}
		}
		else if (itemBarInt == 2) {
			for (int i = 0; i < gameHack.claws.Length; i++) {
				ItemButton(gameHack.claws[i]);
			}
		}
		else if (itemBarInt == 3) {
			for (int i = 0; i < gameHack.bows.Length; i++) {
				ItemButton(gameHack.bows[i]);
			}
		}
		else if (itemBarInt == 4) {
			for (int i = 0; i < gameHack.javelins.Length; i++) {
				ItemButton(gameHack.javelins[i]);
			}
		}
		else if (itemBarInt == 5) {
			for (int i = 0; i < gameHack.boomerangs.Length; i++) {
				ItemButton(gameHack.boomerangs[i]);
			}
		}
		else if (itemBarInt == 6) {
			for (int i = 0; i < gameHack.mage.Length; i++) {
				ItemButton(gameHack.mage[i]);
			}
		}
		else if (itemBarInt == 7) {
			for (int i = 0; i < gameHack.shoulder.Length; i++) {
				ItemButton(gameHack.shoulder[i]);
			}
		}
		else if (itemBarInt == 8) {
			for (int i = 0; i < gameHack.hand.Length; i++) {
				ItemButton(gameHack.hand[i]);
			}
		}
		else if (itemBarInt == 9) {
			for (int i = 0; i < gameHack.leg.Length; i++) {
				ItemButton(gameHack.leg[i]);
			}
		}
	}
}
