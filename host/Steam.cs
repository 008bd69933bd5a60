// Scene "Asura", its Steam parts: the SteamManager object with the game's stats and achievements beside it, and
// the leaderboard window (the board's name and its rows) that SteamLeaderboards fills.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static void Steam(Transform ui, SteamLeaderboards leaderboards)
		{
			GameObject steam = Make("SteamManager");
			steam.AddComponent<SteamManager>();
			steam.AddComponent(typeof(SteamManager).Assembly.GetType("SteamStatsAndAchievements"));

			GameObject board = Make("Leaderboard", ui, false);
			Set(leaderboards, "board", board);
			Set(leaderboards, "boardName", Label("BoardName", board.transform, "", 0f, 300f));
			var rows = new List<UILabel>();
			for (int i = 1; i <= 10; i++)
				rows.Add(Label("Row" + i, board.transform, "", 0f, 280f - 50f * i));
			Set(leaderboards, "rows", rows);
		}
	}
}
