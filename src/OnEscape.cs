/*
 * Sends the named message to this object whenever Escape is pressed.
 */
using UnityEngine;

public class OnEscape : MonoBehaviour {
	
	public string message;
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			gameObject.SendMessage(message);
		}
	}
}
