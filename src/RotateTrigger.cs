using UnityEngine;

/// <summary>
/// A trigger on a path ("RotateTrigger"): a plane passing it rolls countRotate times to the right
/// or left at rotateSpeed.
/// </summary>
public class RotateTrigger : MonoBehaviour
{
	public bool right;
	public int countRotate = 1;
	public int rotateSpeed = 1;
}
