// Stand-in for Unity's Rigidbody (engine not on this machine): velocity, mass, gravity and kinematic flags; Physics.Simulate moves it.
namespace UnityEngine
{
	/// A body moved by its velocity each fixed step (with gravity when useGravity) unless kinematic.
	public class Rigidbody : Component
	{
		/// Linear velocity in units per second.
		public Vector3 velocity = Vector3.zero;
		/// Angular velocity (kept, not applied to the rotation).
		public Vector3 angularVelocity = Vector3.zero;
		/// Mass; forces are divided by it.
		public float mass = 1f;
		/// Whether Physics.gravity accelerates the body.
		public bool useGravity = true;
		/// A kinematic body is not moved by the physics.
		public bool isKinematic;
		/// Frozen axes (kept only).
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;

		/// Adds force / mass * Time.fixedDeltaTime to the velocity.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}

		/// Adds torque / mass * Time.fixedDeltaTime to the angular velocity.
		public void AddTorque(Vector3 torque)
		{
			angularVelocity = angularVelocity + torque * (Time.fixedDeltaTime / mass);
		}

		/// Same as AddForce: the point of application is ignored.
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
		}
	}
}
