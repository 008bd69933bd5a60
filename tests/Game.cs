// Runs the game's code in this process, on the engine stand-in, for the rules that no script can reach yet.
// The tests that use it share the engine and the save, so they run one at a time (collection "Game").
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tests of this collection share the engine's statics and the save, so none of them may
	/// run beside another.
	/// </summary>
	[CollectionDefinition("Game", DisableParallelization = true)]
	public class GameCollection { }

	static class Game
	{
		// a scene of its own, with the game's managers, on an empty save folder
		public static void Load(Action build = null)
		{
			// The folder is set before Restart so that the next read of the save loads this empty
			// folder and not the last test's.
			Environment.SetEnvironmentVariable("ASURA_DATA", HostRun.NewSaveFolder());
			Restart();
			Engine.scenes["Test"] = () =>
			{
				new GameObject("EventManager").AddComponent<EventManager>();
				new GameObject("GameManager").AddComponent<GameManager>();
				// build runs after the two managers are added, so it can reach them.
				if (build != null) build();
			};
			Engine.LoadScene("Test");
		}

		// the game's own scene, as the host builds it, on an empty save folder with a profile
		public static void Asura()
		{
			Environment.SetEnvironmentVariable("ASURA_DATA", HostRun.NewSaveFolder());
			Restart();
			Host.Scenes.Register();
			Engine.LoadScene("Asura");
			// The scene gets a few frames to start before the profile is set on it.
			Frames(0.2f);
			GameSave.SetProfile("Profile1");
		}

		// a new NoobLike run in the game's own scene from that seed (a new campaign takes its seed from the clock),
		// started as "press to start" starts it: floor 1 of seed 4 has three Deva infantry in the room straight ahead
		public static void NewRun(string seed = "4", float settle = 4f)
		{
			Asura();
			GameSave.SaveGameData("Profile1", "Arjun");
			GameManager.gManager.SetDifficulty(GameStates.Difficulty.NoobLike);
			GameSave.FreshStart();
			GameSave.SaveData(GameSave.DataType.Seed, seed);
			GameSave.LoadProgress();
			GameSetUp.setUp.StartGame();
			// The loading screen gets 8 s, then it is ended as "press to start" ends it.
			Frames(8f);
			LoadManager.manager.FinishLoading();
			Frames(settle);
		}

		static readonly Dictionary<string, string> saved = new Dictionary<string, string>();

		// a copy in a fresh save folder of that run, saved and quit at floor 1's start; what the change does to the
		// run before it is saved is kept too (the unchanged run of a seed is saved once)
		public static string SavedRun(string seed = "4", Action change = null)
		{
			string save;
			// A run with a change always gets a run of its own. Only a seed's unchanged run is
			// kept and reused.
			if (change != null || !saved.TryGetValue(seed, out save))
			{
				NewRun(seed, 1f);
				if (change != null) change();
				UIManager.manager.SaveQuit();
				Frames(1f);
				// This is the folder that Asura set for this run, into which SaveQuit just wrote.
				save = Environment.GetEnvironmentVariable("ASURA_DATA");
				if (change == null) saved[seed] = save;
			}
			// Each caller gets a copy, so a test that writes to its save leaves the kept one as it
			// was.
			string folder = HostRun.NewSaveFolder();
			foreach (string file in Directory.GetFiles(save))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			return folder;
		}

		// a key pressed for one frame, then the frames of that much time
		public static void Press(KeyCode key, float seconds = 0.5f)
		{
			Input.Press(key);
			Frames(0.02f);
			Input.Release(key);
			Frames(seconds);
		}

		// what a new start of the program reads: the save as its files hold it, no handler of an earlier scene still
		// listening to the game's events, and the fights' own random draws from their start
		public static void Restart()
		{
			// With gameData null, the next read of the save loads it from the files.
			typeof(GameSave).GetField("gameData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			// Seeded with 0, the fights draw the same numbers on every run of a test.
			typeof(TelriTor.OgreUltis).GetField("system", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(0));
			// Only the delegate-typed statics are cleared: the handlers left listening from the
			// scene before.
			foreach (FieldInfo f in typeof(EventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}

		public static void Frames(float seconds)
		{
			// The time is rounded to whole frames. With a frame time of 0.01, 0.02 s is two
			// frames. A time under half a frame runs no frame.
			for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
			{
				Engine.Frame();
				// The input moves on after each frame, so a press is seen for one frame only.
				Input.NextFrame();
			}
		}
	}
}
