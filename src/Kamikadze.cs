using UnityEngine;

/// <summary>
/// Flies the plane at the player once SplineAnimator hands it over at the end of its path; the
/// plane's own contact code does the ramming.
/// </summary>
public class Kamikadze : MonoBehaviour
{
	public float speed = 60f;
	public float rotSpeed = 3f;

	void FixedUpdate()
	{
		Vector3 dir = PlayerScript.getPosition - transform.position;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.fixedDeltaTime * rotSpeed);
		transform.position += transform.forward * speed * Time.fixedDeltaTime;
	}
}
