using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The game's save: five profiles, each a file of named values under Application.persistentDataPath, and a file of
// the game's own data (the profiles' names and the current profile). A value is a string; a list is ":"-joined.
// The current run (lives, equipment, floor, ...) is kept in the profile until the run ends.
public class GameSave
{
	public enum DataType
	{
		None,
		// the game's own data
		Profile1, Profile2, Profile3, Profile4, Profile5, CurrentProfile,
		// settings and controls
		VisualPreset, Resoultion, Window, AA, AO, AF, Vsync, Bloom, LightQuality, Shadows, FPS_Cap, FPS,
		SFXVolume, BGMVolume, CamShake, Blood, Vibration,
		ControlType, ControlPreset, ControlScheme, ControlSchemeX360, ControlSchemeXBone, ControlSchemePS3, ControlSchemePS4,
		// the run
		Lives, Skin, Seed, SavedBossName, BossKilled, CurrentBossKilledList, Date, Time, SessionTime, TutorialMode,
		Coins, Keys, CurrentHearts, CurrentArrows, CurrentXP, PlayerLevel, AstraPoints, LevelHealth, LevelDamage, DamageStacked,
		curWeapon, curRangedWeapon, curArmor, curHandArmor, curLegArmor, InventSlot, RuneSlot, SaveRuneSlot, ActiveSlotCD,
		RunesPicked, NewRunes, IgnoreItemList, BlackSmithSingleRun, NonDefaultWeaponPicked, Veggie,
		meleeChance, rangeChance, mageChance, shoulderChance, handChance, legChance,
		// the floor
		RoomsAccessed, RoomsCleared, RoomsExplored, RoomsOpened, RoomsPeeked, Traps, LootSpawned, Scavenge, CharPos, CurLevelTime,
		// the profile's progress and statistics
		Tutorial, TrueEnding, TotalScore, ForceChamp, ChampsUnlocked, UnlockedSkins, BlackSmithPurchases, RuneCodex,
		WeaponProgress, ArmorProgress, RuneProgress, LevelProgress, ModeProgress,
		EnemiesKilled, ChampsKilled, BossesKilled,
		// the kills of each champion's own kind, toward his unlock (ChampUnlocker)
		DevaGabbarChampKills, DevaArcherChampKills, DevaJavelinChampKills, ElephantInfantryChampKills, ElephantRangedChampKills,
		ElephantTornadoInfantryKills, MonkeyClawChampKills, NagaInfantryChampKills, NagaGlaiverChampKills,
		Stats_New, Stats_TotalEnemies, Stats_DeathCount, Stats_Completions, Stats_Deva, Stats_Vanara, Stats_Hathira, Stats_Naga
	}

	// what a new run starts without; the listed slot data is kept under numbered keys (InventSlot0, RuneSlot1, ...)
	private static readonly DataType[] runData =
	{
		DataType.Skin, DataType.Seed, DataType.SavedBossName, DataType.BossKilled, DataType.CurrentBossKilledList, DataType.Date, DataType.Time,
		DataType.SessionTime, DataType.TutorialMode, DataType.Coins, DataType.Keys, DataType.CurrentHearts, DataType.CurrentArrows,
		DataType.CurrentXP, DataType.PlayerLevel, DataType.AstraPoints, DataType.LevelHealth, DataType.LevelDamage, DataType.DamageStacked,
		DataType.curWeapon, DataType.curRangedWeapon, DataType.curArmor, DataType.curHandArmor, DataType.curLegArmor,
		DataType.InventSlot, DataType.RuneSlot, DataType.SaveRuneSlot, DataType.ActiveSlotCD, DataType.RunesPicked, DataType.NewRunes,
		DataType.IgnoreItemList, DataType.BlackSmithSingleRun, DataType.NonDefaultWeaponPicked, DataType.Veggie,
		DataType.meleeChance, DataType.rangeChance, DataType.mageChance, DataType.shoulderChance, DataType.handChance, DataType.legChance
	};

	// what a new floor starts without
	private static readonly DataType[] floorData =
	{
		DataType.RoomsAccessed, DataType.RoomsCleared, DataType.RoomsExplored, DataType.RoomsOpened, DataType.RoomsPeeked,
		DataType.Traps, DataType.LootSpawned, DataType.Scavenge, DataType.CharPos, DataType.CurLevelTime
	};

	// the game's content that a profile can find, by list: weapons, armours, runes, floors and modes completed
	private static readonly Dictionary<DataType, int> progression = new Dictionary<DataType, int>
	{
		{ DataType.WeaponProgress, 57 }, { DataType.ArmorProgress, 41 }, { DataType.RuneProgress, 82 },
		{ DataType.LevelProgress, 5 }, { DataType.ModeProgress, 3 }
	};

	private static Dictionary<string, string> gameData;
	private static Dictionary<string, string> profileData = new Dictionary<string, string>();

	protected GameSave() { }

	#region Files
	private static string FilePath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".sav");
	}

	private static Dictionary<string, string> Read(string name)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		string path = FilePath(name);
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					data[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		return data;
	}

	private static void Write(string name, Dictionary<string, string> data)
	{
		File.WriteAllLines(FilePath(name), data.Select(pair => pair.Key + "\t" + pair.Value.Replace('\n', ' ')));
	}

	private static Dictionary<string, string> GameData()
	{
		if (gameData == null)
		{
			gameData = Read("GameData");
			if (GetCurrentProfile() != string.Empty)
				profileData = Read(GetCurrentProfile());
		}
		return gameData;
	}

	public static void SaveFile()
	{
		Write("GameData", GameData());
		if (GetCurrentProfile() != string.Empty)
			Write(GetCurrentProfile(), profileData);
	}
	#endregion

	#region Profiles
	public static string LoadStrGameData(DataType type)
	{
		return LoadStrGameData(type.ToString());
	}

	public static string LoadStrGameData(string key)
	{
		string value;
		return GameData().TryGetValue(key, out value) ? value : string.Empty;
	}

	public static void SaveGameData(string key, string value)
	{
		GameData()[key] = value;
		SaveFile();
	}

	public static string GetCurrentProfile()
	{
		return LoadStrGameData(DataType.CurrentProfile);
	}

	public static void SetProfile(string profile)
	{
		if (GetCurrentProfile() != string.Empty)
			SaveFile();
		GameData()[DataType.CurrentProfile.ToString()] = profile;
		profileData = Read(profile);
		// the saved run's class (AsuraStats.SetSkin by name), which the Continue panel names and the run goes on as
		string skin = LoadStrData(DataType.Skin);
		if (skin != string.Empty)
			AsuraStats.stats.SetSkin(skin);
		// a new profile plays the Warrior (Yodha), the skin the hero starts with; the others unlock with runes
		if (profileData.Count == 0)
			profileData[DataType.UnlockedSkins.ToString()] = PlayerEnums.SkinType.Warrior.ToString();
		GamePlayInit(false);
		SaveFile();
	}

	// the slot's button id is 0 to 4
	public static void DeleteProfile(int id)
	{
		string profile = "Profile" + (id + 1);
		GameData().Remove(profile);
		if (GetCurrentProfile() == profile)
		{
			GameData()[DataType.CurrentProfile.ToString()] = string.Empty;
			profileData = new Dictionary<string, string>();
		}
		File.Delete(FilePath(profile));
		SaveFile();
	}

	// how much of the game's content the profile in the slot has found, in percent
	public static int GetProgression(int id)
	{
		string profile = "Profile" + (id + 1);
		Dictionary<string, string> data = profile == GetCurrentProfile() ? profileData : Read(profile);
		int found = 0;
		foreach (DataType type in progression.Keys)
		{
			string value;
			if (data.TryGetValue(type.ToString(), out value))
				found += Split(value).Count;
		}
		return Mathf.RoundToInt(100f * found / progression.Values.Sum());
	}

	public static string GetCurrentProgression()
	{
		return GetProgression(int.Parse("0" + GetCurrentProfile().Replace("Profile", string.Empty)) - 1) + "%";
	}

	// the gameplay settings a profile starts with; forced, they are set back to these
	public static void GamePlayInit(bool force)
	{
		string[] defaults = { "Blood", "On", "CamShake", "On", "Vibration", "On", "FPS", "Off", "SFXVolume", "1", "BGMVolume", "1", "ControlPreset", "Classic" };
		for (int i = 0; i < defaults.Length; i += 2)
			if (force || !profileData.ContainsKey(defaults[i]))
				profileData[defaults[i]] = defaults[i + 1];
		SaveFile();
	}
	#endregion

	#region Values
	public static string LoadStrData(DataType type)
	{
		return LoadStrData(type.ToString());
	}

	public static string LoadStrData(string key)
	{
		GameData();
		string value;
		return profileData.TryGetValue(key, out value) ? value : string.Empty;
	}

	public static int LoadIntData(DataType type)
	{
		return LoadIntData(type.ToString());
	}

	public static int LoadIntData(string key)
	{
		int value;
		int.TryParse(LoadStrData(key), out value);
		return value;
	}

	public static float LoadFloatData(DataType type)
	{
		float value;
		float.TryParse(LoadStrData(type), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
		return value;
	}

	public static void SaveData(DataType type, string value)
	{
		SaveData(type.ToString(), value);
	}

	public static void SaveData(string key, string value)
	{
		GameData();
		string old;
		if (profileData.TryGetValue(key, out old) && old == value)
			return;
		profileData[key] = value;
		SaveFile();
	}

	public static void IncrementData(DataType type, int amount)
	{
		SaveData(type, (LoadIntData(type) + amount).ToString());
	}
	#endregion

	#region Lists
	private static List<string> Split(string list)
	{
		return list.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();
	}

	// adds the entry to the list once
	public static void SetData(string entry, DataType list)
	{
		List<string> entries = Split(LoadStrData(list));
		if (entries.Contains(entry))
			return;
		entries.Add(entry);
		SaveData(list, string.Join(":", entries.ToArray()));
	}

	public static void RemoveData(string entry, DataType list)
	{
		List<string> entries = Split(LoadStrData(list));
		if (entries.Remove(entry))
			SaveData(list, string.Join(":", entries.ToArray()));
	}

	public static bool FetchData(string entry, DataType list)
	{
		return Split(LoadStrData(list)).Contains(entry);
	}

	public static bool Exists(string entry, DataType list)
	{
		return FetchData(entry, list);
	}

	// a find that counts toward the profile's progression
	public static void SetProgression(string entry, DataType list)
	{
		SetData(entry, list);
	}
	#endregion

	#region Run
	private static void Clear(DataType[] types)
	{
		GameData();
		foreach (string key in profileData.Keys.ToList())
		{
			string name = key.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			if (types.Any(type => type.ToString() == name))
				profileData.Remove(key);
		}
		SaveFile();
	}

	// a new run: the hero at level 1 with the picked class's own weapons; NoobLike gives a second life
	public static void FreshStart()
	{
		Clear(runData);
		Clear(floorData);
		ArmoryManager.aManager.ResetEquipment();
		SaveData(DataType.PlayerLevel, "1");
		SaveData(DataType.Lives, GameManager.gManager.GetDifficulty() == GameStates.Difficulty.NoobLike ? "2" : "1");
	}

	public static void NextLevelReset()
	{
		Clear(floorData);
	}

	// the run is over: nothing is left to continue
	public static void ResetProgress()
	{
		Clear(runData);
		Clear(floorData);
		SaveData(DataType.Lives, "0");
	}

	public static void SaveProgress(bool death)
	{
		DateTime now = DateTime.Now;
		SaveData(DataType.Date, now.ToString("dd/MM/yyyy"));
		SaveData(DataType.Time, now.ToString("HH:mm"));
		SaveData(DataType.Skin, AsuraStats.stats.GetSkin().ToString());
		SaveData(DataType.Seed, GameManager.gManager.GetSeed().ToString());
		SaveData(DataType.SavedBossName, GameManager.gManager.GetBoss().ToString());
		SaveData(DataType.BossKilled, LevelManager.levelManager.GetBossesKilled().ToString());
		// what the run's objects hold: the hero's hearts (none at a death: he comes back whole), progression, inventory,
		// chakras (emptied at a death), the items left on the floor, the run's time, and where he stands (not at a death)
		Player.player.SavePlayerData();
		PlayerProgression.progress.SaveProgress();
		PlayerInventory.inventory.SaveInventory();
		Player.player.GetSkills().SaveChakras(death);
		ItemDropManager.idManager.SaveItems();
		PlayerProfile.profile.SaveSessionTime();
		Vector3 pos = Player.player.transform.position;
		SaveData(DataType.CharPos, death ? string.Empty : pos.x + ":" + pos.y + ":" + pos.z);
	}

	public static void LoadProgress()
	{
		GameManager.gManager.SetCurrentSeed(false);
	}

	// a death costs a life; with none left the run is over
	public static void CheckLives()
	{
		int lives = Math.Max(0, LoadIntData(DataType.Lives) - 1);
		if (lives == 0)
		{
			ResetProgress();
			return;
		}
		SaveData(DataType.Lives, lives.ToString());
		SaveProgress(true);
	}

	// the items that dropped this run, and their kinds, may drop again
	public static void ResetDrops()
	{
		SaveData(DataType.IgnoreItemList, string.Empty);
		foreach (DataType kind in new[] { DataType.meleeChance, DataType.rangeChance, DataType.mageChance, DataType.shoulderChance, DataType.handChance, DataType.legChance })
			SaveData(kind, "0");
	}

	// the first completion opens the true ending
	public static void GameFinished()
	{
		SaveData(DataType.TrueEnding, "1");
	}
	#endregion
}

namespace TelriTor
{
	// the save under the studio's namespace
	public class GameSave : global::GameSave
	{
	}
}
