// Stand-in for Unity's Camera: Camera.main, and the mapping between screen pixels (Screen's size, the camera's
// viewport rect) and the world, through a perspective view (vertical field of view 60) or an orthographic one;
// the view follows the transform's position and rotation (not its scale). It draws nothing.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField]
		internal float fieldOfView = 60f;
		[SerializeField]
		internal bool orthographic;
		[SerializeField]
		internal float nearClipPlane = 0.3f;
		[SerializeField]
		float m_OrthographicSize = 5f;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		// the first enabled camera tagged "MainCamera" on an active object
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					var cam = (Camera)go.GetComponent(typeof(Camera));
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		// what an orthographic view takes in, for the host's "show" (a map's zoom)
		internal override string Describe()
		{
			return orthographic ? "size " + m_OrthographicSize.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : null;
		}

		// the viewport, as fractions of the screen
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		float PixelX { get { return m_Rect.x * Screen.width; } }
		float PixelY { get { return m_Rect.y * Screen.height; } }
		float PixelWidth { get { return Math.Max(1f, m_Rect.width * Screen.width); } }
		float PixelHeight { get { return Math.Max(1f, m_Rect.height * Screen.height); } }

		// half the view's height at one metre (perspective) or in all (orthographic)
		float HalfHeight(float depth)
		{
			return orthographic ? m_OrthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// pixels (z: metres in front of the camera) to a world point
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = (position.x - PixelX) / PixelWidth * 2f - 1f;
			float ny = (position.y - PixelY) / PixelHeight * 2f - 1f;
			float hh = HalfHeight(position.z), hw = hh * PixelWidth / PixelHeight;
			return transform.position + transform.rotation * new Vector3(nx * hw, ny * hh, position.z);
		}

		// a world point to pixels, z the metres in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(v.z), hw = hh * PixelWidth / PixelHeight;
			if (Math.Abs(hh) < 1e-6f) return new Vector3(PixelX + PixelWidth * 0.5f, PixelY + PixelHeight * 0.5f, v.z);
			return new Vector3(PixelX + (v.x / hw + 1f) * 0.5f * PixelWidth, PixelY + (v.y / hh + 1f) * 0.5f * PixelHeight, v.z);
		}

		// the ray from the near plane through the pixel
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}
}
