using UnityEngine;

/// <summary>
/// Root of a bridge: takes the damage its parts pass up, and when its health runs out tells
/// everything on the bridge once.
/// </summary>
public class BridgeDestroyTrigger : MonoBehaviour
{
	public float Health = 100f;
	private bool destroyed;

	public void applyDamage(float hp)
	{
		Health -= hp;
		if (Health <= 0 && !destroyed)
		{
			destroyed = true;
			BroadcastMessage("BridgeDestroy", SendMessageOptions.DontRequireReceiver);
		}
	}
}
