using System;
using System.Collections.Generic;
using UnityEngine;

// The game's Steam leaderboards: "Best Time", the session time of a completed game (shortest first), and
// "Level Score", the total score of a run (highest first). Each keeps the best entry of every player who posted to
// it. The board window shows one of them row by row; while it is open it holds the menus still, and Close (or
// Confirm on its back button, the focus 0) shuts it.
public class SteamLeaderboards : MonoBehaviour
{
	public static SteamLeaderboards instance;

	[Header("Board")]
	[SerializeField] private GameObject board;
	[SerializeField] private UILabel boardName;
	[SerializeField] private List<UILabel> rows;

	private class Entry
	{
		public string name;
		public float value;
	}

	private class Leaderboard
	{
		public string name;
		public bool lowestFirst;
		public List<Entry> entries = new List<Entry>();
	}

	private Leaderboard bestTime = new Leaderboard { name = "Best Time", lowestFirst = true };
	private Leaderboard levelScore = new Leaderboard { name = "Level Score", lowestFirst = false };
	private Leaderboard shown;

	private int selectionID;
	private float inputTimer;

	void Awake()
	{
		instance = this;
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
		Post(levelScore, PlayerProfile.profile.GetScore());
	}

	// the game is won: its session time goes to Best Time, and the run's score to Level Score
	public void GameCompleted()
	{
		Post(bestTime, PlayerProfile.profile.GetSessionTimer());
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

	private void Post(Leaderboard leaderboard, float value)
	{
		string player = GameSave.LoadStrGameData(GameSave.GetCurrentProfile());
		Entry entry = leaderboard.entries.Find(e => e.name == player);
		if (entry == null)
		{
			entry = new Entry { name = player, value = value };
			leaderboard.entries.Add(entry);
		}
		else if (leaderboard.lowestFirst ? value < entry.value : value > entry.value)
		{
			entry.value = value;
		}
		leaderboard.entries.Sort((a, b) => leaderboard.lowestFirst ? a.value.CompareTo(b.value) : b.value.CompareTo(a.value));

		Debug.Log("Leaderboard " + leaderboard.name + ": " + player + " posted " + Format(leaderboard, value) + ", best " + Format(leaderboard, entry.value) + ", rank " + (leaderboard.entries.IndexOf(entry) + 1));

		if (shown == leaderboard)
			Show(leaderboard);
	}

	private void Show(Leaderboard leaderboard)
	{
		shown = leaderboard;
		boardName.text = leaderboard.name;
		for (int i = 0; i < rows.Count; i++)
		{
			if (i < leaderboard.entries.Count)
				rows[i].text = (i + 1) + ". " + leaderboard.entries[i].name + "  " + Format(leaderboard, leaderboard.entries[i].value);
			else
				rows[i].text = string.Empty;
		}
	}

	private string Format(Leaderboard leaderboard, float value)
	{
		if (leaderboard == bestTime)
		{
			TimeSpan time = TimeSpan.FromSeconds(value);
			return string.Format("{0:D2}h:{1:D2}m:{2:D2}s", time.Hours, time.Minutes, time.Seconds);
		}
		return Mathf.RoundToInt(value).ToString();
	}
}
