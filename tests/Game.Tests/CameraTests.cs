/*
 * Runs small levels frame by frame and checks where Global.cameraControl keeps the camera relative
 * to the player. The cases are the look-ahead toward held input, the vertical limit on a falling
 * player, CameraData bounds, Zoom entities, a z set through SetPosition, and overlapping shakes.
 * Cam and At are read fresh after each run of frames, so each assert compares the two at the same
 * moment.
 */
using UnityEngine;
using Xunit;

public class CameraTests {
	static Vector3 Cam { get { return Global.cameraControl.GetPosition(); } }
	static Vector3 At { get { return Global.player.transform.position; } }

	[Fact]
	public void TheCameraFollowsThePlayerLookingAheadTheWayItPushes() {
		Level.Load(() => {
			Level.Basic();
			// The walls are 1 wide and 2 tall, with inner faces at x ±1.5, so the player pushes in
			// place and the look-ahead is measured against a target that hardly moves.
			Program.Box("Left", Entity.Type.Obstruction, new Vector3(-2f, 1f, 0f), 1f, 2f);
			Program.Box("Right", Entity.Type.Obstruction, new Vector3(2f, 1f, 0f), 1f, 2f);
		});
		Level.Hold(240, KeyCode.RightArrow);
		// After 240 frames of holding right, the camera sits 1 ahead of and 1 above the player, to
		// two decimals.
		Assert.Equal(At.x + 1f, Cam.x, 2);
		Assert.Equal(At.y + 1f, Cam.y, 2);
		Level.Hold(240, KeyCode.LeftArrow);
		// Holding left for as long moves the look-ahead to 1 behind the player.
		Assert.Equal(At.x - 1f, Cam.x, 2);
	}

	[Fact]
	public void TheCameraSnapsToKeepAFallingPlayerWithinLimitY() {
		PlayerTests.Load(0f, 10f);
		// Just after a drop from y 10 the camera is 3 below the player. After 40 frames of falling
		// it is held 3 above, so the player stays within 3 either way.
		Assert.Equal(At.y - 3f, Cam.y, 1);
		Level.Frames(40);
		Assert.Equal(At.y + 3f, Cam.y, 4);
	}

	/// <summary>Bounds x to -1..2 and y to -5..0.5 where flagged, drops the player from y 10 and returns the camera's y, then runs right till the camera settles.</summary>
	static float Bounded(bool x, bool y) {
		// The CameraData object is built during the level's build, so it exists from the first
		// frame.
		PlayerTests.Load(0f, 10f, () => {
			CameraData data = new GameObject("CameraData").AddComponent<CameraData>();
			data.constrainX = x;
			data.constrainY = y;
			data.minX = -1f;
			data.maxX = 2f;
			data.minY = -5f;
			data.maxY = 0.5f;
		});
		// This is read while the player is still falling from y 10, before any running, so it
		// shows whether the y bound held a camera that would follow far above 0.5.
		float falling = Cam.y;
		Level.Hold(60, KeyCode.RightArrow);
		Level.Frames(240);
		return falling;
	}

	[Fact]
	public void CameraDataBoundsHoldTheCameraOnTheFlaggedAxes() {
		Bounded(true, false);
		// With only x bounded, running right leaves the camera at maxX 2. Its y follows the
		// grounded player to about 1.
		Assert.Equal(2f, Cam.x);
		Assert.Equal(1f, Cam.y, 1);
		// With only y bounded, the falling read is clamped to maxY 0.5 rather than following the
		// player near y 10, while x runs on past 5.
		Assert.Equal(0.5f, Bounded(false, true));
		Assert.True(Cam.x > 5f);
		Assert.Equal(0.5f, Cam.y);
	}

	[Fact]
	public void AZoomEntityZoomsAndOffsetsTheCameraAndASetZoomHolds() {
		Level.Load(() => {
			Level.Basic();
			// The 4 by 2 zone is centred where the player stands, so the player is inside it from
			// the start.
			Zoom zoom = Program.Box("Zoom", Entity.Type.Zoom, new Vector3(0f, 1f, 0f), 4f, 2f).gameObject.AddComponent<Zoom>();
			zoom.z = -6f;
			zoom.setOffset = true;
			zoom.offset = new Vector3(0f, 2f, 0f);
		});
		Level.Frames(60);
		// At 60 frames z is still -9; by 300 it has reached the zone's -6, with y offset 2 above
		// the player.
		Assert.Equal(-9f, Cam.z, 2);
		Level.Frames(240);
		Assert.Equal(-6f, Cam.z, 2);
		Assert.Equal(At.y + 2f, Cam.y, 2);
		Level.Hold(60, KeyCode.RightArrow);
		// Running right for 60 frames takes the player out of the zone, whose edge is at x 2. A z
		// set then through SetPosition stays at -4.
		Global.cameraControl.SetPosition(new Vector3(Cam.x, Cam.y, -4f));
		Level.Frames(60);
		Assert.Equal(-4f, Cam.z);
	}

	/// <summary>The farthest the camera strays from rest over that many frames.</summary>
	static float Stray(Vector3 rest, int frames) {
		float most = 0f;
		for (int i = 0; i < frames; i++) {
			Level.Frames(1);
			// The distance is sampled after every single frame, so a brief peak is not missed.
			most = Mathf.Max(most, (Cam - rest).magnitude);
		}
		return most;
	}

	[Fact]
	public void ShakeShakesTheCameraForItsTimeAndAWeakerOneWaitsTillItEnds() {
		Level.Load(() => Level.Basic());
		Level.Frames(300);
		Vector3 rest = Cam;
		// A strong 0.25 second shake and a weak 5 second shake are started back to back.
		Global.cameraControl.Shake(Vector3.one, 0.25f);
		Global.cameraControl.Shake(Vector3.one * 0.1f, 5f);
		Assert.True(Stray(rest, 10) > 0.1f);
		Level.Frames(10);
		// Frames 20 to 30 stray under 0.01 even though the weak shake was asked for 5 seconds, so
		// it did not carry on after the strong one.
		Assert.True(Stray(rest, 10) < 0.01f);
		// A weak shake started once the strong one is over does move the camera.
		Global.cameraControl.Shake(Vector3.one * 0.1f, 0.25f);
		Assert.True(Stray(rest, 10) > 0.01f);
	}
}
