// Stand-in for Steamworks.NET's leaderboard calls on SteamUserStats (find or create a board, upload a score,
// download the ranked entries) with the answers they give (LeaderboardFindResult_t, LeaderboardScoreUploaded_t,
// LeaderboardScoresDownloaded_t, LeaderboardEntry_t), and for SteamFriends' persona names: the Steam service's
// boards, kept in memory for the run. The one user signed in is the one who runs the program, under the system's
// user name; a board holds each user's score, ranked by the board's sort method.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
		public int m_cDetails;
	}

	public static class SteamFriends
	{
		// the user signed in to the client
		internal static readonly CSteamID user = new CSteamID(76561197960265729);

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return steamIDFriend.m_SteamID == user.m_SteamID ? Environment.UserName : "[unknown]";
		}
	}

	public static partial class SteamUserStats
	{
		class Board
		{
			internal string name;
			internal ELeaderboardSortMethod sort;
			internal readonly Dictionary<ulong, int> scores = new Dictionary<ulong, int>();

			// the users by rank, best first (the earlier of equal scores first)
			internal List<KeyValuePair<ulong, int>> Ranked()
			{
				return sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
					? scores.OrderBy(s => s.Value).ToList()
					: scores.OrderByDescending(s => s.Value).ToList();
			}

			internal int Rank(ulong user)
			{
				return Ranked().FindIndex(s => s.Key == user) + 1;
			}
		}

		// a board's handle is its place in this list, from 1
		static readonly List<Board> boards = new List<Board>();
		// a download's handle is its place in this list, from 1
		static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			int at = boards.FindIndex(b => b.name == pchLeaderboardName);
			if (at < 0)
			{
				boards.Add(new Board { name = pchLeaderboardName, sort = eLeaderboardSortMethod });
				at = boards.Count - 1;
			}
			LeaderboardFindResult_t answer = new LeaderboardFindResult_t();
			answer.m_hSteamLeaderboard.m_SteamLeaderboard = (ulong)at + 1;
			answer.m_bLeaderboardFound = 1;
			return SteamAPI.PostResult(answer);
		}

		// the user's score: with KeepBest it replaces the user's earlier one only when it ranks better
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Board board = boards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
			ulong user = SteamFriends.user.m_SteamID;
			int previousRank = board.Rank(user);
			int previous;
			bool better = !board.scores.TryGetValue(user, out previous)
				|| (board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < previous : nScore > previous);
			if (better)
				board.scores[user] = nScore;

			LeaderboardScoreUploaded_t answer = new LeaderboardScoreUploaded_t();
			answer.m_bSuccess = 1;
			answer.m_hSteamLeaderboard = hSteamLeaderboard;
			answer.m_nScore = nScore;
			answer.m_bScoreChanged = (byte)(better ? 1 : 0);
			answer.m_nGlobalRankNew = board.Rank(user);
			answer.m_nGlobalRankPrevious = previousRank;
			return SteamAPI.PostResult(answer);
		}

		// the entries ranked nRangeStart to nRangeEnd (from 1) of the board
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			Board board = boards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
			List<KeyValuePair<ulong, int>> ranked = board.Ranked();
			var entries = new List<LeaderboardEntry_t>();
			for (int rank = Math.Max(nRangeStart, 1); rank <= Math.Min(nRangeEnd, ranked.Count); rank++)
			{
				LeaderboardEntry_t entry = new LeaderboardEntry_t();
				entry.m_steamIDUser = new CSteamID(ranked[rank - 1].Key);
				entry.m_nGlobalRank = rank;
				entry.m_nScore = ranked[rank - 1].Value;
				entries.Add(entry);
			}
			downloads.Add(entries.ToArray());

			LeaderboardScoresDownloaded_t answer = new LeaderboardScoresDownloaded_t();
			answer.m_hSteamLeaderboard = hSteamLeaderboard;
			answer.m_hSteamLeaderboardEntries.m_SteamLeaderboardEntries = (ulong)downloads.Count;
			answer.m_cEntryCount = entries.Count;
			return SteamAPI.PostResult(answer);
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			LeaderboardEntry_t[] entries = downloads[(int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1];
			bool there = index >= 0 && index < entries.Length;
			pLeaderboardEntry = there ? entries[index] : new LeaderboardEntry_t();
			return there;
		}
	}
}
