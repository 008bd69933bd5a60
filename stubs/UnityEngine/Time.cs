// Stand-in for Unity's UnityEngine.Time, Random and Debug. A frame is 0.02 s of game time, so every run repeats.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static double clock, realClock;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return (float)clock; } }
		/// <summary>
		/// Counts only the fixed frame steps given to Advance, not wall-clock time as Unity's does.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realClock; } }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			deltaTime = frame * scale;
			realClock += frame;
			clock += deltaTime;
		}
	}

	// a seeded generator: the same seed gives the same sequence
	public static class Random
	{
		static int m_Seed;
		static ulong state = Mix(0);

		static ulong Mix(int seed)
		{
			ulong z = (ulong)(uint)seed + 0x9E3779B97F4A7C15UL;
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			return (z ^ (z >> 31)) | 1UL;
		}

		public static int seed
		{
			get { return m_Seed; }
			set
			{
				m_Seed = value;
				state = Mix(value);
			}
		}

		static uint Next()
		{
			state ^= state << 13;
			state ^= state >> 7;
			state ^= state << 17;
			return (uint)(state >> 32);
		}

		// in [0, 1]
		public static float value { get { return (Next() >> 8) / 16777215f; } }

		// min inclusive, max exclusive
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return min + (int)(Next() % (uint)(max - min));
		}

		// both ends inclusive
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the line in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
