// Stand-in for Unity's display and machine facts (Screen, Resolution, SystemInfo, Cursor and their enums): a
// fixed list of common resolutions, the size and mode last set, the cursor's state. Nothing is shown.

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		static readonly int[,] sizes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };

		// the largest of the list, full screen, until set
		static int m_Width = 1920, m_Height = 1080;

		public static int width { get { return m_Width; } }
		public static int height { get { return m_Height; } }
		public static bool fullScreen { get; set; } = true;

		// the modes the display offers, smallest first
		public static Resolution[] resolutions
		{
			get
			{
				var list = new Resolution[sizes.GetLength(0)];
				for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = sizes[i, 0], height = sizes[i, 1] };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			m_Width = width;
			m_Height = height;
			fullScreen = fullscreen;
		}

		// the size and mode, for the host's "show"
		internal static string Describe()
		{
			return m_Width + "x" + m_Height + (fullScreen ? " full screen" : " windowed");
		}
	}

	// the player runs without a graphics device ("Null Device", as Unity names it then); the processor count is a
	// fixed, common one so that a run prints the same on every machine
	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int processorCount { get { return 4; } }
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public enum CursorMode { Auto = 0, ForceSoftware = 1 }

	public static class Cursor
	{
		static Texture2D texture;
		static Vector2 hotspot;

		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }

		public static void SetCursor(Texture2D tex, Vector2 hotSpot, CursorMode cursorMode)
		{
			texture = tex;
			hotspot = hotSpot;
		}

		// the cursor's texture (the system's own while none is set) and hot spot, for the host's "show"
		internal static string Describe()
		{
			return (texture != null ? texture.name : "system") + ", hot spot " + hotspot;
		}
	}
}
