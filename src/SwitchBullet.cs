/*
 * Groups level music clips with a boss clip, and checks trigger entries for the Player tag.
 */
using UnityEngine;

[System.Serializable]
public class LevelMusic
{
	/// <summary>
	/// Serializable, so the Unity inspector can edit it.
	/// </summary>
	public AudioClip[] levelMusic;
	public AudioClip bossMusic;
}

public class SwitchBullet : MonoBehaviour
{
	public Transform BulletObject;

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.transform.tag == "Player")
		{
		}
	}
}
