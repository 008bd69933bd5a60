// Stand-in for Steamworks.NET's plain types: AppId_t, CGameID, CSteamID, the handles of calls, leaderboards and
// downloaded leaderboard entries, EResult, the leaderboard enums, and SteamUtils (the app's id).
namespace Steamworks
{
	public struct AppId_t
	{
		internal readonly uint m_AppId;

		internal AppId_t(uint appId)
		{
			m_AppId = appId;
		}
	}

	// a game's id as Steam's answers carry it: for a Steam app, the app's id
	public struct CGameID
	{
		readonly ulong m_GameID;

		public CGameID(AppId_t appId)
		{
			m_GameID = appId.m_AppId;
		}

		public static explicit operator ulong(CGameID id)
		{
			return id.m_GameID;
		}
	}

	// a Steam user's id
	public struct CSteamID
	{
		public ulong m_SteamID;

		internal CSteamID(ulong id)
		{
			m_SteamID = id;
		}
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;

		internal SteamAPICall_t(ulong call)
		{
			m_SteamAPICall = call;
		}
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 8
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodAscending = 1,
		k_ELeaderboardSortMethodDescending = 2
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNumeric = 1,
		k_ELeaderboardDisplayTypeTimeSeconds = 2
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodKeepBest = 1
	}

	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamAPI.AppId);
		}
	}
}
