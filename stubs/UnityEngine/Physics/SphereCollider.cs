// Stand-in for Unity's SphereCollider (engine not on this machine): radius and center, a sphere scaled by the largest scale axis.
namespace UnityEngine
{
	/// A sphere of radius (times the largest scale) around TransformPoint(center).
	public class SphereCollider : Collider
	{
		/// Radius in local units.
		public float radius = 0.5f;
		/// Centre in local space.
		public Vector3 center = Vector3.zero;

		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override float WorldRadius { get { return radius * MaxScale; } }
	}
}
