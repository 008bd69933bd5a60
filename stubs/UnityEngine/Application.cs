// Stand-in for Unity's UnityEngine.Application and AsyncOperation: scene loading, the save folder, quit and links.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXDashboardPlayer = 4, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }

		// the host takes it from ASURA_DATA (default: save/ in the current folder)
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("ASURA_DATA");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLoad = new AsyncOperation(name);
			return Engine.pendingLoad;
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
	}

	// a scene loads over a few frames; it is held at 0.9 until activation is allowed, as in Unity
	public sealed class AsyncOperation : YieldInstruction
	{
		readonly string scene;

		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; }

		internal AsyncOperation(string scene)
		{
			this.scene = scene;
			allowSceneActivation = true;
		}

		internal void Advance()
		{
			if (progress < 0.9f)
			{
				progress = Math.Min(0.9f, progress + 0.3f);
				return;
			}
			if (!allowSceneActivation) return;
			Engine.pendingLoad = null;
			Console.WriteLine("Loaded scene " + scene);
			Engine.LoadScene(scene);
			progress = 1f;
			isDone = true;
		}
	}
}
