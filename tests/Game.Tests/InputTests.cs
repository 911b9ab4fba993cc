/*
 * Sets keys on Host, advances one frame at a time, and reads Input8 by button and axis name. It
 * covers Space as Jump, the arrows as the two axes, the dead zone, and names that are not defined.
 */
using UnityEngine;
using Xunit;

public class InputTests {
	[Fact]
	public void NamedButtonsAndAxesReadTheirKeysAndPairedKeysCancel() {
		Level.Load(() => Level.Basic());
		Host.SetKey(KeyCode.Space, true);
		Host.SetKey(KeyCode.RightArrow, true);
		Level.Frames(1);
		Assert.True(Input8.GetButtonDown("Jump"));
		Assert.True(Input8.GetButton("Jump"));
		Assert.False(Input8.GetButton("Walk"));
		// Only right is held, so Horizontal is a full 1 on the first frame and Vertical stays 0.
		Assert.Equal(1f, Input8.GetAxis("Horizontal"));
		Assert.Equal(0f, Input8.GetAxis("Vertical"));
		Host.SetKey(KeyCode.Space, false);
		Host.SetKey(KeyCode.LeftArrow, true);
		Level.Frames(1);
		Assert.True(Input8.GetButtonUp("Jump"));
		Assert.False(Input8.GetButton("Jump"));
		// Left and right held together cancel to 0.
		Assert.Equal(0f, Input8.GetAxis("Horizontal"));
		Host.SetKey(KeyCode.RightArrow, false);
		Level.Frames(1);
		// With only left held, the raw axis reads -1.
		Assert.Equal(-1f, Input8.GetAxisRaw("Horizontal"));
	}

	[Fact]
	public void AnAxisInsideTheDeadZoneReadsZero() {
		Level.Load(() => Level.Basic());
		((Input8)Object.FindObjectOfType(typeof(Input8))).deadZone = 1.5f;
		Level.Hold(10, KeyCode.RightArrow);
		Assert.Equal(0f, Global.player.transform.position.x);
	}

	[Fact]
	public void AnUnknownNameReadsAsNothingHeld() {
		Level.Load(() => Level.Basic());
		Host.SetKey(KeyCode.Space, true);
		Host.SetKey(KeyCode.RightArrow, true);
		Level.Frames(1);
		Assert.False(Input8.GetButton("Fire"));
		Assert.False(Input8.GetButtonDown("Fire"));
		// Fire is not a defined name, so it reads as released and 0 even while Space and right are
		// held.
		Assert.Equal(0f, Input8.GetAxis("Fire"));
	}
}
