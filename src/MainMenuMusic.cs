/*
 * Keeps one music player alive across scene loads. It plays in scenes with an index below
 * levelToDisable and stops from that index on, with the volume at 90% of the saved music level.
 */
using UnityEngine;

public class MainMenuMusic : MonoBehaviour {
	
	private static MainMenuMusic instance;
	public int levelToDisable;
 
    public static bool isNull {
        get { return instance == null; }
    }
 
    void Awake () {
        // A second copy arriving with a new scene destroys itself, leaving the first one playing.
        if (instance != null) {
            if (instance != this) {
                Destroy(gameObject);
                return;
            }
        } else {
            instance = this;
        }
		
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = SaveLoadParams.GetMusicLevel() * 0.9f;

        DontDestroyOnLoad(gameObject);
		if (Application.loadedLevel >= levelToDisable) audioSource.Stop();
    }

	void Start () {
	}
	
	void Update () {
		if (Application.loadedLevel >= levelToDisable) {
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
		}
		else {
			if (!audioSource.isPlaying) {
				audioSource.Play ();
			}
			audioSource.volume = SaveLoadParams.plMusicLevel * 0.9f;
		}
	}
	
	private AudioSource audioSource;
}
