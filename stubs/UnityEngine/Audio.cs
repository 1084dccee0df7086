// Stand-in for Unity (UnityEngine): AudioClip and AudioSource (nothing is heard; plays are counted)
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		AudioClip () { }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public int playCount;
		public AudioClip lastPlayed;

		public void Play () {
			isPlaying = clip != null;
			playCount++;
			lastPlayed = clip;
		}
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// volumeScale is ignored here; Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot (AudioClip clip, float volumeScale) {
			playCount++;
			lastPlayed = clip;
		}
	}
}
