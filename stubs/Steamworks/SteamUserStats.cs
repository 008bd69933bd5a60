// Stand-in for Steamworks.NET's SteamUserStats and the answers it gives (UserStatsReceived_t, UserStatsStored_t,
// UserAchievementStored_t): the Steam service's record of the user's stats and achievements, kept in memory for
// the run. A stat or achievement that was never set is 0 or not achieved. No display attributes (names,
// descriptions) are configured for the app here, so they read as empty. The leaderboard calls are in Leaderboards.cs.
using System.Collections.Generic;

namespace Steamworks
{
	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public static partial class SteamUserStats
	{
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		// unlocked since the last StoreStats: each gets its UserAchievementStored_t when stored
		static readonly List<string> unlocked = new List<string>();

		static ulong GameID
		{
			get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
		}

		// asks the service for the user's stats; the answer comes as a UserStatsReceived_t
		public static bool RequestCurrentStats()
		{
			UserStatsReceived_t answer = new UserStatsReceived_t();
			answer.m_nGameID = GameID;
			answer.m_eResult = EResult.k_EResultOK;
			SteamAPI.Post(answer);
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			stats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			bool achieved;
			if (!achievements.TryGetValue(pchName, out achieved) || !achieved)
			{
				achievements[pchName] = true;
				unlocked.Add(pchName);
			}
			return true;
		}

		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			return string.Empty;
		}

		// stores the stats and achievements: a UserStatsStored_t answers, and a UserAchievementStored_t for each
		// achievement unlocked since the last store
		public static bool StoreStats()
		{
			UserStatsStored_t stored = new UserStatsStored_t();
			stored.m_nGameID = GameID;
			stored.m_eResult = EResult.k_EResultOK;
			SteamAPI.Post(stored);
			foreach (string name in unlocked)
			{
				UserAchievementStored_t achievement = new UserAchievementStored_t();
				achievement.m_nGameID = GameID;
				achievement.m_rgchAchievementName = name;
				SteamAPI.Post(achievement);
			}
			unlocked.Clear();
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			stats.Clear();
			if (bAchievementsToo)
			{
				achievements.Clear();
				unlocked.Clear();
			}
			return true;
		}
	}
}
