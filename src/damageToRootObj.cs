/*
 * Passes damage from a child collider up to the root transform when that root carries a
 * BridgeDestroyTrigger. Hits are sent on as an applyDamage message.
 */
using UnityEngine;

public class damageToRootObj : MonoBehaviour
{
	Transform rootObject;

	void Awake()
	{
		if(transform.root.GetComponent<BridgeDestroyTrigger>())
		{
			rootObject = transform.root;
		}
		else if(transform.root.transform.root.GetComponent<BridgeDestroyTrigger>())
		{
			rootObject = transform.root.transform.root;
		}
	}

	public void applyDamage(float hp)
	{
		// If Awake found no such root, the damage is dropped; DontRequireReceiver keeps a root
		// without applyDamage from raising an error.
		if(rootObject)
		{
			rootObject.SendMessage("applyDamage", hp, SendMessageOptions.DontRequireReceiver );
		}
	}
}
