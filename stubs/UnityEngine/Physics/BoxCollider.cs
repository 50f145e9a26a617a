// Stand-in for Unity's BoxCollider (engine not on this machine): size and center, treated as a sphere of half the largest size.
namespace UnityEngine
{
	/// A box kept as size and center; the physics uses a sphere of half its largest size (times scale).
	public class BoxCollider : Collider
	{
		/// Size in local units.
		public Vector3 size = Vector3.one;
		/// Centre in local space.
		public Vector3 center = Vector3.zero;

		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override float WorldRadius
		{
			get { return 0.5f * Mathf.Max(Mathf.Abs(size.x), Mathf.Max(Mathf.Abs(size.y), Mathf.Abs(size.z))) * MaxScale; }
		}
	}
}
