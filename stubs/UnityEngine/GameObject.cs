// Stand-in for Unity's UnityEngine.GameObject, Component and Behaviour: components, activation, tags and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool m_Active = true;
		// activeInHierarchy as last worked out, kept while no object's activity, parent or destruction changes
		internal static int hierarchyEpoch = 1;
		int activeEpoch;
		bool activeCached;
		internal bool solid;
		readonly Transform m_Transform;

		/// <summary>
		/// Any string is kept as the tag in this stub, whereas Unity throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any number is kept as the layer in this stub, whereas Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			Engine.Register(this);
		}

		// the shell of a copy made by Instantiate: no message is sent until the copy is whole
		internal GameObject(string name, GameObject source) : this(name)
		{
			tag = source.tag;
			layer = source.layer;
			m_Active = source.m_Active;
			hierarchyEpoch++;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is Collider || c is Rigidbody) Engine.Solid(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (activeEpoch == hierarchyEpoch) return activeCached;
				Transform p = m_Transform.parent;
				activeCached = m_Active && !destroyed && (p == null || p.gameObject.activeInHierarchy);
				activeEpoch = hierarchyEpoch;
				return activeCached;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			hierarchyEpoch++;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && (go.name == name || go.transform.Path() == name.TrimStart('/'))) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array in FindGameObjectsWithTag,
		/// unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string t) { return owner.tag == t; }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		// what the object is doing now, for the host's "show": the screen as text
		internal virtual string Describe() { return null; }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EnabledSet();
				Engine.EnabledChanged(this);
			}
		}

		// a hook for the stand-in's own components that react to being switched on or off
		internal virtual void EnabledSet() { }
	}
}
