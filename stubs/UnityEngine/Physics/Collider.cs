// Stand-in for Unity's Collider (engine not on this machine): an enabled flag, isTrigger and the plain sphere the physics uses.
namespace UnityEngine
{
	/// Base of the colliders; the stand-in physics treats every collider as a sphere.
	public class Collider : Component
	{
		/// Disabled colliders take no part in raycasts, overlaps or contacts.
		public bool enabled = true;
		/// A trigger gets OnTriggerEnter instead of OnCollisionEnter.
		public bool isTrigger;

		/// The Rigidbody on this object or the nearest ancestor, or null.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// World centre of the collider's sphere.
		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		/// World radius of the collider's sphere.
		internal virtual float WorldRadius { get { return 0f; } }

		/// Largest absolute component of the world scale.
		internal float MaxScale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}
}
