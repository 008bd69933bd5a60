// Stand-in for Steamworks.NET's plain types: AppId_t, CGameID, EResult, and SteamUtils (the app's id).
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

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 8
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamAPI.AppId);
		}
	}
}
