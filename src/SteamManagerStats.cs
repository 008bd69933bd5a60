using UnityEngine;

// The game's addition to Steamworks.NET's SteamManager: the stats and achievements component that sits beside it
// on the SteamManager's object.
internal static class SteamManagerStats
{
	public static SteamStatsAndAchievements GetStats(this SteamManager manager)
	{
		return manager.GetComponent<SteamStatsAndAchievements>();
	}
}
