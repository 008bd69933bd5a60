// Stand-in for SteamManager, the MonoBehaviour that Steamworks.NET puts in the scene to start the Steam client and
// run its callbacks each frame. The service it talks to is the in-memory stand-in of this folder, always there, so
// the manager is initialized from its Awake until it is destroyed.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static SteamManager Instance;

	public static bool Initialized
	{
		get { return Instance != null; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		SteamAPI.RunCallbacks();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
