using UnityEngine;

using Steamworks;

//-----------------------------------------------------------------------------
// Purpose: Steamworks.NET's SteamManager as the game keeps it in its scene: it starts the Steam API, runs Steam's
//			callbacks every frame, and hands out the stats and achievements that sit beside it on its object.
//-----------------------------------------------------------------------------
public class SteamManager : MonoBehaviour
{
	public static SteamManager Instance;

	private bool m_bInitialized;

	public static bool Initialized
	{
		get { return Instance != null && Instance.m_bInitialized; }
	}

	void Awake()
	{
		Instance = this;
		m_bInitialized = SteamAPI.Init();
	}

	void Update()
	{
		if (!m_bInitialized)
			return;

		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}

	internal SteamStatsAndAchievements GetStats()
	{
		return GetComponent<SteamStatsAndAchievements>();
	}
}
