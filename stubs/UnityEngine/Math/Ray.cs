// Stand-in for Unity's Ray (engine not on this machine): an origin and a normalized direction.
namespace UnityEngine
{
	/// A half-line from origin along direction, as Unity's.
	public struct Ray
	{
		Vector3 _origin;
		Vector3 _direction;

		/// The direction is normalized.
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

		public override string ToString() { return "Origin: " + _origin + ", Dir: " + _direction; }
	}
}
