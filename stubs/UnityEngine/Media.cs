// Stand-in for Unity's textures, movies, audio and animation curves: they keep their state (what plays, for how
// long, at what volume) and draw or sound nothing.
using System;

namespace UnityEngine
{
	public class Texture : Object { }

	public sealed class MovieTexture : Texture
	{
		double startedAt = -1;

		public float duration { get; internal set; }
		public bool isPlaying { get { return startedAt >= 0 && Time.realClock - startedAt < duration; } }

		public void Play() { if (!isPlaying) startedAt = Time.realClock; }
		public void Stop() { startedAt = -1; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		// a blank clip of lengthSamples / frequency seconds; it sounds nothing
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		double startedAt = -1;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying
		{
			get { return startedAt >= 0 && (loop || clip == null || Time.realClock - startedAt < clip.length); }
		}

		public void Play() { startedAt = Time.realClock; }
		public void Stop() { startedAt = -1; }

		// switched on, a source with a clip plays it (Play On Awake, as Unity sets it by default); switched off, it stops
		internal override void EnabledSet()
		{
			if (!enabled) Stop();
			else if (clip != null && gameObject.activeInHierarchy) Play();
		}

		// what plays, and its volume where it isn't full
		internal override string Describe()
		{
			if (!isPlaying) return null;
			return "playing " + (clip != null ? clip.name : "") + (volume < 1f ? " at volume " + volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "");
		}
	}

	// a curve through (time, value) keys, straight between them
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		float[] times = { 0f, 1f };
		[SerializeField]
		float[] values = { 0f, 1f };

		public AnimationCurve() { }

		internal AnimationCurve(float[] times, float[] values)
		{
			this.times = times;
			this.values = values;
		}

		public float Evaluate(float t)
		{
			if (t <= times[0]) return values[0];
			for (int i = 1; i < times.Length; i++)
				if (t <= times[i])
					return Mathf.Lerp(values[i - 1], values[i], (t - times[i - 1]) / (times[i] - times[i - 1]));
			return values[values.Length - 1];
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Prefabs.Load(path); }
	}
}
