using System.Text;
using UnityEngine;

namespace TelriTor
{
	// The game's random and colour helpers. The Ogre* draws come from Unity's generator, which GameManager seeds
	// with the run's seed, so a floor follows its saved seed. The System* draws (fights, loot, sounds) come from a
	// generator of their own, so they don't shift the floor's sequence. A chance is a percentage.
	public static class OgreUltis
	{
		/// <summary>
		/// Fixed seed 0, so the System* sequence starts the same on every launch, apart from the
		/// run's seed.
		/// </summary>
		private static System.Random system = new System.Random(0);

		public static bool OgreRand(float chance)
		{
			// Draws 0..999 against chance*10, so the step is 0.1 percent: chance 25 passes for
			// 0..249. Chance 100 or more always passes; 0 or less never does.
			return Random.Range(0, 1000) < chance * 10f;
		}

		public static int OgreRandValue(int max)
		{
			return Random.Range(0, max);
		}

		public static int OgreRandValue(int min, int max)
		{
			return Random.Range(min, max);
		}

		public static int OgreRandValueMaxInclusive(int min, int max)
		{
			return Random.Range(min, max + 1);
		}

		public static bool SystemRand(float chance)
		{
			return system.Next(1000) < chance * 10f;
		}

		public static int SystemRandValue(int max)
		{
			// Next throws on a negative bound, so zero or below returns 0.
			return max <= 0 ? 0 : system.Next(max);
		}

		public static int SystemRandValue(int min, int max)
		{
			// Next(min, max) throws when min > max, so a reversed or equal pair returns min.
			return max <= min ? min : system.Next(min, max);
		}

		public static float SystemRandValue(float min, float max)
		{
			// NextDouble is in [0, 1), so the result reaches min but never max. Swapped bounds
			// still work, in the other direction.
			return min + (max - min) * (float)system.NextDouble();
		}

		public static int SystemRandValueMaxInclusive(int min, int max)
		{
			// max+1 makes the top inclusive: (3, 5) gives 3, 4 or 5. With max at int.MaxValue the
			// sum wraps below min, and the guard returns min.
			return SystemRandValue(min, max + 1);
		}

		// a value from offset up to offset + range
		public static float SystemRandFloat(float range, float offset)
		{
			return offset + range * (float)system.NextDouble();
		}

		// a colour from 0-255 channels
		public static Color OgreColor(float r, float g, float b, float a)
		{
			// 255 maps to 1: (255, 128, 0, 255) gives (1, ~0.502, 0, 1).
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		// "RRGGBB" or "RRGGBBAA", with or without a leading '#'
		public static Color HexToColor(string hex)
		{
			hex = hex.Trim().TrimStart('#');
			float[] c = { 1f, 1f, 1f, 1f };
			// Channels with no full pair stay 1: "RRGGBB" keeps alpha at 1, and an odd trailing
			// digit is ignored. Anything that isn't hex makes Convert throw. "#FF8000" gives (1,
			// 0.502, 0, 1).
			for (int i = 0; i < 4 && i * 2 + 2 <= hex.Length; i++)
				c[i] = System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
			return new Color(c[0], c[1], c[2], c[3]);
		}

		// "RRGGBB", as NGUI's colour codes in a label's text take it
		public static string ToHexStringRGB(this Color c)
		{
			// Truncates, so 0.5 gives 127, "7F". Only channels in 0..1 give two digits each.
			return ((int)(c.r * 255f)).ToString("X2") + ((int)(c.g * 255f)).ToString("X2") + ((int)(c.b * 255f)).ToString("X2");
		}

		// breaks the text into lines of at most charCount characters, between words
		public static string SpliceText(string text, int charCount)
		{
			StringBuilder result = new StringBuilder();
			int lineLength = 0;
			foreach (string word in text.Split(' '))
			{
				// A word longer than charCount still goes whole on its own line. Newlines already
				// in the text aren't counted. "aa bb cc" at 5 gives "aa bb\ncc".
				if (lineLength > 0 && lineLength + 1 + word.Length > charCount)
				{
					result.Append('\n');
					lineLength = 0;
				}
				else if (lineLength > 0)
				{
					result.Append(' ');
					lineLength++;
				}
				result.Append(word);
				lineLength += word.Length;
			}
			return result.ToString();
		}
	}
}

namespace MiteToStudio
{
	// the same helpers under the studio's other namespace
	public static class OgreUltis
	{
		/// <summary>
		/// These only forward, so both namespaces draw from one System generator and from Unity's
		/// shared state.
		/// </summary>
		public static Color OgreColor(float r, float g, float b, float a) { return TelriTor.OgreUltis.OgreColor(r, g, b, a); }
		public static int OgreRandValue(int max) { return TelriTor.OgreUltis.OgreRandValue(max); }
		public static bool SystemRand(float chance) { return TelriTor.OgreUltis.SystemRand(chance); }
		public static float SystemRandFloat(float range, float offset) { return TelriTor.OgreUltis.SystemRandFloat(range, offset); }
		public static int SystemRandValue(int max) { return TelriTor.OgreUltis.SystemRandValue(max); }
		public static int SystemRandValue(int min, int max) { return TelriTor.OgreUltis.SystemRandValue(min, max); }
		public static float SystemRandValue(float min, float max) { return TelriTor.OgreUltis.SystemRandValue(min, max); }
		public static int SystemRandValueMaxInclusive(int min, int max) { return TelriTor.OgreUltis.SystemRandValueMaxInclusive(min, max); }
	}
}
