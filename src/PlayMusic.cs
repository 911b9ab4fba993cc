/*
 * Starts its looping clip on the global music player with a 0.1-second fade-in.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {

	public AudioClip clipMusic;
	public float volume = 1.0f;

	private void Start() {
		Global.music.Play(clipMusic, true, 0.0f, 0.1f, 0.0f, volume);
	}
}
