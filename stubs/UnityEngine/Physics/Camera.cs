// Stand-in for Unity's Camera (engine not on this machine): a perspective camera along transform.forward, for viewport/screen projection.
namespace UnityEngine
{
	/// A perspective camera looking along transform.forward with transform.up as up.
	public class Camera : Behaviour
	{
		/// Vertical field of view in degrees.
		public float fieldOfView = 60f;
		/// Distance of the near plane (rays start on it).
		public float nearClipPlane = 0.3f;
		/// Screen width in pixels (a portrait phone; the host may set it).
		public int pixelWidth = 480;
		/// Screen height in pixels.
		public int pixelHeight = 800;

		/// Width over height.
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }

		/// The first enabled camera on an active in-scene object tagged "MainCamera", or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c != null && c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		/// Viewport position: x, y in 0..1 inside the view (x to the right, y up), z = distance in front.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
			float zz = Mathf.Abs(z) < 1e-6f ? 1e-6f : z;
			float halfH = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), halfW = halfH * aspect;
			return new Vector3(0.5f + 0.5f * x / (zz * halfW), 0.5f + 0.5f * y / (zz * halfH), z);
		}

		/// Screen position in pixels (origin bottom-left), z = distance in front.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		/// The ray from the near plane through a viewport point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float halfH = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), halfW = halfH * aspect;
			Vector3 dir = transform.forward + transform.right * ((2f * position.x - 1f) * halfW) + transform.up * ((2f * position.y - 1f) * halfH);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// The ray from the near plane through a screen point in pixels.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
		}
	}
}
