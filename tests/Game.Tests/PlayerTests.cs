/*
 * Drives the player through Host keys and fixed frames over the ground Level.Basic builds, with
 * its top at y 0. It reads position, onGround and the animation name through the static
 * properties. It covers snapping to the floor, CollideAt, walking and running, jumps with their
 * grace and buffer windows, the triple jump, one-way, bounce and step surfaces, and crouching. The
 * helpers chain presses and waits so that each assert lands on a chosen frame after an event.
 */
using UnityEngine;
using System;
using Xunit;

public class PlayerTests {
	static Player P { get { return Global.player; } }
	static float X { get { return P.transform.position.x; } }
	static float Y { get { return P.transform.position.y; } }
	static string Anim { get { return P.GetComponent<SpriteAnimator>().currentAnimation.name; } }

	/// <summary>Level.Basic with the player at (x, y) and more built, run two frames so a player on the ground stands.</summary>
	internal static void Load(float x = 0f, float y = 0.5f, Action more = null) {
		Level.Load(() => {
			Level.Basic(x, y);
			if (more != null) {
				more();
			}
		});
		// Two frames let a player placed just above the ground settle and stand before any input.
		Level.Frames(2);
	}

	/// <summary>Waits till the player falls to height h, presses Jump and returns its height frames later.</summary>
	static float PressFallingAt(float h, int frames) {
		// The condition is true while the player is still rising or level (Y ≥ last) or above h.
		// The loop therefore stops on the first frame where Y has dropped since the frame before
		// and is at or below h.
		for (float last = 0f; Y >= last || Y > h; ) {
			last = Y;
			Level.Frames(1);
		}
		Level.Press(KeyCode.Space);
		Level.Frames(frames);
		return Y;
	}

	[Fact]
	public void SnapToFloorPutsThePlayerOnTheFloorBelowAtStart() {
		Load(0f, 1.5f);
		// A start 1.5 above the ground snaps down to it. A start at 10 has only fallen a little
		// after two frames, so the snap does not reach that far.
		Assert.InRange(Y, 0f, 0.02f);
		Load(0f, 10f);
		Assert.InRange(Y, 9.9f, 10f);
	}

	[Fact]
	public void CollideAtFindsAnObstructionByTypeName() {
		Load();
		Entity entity = P.GetComponent<Entity>();
		// The point lies inside the ground, below the player's feet. Nothing of that type is found
		// up at y 5.
		Assert.Equal("Ground", entity.CollideAt(new Vector3(0f, -0.5f, 0f), "Character", "Obstruction").name);
		Assert.Null(entity.CollideAt(new Vector3(0f, 5f, 0f), "Obstruction"));
	}

	[Fact]
	public void WalkingAndRunningMoveThePlayerAndFrictionStopsIt() {
		Load();
		Level.Hold(30, KeyCode.RightArrow, KeyCode.LeftShift);
		// With Shift held the player walks about 2 in 30 frames; without it, it runs about 4 in
		// the next 30.
		Assert.InRange(X, 1.8f, 2f);
		Assert.Equal("Walk", Anim);
		float x = X;
		Level.Hold(30, KeyCode.RightArrow);
		Assert.InRange(X - x, 3.8f, 4f);
		Assert.Equal("Run", Anim);
		x = X;
		Level.Frames(20);
		// Released, the player slides 0.6 to 0.9 over 20 frames and then not at all over 10,
		// ending Idle.
		Assert.InRange(X - x, 0.6f, 0.9f);
		x = X;
		Level.Frames(10);
		Assert.Equal(x, X);
		Assert.Equal("Idle", Anim);
	}

	[Fact]
	public void AJumpLeavesTheGroundAndLands() {
		Load();
		Level.Press(KeyCode.Space);
		Level.Frames(15);
		Assert.False(P.onGround);
		Assert.True(Y > 1.2f);
		Assert.Equal("Jump_1", Anim);
		Level.Frames(40);
		Assert.True(P.onGround);
		Assert.InRange(Y, 0f, 0.05f);
	}

	/// <summary>Runs off the ground's end at x 20, waits, presses Jump and returns the height 6 frames on.</summary>
	static float JumpOffTheLedge(int wait) {
		// The ground ends at x 20, and the player is stepped right one frame at a time, so the
		// wait counts from the exact frame it left the ground.
		Load(19f);
		while (P.onGround) {
			Level.Hold(1, KeyCode.RightArrow);
		}
		Level.Frames(wait);
		Level.Press(KeyCode.Space);
		Level.Frames(6);
		return Y;
	}

	[Fact]
	public void AJumpJustAfterLeavingALedgeStillJumps() {
		Assert.True(JumpOffTheLedge(0) > 0.5f);
		// Jumping on the frame after leaving still lifts the player above 0.5. After 8 frames in
		// the air the press does nothing and it keeps falling below the ground top.
		Assert.True(JumpOffTheLedge(8) < 0f);
	}

	[Fact]
	public void AJumpPressedJustBeforeLandingJumpsOnLanding() {
		Load();
		Level.Press(KeyCode.Space);
		// The first press jumps. A press while falling through 0.5 is kept and taken on landing,
		// so the player is above 1 again 25 frames later.
		Assert.True(PressFallingAt(0.5f, 25) > 1f);
		// A press as high as 1.6 is too early to be kept, and the player ends on the ground.
		Assert.True(PressFallingAt(1.6f, 25) < 0.05f);
	}

	/// <summary>Runs right with three jumps, each on landing after wait frames, turning in the second if asked; returns the height 20 frames on.</summary>
	static float ThirdJump(int wait, bool turn) {
		Load(-15f);
		for (int i = 0; i < 3; i++) {
			// Right is set and never released here, so it stays held across the jumps. Level.Press
			// lets go of Space only.
			Host.SetKey(KeyCode.RightArrow, true);
			Level.Press(KeyCode.Space);
			if (turn && i == 1) {
				Host.SetKey(KeyCode.RightArrow, false);
				// In the second jump, right is released and left is tapped for one frame.
				Level.Press(KeyCode.LeftArrow);
			}
			while (!P.onGround && i < 2) {
				Level.Frames(1);
			}
			// After the third jump the 19 frames plus the press's own frame make the 20 that the
			// summary names.
			Level.Frames(i < 2 ? wait : 19);
		}
		return Y;
	}

	[Fact]
	public void ThreeQuickJumpsTheSameWayGiveTheTripleJump() {
		Assert.True(ThirdJump(0, false) > 2.5f);
		Assert.Equal("Jump_3", Anim);
	}

	[Fact]
	public void ATurnOrAPauseBreaksTheTripleJump() {
		// A turn in the second jump or a 30-frame pause before the third leaves the third jump an
		// ordinary one, under 2 high.
		Assert.True(ThirdJump(0, true) < 2f);
		Assert.Equal("Jump_1", Anim);
		Assert.True(ThirdJump(30, false) < 2f);
		Assert.Equal("Jump_1", Anim);
	}

	[Fact]
	public void AOneWayFloorLetsThePlayerUpAndDownJumpOnABalanceFloorDropsThrough() {
		Load(more: () => {
			// The floor is 0.1 thick around 1.45, so its top is at 1.5 and it is 4 wide.
			Entity floor = Program.Box("Floor", Entity.Type.Obstruction, new Vector3(0f, 1.45f, 0f), 4f, 0.1f);
			floor.oneWay = true;
			floor.surfaceAnimationType = SurfaceAnimationType.Balance;
		});
		Level.Press(KeyCode.Space);
		Level.Frames(60);
		// The jump passes up through the one-way floor and lands on its top at 1.5.
		Assert.True(P.onGround);
		Assert.InRange(Y, 1.5f, 1.55f);
		Host.SetKey(KeyCode.DownArrow, true);
		// Down held with Jump drops through the floor to the ground.
		Level.Press(KeyCode.Space);
		Level.Frames(30);
		Assert.InRange(Y, 0f, 0.05f);
	}

	[Fact]
	public void AStepWithinSlopeClimbIsClimbedAndAWallIsNot() {
		Load(more: () => {
			// The step is 0.25 tall from x 3 to 7, and the wall is 2 tall from x 7 to 9.
			Program.Box("Step", Entity.Type.Obstruction, new Vector3(5f, 0.125f, 0f), 4f, 0.25f);
			Program.Box("Wall", Entity.Type.Obstruction, new Vector3(8f, 1f, 0f), 2f, 2f);
		});
		Level.Hold(30, KeyCode.RightArrow);
		Assert.InRange(Y, 0.25f, 0.3f);
		Level.Hold(60, KeyCode.RightArrow);
		Assert.InRange(X, 6.3f, 6.5f);
		// The player climbs onto the step's top at 0.25 and stops against the wall's face at x 7,
		// without climbing it.
		Assert.InRange(Y, 0.25f, 0.3f);
	}

	[Fact]
	public void HoldingDownCrouchesAndReleasingSpringsBack() {
		Load();
		Level.Hold(2, KeyCode.DownArrow);
		// Two frames of Down leave the pivot unscaled. After 30 more it is 0.75 high, and 30
		// frames after release it is back to 1.
		Assert.Equal(1f, P.pivot.localScale.y);
		Level.Hold(30, KeyCode.DownArrow);
		Assert.Equal(0.75f, P.pivot.localScale.y, 3);
		Level.Frames(30);
		Assert.Equal(1f, P.pivot.localScale.y, 3);
	}

	[Fact]
	public void ABounceFloorBouncesAndAJumpPressedOnItBouncesHigher() {
		Load(more: () => {
			// The pad is 2 wide and 0.1 thick, with its top at 0.1, right under the starting
			// player.
			Program.Box("Pad", Entity.Type.Obstruction, new Vector3(0f, 0.05f, 0f), 2f, 0.1f).surfaceAnimationType = SurfaceAnimationType.Bounce;
		});
		Level.Frames(20);
		// The pad throws the player above 1 within 20 frames without a press.
		Assert.True(Y > 1f);
		// A press buffered while falling onto the pad sends the player above 2.5, higher than a
		// jump from the ground.
		Assert.True(PressFallingAt(0.5f, 25) > 2.5f);
	}
}
