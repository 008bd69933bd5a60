// Stand-in for Unity's legacy Animation component and AnimationState: named clips with a length, a wrap (loop or
// once) and animation events. Clips advance each frame by Time.deltaTime * speed; an event calls its method by name
// on the object's MonoBehaviours when the clip's time passes it; the default clip of one that plays automatically
// starts over each time the object comes on. Nothing is posed or drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	[Serializable]
	internal sealed class AnimationEventMark
	{
		[SerializeField]
		internal float time;
		[SerializeField]
		internal string function;
		// the event's one argument (a number, a text or an enum member's name), if it has one
		[SerializeField]
		internal object parameter;
	}

	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField]
		internal string name;
		[SerializeField]
		internal float clipLength = 1f;
		[SerializeField]
		internal bool loop;
		[SerializeField]
		internal List<AnimationEventMark> events = new List<AnimationEventMark>();

		float m_Speed = 1f;

		// what plays: the time into the clip, and while it fades out, the seconds left of the fade
		internal bool playing;
		internal float time;
		internal float fadeLeft = -1f;
		internal bool fresh;

		internal AnimationState() { }

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public float length { get { return clipLength; } }

		// an animation event: at that time of the clip, the method of that name is called on the object's behaviours
		internal AnimationState AddEvent(float at, string function, object parameter = null)
		{
			events.Add(new AnimationEventMark { time = at, function = function, parameter = parameter });
			events.Sort((x, y) => x.time.CompareTo(y.time));
			return this;
		}

		// the seconds until it stops by itself (a looping clip doesn't)
		internal float Remaining()
		{
			if (fadeLeft >= 0f) return fadeLeft;
			if (loop) return float.PositiveInfinity;
			if (m_Speed > 0f) return (clipLength - time) / m_Speed;
			if (m_Speed < 0f) return time / -m_Speed;
			return float.PositiveInfinity;
		}

		internal void Halt()
		{
			playing = false;
			time = 0f;
			fadeLeft = -1f;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable, IFrameTick
	{
		internal const float DefaultLength = 1f;
		const float Near = 1e-4f;

		[SerializeField]
		List<AnimationState> m_States = new List<AnimationState>();
		[SerializeField]
		AnimationCullingType m_CullingType;

		// what CrossFadeQueued and PlayQueued wait to start: each when all others have finished
		sealed class Queued
		{
			internal AnimationState state;
			internal float fade;
		}

		readonly List<Queued> queue = new List<Queued>();
		static readonly HashSet<string> unheard = new HashSet<string>();

		// the clip it plays from its start each time it comes on (Unity's playAutomatically with its default clip)
		[SerializeField]
		internal string automatic;
		int lastTick = -1;

		// registers a clip (the host's part, as the imported model would hold it)
		internal AnimationState AddClip(string name, float length, bool loop)
		{
			AnimationState s = Find(name);
			if (s == null)
			{
				s = new AnimationState { name = name };
				m_States.Add(s);
			}
			s.clipLength = length;
			s.loop = loop;
			return s;
		}

		internal bool Has(string name) { return Find(name) != null; }

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States)
				if (s.name == name) return s;
			return null;
		}

		// a clip that nobody registered gets the default length, plays once and has no events
		AnimationState State(string name)
		{
			return Find(name) ?? AddClip(name, DefaultLength, false);
		}

		public AnimationState this[string name] { get { return State(name); } }

		public AnimationCullingType cullingType
		{
			get { return m_CullingType; }
			set { m_CullingType = value; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		// starts the clip at once and stops the others; a clip that already plays goes on without a rewind (a clip
		// with a negative speed starts from its end)
		public bool Play(string name)
		{
			queue.Clear();
			Start(State(name), 0f, false);
			return true;
		}

		// fades the clip in and the others out over fadeLength seconds (all clips share one layer, so both play
		// modes stop the same clips)
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			queue.Clear();
			Start(State(name), fadeLength, false);
		}

		public AnimationState CrossFadeQueued(string name)
		{
			return Enqueue(name, 0.3f);
		}

		public AnimationState PlayQueued(string name)
		{
			return Enqueue(name, 0f);
		}

		AnimationState Enqueue(string name, float fade)
		{
			AnimationState s = State(name);
			queue.Add(new Queued { state = s, fade = fade });
			StartQueued();
			return s;
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in m_States) s.Halt();
		}

		// poses the model at the clips' current times: there is no model to pose
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		void Start(AnimationState state, float fade, bool rewind)
		{
			foreach (AnimationState s in m_States)
			{
				if (s == state || !s.playing) continue;
				if (fade <= 0f) s.Halt();
				else if (s.fadeLeft < 0f || s.fadeLeft > fade) s.fadeLeft = fade;
			}
			if (!state.playing || rewind)
			{
				state.time = state.speed < 0f ? state.clipLength : 0f;
				state.fresh = true;
			}
			state.playing = true;
			state.fadeLeft = -1f;
		}

		// the head of the queue starts when everything that plays ends within its fade
		void StartQueued()
		{
			while (queue.Count > 0)
			{
				Queued q = queue[0];
				foreach (AnimationState s in m_States)
					if (s.playing && s.Remaining() > q.fade) return;
				queue.RemoveAt(0);
				Start(q.state, q.fade, true);
			}
		}

		void IFrameTick.FrameTick()
		{
			if (automatic != null && lastTick != Time.frameCount - 1) Start(State(automatic), 0f, true);
			lastTick = Time.frameCount;
			float dt = Time.deltaTime;
			var due = new List<AnimationEventMark>();
			foreach (AnimationState s in m_States.ToArray())
				if (s.playing) Advance(s, dt, due);
			StartQueued();
			foreach (AnimationEventMark e in due)
			{
				if (destroyed || !gameObject.activeInHierarchy) return;
				Call(e);
			}
		}

		// moves the clip's time on, gathering the events it passes, and ends a clip that plays once at its end
		static void Advance(AnimationState s, float dt, List<AnimationEventMark> due)
		{
			if (s.fadeLeft >= 0f)
			{
				s.fadeLeft -= dt;
				if (s.fadeLeft <= 0f)
				{
					s.Halt();
					return;
				}
			}
			float len = Math.Max(s.clipLength, 1e-4f);
			float from = s.time, to = from + dt * s.speed;
			bool inclusive = s.fresh;
			s.fresh = false;
			if (to > from)
			{
				while (to >= len - Near && s.loop)
				{
					Passed(s, from, len, inclusive, true, due);
					from = 0f;
					to -= len;
					inclusive = false;
				}
				if (to >= len - Near)
				{
					Passed(s, from, len, inclusive, true, due);
					s.Halt();
					return;
				}
				Passed(s, from, to, inclusive, false, due);
				s.time = to;
			}
			else if (to < from)
			{
				while (to <= Near && s.loop)
				{
					Passed(s, 0f, from, true, inclusive, due);
					from = len;
					to += len;
					inclusive = false;
				}
				if (to <= Near)
				{
					Passed(s, 0f, from, true, inclusive, due);
					s.Halt();
					return;
				}
				Passed(s, to, from, false, inclusive, due);
				s.time = to;
			}
		}

		// the events between the two times; forward playing gathers them in time order, backward in reverse. An event
		// counts a hair (Near) early, so that the frames' sum of float steps doesn't carry it a frame late.
		static void Passed(AnimationState s, float a, float b, bool withA, bool withB, List<AnimationEventMark> due)
		{
			var hit = new List<AnimationEventMark>();
			foreach (AnimationEventMark e in s.events)
			{
				float t = s.speed < 0f ? e.time + Near : Math.Max(0f, e.time - Near);
				if ((t > a || (withA && t == a)) && (t < b || (withB && t == b))) hit.Add(e);
			}
			if (s.speed < 0f) hit.Reverse();
			due.AddRange(hit);
		}

		// as Unity does, the event goes to every behaviour on the object that has the method; none is an error
		void Call(AnimationEventMark e)
		{
			string function = e.function;
			object[] args = e.parameter == null ? new object[0] : new[] { e.parameter };
			bool heard = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || Engine.Message(mb.GetType(), function, args.Length) == null) continue;
				heard = true;
				Engine.Send(mb, function, args);
			}
			if (!heard && unheard.Add(name + "/" + function))
				Debug.LogError("AnimationEvent '" + function + "' on '" + name + "' has no receiver! Are you missing a component?");
		}

		internal override string Describe()
		{
			var names = new List<string>();
			foreach (AnimationState s in m_States)
				if (s.playing) names.Add(s.name);
			return names.Count > 0 ? "playing " + string.Join(", ", names) : null;
		}
	}
}
