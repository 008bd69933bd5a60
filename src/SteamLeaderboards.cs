using System;
using System.Collections.Generic;
using UnityEngine;

using Steamworks;

// The game's Steam leaderboards: "Best Time", the session time of a completed game in seconds (shortest first),
// and "Level Score", the total score of a run (highest first). Steam keeps each player's best. The board window
// shows one of them row by row as Steam hands its top entries down; while it is open it holds the menus still,
// and Close (or Confirm on its back button, the focus 0) shuts it.
public class SteamLeaderboards : MonoBehaviour
{
	public static SteamLeaderboards instance;

	[Header("Board")]
	[SerializeField] private GameObject board;
	[SerializeField] private UILabel boardName;
	[SerializeField] private List<UILabel> rows;

	private class Leaderboard
	{
		public string name;
		public ELeaderboardSortMethod sort;
		public ELeaderboardDisplayType display;
		public SteamLeaderboard_t handle;
		public bool found;
		public CallResult<LeaderboardFindResult_t> findResult;
		public CallResult<LeaderboardScoreUploaded_t> uploadResult;
	}

	private Leaderboard bestTime = new Leaderboard { name = "Best Time", sort = ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, display = ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds };
	private Leaderboard levelScore = new Leaderboard { name = "Level Score", sort = ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, display = ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric };
	private Leaderboard shown;
	private CallResult<LeaderboardScoresDownloaded_t> downloadResult;

	private int selectionID;
	private float inputTimer;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (!SteamManager.Initialized)
			return;

		downloadResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloaded);
		Find(bestTime);
		Find(levelScore);
	}

	public bool IsLeaderBoardOpen()
	{
		return board.activeInHierarchy;
	}

	public void SetCurrentID(int id)
	{
		selectionID = id;
		inputTimer = 0;
	}

	public void OpenLeaderBoard()
	{
		board.SetActive(true);
		SetCurrentID(0);
	}

	public void OpenBestTime()
	{
		Show(bestTime);
	}

	public void OpenLevelScore()
	{
		Show(levelScore);
	}

	// the run is over: its total score goes to Level Score
	public void PostScore()
	{
		Upload(levelScore, Mathf.RoundToInt(PlayerProfile.profile.GetScore()));
	}

	// the game is won: its session time goes to Best Time, and the run's score to Level Score
	public void GameCompleted()
	{
		Upload(bestTime, Mathf.RoundToInt(PlayerProfile.profile.GetSessionTimer()));
		PostScore();
	}

	// after the menus' Update, which hold still while the board is open, so the key that shuts the board
	// doesn't act on the menu behind it too
	void LateUpdate()
	{
		if (!IsLeaderBoardOpen())
			return;

		inputTimer += Time.unscaledDeltaTime;
		if (inputTimer <= 0.05f)
			return;

		InputProcess process = InputManager.input.GetProcess();
		if (process.IsClose() || (selectionID == 0 && process.IsConfirm()))
			Close();
	}

	private void Close()
	{
		board.SetActive(false);
		Settings.set.MainMenuWidget(true);
		UISFX.sfx.ButtonClick();
	}

	private void Find(Leaderboard leaderboard)
	{
		leaderboard.findResult = CallResult<LeaderboardFindResult_t>.Create((result, failure) => OnFound(leaderboard, result, failure));
		leaderboard.uploadResult = CallResult<LeaderboardScoreUploaded_t>.Create((result, failure) => OnUploaded(leaderboard, result, failure));
		leaderboard.findResult.Set(SteamUserStats.FindOrCreateLeaderboard(leaderboard.name, leaderboard.sort, leaderboard.display));
	}

	private void OnFound(Leaderboard leaderboard, LeaderboardFindResult_t result, bool failure)
	{
		leaderboard.found = !failure && result.m_bLeaderboardFound != 0;
		leaderboard.handle = result.m_hSteamLeaderboard;
	}

	private void Upload(Leaderboard leaderboard, int score)
	{
		if (!leaderboard.found)
			return;

		leaderboard.uploadResult.Set(SteamUserStats.UploadLeaderboardScore(leaderboard.handle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0));
	}

	private void OnUploaded(Leaderboard leaderboard, LeaderboardScoreUploaded_t result, bool failure)
	{
		if (failure || result.m_bSuccess == 0)
		{
			Debug.Log("Leaderboard " + leaderboard.name + ": upload failed");
			return;
		}

		Debug.Log("Leaderboard " + leaderboard.name + ": posted " + Format(leaderboard, result.m_nScore) + (result.m_bScoreChanged != 0 ? ", a new best, rank " + result.m_nGlobalRankNew : ", not better than the best"));

		if (shown == leaderboard)
			Download(leaderboard);
	}

	private void Show(Leaderboard leaderboard)
	{
		shown = leaderboard;
		boardName.text = leaderboard.name;
		foreach (UILabel row in rows)
			row.text = string.Empty;
		Download(leaderboard);
	}

	private void Download(Leaderboard leaderboard)
	{
		if (!leaderboard.found)
			return;

		downloadResult.Set(SteamUserStats.DownloadLeaderboardEntries(leaderboard.handle, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, rows.Count));
	}

	private void OnDownloaded(LeaderboardScoresDownloaded_t result, bool failure)
	{
		if (failure)
			return;

		for (int i = 0; i < rows.Count; i++)
		{
			LeaderboardEntry_t entry;
			if (i < result.m_cEntryCount && SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entry, null, 0))
				rows[i].text = entry.m_nGlobalRank + ". " + SteamFriends.GetFriendPersonaName(entry.m_steamIDUser) + "  " + Format(shown, entry.m_nScore);
			else
				rows[i].text = string.Empty;
		}
	}

	private string Format(Leaderboard leaderboard, int score)
	{
		if (leaderboard.display == ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds)
		{
			TimeSpan time = TimeSpan.FromSeconds(score);
			return string.Format("{0:D2}h:{1:D2}m:{2:D2}s", time.Hours, time.Minutes, time.Seconds);
		}
		return score.ToString();
	}
}
