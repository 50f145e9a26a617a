// Stand-in for Unity's Collision and ContactPoint (engine not on this machine): what OnCollisionEnter receives about the other side.
namespace UnityEngine
{
	/// One point of contact; normal points from the other collider toward this one.
	public struct ContactPoint
	{
		/// World position of the contact.
		public Vector3 point { get; internal set; }
		/// Contact normal, pointing from otherCollider toward thisCollider.
		public Vector3 normal { get; internal set; }
		/// The collider receiving the message.
		public Collider thisCollider { get; internal set; }
		/// The collider it touched.
		public Collider otherCollider { get; internal set; }
	}

	/// The other side of a collision, as the receiving object sees it.
	public class Collision
	{
		/// The other collider.
		public Collider collider { get; internal set; }
		/// The other collider's attached Rigidbody, or null.
		public Rigidbody rigidbody { get; internal set; }
		/// The contact points (one in the stand-in).
		public ContactPoint[] contacts { get; internal set; }
		/// This body's velocity minus the other's.
		public Vector3 relativeVelocity { get; internal set; }
		/// As Unity: the other rigidbody's transform, else the other collider's.
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		/// As Unity: the other rigidbody's GameObject, else the other collider's.
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}
}
