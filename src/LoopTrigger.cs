using UnityEngine;

/// <summary>
/// A trigger on a path ("LoopTrigger"): the first plane passing it flies a loop of this Radius.
/// </summary>
public class LoopTrigger : MonoBehaviour
{
	public float Radius = 10f;
	public bool used;
}
