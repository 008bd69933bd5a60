// Stand-in for Unity's NavMeshAgent and NavMeshObstacle (Unity 5.4 keeps them in UnityEngine). There is no baked
// navigation mesh: the agent walks straight over the ground plane to its destination at its speed, each frame
// while enabled and active, turning towards its way; the obstacle only keeps its state.
using System;

namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour, IFrameTick
	{
		[SerializeField]
		float m_Speed = 3.5f;
		[SerializeField]
		float m_StoppingDistance;
		[SerializeField]
		bool m_UpdateRotation = true;
		[SerializeField]
		bool m_UpdatePosition = true;
		[SerializeField]
		bool m_AutoBraking = true;
		[SerializeField]
		bool m_AutoRepath = true;
		[SerializeField]
		int m_AvoidancePriority = 50;
		// degrees a second
		[SerializeField]
		internal float angularSpeed = 120f;

		bool hasPath, warned;
		Vector3 destination;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public float stoppingDistance
		{
			get { return m_StoppingDistance; }
			set { m_StoppingDistance = value; }
		}

		public bool updateRotation
		{
			get { return m_UpdateRotation; }
			set { m_UpdateRotation = value; }
		}

		public bool updatePosition
		{
			get { return m_UpdatePosition; }
			set { m_UpdatePosition = value; }
		}

		public bool autoBraking
		{
			get { return m_AutoBraking; }
			set { m_AutoBraking = value; }
		}

		public bool autoRepath
		{
			get { return m_AutoRepath; }
			set { m_AutoRepath = value; }
		}

		public int avoidancePriority
		{
			get { return m_AvoidancePriority; }
			set { m_AvoidancePriority = value; }
		}

		// an agent that is off can't take a destination: Unity's error, said once per agent
		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				if (!warned)
					Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh. (" + name + ")");
				warned = true;
				return false;
			}
			destination = target;
			hasPath = true;
			return true;
		}

		// goes on along its path after a Stop; no caller stops an agent (only disabling it does, which drops the
		// path), so there is never a pause to end
		public void Resume() { }

		// a disabled agent drops its path, as in Unity
		internal override void EnabledSet()
		{
			if (!enabled) hasPath = false;
		}

		void IFrameTick.FrameTick()
		{
			if (!hasPath || !m_UpdatePosition) return;
			Vector3 here = transform.position;
			Vector3 way = new Vector3(destination.x - here.x, 0f, destination.z - here.z);
			float left = way.magnitude;
			if (left <= m_StoppingDistance || left < 1e-4f)
			{
				hasPath = false;
				return;
			}
			Vector3 dir = way / left;
			float step = Math.Min(m_Speed * Time.deltaTime, left - m_StoppingDistance);
			if (step > 0f) transform.position = here + dir * step;
			if (m_UpdateRotation && step > 0f)
			{
				Vector3 facing = transform.forward;
				facing.y = 0f;
				if (facing.sqrMagnitude < 1e-6f) facing = dir;
				Vector3 turned = Vector3.RotateTowards(facing.normalized, dir, angularSpeed * Mathf.Deg2Rad * Time.deltaTime, 0f);
				transform.rotation = Quaternion.LookRotation(turned);
			}
			if (left - step <= m_StoppingDistance) hasPath = false;
		}

		internal override string Describe()
		{
			return hasPath ? "walking to " + destination : null;
		}
	}

	public sealed class NavMeshObstacle : Behaviour { }
}
