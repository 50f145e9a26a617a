// Stand-in for Unity's AudioSource, AudioClip and AudioRolloffMode (engine not on this machine): plays no sound, keeps its state.
namespace UnityEngine
{
	/// How a 3D sound fades with distance.
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	/// A sound asset; the stand-in holds no samples.
	public class AudioClip : Object { }

	/// Plays a clip (silently here): keeps clip, volume, settings and whether it plays.
	public class AudioSource : Behaviour
	{
		/// The clip Play plays.
		public AudioClip clip { get; set; }
		/// Volume, 0..1.
		public float volume { get; set; } = 1f;
		/// How the sound fades with distance.
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
		/// Distance within which the sound is at full volume.
		public float minDistance { get; set; } = 1f;
		/// True from Play (with a clip set) until Stop; a stand-in clip has no length, so it does not end by itself.
		public bool isPlaying { get; private set; }

		/// Starts the clip; as Unity, nothing plays without a clip.
		public void Play() { isPlaying = clip != null; }
		/// Stops playing.
		public void Stop() { isPlaying = false; }
		/// Plays a clip once over whatever plays; a one-shot leaves isPlaying as it is, so nothing is kept.
		public void PlayOneShot(AudioClip clip) { }
	}
}
