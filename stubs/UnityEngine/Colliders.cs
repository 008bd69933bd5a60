// Stand-in for Unity's colliders and rigid body (Collider, BoxCollider, CharacterController, Rigidbody): boxes
// placed by their transform, a controller that walks on the ground plane and stops at solid colliders, and a body
// that moves by its velocity (and gravity) in the fixed step. Physics.cs checks their overlaps and ray casts.
using System;

namespace UnityEngine
{
	// an axis-aligned box in world space
	internal struct WorldBox
	{
		internal Vector3 min, max;

		internal bool Overlaps(WorldBox o)
		{
			return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
		}

		internal WorldBox Moved(Vector3 d)
		{
			return new WorldBox { min = min + d, max = max + d };
		}
	}

	// a collider of its own has the transform's unit box; the kinds below give their own box
	public class Collider : Behaviour
	{
		[SerializeField]
		bool m_IsTrigger;

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		// the box in the transform's own space
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// the world bounds of the box, from the transform
		internal WorldBox Bounds()
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Vector3 h = s * 0.5f;
			var box = new WorldBox();
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(new Vector3(c.x + ((i & 1) == 0 ? -h.x : h.x), c.y + ((i & 2) == 0 ? -h.y : h.y), c.z + ((i & 4) == 0 ? -h.z : h.z)));
				if (i == 0) box.min = box.max = p;
				box.min = new Vector3(Math.Min(box.min.x, p.x), Math.Min(box.min.y, p.y), Math.Min(box.min.z, p.z));
				box.max = new Vector3(Math.Max(box.max.x, p.x), Math.Max(box.max.y, p.y), Math.Max(box.max.z, p.z));
			}
			return box;
		}

		// the body this collider belongs to: a Rigidbody on its object or on a parent
		internal Rigidbody AttachedBody()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				var body = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
				if (body != null) return body;
			}
			return null;
		}

		// takes part in physics now: enabled, on an active object, not destroyed
		internal bool Live() { return !destroyed && enabled && gameObject.activeInHierarchy; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}

	// a capsule (taken as its box) that SimpleMove walks over the ground plane; it doesn't walk into a solid collider
	public sealed class CharacterController : Collider
	{
		[SerializeField]
		internal Vector3 center = Vector3.zero;
		[SerializeField]
		internal float radius = 0.5f;
		[SerializeField]
		internal float height = 2f;
		[SerializeField]
		float m_SlopeLimit = 45f;
		[SerializeField]
		float m_StepOffset = 0.3f;

		public float slopeLimit
		{
			get { return m_SlopeLimit; }
			set { m_SlopeLimit = value; }
		}

		public float stepOffset
		{
			get { return m_StepOffset; }
			set { m_StepOffset = value; }
		}

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
		}

		// moves by speed (metres a second, its height ignored) for this frame; where the whole step would enter a
		// solid collider it slides along one axis, or stays
		public void SimpleMove(Vector3 speed)
		{
			if (!Live()) return;
			Vector3 step = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			if (step.sqrMagnitude == 0f) return;
			WorldBox from = Bounds();
			Vector3[] tries = { step, new Vector3(step.x, 0f, 0f), new Vector3(0f, 0f, step.z) };
			foreach (Vector3 t in tries)
				if (t.sqrMagnitude > 0f && !Blocked(from, t))
				{
					transform.position += t;
					return;
				}
		}

		// a solid collider (not its own, nor one it stands in already) that the box would enter
		bool Blocked(WorldBox from, Vector3 step)
		{
			WorldBox to = from.Moved(step);
			foreach (Collider c in Physics.LiveColliders())
			{
				if (c.isTrigger || Own(c)) continue;
				WorldBox b = c.Bounds();
				if (b.Overlaps(to) && !b.Overlaps(from)) return true;
			}
			return false;
		}

		bool Own(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t == transform) return true;
			return false;
		}
	}

	// moves by its velocity in each fixed step unless kinematic; forces and gravity change the velocity
	public sealed class Rigidbody : Component
	{
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		[SerializeField]
		bool m_IsKinematic;
		[SerializeField]
		bool m_UseGravity = true;
		[SerializeField]
		internal float mass = 1f;

		Vector3 m_Velocity, m_AngularVelocity, force;

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		// radians a second about the axis
		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		// a continuous force (newtons), applied over the next fixed step
		public void AddForce(Vector3 f)
		{
			if (!m_IsKinematic) force += f;
		}

		internal void Step(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (m_IsKinematic) return;
			m_Velocity += f / mass * dt;
			if (m_UseGravity) m_Velocity += gravity * dt;
			transform.position += m_Velocity * dt;
			float turn = m_AngularVelocity.magnitude * dt;
			if (turn > 0f) transform.rotation = Quaternion.AngleAxis(turn * Mathf.Rad2Deg, m_AngularVelocity) * transform.rotation;
		}
	}
}
