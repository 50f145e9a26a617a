using UnityEngine;

/// <summary>
/// Applies the saved sound volume to the AudioSource beside it.
/// </summary>
public class RegisterAudio : MonoBehaviour
{
	void Awake()
	{
		GetComponent<AudioSource>().volume = SaveLoadParams.GetSoundLevel();
	}
}
