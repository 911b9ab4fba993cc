// Stands in for the Unity engine: an audio source that keeps its state; nothing is heard.
namespace UnityEngine {
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float time;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		/// <summary>Leaves a "One shot audio" object playing the clip, gone after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) {
			var gameObject = new GameObject("One shot audio");
			gameObject.transform.position = position;
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(gameObject, clip.length);
		}
	}
}
