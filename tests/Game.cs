// Runs the game's code in this process, on the engine stand-in, for the rules that no script can reach yet.
// The tests that use it share the engine and the save, so they run one at a time (collection "Game").
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	[CollectionDefinition("Game", DisableParallelization = true)]
	public class GameCollection { }

	static class Game
	{
		// a scene of its own, with the game's managers, on an empty save folder
		public static void Load(Action build = null)
		{
			Environment.SetEnvironmentVariable("ASURA_DATA", HostRun.NewSaveFolder());
			Restart();
			Engine.scenes["Test"] = () =>
			{
				new GameObject("EventManager").AddComponent<EventManager>();
				new GameObject("GameManager").AddComponent<GameManager>();
				if (build != null) build();
			};
			Engine.LoadScene("Test");
		}

		// what a new start of the program reads: the save as its files hold it
		public static void Restart()
		{
			typeof(GameSave).GetField("gameData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		public static void Frames(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
			{
				Engine.Frame();
				Input.NextFrame();
			}
		}
	}
}
