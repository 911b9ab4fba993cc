/*
 * Plays one music track on the attached AudioSource and recomputes its volume every frame as
 * master volume times fade factor times wanted track volume times voice ducking. Play stores a
 * request and starts it at once or after a delay through PlayClip. Playing a voice clip ducks the
 * music quickly and restores it slowly once the clip's length has passed. Fades advance in Update
 * at a speed of one over their duration.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	public enum FadeState {
		None = 0,
		In,
		Out
	}

	private enum VoiceVolumeState {
		None = 0,
		Down,
		Up
	}

	/// <summary>
	/// Ducking falls from 1 to the 0.3 floor in about 0.035 seconds and recovers in 0.7 seconds.
	/// </summary>
	private const float voiceVolumeSpeedDown = 20f;
	private const float voiceVolumeSpeedUp = 1f;
	private const float minVoiceVolumeMultiplier = 0.3f;

	[HideInInspector]
	public float volume = 1;

	private float voiceVolumeMultiplier = 1;
	private AudioClip clipToPlay;
	private float fadeInTime;
	private bool loop;
	private float startAtTime;
	private float fader;
	private FadeState fadeState = FadeState.None;
	private float fadeSpeed;
	private float wantMusicVolume;
	private float willWantMusicVolume;
	private VoiceVolumeState voiceVolumeState;

	/// <summary>
	/// volume stays clamped to the range 0 to 1.
	/// </summary>
	public void ChangeVolume(float amount) {
		volume += amount;
		if(volume < 0) {
			volume = 0;
		}
		if(volume > 1) {
			volume = 1;
		}
	}

	public void Play(AudioClip audioClip, bool loop = true, float startDelay = 0, float fadeInTime = 0, float startAtTime = 0, float wantMusicVolume = 1) {
		// A request for the clip already playing is ignored, so the track is not restarted.
		if (!audio.isPlaying || audioClip != audio.clip) {
			fadeState = FadeState.None;
			this.loop = loop;
			this.clipToPlay = audioClip;
			this.fadeInTime = fadeInTime;
			this.startAtTime = startAtTime;
			willWantMusicVolume = wantMusicVolume;
			if (startDelay == 0f) {
				PlayClip();
			} else {
				// A later Play during the delay overwrites the stored settings that PlayClip
				// reads.
				Invoke("PlayClip", startDelay);
			}
		}
	}

	private float ParseTimeString(string data) {
		string[] split = data.Split(':');
		
		// Numbers correspond with formatting, IE: minutes:seconds:miliseconds
		if(split.Length == 3) {
			int amountMinutes = System.Convert.ToInt32(split[0]);
			int amountSeconds = System.Convert.ToInt32(split[1]);
			int amountMiliseconds = System.Convert.ToInt32(split[2]);
			
			// Example: 1:30:250 gives 60 + 30 + 0.25 = 90.25 seconds.
			float time = (amountMinutes * 60f) + amountSeconds + (amountMiliseconds / 1000f);
			Debug.LogWarning("parsed: " + data + " into: " + amountMinutes + " " + amountSeconds + " " + amountMiliseconds + " total: " + time);
			return time;
		}

		Debug.LogWarning("Time string not in correct format: " + data);
		return 0;
	}

	public void Stop() {
		audio.Stop();
	}

	public void PlayVoice(AudioClip audioClip, Vector3 position) {
		Global.sfx.Play(audioClip, position);
		voiceVolumeState = VoiceVolumeState.Down;
		// Cancelling first means overlapping voice lines keep the music ducked until the latest
		// one ends.
		CancelInvoke("ResetVoiceVolumeMultiplier");
		Invoke("ResetVoiceVolumeMultiplier", audioClip.length);
	}

	public void PlayVoiceOneOf(AudioClip[] audioClips, Vector3 position) {
		int random = Random.Range(0, audioClips.Length);
		Global.sfx.Play(audioClips[random], position);
		voiceVolumeState = VoiceVolumeState.Down;
		CancelInvoke("ResetVoiceVolumeMultiplier");
		Invoke("ResetVoiceVolumeMultiplier", audioClips[random].length);
	}

	private void ResetVoiceVolumeMultiplier() {
		voiceVolumeState = VoiceVolumeState.Up;
	}

	private void PlayClip() {
		audio.Stop();
		audio.clip = clipToPlay;
		audio.loop = loop;
		audio.time = this.startAtTime;
		wantMusicVolume = willWantMusicVolume;
		this.fadeState = FadeState.None;
		if (fadeInTime == 0) {
			fader = 1f;
			audio.volume = volume;
		} else {
			FadeIn(fadeInTime);
		}
		audio.Play();
		audio.time = startAtTime;
	}

	private void Update() {
		if(voiceVolumeState == VoiceVolumeState.Down) {
			voiceVolumeMultiplier -= Time.deltaTime * voiceVolumeSpeedDown;
			if(voiceVolumeMultiplier < minVoiceVolumeMultiplier) {
				voiceVolumeMultiplier = minVoiceVolumeMultiplier;
				voiceVolumeState = VoiceVolumeState.None;
			}
		} else if(voiceVolumeState == VoiceVolumeState.Up) {
			voiceVolumeMultiplier += Time.deltaTime * voiceVolumeSpeedUp;
			if(voiceVolumeMultiplier > 1f) {
				voiceVolumeMultiplier = 1f;
				voiceVolumeState = VoiceVolumeState.None;
			}
		}

		if (fadeState == FadeState.In) {
			fader += Time.deltaTime * fadeSpeed;
			// FadeIn(0.5) sets fadeSpeed to 2, so fader rises from 0 to 1 in half a second.
			if (fader > 1f) {
				fader = 1f;
				fadeState = FadeState.None;
			}
		}
		if (fadeState == FadeState.Out) {
			fader -= Time.deltaTime * fadeSpeed;
			if (fader < 0f) {
				fader = 0f;
				audio.volume = 0f;
				fadeState = FadeState.None;
				// Playback stops when a fade-out reaches zero.
				audio.Stop();
			}
		}

		if(audio.isPlaying) {
			float volumeToSet = volume * fader * wantMusicVolume * voiceVolumeMultiplier;
			if(volumeToSet != audio.volume){
				audio.volume = volumeToSet;
			}
		}
	}

	public void FadeIn(float time) {
		audio.volume = 0f;
		fader = 0f;
		// A time of zero gives an infinite speed, so the fade completes on the next frame.
		fadeSpeed = 1f / time;
		fadeState = FadeState.In;
	}

	public void FadeOut(float time) {
		fadeSpeed = 1f / time;
		fadeState = FadeState.Out;
	}
}
