/*
 * Exercises the tween helpers and the self-running tween components by stepping frames and
 * checking transform and color values. Load builds a child with a SpriteRenderer under a parent at
 * (1, 1, 1), so the child's local and world values differ. Tweens, spins, wobblers and star rings
 * are expected to finish at exact end values and remove themselves.
 */
using UnityEngine;
using Xunit;

public class TweenTests {
	static GameObject Load(string name = "Thing") {
		GameObject thing = null;
		Level.Load(() => {
			thing = new GameObject("Parent");
			thing.transform.position = Vector3.one;
			thing = Program.Child(thing, name);
			thing.AddComponent<SpriteRenderer>();
		});
		return thing;
	}

	[Fact]
	public void EachTweenReachesItsEndAndRemovesItselfAndStopEndsThem() {
		GameObject thing = Load();
		Tween.MoveTo(thing, new Vector3(2f, 3f, 0f), 0.5f, Tween.EaseType.SineOut, true);
		// Scale runs from 3 back to the object's own scale of one, so it differs halfway through
		// and is one at the end.
		Tween.ScaleFrom(thing, new Vector3(3f, 3f, 3f), 0.5f, Tween.EaseType.BackOut);
		// A 90° turn about z makes the object's up vector point left.
		Tween.RotateTo(thing, new Vector3(0f, 0f, 90f), 0.5f, Tween.EaseType.Linear, false);
		Tween.SpriteColorTo(thing, new Color(1f, 0f, 0f, 0.5f), 0.5f, Tween.EaseType.Linear);
		Level.Frames(15);
		Assert.NotEqual(Vector3.one, thing.transform.localScale);
		Level.Frames(20);
		Assert.Equal(new Vector3(2f, 3f, 0f), thing.transform.localPosition);
		Assert.Equal(Vector3.one, thing.transform.localScale);
		Assert.Equal(Vector3.left, thing.transform.up);
		// Color is compared as its three-decimal string, so small float error still matches.
		Assert.Equal("RGBA(1.000, 0.000, 0.000, 0.500)", thing.GetComponent<SpriteRenderer>().color.ToString());
		Assert.Empty(thing.GetComponents<TweenBase>());
		Tween.MoveTo(thing, Vector3.zero, 1f, Tween.EaseType.Linear);
		Level.Frames(30);
		// Stopping partway leaves the object where it is, and no TweenBase components remain
		// afterwards.
		Tween.Stop(thing);
		Level.Frames(1);
		Vector3 stopped = thing.transform.position;
		Level.Frames(60);
		Assert.Equal(stopped, thing.transform.position);
		Assert.Empty(thing.GetComponents<TweenBase>());
	}

	[Fact]
	public void EasesRunFromZeroToOneAndBackOutOvershoots() {
		foreach (Tween.EaseType ease in System.Enum.GetValues(typeof(Tween.EaseType))) {
			// Every ease is checked to map 0 to 0 and 1 to 1 within five decimals; BackOut also
			// overshoots past 1.05 at 0.7.
			Assert.Equal(0f, Tween.EaseValue(ease, 0f), 5);
			Assert.Equal(1f, Tween.EaseValue(ease, 1f), 5);
		}
		Assert.True(Tween.EaseValue(Tween.EaseType.BackOut, 0.7f) > 1.05f);
	}

	[Fact]
	public void ASpinSpeedsUpHoldsSlowsDownAndRemovesItself() {
		TweenSpin spin = Load().AddComponent<TweenSpin>();
		spin.maxAngularSpeed = 360f;
		spin.acceleration = spin.deceleration = 720f;
		// With 720°/s² both ways and a 360°/s top speed, speeding up and slowing down each cover
		// 90°, and 0.25 s at full speed adds 90°, giving 270°, inside the 265–285 range checked
		// below.
		spin.time = 0.25f;
		spin.axis = Vector3.forward;
		Level.Frames(120);
		// Unity's bool check of a destroyed component is false, which shows the spin removed
		// itself.
		Assert.False(spin);
		Assert.InRange(spin.transform.localEulerAngles.z, 265f, 285f);
	}

	[Fact]
	public void AWobblerChangesTheScaleAndEndsAtItsStart() {
		TweenWobbler wobbler = Load().AddComponent<TweenWobbler>();
		wobbler.start = new Vector3(2f, 2f, 1f);
		wobbler.time = 0.5f;
		Level.Frames(8);
		// Eight frames in, the wobble has pushed the scale past 2.5 from its start of 2.
		Assert.True(wobbler.transform.localScale.x > 2.5f);
		Level.Frames(30);
		Assert.Equal(wobbler.start, wobbler.transform.localScale);
	}

	[Fact]
	public void AStarRingGrowsFadesAndGoes() {
		GameObject ring = Load("Ring");
		ring.AddComponent<ConstellationWheelStarRing>();
		Level.Frames(30);
		// About halfway through, the ring is near 0.7 scale and half alpha; two seconds of frames
		// later it has destroyed itself.
		Assert.InRange(ring.transform.localScale.x, 0.6f, 0.8f);
		Assert.InRange(ring.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
		Level.Frames(32);
		Assert.False(ring);
	}
}
