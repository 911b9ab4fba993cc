/*
 * Loads levels through Application and Host and checks what carries over between them. This covers
 * the global singletons, the SceneLink boxes that fade out and load another level, links that wait
 * for a key, and the reset and number-key loads. Level.Load registers Test and Other with the same
 * build, so both contain the same links.
 */
using UnityEngine;
using Xunit;

public class SceneTests {
	/// <summary>
	/// Uses the levels Program.AddLevels registers. Index 0 is Street and index 1 is Hill.
	/// </summary>
	internal static void Street() {
		Host.Clear();
		Program.AddLevels();
		Application.LoadLevel(0);
		Level.Frames(2);
	}

	static void Link(string scene, float x, float dir, SceneLink.Type type = SceneLink.Type.OnCollide) {
		// The link's scene name is also its object's name, so a link named after a level marks
		// where a player arriving from that level appears.
		SceneLink link = Program.Box(scene, Entity.Type.SceneLink, new Vector3(x, 1f, 0f), 2f, 2f).gameObject.AddComponent<SceneLink>();
		link.sceneName = scene;
		link.direction = new Vector3(dir, 0f, 0f);
		link.type = type;
	}

	[Fact]
	public void FirstGlobalKeepsItsSingletonsAndASecondRemovesItself() {
		Street();
		Constants constants = Global.constants;
		Player street = Global.player;
		Application.LoadLevel(1);
		Level.Frames(2);
		Assert.Equal("Hill", Application.loadedLevelName);
		Assert.Same(constants, Global.constants);
		Assert.Single(Object.FindObjectsOfType(typeof(Global)));
		Assert.Single(Object.FindObjectsOfType(typeof(Constants)));
		// Constants is the same object after the load, only one Global and one Constants exist,
		// and the Hill level has its own new player.
		Assert.True(Global.player && Global.player != street);
	}

	[Fact]
	public void WalkingIntoALinkFadesOutAndLoadsTheOtherLevelBesideTheLinkWithThatName() {
		Level.Load(() => {
			Level.Basic();
			Link("Other", 3f, 1f);
			Link("Test", -10f, 1f);
		});
		Level.Frames(70);
		float alpha = 0f;
		// Alpha is recorded each frame while still in Test, up to 120 frames. The last value seen
		// before the load is therefore the fader's alpha just before it.
		for (int i = 0; i < 120 && Application.loadedLevelName == "Test"; i++) {
			alpha = Global.screenFader.GetComponentInChildren<MeshRenderer>().material.color.a;
			Level.Hold(1, KeyCode.RightArrow);
		}
		Assert.Equal(1f, alpha);
		Assert.Equal("Other", Application.loadedLevelName);
		Level.Frames(1);
		// The Test link spans x -11 to -9. The player arrives at -11.75, 0.75 past its left edge,
		// facing left.
		Assert.Equal(-11.75f, Global.player.transform.position.x, 3);
		Assert.Equal(-1f, Global.player.GetComponent<SpriteAnimator>().GetFacing());
	}

	[Fact]
	public void PressUpAndInteractLinksWaitForTheirInput() {
		KeyCode[] keys = { KeyCode.UpArrow, KeyCode.E };
		for (int i = 0; i < 2; i++) {
			Level.Load(() => {
				Level.Basic();
				Link("Other", 0f, 1f, i == 0 ? SceneLink.Type.PressUp : SceneLink.Type.Interact);
			});
			// keys[i] is the link's own key. Holding the other one for 45 frames leaves the level
			// unchanged.
			Level.Hold(45, keys[1 - i]);
			Assert.Equal("Test", Application.loadedLevelName);
			Level.Hold(45, keys[i]);
			Assert.Equal("Other", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ResetReloadsTheLevelAndANumberKeyLoadsThatLevel() {
		Street();
		Level.Hold(20, KeyCode.RightArrow);
		Level.Press(KeyCode.R);
		Level.Frames(2);
		Assert.Equal("Street", Application.loadedLevelName);
		// R reloads Street and the player is back at its start at x 0.
		Assert.Equal(0f, Global.player.transform.position.x);
		Level.Press(KeyCode.Alpha2);
		// Alpha2 loads level index 1, Hill, by the frame of the press.
		Assert.Equal("Hill", Application.loadedLevelName);
	}
}
