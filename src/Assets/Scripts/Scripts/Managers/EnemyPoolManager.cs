/*
 * Keeps a reusable pool of Enemy instances and places them in the level. Every load path goes
 * through FetchPooled or ReturnFetchPooled. These reuse a pooled enemy of the same unit name when
 * one is hidden (and, for ordinary loads, also dead), and otherwise call LoadEnemy to instantiate
 * a prefab from Resources and append it to enemyPool. Each reused or new enemy is reset with Init,
 * moved to the given x/z at height 0.5, turned by LookAt and registered with the PathNode when one
 * is given. LoadSpecialSpawns preloads hidden units at spawnLoc, and a coroutine switches enemies
 * on or off by their distance to the player once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;
public class EnemyPoolManager : OgreBehaviour {
	
	/// <summary>
	/// Set in Awake, so it is null for any caller that runs before this object has awoken.
	/// </summary>
	public static EnemyPoolManager poolManager;
	
	// List of prefetched enemies
	public	List<Enemy>			enemyPool;
	
	
	/// <summary>
	/// Far-away staging point for units that are preloaded hidden.
	/// </summary>
	private Vector3 spawnLoc = new Vector3(1000, 0, 1000);
	
	void Awake() {
		poolManager = this;
	}
	
	public override void Start() {
		StartCoroutine(DistanceCheck());
	}
	
	
	//Préchargement au début du niveau
	public void LoadPreset(List<string> unitNames, List<GameObject> pos, PathNode p, bool shuffle, bool disableUnits) {
		
		// Only active markers are kept. In shuffle mode each chosen marker is removed so no
		// position gets two units; in order mode counter walks the list. Either way loading stops
		// once positions run out: 5 names with 3 active markers load only 3 units.
		List<GameObject> positions = new List<GameObject>();
		int counter = 0;
		foreach(GameObject g in pos) {
			if(g.activeInHierarchy) {
				positions.Add(g);
			}
		}
		
		foreach(string n in unitNames) {
			if(positions.Count == 0 || counter >= positions.Count) {
				break;
			}
			
			if(shuffle) {
				int index = OgreUltis.OgreRandValue(positions.Count);
				FetchPooled(positions[index].transform.position, n, false, p, disableUnits);
				positions.RemoveAt(index);
			}
			else {
				FetchPooled(positions[counter].transform.position, n, false, p, disableUnits);
				counter++;
			}
		}
	}
	
	public void LoadUnit(string unitName, Vector3 pos, PathNode p, bool disableUnit = true) {
		FetchPooled(pos, unitName, false, p, disableUnit);
	}
	
	public Enemy LoadUnitReturn(string unitName, Vector3 pos, PathNode p) {
		
		return ReturnFetchPooled(pos, unitName, p);
	}
	
	public void LoadUnits(List<string> unitNames, Vector3 pos, PathNode p, bool disableUnit = true) {
		foreach(string n in unitNames) {
			LoadUnit(n, pos, p, disableUnit);
		}
	}
	
	public Enemy FetchUnit(string unitName, Vector3 pos, PathNode p, bool special = false) {
		
		Enemy fetchedEnemy = FetchPooled(pos, unitName, special, p);
		
		if(fetchedEnemy == null) {
			Debug.LogError(unitName + " Fetching failed");
		}
		
		return fetchedEnemy;
	}
	
	private void LookAt(Enemy e, PathNode p) {
		if(p != null && e != null) {
			// Aims at a world point 100 units opposite the node's forward direction, not an offset
			// from the node's position; a forward of (0,0,1) gives the target (0,0.5,-100).
			Vector3 forward = -p.transform.forward * 100.0f;
			e.transform.LookAt(new Vector3(forward.x, 0.5f, forward.z));
		}
	}
	
	/// <summary>
	/// With specialLoad, any hidden enemy of that name is reused, dead or not, and it is left
	/// visible. Otherwise only enemies that are both dead and hidden qualify, and disableUnit hides
	/// the reused unit again. The first match in pool order wins.
	/// </summary>
	private Enemy FetchPooled(Vector3 pos, string name, bool specialLoad = false, PathNode p = null, bool disableUnit = false) {
		
		foreach(Enemy e in enemyPool) {
			//Check if it matches the name and is inactive, then pull it out and use it
			//Enemy are pooled when they die or have been hidden with "HideIt" method
			if(specialLoad && e.GetUnitName().ToString() == name && e.IsHidden()) {
				e.Init();
				e.MoveEnemy(new Vector3(pos.x, 0.5f, pos.z));
				LookAt(e, p);
				
				if(p != null) {
					p.AddEnemy(e);
				}
								
				return e;
 			} 
			else if(e.GetUnitName().ToString() == name && e.IsDead() && e.IsHidden()) {
				e.Init();
				e.MoveEnemy(new Vector3(pos.x, 0.5f, pos.z));
				LookAt(e, p);
				
				if(p != null) {
					p.AddEnemy(e);
				}
				
				if(disableUnit) {
					e.HideIt();
				}
				
				return e;
			}
		}
		
		//Otherwise just make a new one
		if(specialLoad) {
			return LoadEnemy(Vector3.zero, name, null, true);
		}
		else {
			return LoadEnemy(pos, name, p, disableUnit);
		}
	}
	
	/// <summary>
	/// Uses the same reuse rule as the ordinary path of FetchPooled, but the returned unit is never
	/// hidden, whether reused or new.
	/// </summary>
	private Enemy ReturnFetchPooled(Vector3 pos, string name, PathNode p = null) {
		
		foreach(Enemy e in enemyPool) {
			//Check if it matches the name and is inactive, then pull it out and use it
			//Enemy are pooled when they die /// or have been hidden with "HideIt" method
			//Always disable when a new unit is fetch pool
			if(e.GetUnitName().ToString() == name && e.IsDead() 
			 && e.IsHidden()) {
				e.Init();
				e.MoveEnemy(new Vector3(pos.x, 0.5f, pos.z));
				LookAt(e, p);
				
				if(p != null) {
					p.AddEnemy(e);
				}
				return e;
			}
		}
		
		//Otherwise just make a new one
		return LoadEnemy(pos, name, p, false);
	}
	
	
	private Enemy LoadEnemy(Vector3 pos, string name, PathNode p, bool disableUnit) {
		
		// The prefab path is the unit name itself, and the prefab root must carry an Enemy
		// component.
		GameObject newEnemy = Instantiate(Resources.Load(name)) as GameObject;
		
		newEnemy.transform.parent = this.transform;
		
		Enemy e = newEnemy.GetComponent<Enemy>();
		
		// The node receives the enemy before Init runs here, whereas the reuse paths add it after
		// Init.
		if(p != null) {
			p.AddEnemy(e);
		}
				
		e.Init();
		e.MoveEnemy(new Vector3(pos.x, 0.5f, pos.z));
		enemyPool.Add(e);
		LookAt(e, p);
		
		if(disableUnit) {
			e.HideIt();
		}
		
		return e;
	}
	
	private void LoadBoss() {
		
		string boss = GameManager.gManager.GetBoss().ToString();
		
		//SPECIAL CASES
		if(GameManager.gManager.GetBoss() == GameStates.BossType.MonkeyMeleeBoss) {
			Enemy enemy1 = FetchPooled(spawnLoc, "MonkeyMeleeBossGreen", true);
			Enemy enemy2 = FetchPooled(spawnLoc, "MonkeyMeleeBossRed", true);		
		}
		else {
			Enemy enemy = FetchPooled(spawnLoc, boss, true);		
		}
		
		if( GameManager.gManager.GetBoss() == GameStates.BossType.NagaBoss 
		 || GameManager.gManager.GetBoss() == GameStates.BossType.NagaSupportBoss) {
			// Naga bosses get eight NagaWraith units preloaded hidden at spawnLoc.
			Enemy n1 = FetchPooled(spawnLoc, "NagaWraith",false, null, true);
			Enemy n2 = FetchPooled(spawnLoc, "NagaWraith", false, null, true);			
			Enemy n3 = FetchPooled(spawnLoc, "NagaWraith",false, null, true);
			Enemy n4 = FetchPooled(spawnLoc, "NagaWraith", false, null, true); 			
			
			Enemy n5 = FetchPooled(spawnLoc, "NagaWraith", false, null, true); 
			Enemy n6 = FetchPooled(spawnLoc, "NagaWraith", false, null, true);				
			Enemy n7 = FetchPooled(spawnLoc, "NagaWraith",false, null, true);
			Enemy n8 = FetchPooled(spawnLoc, "NagaWraith", false, null, true);			
		}
		
		// Reinforcements are requested twice, once with an empty argument and once with "2".
		EnemyManager.eManager.LoadBossReinforcements(string.Empty);
		EnemyManager.eManager.LoadBossReinforcements("2");
	}
	
	public void Prefetcher() {
		
		// Preloads seven DevaMilitia and eight DevaForestBowman units, hidden at spawnLoc.
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		LoadUnit("DevaMilitia", spawnLoc, null, true);
		
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
		LoadUnit("DevaForestBowman", spawnLoc, null, true);
	}
	
	public void LoadSpecialSpawns(bool champ = false, bool chestEnemy = false) {
		
		// Loads the common units first, then the boss, then the optional chest enemies and
		// champion.
		Prefetcher();
		LoadBoss();
		
		if(chestEnemy) {
			LoadChestEnemy();
		}
		
		if(champ) {
			LoadChamp();
		}
	}
	
	private void LoadChestEnemy() {
		// Chest spawns must be set before they are read back.
		FloorManager.fManager.SetChestSpawns();
		List<FloorData.Enemy> spawns = new List<FloorData.Enemy>();
		spawns = FloorManager.fManager.GetChestSpawns();
		
		for(int i = 0; i < spawns.Count; i++) {
			LoadUnit(spawns[i].ToString(), spawnLoc, null, true);
		}
	}
	
	private void LoadChamp() {
		EnemyManager.eManager.SetRandChamp();
		string champ = EnemyManager.eManager.GetChampName();
		
		//IF Forest Monkey -- 15 of them
		if(champ == "MonkeyClawChamp") {
			for(int i = 0; i < 15; i++) {
				LoadUnit(champ, spawnLoc, null, true);
			}
		}
		else {
			LoadUnit(champ, spawnLoc, null, true);
		}
		
		EnemyManager.eManager.LoadChampReinforcements();
	}
	
	public void ForcePool() {
		// Each pooled enemy's ForcePool is called, whatever its current state.
		foreach(Enemy e in enemyPool) {
			e.ForcePool();
		}
	}
	
	/// <summary>
	/// Runs one check, waits one second, then starts a fresh copy of itself, so the check repeats
	/// every second. While the game state is not Running it skips the check but keeps rescheduling.
	/// Enemies within 45 units of the player get EnemyOn and the rest get EnemyOff.
	/// </summary>
	private IEnumerator DistanceCheck() {
		
		//No need to check while we are in pause
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running) {
			
			foreach(Enemy e in enemyPool) {
				if(Vector3.Distance(Player.player.transform.position, e.transform.position) < 45.0f) {
					e.EnemyOn();
				}
				else {
					e.EnemyOff();
				}
			}
		}
		
		yield return new WaitForSeconds(1.0f);
			
		StartCoroutine(DistanceCheck());
	}
	
}
