/*
 * Spawns the enemies for each room, keeps count of how many are still alive, and ends the room
 * when that count reaches zero. It also runs champion, arena and boss encounters, the boss health
 * bars, kill statistics and achievements. A new room enters through AdvanceNextWave or
 * AdvanceNextFinaleWave, which store the room type and call WaveStart. WaveStart resets the
 * per-room counters and calls SpawnNextWave, which fills waveSpawnList (or calls InitBoss for
 * bosses); Spawn then fetches those units from the pool. DecreaseCreatureCount lowers the shared
 * creatureCount and calls RoomEnd at zero, while a self-restarting DeathBodyCheck coroutine
 * highlights the nearest lootable body once the room is clear.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelriTor;

/*
 * The EnemyManager handles the spawning of enemies and also controls the boss logic.
 * */

public class EnemyManager : MonoBehaviour {

	/// <summary>
	/// Static instance set in Awake; other code reaches this manager through it, so a scene should
	/// hold only one.
	/// </summary>
	public static EnemyManager eManager;
	[Header("Boss Unlock")]
	[SerializeField] BossUnlock bossUnlock;
	[SerializeField] List<ChampUnlocker> champUnlockers;
	
	/// <summary>
	/// Enemies still counted as alive in the current room. DecreaseCreatureCount calls RoomEnd when
	/// it reaches zero, so anything that adds units mid-room must raise it first.
	/// </summary>
	[SerializeField] int creatureCount;
	[SerializeField] UISlider enemyHpBar;
	[SerializeField] UISlider enemyHpBar2;
	[SerializeField] GameObject heroname;
	[SerializeField] UILabel bossName;
	[SerializeField] UILabel bossName2;
	[SerializeField] UILabel champPowers;
	[SerializeField] GameObject hud;
	[SerializeField] GameObject miniMap;
	[SerializeField] GameObject fogOfWar;
	[SerializeField] GameObject deathFog;
	
	/// <summary>
	/// One bar shared by all traps; GetTrapSlider relabels it and ResetGame hides it.
	/// </summary>
	[SerializeField] UISlider trapHpBar;
	[SerializeField] UILabel trapLabel;

	/// <summary>
	/// Room type of the current wave, read by AssignWaveList, WaveStart, RoomEnd and BountyDamage.
	/// </summary>
	RoomEnums.RoomType roomType;
	/// <summary>
	/// Unit names queued for the next Spawn call. Spawn clears it afterwards, so each queued list
	/// is used once.
	/// </summary>
	List<string> waveSpawnList = new List<string>();
	
	/// <summary>
	/// Boss units tracked from InitBoss's two-unit case; emptying it through RemoveBossCareTaking
	/// hides both boss bars, and BossCount reads its size.
	/// </summary>
	List<Enemy> bossSpawnsCareTaker;
	
	/// <summary>
	/// Dead, unlooted enemy closest to the player, chosen by DeathBodyCheck and marked with
	/// enemyHighlight.
	/// </summary>
	Enemy nearestEnemy;
	[SerializeField] GameObject enemyHighlight;
	/// <summary>
	/// Non-boss kills counted by EnemyKill; BossKill tracks the Lazy achievement while this is
	/// still zero. Only ResetGame sets it back to zero.
	/// </summary>
	int killCount;
	
	/// <summary>
	/// -1 means no Mandha Bhudhi fight is running. GetChampList sets it to 12, and while it is
	/// above zero a death spawns a replacement instead of lowering creatureCount.
	/// </summary>
	int mandhaBhudhiCounter = -1;
	/// <summary>
	/// Deaths counted during the Mandha Bhudhi fight; 15 empties the boss bar. WaveStart sets it to
	/// -1 and GetChampList to 0.
	/// </summary>
	int mandhaBhundiDeathToll;
    /// <summary>
    /// Set when units are added mid-room (reinforcements, chest spawns, wraiths) and cleared when a
    /// wave starts or the room ends; IsReinforcement reports it.
    /// </summary>
    bool reinforcementsTriggered;
	/// <summary>
	/// Arena wave index. GetArenaList serves wave 1, 2 or 3 for 0, 1 or 2 and increments it;
	/// RoomEnd sets it back to 0 after the third wave clears. IsArena is true whenever it is
	/// nonzero.
	/// </summary>
	int arenaIndex;
     public List<string> arenaWave1;
    public List<string> arenaWave2;
    public List<string> arenaWave3;
	/// <summary>
	/// Champion unit picked by SetRandChamp; it also keys the champion's reinforcement data.
	/// </summary>
	string champSpawnName = string.Empty;
	/// <summary>
	/// Starts the dead-body scan, which reschedules itself every 0.1 s until StopAllCoroutines
	/// runs.
	/// </summary>
	void Awake(){
		eManager = this;

        bossSpawnsCareTaker = new List<Enemy>();
        StartCoroutine(DeathBodyCheck());
	}

	/// <summary>
	/// ResetGame runs on the main-menu event; pause and resume hide or show the HUD.
	/// </summary>
	public void OnEnable(){
		EventManager.mainMenu += ResetGame; 
		EventManager.pause += PauseGame;
		EventManager.resume += ResumeGame;
	}
	
	void OnDisable(){
		EventManager.pause -= PauseGame; 
		EventManager.resume -= ResumeGame;
	}
	
	void PauseGame(){
		PauseHUD(false);
	}
	
	void ResumeGame(){
		PauseHUD(true);
	}

	public GameObject GetFogOfWar(){
		return fogOfWar;
	}

	/// <summary>
	/// Sets the shared label to trapName and returns the shared slider, so the most recent caller's
	/// name is the one shown.
	/// </summary>
	public UISlider GetTrapSlider(string trapName){
		trapLabel.text = trapName;
		return trapHpBar;

	}
	
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so a second call finds nothing left to
	/// switch off.
	/// </summary>
	public void DisableSpawns(){
		
		var tpParents = GameObject.FindGameObjectsWithTag(Tags.Tag.TPParent.ToString()).ToList();
		foreach(var tpParent in tpParents){
			tpParent.SetActive(false);
		}
		
		var roomWalls = GameObject.FindGameObjectsWithTag(Tags.Tag.RoomWall.ToString()).ToList();
		foreach(var roomWall in roomWalls){
			roomWall.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing when the player has no room or the room's filtered enemy list is empty;
	/// otherwise one random enemy thumps.
	/// </summary>
	public void Thump(){
		if(Player.player.GetRoom() == null){
			return;
		}
		List<Enemy> enemies = Player.player.GetRoom().FilteredEnemies();
		if(enemies.Count > 0){
			enemies[TelriTor.OgreUltis.SystemRandValue(enemies.Count)].Thump();
		}
	}

	/// <summary>
	/// Loops over a copy of the room's filtered enemies and clears all but e. creatureCount is then
	/// zeroed directly, so this path does not go through DecreaseCreatureCount and does not reach
	/// RoomEnd.
	/// </summary>
	public void KillAll(Enemy e){
		if(Player.player.GetRoom() == null){
			return;
		}

		List<Enemy> enemies = new List<Enemy>(Player.player.GetRoom().FilteredEnemies());
		for(int i = 0; i < enemies.Count; i++){
			if(enemies[i] != e){
				enemies[i].ClearEnemy();
			}
		}
		creatureCount = 0;
	}

	/// <summary>
	/// Only tracked bosses are removed; both boss bars hide once the last one is gone.
	/// </summary>
	public void RemoveBossCareTaking(Enemy e){
		if(bossSpawnsCareTaker.Contains(e)){
			bossSpawnsCareTaker.Remove(e);
			if(bossSpawnsCareTaker.Count <= 0){
				UpdateBossName("");
				UpdateBossName2("");
			}
		}
	}

	public int BossCount(){
		if(bossSpawnsCareTaker == null){
			return 0;
		}
		return bossSpawnsCareTaker.Count;
	}

   

	/// <summary>
	/// True from the 14th death of the Mandha Bhudhi fight, one death before IsMandhaBudhiDead.
	/// </summary>
	public bool IsMandhaLastBudhiDead(){
		if(mandhaBhundiDeathToll >= 14){
			return true;
		}
		return false;
	}

	public bool IsMandhaBudhiDead(){
		if(mandhaBhundiDeathToll >= 15){
			return true;
		}
		return false;
	}
	
	
	public void DeleteAllEnemies() {
		EnemyPoolManager.poolManager.ForcePool();
	}

	/// <summary>
	/// Stops every coroutine, including the dead-body loop and any boss or arena timers, clears
	/// spawn state, hides fog, trap bar and boss UI, and returns all enemies to the pool.
	/// DeathBodyCheck must be restarted at the end, because StopAllCoroutines ended the previous
	/// loop.
	/// </summary>
	public void ResetGame(){
		killCount = 0;
		StopAllCoroutines();
		waveSpawnList = new List<string>();
		SetNearestEnemy(null);
		reinforcementsTriggered = false;
		deathFog.SetActive(false);
		trapHpBar.gameObject.SetActive(false);
		DeleteAllEnemies();
		GameObject[] arrows = GameObject.FindGameObjectsWithTag(Tags.Tag.Arrow.ToString());
		for(int i = 0; i < arrows.Length; i++){
			arrows[i].SetActive(false);
		}

		GameObject[] magics = GameObject.FindGameObjectsWithTag(Tags.Tag.Magic.ToString());
		for(int i = 0; i < magics.Length; i++){
			magics[i].SetActive(false);
		}

		// Each Skeleton-tagged object needs a Skeleton component; otherwise GetComponent gives
		// null and this call throws.
		GameObject[] skeles = GameObject.FindGameObjectsWithTag(Tags.Tag.Skeleton.ToString());
		for(int i = 0; i < skeles.Length; i++){
			skeles[i].GetComponent<Skeleton>().ResetSkeleton();
		}

		if(enemySpawnList != null){
			enemySpawnList.Clear();
		}
		DisableSpawns();
		bossSpawnsCareTaker.Clear();
		GetFogOfWar().SetActive(false);
		UpdateBossName("");
		UpdateBossName2("");
		HUDName("","");
		StartCoroutine(DeathBodyCheck());
		creatureCount = 0;
	}

	/// <summary>
	/// Returns attribute type of the enemy's spawn-data XML node. Any exception, such as a missing
	/// node or attribute, is logged as name_type and yields an empty string, which callers treat as
	/// no data.
	/// </summary>
	public string FetchEnemyData(string name, string type){
		try {
			XmlNode xn = null;
			xn = XMLManager.xmlManager.FetchEnemySpawnData (name);
			return xn.Attributes [type].Value.ToString ();
		} catch {
			Debug.LogError (name + "_" + type);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Needs the main camera to have a parent with an Animation holding the "End ScreenLoop" clip.
	/// </summary>
	public void AsuraFall(){
		Player.player.ResetPlayerPos(false, true);
		Camera.main.transform.parent.GetComponent<Animation>().Play("End ScreenLoop");
	}
	
	public string GetChampName () {
		return champSpawnName;
	}
	
	public void UpdateBossHp(float value){
		enemyHpBar.value = value;
	}
	
	public void UpdateBossHp2(float value){
		enemyHpBar2.value = value;
	}
	
	public void BarColor(Color c){
		enemyHpBar.foregroundWidget.color = c;
	}

	/// <summary>
	/// Switches only when the HUD's state differs; the mini map follows the HUD.
	/// </summary>
	public void PauseHUD(bool enable){
		if(enable){
			if(!hud.activeInHierarchy){
				NGUITools.SetActive(hud, true);
				miniMap.SetActive(true);
			}
		} else {
			if(hud.activeInHierarchy){
				NGUITools.SetActive(hud, false);
				miniMap.SetActive(false);
			}
		}

	}

	/// <summary>
	/// The mini map and its midpoint both sit 450 units above mapPos.
	/// </summary>
	public void RePosMiniMap(Vector3 mapPos, int numberOfRooms){
		miniMap.GetComponent<MiniMap>().MidPoint(mapPos + new Vector3(0, 450f, 0));
		miniMap.transform.position = mapPos + new Vector3(0, 450f, 0);
	}

	/// <summary>
	/// Skipped in the tutorial; an empty name hides the heroname object.
	/// </summary>
	public void HUDName(string name, string powers){
		if(TutorialManager.tManager.IsTutorial()){
			return;
		}
		
		heroname.SetActive(name != string.Empty);
		bossName.text = name;
		champPowers.text = powers;
	}
	
	/// <summary>
	/// A non-empty name shows the first bar at full value, colored with OgreColor(255, 0, 0, 255);
	/// passing a transform also starts the cutscene. An empty name hides the bar. Label text is set
	/// in HUDName, not here.
	/// </summary>
	public void UpdateBossName(string name = "", Transform e = null, string powers = ""){
		if(name != string.Empty){
			BarColor(OgreUltis.OgreColor(255f, 0, 0, 255f));
			enemyHpBar.gameObject.SetActive(true);
			enemyHpBar.value = 1f;
			if(e != null){
				CutSceneCamera.cutScene.ActivateCutscene();
			}

		} else {
			enemyHpBar.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// The second bar is visible only for a non-empty name, and its label always takes name, so ""
	/// clears it.
	/// </summary>
	public void UpdateBossName2(string name = "", Transform e = null, string powers = ""){
		if(name != string.Empty){
			enemyHpBar2.gameObject.SetActive(true);
		} else {
			enemyHpBar2.gameObject.SetActive(false);
		}
		
		bossName2.text = name;
	}

	/// <summary>
	/// Time advances only on frames where the game is Running, so a pause stretches the wait: a 2 s
	/// wait with 1 s paused ends after about 3 s.
	/// </summary>
	public IEnumerator WaitForSecondsPausable(float numberOfSeconds){
		float t = 0;
		while(t < numberOfSeconds){
			if(GameManager.gManager.GetGameState() == GameStates.GameState.Running){
				t+= Time.deltaTime;
			}
			yield return null;
		}
	}

	IEnumerator DelayDisable(){ //has to be delayed otherwise it messes up the pool spawning of the inactive segment and enemies
		// Death means the saved life count is zero. The fog appears at once; the level and enemies
		// are removed 0.75 s later.
		bool death = GameSave.LoadIntData(GameSave.DataType.Lives) == 0;

		DisableSpawns();
		if(death){
			deathFog.SetActive(true);
		}
		
		yield return new WaitForSeconds(.75f);

		if(death){
			LevelGenerator.levelGen.OffLevel();
			LevelGenerator.levelGen.TurnOffBaseMesh();
			DeleteAllEnemies();
		}
		
	}
	
	/// <summary>
	/// Starts the delayed teardown, hides the HUD and fades out sound. DeathFog(bool) is a separate
	/// overload that swaps the fog color.
	/// </summary>
	public void DeathFog(){
		StartCoroutine(DelayDisable());
		PauseHUD(false);
		SFXHandler.sfx.FadeOut();
	}

	/// <summary>
	/// WaveStart resets the per-room counters before anything spawns.
	/// </summary>
	public void AdvanceNextWave(RoomEnums.RoomType _roomType){
		roomType = _roomType;
		WaveStart();
	}
	
	/// <summary>
	/// The attribute holds groups split by '#', with unit names split by ':'; empty pieces are
	/// dropped. For "A:B#C" the groups are "A:B" and "C", and A, B and C are all preloaded, so
	/// later Reinforcement calls can fetch from the pool.
	/// </summary>
	public void LoadChampReinforcements() {
		string enemies = FetchEnemyData(champSpawnName, "reinforcements");
		if(enemies == string.Empty){
			return;
		}

		List<string> reinforcementList = enemies.Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

		foreach(string enemyPreset in reinforcementList){
			string[] splitString = enemyPreset.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < splitString.Length; i++){
				EnemyPoolManager.poolManager.LoadUnit(splitString[i], Vector3.zero, null, true);
			}
		}
	}
	
	/// <summary>
	/// The suffix is appended to the attribute name to pick another reinforcement list for the
	/// current boss.
	/// </summary>
	public void LoadBossReinforcements(string deaultStr = "") {
		string enemies = FetchEnemyData(GameManager.gManager.GetBoss().ToString(), "reinforcements" + deaultStr);
		if(enemies == string.Empty){
			return;
		}
		
		List<string> reinforcementList = enemies.Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

		foreach(string enemyPreset in reinforcementList){
			string[] splitString = enemyPreset.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < splitString.Length; i++){
				EnemyPoolManager.poolManager.LoadUnit(splitString[i], Vector3.zero, null, true);
			}
		}

	}
	
	/// <summary>
	/// The creature count is raised before spawning so the room cannot end early. Spawn places name
	/// i at spawn point i, so the room needs at least as many spawn points as chest names.
	/// </summary>
	public void ChestEnemySpawns() {
		reinforcementsTriggered = true;
		
		List<string> enemies =  new List<string>();
		List<FloorData.Enemy> eList = new List<FloorData.Enemy>();

		eList = FloorManager.fManager.GetChestSpawns();
		
		for(int i = 0; i < eList.Count; i ++){
			enemies.Add(eList[i].ToString());
		}
		
		creatureCount += enemies.Count;
		waveSpawnList.Clear();
		waveSpawnList = enemies;
		Spawn(true, Player.player.GetRoom().GetSpawnPoints());
	}
	
	/// <summary>
	/// Picks one random '#' group and spawns its units. For "A:B#C", choosing group 0 spawns A and
	/// B and adds 2 to creatureCount. The flag is set only when data exists.
	/// </summary>
	public void Reinforcement() {
		string enemies = FetchEnemyData(champSpawnName, "reinforcements");
		if(enemies == string.Empty){
			return;
		}
		reinforcementsTriggered = true;

		List<string> reinforcementList = enemies.Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
		
		int index = TelriTor.OgreUltis.SystemRandValue(reinforcementList.Count);
		string subString = reinforcementList[index];
		string[] splitArray = subString.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
		
		List<string> enemyArray =  new List<string>();
		for(int i = 0; i < splitArray.Length; i ++){
			enemyArray.Add(splitArray[i]);
		}
		
		creatureCount += enemyArray.Count;
		waveSpawnList.Clear();
		waveSpawnList = enemyArray;
		Spawn(true, Player.player.GetRoom().GetSpawnPoints());
	}
	
	/// <summary>
	/// Same as Reinforcement for the current boss, except the flag is set even when the data is
	/// empty.
	/// </summary>
	public void BossReinforcement(string defaultSpawns = "") {
		reinforcementsTriggered = true;
		string localEnemies = FetchEnemyData(GameManager.gManager.GetBoss().ToString(), "reinforcements" + defaultSpawns);
		if(localEnemies == string.Empty){
			return;
		}

		List<string> reinforcementList = localEnemies.Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

		int index = TelriTor.OgreUltis.SystemRandValue(reinforcementList.Count);
		string subString = reinforcementList[index];

		string[] splitArray = subString.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
		List<string> enemyArray =  new List<string>();
		for(int i = 0; i < splitArray.Length; i ++){
			enemyArray.Add(splitArray[i]);
		}
		
		creatureCount += enemyArray.Count;
		if(waveSpawnList == null){
			waveSpawnList = new List<string>();
		}
		waveSpawnList.Clear();
		waveSpawnList = enemyArray;
		Spawn(true, Player.player.GetRoom().GetSpawnPoints());
	}

	/// <summary>
	/// Normally a single champion, giving creatureCount 1. For MonkeyClawChamp three copies spawn
	/// with counter 12, so 12 deaths bring replacements and 3 + 12 = 15 units die in all, matching
	/// the 15-death threshold.
	/// </summary>
	List<string> GetChampList(){
		List<string> enemyList = new List<string>();

		enemyList.Add(champSpawnName);
		
		#region Mandha Bhudhi

		if(champSpawnName == EnemyEnums.Champ.MonkeyClawChamp.ToString()){
			enemyList.Clear();

			UpdateBossHp(1f);
			mandhaBhudhiCounter = 12;
			mandhaBhundiDeathToll = 0;
			CutSceneCamera.cutScene.EnemyIntro("Mandha Bhudhi");

			for (int j = 0; j < 3; j++) {
				enemyList.Add(champSpawnName);
				
			}
		}

		#endregion
		

		creatureCount = enemyList.Count;
		return enemyList;
	}
	
	/// <summary>
	/// Builds wave lists from ArenaSpawns(1), (2) and (3) and preloads all three into the pool.
	/// </summary>
	public void SetArenaSpawns(){
        arenaWave1 = new List<string>(GetArenaPreset(0));
        arenaWave2 = new List<string>(GetArenaPreset(1));
        arenaWave3 = new List<string>(GetArenaPreset(2));
		EnemyPoolManager.poolManager.LoadUnits(arenaWave1, Vector3.zero, null, true);
		EnemyPoolManager.poolManager.LoadUnits(arenaWave2, Vector3.zero, null, true);
		EnemyPoolManager.poolManager.LoadUnits(arenaWave3, Vector3.zero, null, true);
	}

	List<string> GetArenaPreset(int lvl){
        
        var pre = new List<string>(FloorManager.fManager.ArenaSpawns(lvl + 1));
        return pre;
    }
	
	/// <summary>
	/// Returns the wave for arenaIndex and sets creatureCount to its size; any index of 2 or more
	/// gives wave 3.
	/// </summary>
	List<string> GetArenaList(){
		if(arenaIndex == 0){
            creatureCount = arenaWave1.Count;
           arenaIndex++;
            return arenaWave1;
		} else if(arenaIndex == 1){
            creatureCount = arenaWave2.Count;
            arenaIndex++;
            return arenaWave2;
		}
        
        creatureCount = arenaWave3.Count;
        arenaIndex++;
		return arenaWave3;
	}

	/// <summary>
	/// Same entry path as AdvanceNextWave.
	/// </summary>
	public void AdvanceNextFinaleWave(RoomEnums.RoomType _roomType){
		roomType = _roomType;
		WaveStart();
	}

	public int GetArenaIndex(){
		return arenaIndex;
	}
	
	/// <summary>
	/// Enemy, EnemyRare, EnemyHero and Guardian rooms get an empty list, so Spawn adds nothing.
	/// Champion and Arena fill the list. Boss calls InitBoss, which spawns directly and leaves the
	/// list as it is.
	/// </summary>
	void AssignWaveList(){

		if(roomType == RoomEnums.RoomType.Enemy ||
		   roomType == RoomEnums.RoomType.EnemyRare ||
		   roomType == RoomEnums.RoomType.EnemyHero){
			waveSpawnList = new List<string>();

		} else if (roomType == RoomEnums.RoomType.Champion) {
			waveSpawnList = GetChampList();
		} else if (roomType == RoomEnums.RoomType.Guardian) {
			waveSpawnList = new List<string>();
		} else if (roomType == RoomEnums.RoomType.Arena) {
			waveSpawnList = GetArenaList();
			CutSceneCamera.cutScene.ArenaWave(arenaIndex);
		} else if (roomType == RoomEnums.RoomType.Boss) {
			InitBoss();

		}
	}

	/// <summary>
	/// Waits 2 s of running time; no spawn list is passed, so each unit takes a random point from
	/// RandSpawnPos.
	/// </summary>
	System.Collections.IEnumerator DelayArenaSpawns(){
		yield return StartCoroutine(WaitForSecondsPausable(2f));
		CutSceneCamera.cutScene.ArenaWave(arenaIndex);
		Spawn(true);
	}

	/// <summary>
	/// GetArenaList sets creatureCount at once, before the delayed spawn.
	/// </summary>
	void ContinueArenaSpawns(){
		waveSpawnList.Clear();
		waveSpawnList = GetArenaList();
		StartCoroutine(DelayArenaSpawns());
	}
	
	/// <summary>
	/// Only active spawn objects are passed on; any exception from LoadPreset is swallowed, so a
	/// failed preset spawns nothing.
	/// </summary>
	public void SpawnRoomUnits(List<string> unitNames, List<GameObject> spawns, PathNode p, bool shuffle = true, bool disableUnits = false){
		List<GameObject> spawnList = new List<GameObject>();
		
		foreach(GameObject go in spawns){
			if(go.activeInHierarchy){
				spawnList.Add(go);
			}
		}

		try {
			EnemyPoolManager.poolManager.LoadPreset(unitNames, spawnList, p, shuffle, disableUnits);
		} catch {
		}
	}
	
	/// <summary>
	/// Units are fetched only when forceSpawn is true; without it the list is just cleared. With
	/// eSpawns, unit i goes to eSpawns[i]; otherwise RandSpawnPos uses up a random point. Champions
	/// other than MonkeyClawChamp are moved to the CutScenePoint object at height 0.5.
	/// </summary>
	public void Spawn(bool forceSpawn = false, List<GameObject> eSpawns = null) {
      
        if(waveSpawnList.Count > 0){         
			for(int i = 0; i < waveSpawnList.Count; i++){
				if(forceSpawn){
					Enemy e = null;
					if(waveSpawnList[i] == "MonkeyClawChamp"){
						if(eSpawns != null && eSpawns.Count > 0){ //mandha budhi spawns
							e = EnemyPoolManager.poolManager.FetchUnit(waveSpawnList[i], eSpawns[i].transform.position, Player.player.GetRoom(), true);
						} else{
							e = EnemyPoolManager.poolManager.FetchUnit(waveSpawnList[i], RandSpawnPos(), Player.player.GetRoom(), true);
						}
					} else {
						if(eSpawns != null && eSpawns.Count > 0){//champ room spawns
							e = EnemyPoolManager.poolManager.FetchUnit(waveSpawnList[i], eSpawns[i].transform.position, Player.player.GetRoom(), true);
						} else {
							e = EnemyPoolManager.poolManager.FetchUnit(waveSpawnList[i], RandSpawnPos(), Player.player.GetRoom(), true);
						}
					
						if(e.IsChamp()){
							Transform t = GameObject.Find(Tags.Tag.CutScenePoint.ToString()).transform;
							e.transform.position = new Vector3(t.position.x, 0.5f, t.position.z);
						}
					}
					e.MarkReady();
				}
			}
		}
        waveSpawnList.Clear();
	}


	/// <summary>
	/// WaveStart runs this before Spawn so that waveSpawnList is filled first.
	/// </summary>
	public void SpawnNextWave(){
		GameManager.gManager.SetGameState(GameStates.GameState.Running);
        AssignWaveList();
    }

	/// <summary>
	/// Acts only when exactly one creature remains. The count rises by 4 before fetching so the
	/// room cannot end, and RandSpawnPos removes each point it uses, so the wraiths get different
	/// points while any remain.
	/// </summary>
	public void SummonWraiths(){
		if(GetCreatureCount() == 1){
			reinforcementsTriggered = true;
			creatureCount += 4;
			
			Enemy e1 = EnemyPoolManager.poolManager.FetchUnit("NagaWraith", RandSpawnPos(), Player.player.GetRoom(), true);
			Enemy e2 = EnemyPoolManager.poolManager.FetchUnit("NagaWraith", RandSpawnPos(), Player.player.GetRoom(), true);
			Enemy e3 = EnemyPoolManager.poolManager.FetchUnit("NagaWraith", RandSpawnPos(), Player.player.GetRoom(), true);
			Enemy e4 = EnemyPoolManager.poolManager.FetchUnit("NagaWraith", RandSpawnPos(), Player.player.GetRoom(), true);
			
			e1.MarkReady();
			e2.MarkReady();
			e3.MarkReady();
			e4.MarkReady();
		}

	}

	public int GetCreatureCount(){
		return creatureCount;
	}

	public void AddCreatureCount(){
		creatureCount++;
	}

	public void SetCreatureCount(int count){
		creatureCount = count;
	}

	/// <summary>
	/// Scene fog color saved by DeathFog(true) and restored by DeathFog(false).
	/// </summary>
	Color fogColor;

	public void DeathFog(bool enable){
		if(enable){
			fogColor = RenderSettings.fogColor;
			RenderSettings.fogColor = Color.black;
		} else {
			RenderSettings.fogColor = fogColor;
		}
		deathFog.SetActive(enable);
	}
	
	public bool IsDeathFogOn(){
		return deathFog.activeInHierarchy;
	}




	/// <summary>
	/// When openedChest is true the shop closes first; shop then forces the player idle and opens
	/// it.
	/// </summary>
	public void OpenArmory(bool shop = false, bool openedChest = false){
		if(openedChest){
			ArmoryUI.armory.CloseShop();
		}
		
		if(shop){
			Player.player.ForceIdle();
			ArmoryUI.armory.OpenShop();
		}
	}

	/// <summary>
	/// The portal opens only when the player is in a room.
	/// </summary>
	public void ActivatePortal(){
		DisableSpawns();
		if(Player.player.GetRoom() != null){
			Player.player.GetRoom().BossExitPortal(true);
		}
	}

	/// <summary>
	/// Acts only while creatures remain, and resets the count and UI without calling RoomEnd, so no
	/// arena wave, unlock popup or room achievement follows.
	/// </summary>
	public void FinishRoom(){
		if(creatureCount > 0){
			reinforcementsTriggered = false;
			creatureCount = 0;
			DisableSpawns();
			HUDName("","");
			UpdateBossName("");
			UpdateBossName2("");

			if(enemySpawnList != null){
				enemySpawnList.Clear();
			}
		}
	}

	public int GetMandhaBhudhiCounter(){
		return mandhaBhudhiCounter;
	}

	public bool IsArena(){
		if(arenaIndex == 0){
			return false;
		}
		return true;
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so the counter drops before the next
	/// death is checked, and the replacement arrives 2 s of running time later.
	/// </summary>
	private IEnumerator DelayMandhaBhudhi(){
		mandhaBhudhiCounter --;
		Thump();
		yield return StartCoroutine(WaitForSecondsPausable(2f));
		Enemy spawnEnemy = EnemyPoolManager.poolManager.FetchUnit("MonkeyClawChamp",  RandSpawnPos(), Player.player.GetRoom(), true);
		spawnEnemy.MarkReady();
	}

	/// <summary>
	/// Worked run with the counter at 12: deaths 1 to 12 each start a replacement, bringing the
	/// counter to 0, and raise the toll; deaths 13 to 15 lower creatureCount from 3 to 0. The bar
	/// shows (15 - toll)/15, so 0 after the 15th death.
	/// </summary>
	public void DecreaseCreatureCount(){
		if(mandhaBhudhiCounter > 0){
			StartCoroutine(DelayMandhaBhudhi());
		} else {
			creatureCount --;
			if(creatureCount <= 0){
				creatureCount = 0;
			}
		}
         if(TutorialManager.tManager.IsTutorial()){ return;}
		if(mandhaBhudhiCounter >= 0){
			mandhaBhundiDeathToll ++;
		}

		if(mandhaBhundiDeathToll > 0){
			UpdateBossHp((15 - mandhaBhundiDeathToll)/ 15f);

			if(mandhaBhundiDeathToll == 15){
				UpdateBossName("");
			}
		}

		// RoomEnd is not called while the player is dead.
		if(creatureCount <= 0 && !Player.player.IsDead()){
			RoomEnd();
		}
	}
	
	/// <summary>
	/// Every room end queues the champion unlock popup. Arena rooms serve the next wave and return
	/// until three waves have run, then reset the index and track the arena achievement. After
	/// that, spawns are disabled, leftover spawn points cleared and the spell's room trigger
	/// switched off.
	/// </summary>
	private void RoomEnd(){
      ChampUnlock();
        reinforcementsTriggered = false;
     
        if(roomType == RoomEnums.RoomType.Arena){
            if(arenaIndex < 3)
            {
                ContinueArenaSpawns();
                return;
            }
            else{
                arenaIndex = 0;
                if(SteamManager.Instance != null){
					 SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Arena, 1);
				}
            }
        }



        if(roomType == RoomEnums.RoomType.Enemy ||
            roomType == RoomEnums.RoomType.EnemyRare ||
			roomType == RoomEnums.RoomType.EnemyHero){
			
		} else if (roomType == RoomEnums.RoomType.Guardian) {
			if(SteamManager.Instance != null){
				 SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Guardian, 1);
			}
		} 
		else if (roomType == RoomEnums.RoomType.Champion) {
			
		}
		DisableSpawns();
	
		if(enemySpawnList != null){
			enemySpawnList.Clear();
		}

		Player.player.GetSpell().RoomTrigger(false);
        
         if(!TutorialManager.tManager.IsTutorial() && SteamManager.Instance != null){
						SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Room, 1);
					}
    }
	
	/// <summary>
	/// Same value as GetCreatureCount, returned as a float.
	/// </summary>
	public float GetTotalEnemyCount () {
		return creatureCount;
	}


	public bool IsReinforcement(){
		return reinforcementsTriggered;
	}

	/// <summary>
	/// With the counter at -1 the toll never changes, so no Mandha Bhudhi bar updates happen
	/// outside that fight. Arena and Champion units go to the room's spawn points, other rooms use
	/// random points, and Boss rooms already spawned in InitBoss.
	/// </summary>
	void WaveStart () {
		reinforcementsTriggered = false;
		arenaIndex = 0;
		mandhaBhudhiCounter = -1;
		mandhaBhundiDeathToll = -1;

		Player.player.Stop(true);
		PauseHUD(true);
		GameManager.gManager.SetGameState (GameStates.GameState.Running);
		SpawnNextWave ();


		if(roomType == RoomEnums.RoomType.Arena || 
		   roomType == RoomEnums.RoomType.Champion){ 
			Spawn(true, Player.player.GetRoom().GetSpawnPoints());

		} else {
			if(roomType != RoomEnums.RoomType.Boss){
				Spawn();
			}
		}
	}


	/// <summary>
	/// The bonus applies only in Boss and Champion rooms; 0 elsewhere.
	/// </summary>
	public int BountyDamage(){

		if(roomType == RoomEnums.RoomType.Boss || roomType == RoomEnums.RoomType.Champion){
			return Player.player.GetAttribute().BonusAgainstBossAndChamp;
		}
		return 0;

	}

	/// <summary>
	/// FloorManager picks the champion and the saved ForceChamp value is cleared; a HackManager
	/// champion other than None overrides the pick.
	/// </summary>
	public void SetRandChamp(){
		champSpawnName =  FloorManager.fManager.GetChamp().ToString();
		GameSave.SaveData(GameSave.DataType.ForceChamp, string.Empty); //this needs to be reset

		if(HackManager.hack.GetChamp() != EnemyEnums.Champ.None){
			 champSpawnName = HackManager.hack.GetChamp().ToString();
		}
	}


	/// <summary>
	/// Waits 15 s of running time, counted only while nothing but tracked bosses is alive. With one
	/// or two bosses left it then spawns a reinforcement group and starts again; with none left the
	/// loop stops.
	/// </summary>
	public IEnumerator BossCounter(){
		
		yield return StartCoroutine(WaitForReinforcement(OgreUltis.SystemRandFloat(15, 15)));
		
		if(BossCount() <= 2 && BossCount() > 0){
			BossReinforcement();
			StartCoroutine(BossCounter());
		}
	}

	/// <summary>
	/// Creatures alive that are not tracked bosses, such as reinforcements.
	/// </summary>
	int DiffCount(){
		int diff = GetCreatureCount() - BossCount();
		return diff;
	}

	public IEnumerator WaitForReinforcement(float numberOfSeconds){
		float t = 0;
		while(t < numberOfSeconds){
			if(GameManager.gManager.GetGameState() == GameStates.GameState.Running && DiffCount() == 0){
				t+= Time.deltaTime;
			}
			yield return null;
		}
	}

	
	/// <summary>
	/// Needs an active BossSpawnPoint-tagged object. MonkeyMeleeBoss spawns two units one unit to
	/// either side of it, sets the count to 2, tracks both and starts BossCounter; any other boss
	/// spawns as one unit at the point. Collisions are enabled only on the first unit.
	/// </summary>
	public void InitBoss(){
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Trill_Transition, false, false, 1f, 1f);
		SFXHandler.sfx.StartBossBGM(3f);
		creatureCount = 1;
		Enemy patt = null;
		Enemy red = null;
		string bossName = string.Empty;
		
		GameObject bPoint = null;

		bPoint = GameObject.FindGameObjectWithTag(Tags.Tag.BossSpawnPoint.ToString());

		bossName = GameManager.gManager.GetBoss().ToString();
		//selected boss has different spawn logic
		
		if(GameManager.gManager.GetBoss() == GameStates.BossType.MonkeyMeleeBoss){
			creatureCount = 2;
			
			Vector3 p1 = new Vector3(bPoint.transform.position.x, 0.5f, bPoint.transform.position.z) + bPoint.transform.right * -1;
			patt = EnemyPoolManager.poolManager.FetchUnit("MonkeyMeleeBossGreen", p1, Player.player.GetRoom(), true);
			
			Vector3 p2 = new Vector3(bPoint.transform.position.x, 0.5f, bPoint.transform.position.z) + bPoint.transform.right * 1;
			red = EnemyPoolManager.poolManager.FetchUnit("MonkeyMeleeBossRed", p2, Player.player.GetRoom(), true);
			
			StartCoroutine(BossCounter());
			
			bossSpawnsCareTaker.Add(patt); //keep track of boss units so they can be removed in boss room
			bossSpawnsCareTaker.Add(red); //as above
			
		} else {
			patt = EnemyPoolManager.poolManager.FetchUnit(bossName, bPoint.transform.position, Player.player.GetRoom(), true);
		}
		
		patt.Collisions(true);
		patt.MarkReady();
		
		if(red != null){
			red.MarkReady();
		}
	}

	/// <summary>
	/// Spawn points not yet used for random placement, refilled from the player's room when null or
	/// empty, so no point repeats until all are used.
	/// </summary>
	List<GameObject> enemySpawnList;
	/// <summary>
	/// With four room points, four calls each take and remove a different one and the fifth refills
	/// the list. Height is forced to 0.5.
	/// </summary>
	Vector3 RandSpawnPos(){
		
		if(enemySpawnList == null || enemySpawnList.Count == 0){
			enemySpawnList = new List<GameObject>(Player.player.GetRoom().GetSpawnPoints());
		}
		int sRand = OgreUltis.SystemRandValue(enemySpawnList.Count);
		Vector3 spawnPoint = enemySpawnList[sRand].transform.position;
		spawnPoint = new Vector3(spawnPoint.x, 0.5f, spawnPoint.z);
		enemySpawnList.RemoveAt (sRand);
		return spawnPoint;
	}
	
	public Enemy GetNearestEnemy(){
		return nearestEnemy;
	}

	public void NearestEnemyLooted(){
		SetNearestEnemy(null);
	}

	/// <summary>
	/// The reference is stored even in the tutorial; only the highlight is skipped there. The
	/// highlight sits at the body's chest position at height 0.6.
	/// </summary>
	void SetNearestEnemy(Enemy e){
		nearestEnemy = e;
       
		if(!TutorialManager.tManager.IsTutorial()){
            if(e != null){
                enemyHighlight.SetActive(true);
                enemyHighlight.transform.position = new Vector3(e.GetEnemyPositions().chestPos.position.x, .6f, e.GetEnemyPositions().chestPos.position.z);
            } else {
                enemyHighlight.SetActive(false);
            }
        }
	}
    
	/// <summary>
	/// Runs only when the room is clear and the player is alive. A target more than 2 units away
	/// (squared length 4) is dropped; among Dead-tagged bodies within 2 units, the closest one that
	/// is unlooted, not a boss and has its death label becomes the target. Each run starts the next
	/// run 0.1 s later.
	/// </summary>
	IEnumerator DeathBodyCheck(){
		if(GetCreatureCount() == 0 && !Player.player.IsDead()){
			
			if(nearestEnemy != null){
				Vector3 distmeasure = Player.player.transform.position - nearestEnemy.transform.position;
				float sqrLen = distmeasure.sqrMagnitude;
				if(sqrLen > 4){ //dont use if they are getting too far away
					SetNearestEnemy(null);
				}
			}
			
			
			List<GameObject> enemies = GameObject.FindGameObjectsWithTag(Tags.Tag.Dead.ToString()).ToList();
			var newSpawn = enemies.Where((enemy) => {
				return(Player.player.transform.position - enemy.transform.position).sqrMagnitude < 4f;
			});
			
			enemies = newSpawn.ToList();
			
			float dist = 999f;
			foreach(var go in enemies){
				float tempDist = Vector3.Distance(Player.player.transform.position, go.transform.position);
				Enemy e = go.GetComponent<Enemy>();
				
				if(tempDist < dist && !e.IsLooted() && !e.IsBoss() && e.IsDeathLabelAssigned()){
					SetNearestEnemy(e);
					dist = tempDist;
				}
			}
		}
		yield return new WaitForSeconds(.1f);
		
		StartCoroutine(DeathBodyCheck());
	}

	/// <summary>
	/// Race stats are kept only for regular enemies. Totals, EnemiesKilled, Stats_New for
	/// non-heroes, ChampsKilled and killCount for non-bosses follow, and every champion unlocker
	/// checks the unit.
	/// </summary>
	public void EnemyKill(Enemy e){
		if(e != null){

			if(!e.IsBoss() && !e.IsChamp() && !e.IsHero()){
				if(e.GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva){
					GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.Stats_Deva);
				} else if(e.GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara){
					GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.Stats_Vanara);
				} else if(e.GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira){
					GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.Stats_Hathira);
				} else if(e.GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga){
					GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.Stats_Naga);
				}
			} 

            GameSave.IncrementData(GameSave.DataType.Stats_TotalEnemies, 1);
			
			GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.EnemiesKilled);
            
            if(!e.IsHero()){
                GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.Stats_New);
            }
			if(e.IsChamp()){
				GameSave.SetData(e.GetUnitName().ToString(), GameSave.DataType.ChampsKilled);
			}
		
			if(!e.IsBoss()){
				killCount ++;
			}

			foreach(ChampUnlocker cu in champUnlockers){
				cu.UnlockCheck(e.GetUnitName());
			}
		}
	}

	/// <summary>
	/// Runs only for bosses and only when SteamManager.Instance exists. Lazy is tracked when no
	/// non-boss kill has been counted since the last ResetGame; both MonkeyMeleeBoss colors count
	/// toward one achievement.
	/// </summary>
	public void BossKill(Enemy e){
		if(e != null && e.IsBoss()){
            if(SteamManager.Instance != null){
				if(killCount == 0){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Lazy, 1);
				}
				if(e.GetUnitName() == EnemyEnums.EnemyEnum.ArcherBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.ArcherBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.InfantryBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.InfantryBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.Lomash){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.MageBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.MonkeyBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen || e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyMeleeBossRed){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.MonkeyMeleeBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyRangeBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.MonkeyRangeBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.ElephantBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.ElephantBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.ElephantRangedBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.ElephantRangeBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.ElephantInfantryBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.ElephantInfantryBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.NagaSupportBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.NagaSupportBoss, 1);
				}

				if(e.GetUnitName() == EnemyEnums.EnemyEnum.NagaBoss){
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.NagaBoss, 1);
				}
				
			}
		}
	}

	
	public void BossUnlock() {
            bossUnlock.BossUnlockPopUp();
    }

	void ChampUnlock(){
		StartCoroutine(DelayChampOpen());
	}

	/// <summary>
	/// Waits 1 s of running time, stops the player and shows the champion unlock popup; RoomEnd
	/// starts it for every room, arena waves included.
	/// </summary>
	System.Collections.IEnumerator DelayChampOpen () {
		yield return StartCoroutine(WaitForSecondsPausable(1f));
		Player.player.Stop(true);
		bossUnlock.ChampUnlockPopUp();
	}
}
