// Stand-in for Unity's RaycastHit (engine not on this machine): where and what a Physics.Raycast hit.
namespace UnityEngine
{
	/// The result of a raycast.
	public struct RaycastHit
	{
		/// World point where the ray met the collider.
		public Vector3 point { get; internal set; }
		/// Surface normal at the point.
		public Vector3 normal { get; internal set; }
		/// Distance from the ray's origin to the point.
		public float distance { get; internal set; }
		/// The collider hit.
		public Collider collider { get; internal set; }
		/// The collider's attached Rigidbody, or null.
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		/// As Unity: the attached rigidbody's transform, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				if (rb != null) return rb.transform;
				return collider != null ? collider.transform : null;
			}
		}
	}
}
