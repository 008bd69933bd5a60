// Stand-in for the Unity player's own loop (no public Unity API): the scene's objects, the message calls
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, timed calls,
// the physics step (bodies, trigger and collision messages), the animations and agents that advance each frame,
// deferred destruction and scene loading. The host drives it one frame at a time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// a Behaviour that Engine advances once a frame, after Update
	internal interface IFrameTick
	{
		void FrameTick();
	}

	internal static class Engine
	{
		internal const float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> solids = new List<GameObject>();
		static readonly Comparer<GameObject> sceneOrder = Comparer<GameObject>.Create((a, b) => a.instanceId.CompareTo(b.instanceId));
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static readonly HashSet<string> reported = new HashSet<string>();

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string sceneName;
		internal static AsyncOperation pendingLoad;
		internal static bool quit;
		static int building;
		static double fixedClock;

		internal static IEnumerable<GameObject> SceneObjects() { return Undestroyed(objects); }

		// the scene's objects that hold a collider or a body, in the scene's order: what the physics looks through
		internal static IEnumerable<GameObject> Solids() { return Undestroyed(solids); }

		// the list's objects as it stands when the walk begins (objects made meanwhile are left out), but destroyed ones
		static IEnumerable<GameObject> Undestroyed(List<GameObject> list)
		{
			int count = list.Count;
			for (int i = 0; i < count && i < list.Count; i++)
				if (!list[i].destroyed) yield return list[i];
		}

		// the destroyed objects out of the scene's lists
		static void Sweep()
		{
			objects.RemoveAll(go => go.destroyed);
			solids.RemoveAll(go => go.destroyed);
		}

		internal static void Solid(GameObject go)
		{
			if (go.isAsset || go.solid) return;
			go.solid = true;
			solids.Insert(~solids.BinarySearch(go, sceneOrder), go);
		}

		internal static void Register(GameObject go)
		{
			if (building < 0) go.isAsset = true;
			else objects.Add(go);
		}

		// builds assets (prefabs): their objects live outside the scene and get no messages
		internal static T BuildAsset<T>(Func<T> build)
		{
			int was = building;
			building = -1;
			try { return build(); }
			finally { building = was; }
		}

		internal static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null) DestroyNow(go);
			Sweep();
			sceneName = name;
			int first = objects.Count;
			building = 1;
			try { build(); }
			finally { building = 0; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.transform.parent == null) Activated(go);
		}

		// ---- messages

		// the most derived method of that name that takes the message's arguments (or none)
		internal static MethodInfo Message(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo m;
			if (messages.TryGetValue(key, out m)) return m;
			for (int want = argc; m == null && want >= 0; want = want == 0 ? -1 : 0)
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == name && Takes(c.GetParameters(), want)) m = c;
			messages[key] = m;
			return m;
		}

		// the method takes that many arguments, the rest of its parameters being optional
		static bool Takes(ParameterInfo[] parameters, int argc)
		{
			if (parameters.Length < argc) return false;
			for (int i = argc; i < parameters.Length; i++)
				if (!parameters[i].IsOptional) return false;
			return true;
		}

		internal static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Message(mb.GetType(), name, args.Length);
			if (m == null) return;
			ParameterInfo[] parameters = m.GetParameters();
			object[] call = null;
			if (parameters.Length > 0)
			{
				// an argument given by name fits an enum parameter; a parameter left out takes its default
				call = new object[parameters.Length];
				for (int i = 0; i < call.Length; i++)
					call[i] = i >= args.Length ? parameters[i].DefaultValue
						: args[i] is string && parameters[i].ParameterType.IsEnum ? Enum.Parse(parameters[i].ParameterType, (string)args[i]) : args[i];
			}
			object result;
			try { result = m.Invoke(mb, call); }
			catch (TargetInvocationException e) { Report(e.InnerException); return; }
			if (result is System.Collections.IEnumerator && !mb.destroyed && mb.gameObject.activeInHierarchy)
				mb.StartCoroutine((System.Collections.IEnumerator)result);
		}

		// a script's exception is printed and the game goes on, as in Unity's player
		// (once per stack, without the frames of the call machinery)
		internal static void Report(Exception e)
		{
			var frames = new List<string>();
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) frames.Add(line.TrimEnd());
			string text = e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", frames);
			if (reported.Add(text)) Console.WriteLine(text);
		}

		// ---- activation

		internal static void ComponentAdded(Component c)
		{
			if (building != 0 || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
			var mb = c as MonoBehaviour;
			if (mb != null) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable");
				if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			StopCoroutines(mb);
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Send(mb, "OnDisable");
		}

		internal static void Activated(GameObject go)
		{
			if (building != 0 || go.isAsset || !go.activeInHierarchy) return;
			ActiveChanged(go, true);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (building != 0 || go.isAsset) return;
			foreach (Component c in go.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || go.activeInHierarchy != active) continue;
				if (active) Wake(mb);
				else Sleep(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || building != 0 || mb.gameObject.isAsset || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else if (mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == mb) co.done = true;
		}

		// ---- destruction

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			doomed.Add(new KeyValuePair<Object, double>(obj, Time.clock + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				if (c is Transform) return;
				var mb = c as MonoBehaviour;
				if (mb != null) Bury(mb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			Unmake(go);
			go.transform.SetParentRaw(null);
		}

		static void Unmake(GameObject go)
		{
			foreach (Component c in go.components)
			{
				var mb = c as MonoBehaviour;
				if (mb != null) Bury(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) Unmake(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			GameObject.hierarchyEpoch++;
		}

		static void Bury(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			Sleep(mb);
			CancelInvokes(mb);
			if (mb.awoken) Send(mb, "OnDestroy");
			mb.destroyed = true;
		}

		static void CancelInvokes(MonoBehaviour mb) { invokes.RemoveAll(i => i.owner == mb); }

		// ---- the frame

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						var mb = c as MonoBehaviour;
						if (mb != null && mb.enabled && mb.enableSent && !mb.destroyed) yield return mb;
					}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, message);
		}

		// the components that advance once a frame after Update (animations, navigation agents), while enabled and active
		static void Tick()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						var t = c as IFrameTick;
						if (t != null && !c.destroyed && ((Behaviour)c).enabled && go.activeInHierarchy) t.FrameTick();
					}
		}

		internal static void Frame()
		{
			Time.Advance(FrameTime);
			fixedClock += Time.deltaTime;
			while (fixedClock >= FrameTime - 1e-6)
			{
				fixedClock -= FrameTime;
				Each("FixedUpdate");
				Physics.Simulate(FrameTime);
			}
			foreach (MonoBehaviour mb in startQueue.ToArray())
			{
				startQueue.Remove(mb);
				if (mb.destroyed || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Send(mb, "Start");
			}
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready()) co.Step();
			coroutines.RemoveAll(co => co.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.time + 1e-5 < i.due || !invokes.Contains(i) || !i.owner.gameObject.activeInHierarchy) continue;
				if (i.repeat > 0f) i.due += i.repeat;
				else invokes.Remove(i);
				Send(i.owner, i.method);
			}
			Tick();
			Each("LateUpdate");
			GUILayout.BeginPass();
			Each("OnGUI");
			GUILayout.EndPass();
			if (pendingLoad != null) pendingLoad.Advance();
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.clock + 1e-5)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			Sweep();
		}
	}
}

namespace UnityEngine
{
	// the project's assets that Resources.Load hands out, built by the host's builders on first use; a name with
	// no builder gives a blank placeholder (missing art)
	internal static class Prefabs
	{
		internal static readonly System.Collections.Generic.Dictionary<string, System.Func<Object>> builders =
			new System.Collections.Generic.Dictionary<string, System.Func<Object>>();
		static readonly System.Collections.Generic.Dictionary<string, Object> loaded =
			new System.Collections.Generic.Dictionary<string, Object>();

		internal static Object Load(string name)
		{
			Object asset;
			if (loaded.TryGetValue(name, out asset)) return asset;
			System.Func<Object> build;
			asset = Engine.BuildAsset(builders.TryGetValue(name, out build) ? build : () => new GameObject(name));
			loaded[name] = asset;
			return asset;
		}
	}
}
