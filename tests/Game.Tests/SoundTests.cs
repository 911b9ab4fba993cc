/*
 * Exercises the game's audio through whole frames: music fading and resuming, clamped volume and
 * ducking under voices, movement sounds and bubble blips. Each test calls Load to build a fresh
 * level, whose floor has a normal surface sound and whose character Mia is kept in a static field
 * as the bubble test's speaker. Heard then steps frames with keys held and reports each new
 * one-shot sound as a "clip volume" string, so tests can compare plain text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SoundTests {
	static Character mia;

	static void Load() {
		Level.Load(() => {
			// The floor is given the Normal surface sound type, and the step and land sounds
			// asserted below are made on it.
			Program.Box("Floor", Entity.Type.Obstruction, new Vector3(0f, -0.5f, 0f), 40f, 1f).surfaceSoundType = SurfaceSoundType.Normal;
			Level.Basic();
			mia = Program.Box("Mia", Entity.Type.Character, new Vector3(-6f, 1f, 0f), 1f, 2f).gameObject.AddComponent<Character>();
		});
	}

	/// <summary>Runs frames holding keys and gives the one-shot sounds that began, as "clip volume".</summary>
	static List<string> Heard(int frames, params KeyCode[] keys) {
		var shots = new List<AudioSource>();
		for (int i = 0; i < frames; i++) {
			foreach (KeyCode key in keys) {
				Host.SetKey(key, true);
			}
			Host.Frame(Program.frameTime);
			// "One shot audio" is the name Unity gives the temporary source that
			// AudioSource.PlayClipAtPoint creates; the Contains check keeps a source from being
			// listed again on the later frames it is still alive.
			shots.AddRange(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.name == "One shot audio" && !shots.Contains(s)));
		}
		// Keys are released after the last frame so the next call or frame starts with none held.
		foreach (KeyCode key in keys) {
			Host.SetKey(key, false);
		}
		// Volume is written with float ToString, so 1 shows as "1" and 0.5 as "0.5", as the
		// expected strings assume.
		return shots.Select(s => s.clip.name + " " + s.volume).ToList();
	}

	[Fact]
	public void MusicFadesInKeepsItsPlaceFadesOutAndANewTrackFadesInFromSilence() {
		Load();
		AudioSource audio = Global.music.audio;
		AudioClip clip = Program.Clip("a", 60f);
		Global.music.Play(clip, true, 0f, 1f);
		Level.Frames(30);
		// Thirty frames after starting, the volume is expected partway through its fade-in, not
		// yet at 1.
		Assert.InRange(audio.volume, 0.4f, 0.6f);
		audio.time = 5f;
		// Playing the clip that is already playing keeps its position, so time stays at the 5
		// seconds set just above.
		Global.music.Play(clip, true, 0f, 1f);
		Level.Frames(40);
		Assert.Equal(5f, audio.time);
		Assert.Equal(1f, audio.volume);
		Global.music.FadeOut(0.5f);
		Level.Frames(40);
		Assert.False(audio.isPlaying);
		Global.music.Play(clip);
		// Switching to a different clip right after Play restarts its fade-in, so one frame later
		// the volume is near zero.
		Global.music.Play(Program.Clip("b", 60f), true, 0f, 1f);
		Level.Frames(1);
		Assert.True(audio.isPlaying);
		Assert.InRange(audio.volume, 0f, 0.1f);
	}

	[Fact]
	public void VolumeStaysWithinBoundsAndDucksUntilTheLatestVoiceEnds() {
		Load();
		Global.music.Play(Program.Clip("a", 60f));
		// Changes add to the volume and clamp to 0..1: 2 gives 1, then -3 gives 0, then +0.5 gives
		// 0.5.
		Global.music.ChangeVolume(2f);
		Assert.Equal(1f, Global.music.volume);
		Global.music.ChangeVolume(-3f);
		Assert.Equal(0f, Global.music.volume);
		Global.music.ChangeVolume(0.5f);
		Global.music.PlayVoice(Program.Clip("hi", 0.5f), Vector3.zero);
		Assert.Equal(new[] { "hi 1" }, Heard(20));
		// While the voice plays, the music source is ducked to 0.15 against its 0.5 level.
		Assert.Equal(0.15f, Global.music.audio.volume, 4);
		// A second voice keeps the ducking for its own length, so after 25 frames it still holds
		// and it is lifted only once 60 more frames have run.
		Global.music.PlayVoice(Program.Clip("hi", 0.5f), Vector3.zero);
		Level.Frames(25);
		Assert.Equal(0.15f, Global.music.audio.volume, 4);
		Level.Frames(60);
		Assert.Equal(0.5f, Global.music.audio.volume, 4);
	}

	[Fact]
	public void WalkingAndRunningStepJumpingAndLandingSound() {
		Load();
		// Running with Shift held gives steps at half volume, while walking alone gives them at
		// full volume.
		Assert.Contains("step 0.5", Heard(40, KeyCode.RightArrow, KeyCode.LeftShift));
		Assert.Contains("step 1", Heard(40, KeyCode.RightArrow));
		// Frames run first so the character settles before the jump is recorded.
		Level.Frames(30);
		Assert.Equal(new[] { "jump 1", "land 1" }, Heard(60, KeyCode.Space));
	}

	[Fact]
	public void ACharacterBlipsWhileItsBubbleScrolls() {
		Load();
		WordBubble bubble = Global.CreateWordBubble(Vector3.zero, "Follow the street east and keep going, then up the hill.", mia, 1);
		List<string> heard = Heard(90);
		Assert.Contains("blip 1", heard);
		Assert.Contains("blop 1", heard);
		// After 90 frames the bubble has finished scrolling, so the next 30 frames give no blips.
		Assert.False(bubble.isScrolling);
		Assert.Empty(Heard(30));
	}
}
