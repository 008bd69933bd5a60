// Stand-in for Unity's physics queries and messages (Physics, Ray, RaycastHit, Plane, LayerMask, Collision): ray
// casts against the colliders' boxes, and in each fixed step the bodies' moves and the OnTriggerEnter/Stay/Exit and
// OnCollisionEnter messages for the colliders that start, keep or stop overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }

		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point, m_Normal;

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		// the distance along the ray to the plane; false when the ray runs along it or away from it
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, m_Normal);
			float from = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Math.Abs(along) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = from / along;
			return enter > 0f;
		}
	}

	// the layers (GameObject.layer bits) that a ray cast looks at
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
	}

	public class Collision
	{
		readonly Collider other;

		internal Collision(Collider other) { this.other = other; }

		public GameObject gameObject { get { return other.gameObject; } }
	}

	public static class Physics
	{
		// every layer but "Ignore Raycast" (2)
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		// the nearest collider on the ray's layers (triggers too, as Unity's default); a collider the ray starts in
		// isn't hit
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (ray.direction.sqrMagnitude == 0f) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float distance;
				Vector3 normal;
				if (!Hit(c, ray, out distance, out normal) || distance > best) continue;
				best = distance;
				found = true;
				hitInfo.m_Collider = c;
				hitInfo.m_Point = ray.GetPoint(distance);
				hitInfo.m_Normal = normal;
			}
			return found;
		}

		// the ray against the collider's box in the box's own space: the same parameter is the world distance
		static bool Hit(Collider c, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 center, size;
			c.LocalBox(out center, out size);
			Transform t = c.transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float h = (i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
				if (h <= 0f) return false;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < -h || oi > h) return false;
					continue;
				}
				float t1 = (-h - oi) / di, t2 = (h - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; axis = i; }
				if (t2 < exit) exit = t2;
			}
			if (axis < 0 || enter > exit || enter < 0f) return false;
			float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
			Vector3 local = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			normal = t.TransformDirection(local).normalized;
			distance = enter;
			return true;
		}

		internal static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.Solids())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
					{
						var col = c as Collider;
						if (col != null && col.Live()) list.Add(col);
					}
			return list;
		}

		// ---- the fixed step

		sealed class Contact
		{
			internal Collider a, b;
			internal bool trigger;
		}

		static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.Solids())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						var body = c as Rigidbody;
						if (body != null && !body.destroyed) body.Step(dt);
					}
			Contacts();
		}

		// the pairs that overlap now, found along x (sweep and prune), in a repeatable order
		static void Contacts()
		{
			List<Collider> live = LiveColliders();
			var boxes = new WorldBox[live.Count];
			var order = new int[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				boxes[i] = live[i].Bounds();
				order[i] = i;
			}
			Array.Sort(order, (i, j) => boxes[i].min.x != boxes[j].min.x ? boxes[i].min.x.CompareTo(boxes[j].min.x) : i.CompareTo(j));
			var now = new Dictionary<long, Contact>();
			var fresh = new List<Contact>();
			var kept = new List<Contact>();
			for (int n = 0; n < order.Length; n++)
			{
				int i = order[n];
				for (int m = n + 1; m < order.Length && boxes[order[m]].min.x < boxes[i].max.x; m++)
				{
					int j = order[m];
					if (!boxes[i].Overlaps(boxes[j])) continue;
					Collider a = live[i], b = live[j];
					if (a.instanceId > b.instanceId) { a = live[j]; b = live[i]; }
					Contact contact = Pair(a, b);
					if (contact == null) continue;
					long key = Key(a, b);
					now[key] = contact;
					Contact was;
					if (touching.TryGetValue(key, out was) && was.trigger == contact.trigger) kept.Add(contact);
					else fresh.Add(contact);
				}
			}
			var gone = new List<Contact>();
			foreach (var old in touching)
				if (!now.ContainsKey(old.Key) && old.Value.trigger && old.Value.a.Live() && old.Value.b.Live()) gone.Add(old.Value);
			touching = now;
			foreach (Contact c in fresh)
				if (c.trigger) Tell(c, "OnTriggerEnter");
				else Tell(c, "OnCollisionEnter");
			foreach (Contact c in kept)
				if (c.trigger) Tell(c, "OnTriggerStay");
			foreach (Contact c in gone) Tell(c, "OnTriggerExit");
		}

		static long Key(Collider a, Collider b) { return ((long)a.instanceId << 32) | (uint)b.instanceId; }

		// what two overlapping colliders make, as Unity's rules have it: a trigger contact when one is a trigger and
		// one side has a body (Rigidbody or CharacterController); a collision when neither is a trigger and one side
		// has a body that isn't kinematic; nothing between the colliders of one object or one body
		static Contact Pair(Collider a, Collider b)
		{
			if (a.gameObject == b.gameObject) return null;
			Rigidbody ra = a.AttachedBody(), rb = b.AttachedBody();
			if (ra != null && ra == rb) return null;
			if (a.isTrigger || b.isTrigger)
			{
				if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) return null;
				return new Contact { a = a, b = b, trigger = true };
			}
			if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) return new Contact { a = a, b = b };
			return null;
		}

		// each side hears of the other: the collider's object, and its body's object when that is another
		static void Tell(Contact c, string message)
		{
			Tell(c.a, c.b, message);
			Tell(c.b, c.a, message);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			if (self.destroyed || other.destroyed) return;
			object arg = message == "OnCollisionEnter" ? (object)new Collision(other) : other;
			GameObject own = self.gameObject;
			Rigidbody body = self.AttachedBody();
			Receive(own, message, arg);
			if (body != null && body.gameObject != own) Receive(body.gameObject, message, arg);
		}

		// physics messages reach disabled behaviours too, as in Unity
		static void Receive(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && go.activeInHierarchy) Engine.Send(mb, message, arg);
			}
		}
	}
}
