// What a scene file gives the references a job doesn't read: a blank placeholder. After a scene is built, every
// serialized field of its scripts that is still empty gets one, as if a designer had filled it: a GameObject, or a
// component of the field's type on one (the scene's own manager where the type is a singleton), an empty list or
// array, an empty string, a new serializable object. A blank object is inactive: a panel or pop-up that isn't up,
// a part that does nothing until the game turns it on. A reference the scene leaves empty on purpose (an optional
// link, such as a button's neighbour) is named with Empty and stays empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static class Placeholders
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int Depth = 3;

		static readonly HashSet<string> empty = new HashSet<string>();
		static readonly Dictionary<Type, Component> blanks = new Dictionary<Type, Component>();

		internal static void Empty(UnityEngine.Object target, params string[] fields)
		{
			foreach (string field in fields) empty.Add(target.instanceId + "." + field);
		}

		// a prefab's scripts point at their own object's parts: each empty field whose type is a component of the
		// object gets that component
		internal static void WireParts(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						if (!Copier.Serialized(f) || !typeof(Component).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(mb)) continue;
						Component part = go.GetComponent(f.FieldType);
						if (part != null && part != mb) f.SetValue(mb, part);
					}
		}

		// a prefab's empty fields get blanks inside the prefab, as the scene's do
		internal static void FillPrefab(GameObject root)
		{
			blanks.Clear();
			foreach (Transform t in Tree(root.transform))
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
					FillFields(mb, mb.transform, Depth);
		}

		static IEnumerable<Transform> Tree(Transform t)
		{
			yield return t;
			foreach (Transform child in t.children.ToArray())
				foreach (Transform x in Tree(child)) yield return x;
		}

		internal static void Fill()
		{
			blanks.Clear();
			foreach (GameObject go in Engine.SceneObjects().ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					FillFields(mb, mb.transform, Depth);
		}

		static void FillFields(object target, Transform owner, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!Copier.Serialized(f) || target is UnityEngine.Object && empty.Contains(((UnityEngine.Object)target).instanceId + "." + f.Name)) continue;
					object value = f.GetValue(target);
					if (value is UnityEngine.Object ? (UnityEngine.Object)value : value != null) continue;
					object blank = Blank(f.FieldType, f.Name, owner, depth);
					if (blank != null) f.SetValue(target, blank);
				}
		}

		static object Blank(Type type, string name, Transform owner, int depth)
		{
			if (type == typeof(string)) return string.Empty;
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type == typeof(GameObject))
			{
				GameObject go = Scenes.Make(name, owner, false);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || depth <= 0) return null;
				Component manager = Singleton(type);
				if (manager != null) return manager;
				// one blank per game script type and pass (the game's scripts reach far: a blank of each would
				// make blanks of all they point at)
				Component shared;
				bool script = type.Assembly == typeof(GameManager).Assembly;
				if (script && blanks.TryGetValue(type, out shared) && shared) return shared;
				GameObject blank = Scenes.Make(name, owner, false);
				Component c = type == typeof(Transform) ? blank.transform : blank.AddComponent(type);
				if (script) blanks[type] = c;
				if (c is MonoBehaviour) FillFields(c, c.transform, depth - 1);
				return c;
			}
			if (type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(type);
				if (depth > 0) FillFields(o, owner, depth - 1);
				return o;
			}
			return null;
		}

		// the scene's own instance of a manager (a type that keeps a static reference to its instance)
		static Component Singleton(Type type)
		{
			bool singleton = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == type);
			if (!singleton) return null;
			foreach (GameObject go in Engine.SceneObjects())
			{
				Component c = go.components.FirstOrDefault(x => x.GetType() == type);
				if (c != null) return c;
			}
			return null;
		}
	}
}
