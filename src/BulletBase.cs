using UnityEngine;

/// <summary>
/// Base of every pooled projectile: caches its object, transform and rigidbody, and each Launch
/// places the bullet and activates it.
/// </summary>
public class BulletBase : MonoBehaviour
{
	protected GameObject obj;
	protected Transform transf;
	protected Rigidbody rigidBody;

	protected virtual void Awake()
	{
		obj = gameObject;
		transf = transform;
		rigidBody = rigidbody;
	}

	/// <summary>
	/// Places the bullet, clears the velocity left from its last flight and activates it.
	/// </summary>
	public virtual void Launch(Vector3 launchPos, Quaternion launchRot)
	{
		transf.position = launchPos;
		transf.rotation = launchRot;
		if (rigidBody)
			rigidBody.velocity = Vector3.zero;
		obj.SetActive(true);
	}

	/// <summary>
	/// Also pushes the rigidbody with direction as a force.
	/// </summary>
	public virtual void Launch(Vector3 launchPos, Quaternion launchRot, Vector3 direction)
	{
		Launch(launchPos, launchRot);
		if (rigidBody)
			rigidBody.AddForce(direction);
	}

	public virtual void Launch(Vector3 launchPos, Quaternion launchRot, Vector3 direction, float damage)
	{
		Launch(launchPos, launchRot, direction);
	}

	public virtual void Launch(Vector3 launchPos, Vector3 angle, float speed)
	{
		Launch(launchPos, Quaternion.Euler(angle));
	}

	/// <summary>
	/// Faces the target from the launch position.
	/// </summary>
	public virtual void Launch(Vector3 launchPos, Transform target, float speed)
	{
		Launch(launchPos, Quaternion.LookRotation(target.position - launchPos));
	}

	public virtual void Launch(Vector3 launchPos, Quaternion launchRot, float speed)
	{
		Launch(launchPos, launchRot);
	}
}
