using UnityEngine;

/// <summary>
/// A fire left on a falling wreck; it goes out after the time it is given.
/// </summary>
public class DeadFireController : MonoBehaviour
{
	public void DestroyByTime(float t)
	{
		Destroy(gameObject, t);
	}
}
