// Stand-in for Unity's UnityEngine.Object: identity, Unity's "destroyed equals null" rule, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int instanceId = ++lastId;
		internal bool destroyed;

		[SerializeField]
		string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return instanceId; }
		/// <summary>
		/// Gives the type's short name, such as "Cube (GameObject)", where Unity gives the full
		/// name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				var asset = (Object)Activator.CreateInstance(original.GetType(), true);
				Copier.CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject copy = Copier.CloneHierarchy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			Engine.Activated(copy);
			return (Object)map[original];
		}
	}

	// Copies what Unity serializes: public and [SerializeField] fields; references inside the copied
	// hierarchy are pointed at their copies, as Instantiate does.
	static class Copier
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var all = new List<GameObject>();
			GameObject root = Shell(source, map, all);
			foreach (GameObject original in all)
			{
				var go = (GameObject)map[original];
				for (int i = 0; i < original.components.Count; i++)
					CopyFields(original.components[i], go.components[i], map);
			}
			return root;
		}

		static GameObject Shell(GameObject source, Dictionary<object, object> map, List<GameObject> all)
		{
			var go = new GameObject(source.name, source);
			map[source] = go;
			map[source.transform] = go.transform;
			all.Add(source);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject sub = Shell(child.gameObject, map, all);
				sub.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (Serialized(f) && Copyable(f.FieldType))
						f.SetValue(to, CopyOf(f.GetValue(from), map));
		}

		static bool Copyable(Type t)
		{
			// Every value type passes here, even a struct of the project's own that lacks
			// [Serializable]; Unity does not serialize such a field, so its Instantiate does not
			// carry the value over, while this stub copies it.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// An array or List whose elements are themselves arrays or Lists passes too, though
			// Unity serializes no such nested collection and so does not copy it.
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static object CopyOf(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string)) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			if (t.IsArray)
			{
				var src = (Array)value;
				var arr = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) arr.SetValue(CopyOf(src.GetValue(i), map), i);
				return arr;
			}
			if (value is IList)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyOf(item, map));
				return list;
			}
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
