using UnityEngine;
using Xunit;

public class WalkTests {
	[Fact]
	public void HoldingRightRunsThePlayerRightAlongTheGround() {
		Level.Load(() => Level.Basic());
		Level.Hold(30, KeyCode.RightArrow);
		Assert.True(Global.player.transform.position.x > 2f);
		Assert.True(Global.player.onGround);
	}
}
