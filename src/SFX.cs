/*
 * Looks up clip lists by surface type or by a character's GameObject name and plays one clip from
 * them as a one-shot sound at a world position. The surface methods find the first matching entry
 * and pick a random clip from it. Jumps and lands go through Play, while footsteps go straight to
 * PlayClipAtPoint with a volume.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects at a position. A surface type, character or index without clips plays
/// nothing.
/// </summary>
public class SFX : MonoBehaviour {
	public SurfaceSounds[] surfaceSounds;
	public CharacterSounds[] characterSounds;

	[System.Serializable]
	public class SurfaceSounds {
		public SurfaceSoundType type;
		public AudioClip[] footsteps;
		public AudioClip[] jumps;
		public AudioClip[] lands;
	}

	/// <summary>
	/// Matched to a character by its GameObject name.
	/// </summary>
	[System.Serializable]
	public class CharacterSounds {
		public string name;
		public AudioClip[] voices;
	}

	public void Play(AudioClip clip, Vector3 position) {
		if (clip != null) {
			AudioSource.PlayClipAtPoint(clip, position);
		}
	}

	public void PlaySurfaceFootstep(SurfaceSoundType type, Vector3 position, float volume) {
		SurfaceSounds sounds = GetSurfaceSounds(type);
		// Only footsteps take a volume, so they bypass Play, which uses the default.
		AudioClip clip = sounds != null ? PickOne(sounds.footsteps) : null;
		if (clip != null) {
			AudioSource.PlayClipAtPoint(clip, position, volume);
		}
	}

	public void PlaySurfaceJump(SurfaceSoundType type, Vector3 position) {
		SurfaceSounds sounds = GetSurfaceSounds(type);
		if (sounds != null) {
			Play(PickOne(sounds.jumps), position);
		}
	}

	public void PlaySurfaceLand(SurfaceSoundType type, Vector3 position) {
		SurfaceSounds sounds = GetSurfaceSounds(type);
		if (sounds != null) {
			Play(PickOne(sounds.lands), position);
		}
	}

	public void PlayCharacterVoiceSound(Character character, int index) {
		// The first entry whose name equals the character's GameObject name decides. An index past
		// its voices plays nothing, and later entries are not tried.
		foreach (CharacterSounds sounds in characterSounds) {
			if (sounds.name == character.gameObject.name) {
				if (index < sounds.voices.Length) {
					Play(sounds.voices[index], character.transform.position);
				}
				return;
			}
		}
	}

	private SurfaceSounds GetSurfaceSounds(SurfaceSoundType type) {
		// The first entry of a type wins, so later entries with the same type are never used.
		foreach (SurfaceSounds sounds in surfaceSounds) {
			if (sounds.type == type) {
				return sounds;
			}
		}
		return null;
	}

	private static AudioClip PickOne(AudioClip[] clips) {
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length - 1
		// can come up. An empty list gives null.
		return clips.Length > 0 ? clips[Random.Range(0, clips.Length)] : null;
	}
}
