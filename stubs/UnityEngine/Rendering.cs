// Stand-in for what Unity draws with (Renderer, LineRenderer, TrailRenderer, Material, Shader, Texture2D, Light,
// ParticleSystem, Animator, RenderSettings, QualitySettings and their enums): each keeps its state (materials and
// their colours, what plays, the settings) and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// the same shader object for the same name
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}

		// compiles the shaders ahead of their first use: there are none to compile
		public static void WarmupAllShaders() { }
	}

	public class Texture2D : Texture
	{
		static Texture2D white;

		public static Texture2D whiteTexture
		{
			get { return white ?? (white = new Texture2D { name = "UnityWhite" }); }
		}
	}

	// a shader with its properties; "_Color" is color and "_MainTex" is mainTexture, as in Unity
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			foreach (var c in source.colors) colors[c.Key] = c.Value;
			foreach (var f in source.floats) floats[f.Key] = f.Value;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

		// a property never set reads as clear black
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	// its materials are shared with the renderers copied from it; reading `material` gives this renderer its own
	// copy first, as Unity does. A renderer that was given no material has Unity's default one.
	public class Renderer : Behaviour
	{
		[SerializeField]
		Material[] m_Materials = new Material[0];
		bool[] owned = new bool[0];

		static Material defaultMaterial;

		Material[] Shared()
		{
			if (m_Materials.Length == 0)
			{
				if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
				m_Materials = new[] { defaultMaterial };
			}
			if (owned.Length != m_Materials.Length) owned = new bool[m_Materials.Length];
			return m_Materials;
		}

		Material Own(int i)
		{
			Material[] shared = Shared();
			if (!owned[i] && shared[i] != null)
			{
				shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
				owned[i] = true;
			}
			return shared[i];
		}

		public Material sharedMaterial
		{
			get { return Shared()[0]; }
			set
			{
				Shared()[0] = value;
				owned[0] = false;
			}
		}

		public Material material
		{
			get { return Own(0); }
			set
			{
				Shared()[0] = value;
				owned[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] shared = Shared();
				var copy = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++) copy[i] = Own(i);
				return copy;
			}
		}
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, Math.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class Light : Behaviour { }

	// plays for its duration (or on, when it loops) from Play until Stop; Play and Stop take its children along
	public sealed class ParticleSystem : Component
	{
		[SerializeField]
		Color m_StartColor = Color.white;
		[SerializeField]
		internal float duration = 5f;
		[SerializeField]
		internal bool loop = true;

		double startedAt = -1;

		public Color startColor
		{
			get { return m_StartColor; }
			set { m_StartColor = value; }
		}

		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.clock - startedAt < duration); } }

		public void Play()
		{
			foreach (ParticleSystem ps in Family(this))
				if (!ps.isPlaying) ps.startedAt = Time.clock;
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in Family(this)) ps.startedAt = -1;
		}

		internal override string Describe() { return isPlaying ? "particles playing" : null; }

		static IEnumerable<ParticleSystem> Family(ParticleSystem root)
		{
			var all = new List<ParticleSystem>();
			Gather(root.transform, all);
			return all;
		}

		static void Gather(Transform t, List<ParticleSystem> all)
		{
			var ps = (ParticleSystem)t.gameObject.GetComponent(typeof(ParticleSystem));
			if (ps != null) all.Add(ps);
			foreach (Transform child in t.children) Gather(child, all);
		}
	}

	// the Mecanim animator: the state it was told to play is kept; the state's clip, where the object's Animation
	// holds one of that name (its length and events), plays, so that its events reach the object's scripts
	public sealed class Animator : Behaviour
	{
		internal string state;

		public void Play(string stateName)
		{
			state = stateName;
			Animation clips = gameObject.GetComponent<Animation>();
			if (clips != null && clips.Has(stateName)) clips.Play(stateName);
		}

		internal override string Describe() { return state != null ? "state " + state : null; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Rendering.AmbientMode ambientMode { get; set; }
		public static Color ambientLight { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
		public static Color ambientGroundColor { get; set; }
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) { level = index; }

		public static int pixelLightCount { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }

		// the settings, and the frame rate the player is held to, for the host's "show"
		internal static string Describe()
		{
			return "level " + level + ", pixelLightCount " + pixelLightCount + ", anisotropicFiltering " + anisotropicFiltering
				+ ", antiAliasing " + antiAliasing + ", vSyncCount " + vSyncCount + ", Application.targetFrameRate " + Application.targetFrameRate;
		}
	}
}
