// Stand-in for the NGUI widgets the game uses (NGUI not on this machine): UILabel, UISprite, UIButtonMessage, Localization.
using UnityEngine;

/// An NGUI text label; keeps its text.
public class UILabel : MonoBehaviour
{
	/// The text shown.
	public string text = "";
}

/// An NGUI sprite; keeps its alpha (shown or hidden through Behaviour.enabled).
public class UISprite : MonoBehaviour
{
	/// Opacity, 0..1.
	public float alpha = 1f;
}

/// An NGUI button that, when clicked, sends functionName with SendValue to target.
public class UIButtonMessage : MonoBehaviour
{
	/// The object the message goes to (this object when null).
	public GameObject target;
	/// The method called on target.
	public string functionName;
	/// The argument sent with the message.
	public string SendValue;

	/// The click, as NGUI's camera delivers it: sends functionName(SendValue) to target when enabled.
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, SendValue, SendMessageOptions.DontRequireReceiver);
	}
}

/// NGUI's localization component; the game only looks it up.
public class Localization : MonoBehaviour { }
