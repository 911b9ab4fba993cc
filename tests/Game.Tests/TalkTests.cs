/*
 * Exercises talking and interacting through key presses, mouse clicks and frames, reading results
 * back from the word bubbles on screen. Said joins the text of every bubble, each followed by "|",
 * so an empty string means no bubble is open. Npc places a character with given dialogue text, and
 * X reads the player's horizontal position to check whether movement is blocked or restored. Some
 * tests start from SceneTests.Street, the rest build small levels with Level.Load.
 */
using UnityEngine;
using Xunit;

public class TalkTests {
	static string Said() {
		string said = "";
		foreach (WordBubble bubble in Object.FindObjectsOfType(typeof(WordBubble))) {
			// The tests keep at most one bubble open at a time, so the order FindObjectsOfType
			// returns them in does not matter.
			said += bubble.textMesh.text + "|";
		}
		return said;
	}

	static Character Npc(float x, string dialogue) {
		Character npc = Program.Box("Mia", Entity.Type.Character, new Vector3(x, 1f, 0f), 1f, 2f).gameObject.AddComponent<Character>();
		npc.dialogue = new TextAsset(dialogue);
		npc.interactDir = Vector3.left;
		return npc;
	}

	static float X() {
		return Global.player.transform.position.x;
	}

	[Fact]
	public void TalkingToACharacterRunsItsDialogueAndChoiceInBubbles() {
		SceneTests.Street();
		GameObject indicator = Global.player.interactIndicator;
		Assert.False(indicator.activeSelf);
		// Walking right brings the player within reach of the street character, which turns on the
		// interact indicator.
		Level.Hold(40, KeyCode.RightArrow);
		Level.Frames(30);
		Assert.True(indicator.activeSelf);
		Level.Press(KeyCode.E);
		Level.Frames(60);
		Assert.Equal("Hello! Out for a walk?|", Said());
		// The bubble is placed above the speaking character at (6, 3, 0).
		Assert.Equal(new Vector3(6f, 3f, 0f), ((WordBubble)Object.FindObjectOfType(typeof(WordBubble))).transform.position);
		Level.Press(KeyCode.E);
		Level.Frames(80);
		Level.Press(KeyCode.E);
		Level.Frames(60);
		Assert.Equal("Tell me more|", Said());
		float x = X();
		// With two choices, Right moves from "Tell me more" to "Bye" and again wraps back, and
		// Left goes back to "Bye".
		string[] pages = { "Bye|", "Tell me more|", "Bye|" };
		KeyCode[] keys = { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow };
		for (int i = 0; i < 3; i++) {
			Level.Press(keys[i]);
			Level.Frames(30);
			Assert.Equal(pages[i], Said());
		}
		// Arrow keys only move the choice while it is shown, so the player has not moved.
		Assert.Equal(x, X());
		Level.Press(KeyCode.E);
		Level.Frames(60);
		Assert.Equal("See you around.|", Said());
		Level.Press(KeyCode.E);
		Level.Frames(30);
		Assert.Equal("", Said());
		// Once the last bubble closes, movement is allowed again and the player walks more than a
		// unit to the right.
		Level.Hold(20, KeyCode.RightArrow);
		Assert.True(X() > x + 1f);
	}

	static void Click(Camera camera, float offsetX) {
		// The bubble's position is turned into a screen point through the given camera, then
		// shifted sideways by offsetX pixels.
		Vector3 spot = camera.WorldToScreenPoint(((WordBubble)Object.FindObjectOfType(typeof(WordBubble))).transform.position) + new Vector3(offsetX, 0f, 0f);
		Host.SetMouse(spot, true);
		Level.Frames(1);
		Host.SetMouse(spot, false);
		Level.Frames(40);
	}

	[Fact]
	public void AClickOnABubbleThroughItsCameraAdvancesItOnceItHasScrolled() {
		// Each position type reads clicks through a different camera: InWorld through the main
		// camera, WholeBubble through the text layer's camera.
		foreach (WordBubble.PositionType type in new[] { WordBubble.PositionType.InWorld, WordBubble.PositionType.WholeBubble }) {
			SceneTests.Street();
			Global.prefabs.wordBubble.positionType = type;
			Camera camera = type == WordBubble.PositionType.InWorld ? Camera.main : Global.textLayer.camera;
			Level.Hold(40, KeyCode.RightArrow);
			Level.Frames(30);
			Level.Press(KeyCode.E);
			Level.Frames(25);
			// Only 25 frames have passed, so this click lands while the bubble is still scrolling
			// and the page does not advance.
			Click(camera, 0f);
			Assert.Equal("Hello! Out for a walk?|", Said());
			// A click 200 pixels to the side misses the bubble and leaves the page as it was.
			Click(camera, 200f);
			Assert.Equal("Hello! Out for a walk?|", Said());
			// The bubble has now scrolled fully, so a click on it moves on to the next page.
			Click(camera, 0f);
			Assert.StartsWith("The hill", Said());
		}
	}

	[Fact]
	public void APlayerBackingAwayFromACharacterFacesTheWayItWalks() {
		Level.Load(() => {
			Level.Basic(9f);
			Npc(10f, "");
		});
		// The player at x 9 is one unit left of the character at x 10, so talking backs it away to
		// the left, and it faces left (-1) as it walks.
		Level.Press(KeyCode.E);
		Level.Frames(3);
		Assert.True(X() < 9f);
		Assert.Equal(-1f, Global.player.GetComponent<SpriteAnimator>().GetFacing());
	}

	[Fact]
	public void TwineShowsUnknownSpeakersAtThePlayerEndsOnAMissingPassageAndStartsOver() {
		Level.Load(() => {
			Level.Basic();
			// Bob is not in the scene, so his line is shown at the player; the Go link leads to a
			// passage named Nowhere that the text does not contain.
			Npc(1f, ":: A\nBob: hi\n[[Go|Nowhere]]");
		});
		Level.Press(KeyCode.E);
		Level.Frames(60);
		Assert.Equal("Bob: hi|", Said());
		Assert.Equal(Global.player.transform.position, ((WordBubble)Object.FindObjectOfType(typeof(WordBubble))).transform.position);
		Level.Press(KeyCode.E);
		Level.Frames(30);
		// Choosing Go reaches the missing passage, which ends the dialogue and closes the bubble.
		Level.Press(KeyCode.E);
		Level.Frames(30);
		Assert.Equal("", Said());
		float x = X();
		Level.Hold(20, KeyCode.LeftArrow);
		Assert.True(X() < x - 1f);
		Global.twine.RunText("One");
		Level.Frames(30);
		// The second RunText replaces the first, so only "Two|" is left.
		Global.twine.RunText("Two");
		Level.Frames(30);
		Assert.Equal("Two|", Said());
	}

	[Fact]
	public void RunTextAndRunTwineShowTheirTextAtSceneStart() {
		Level.Load(() => {
			Level.Basic();
			new GameObject("Text").AddComponent<RunText>().text = "Hi";
		});
		Level.Frames(30);
		Assert.Equal("Hi|", Said());
		Level.Load(() => {
			Level.Basic();
			new GameObject("Twine").AddComponent<RunTwine>().text = new TextAsset(":: S\nYo");
		});
		Level.Frames(30);
		Assert.Equal("Yo|", Said());
	}

	[Fact]
	public void AnInteractionRunsItsCommandsInOrderWaitsThenItsDialogue() {
		GameObject door = null;
		Level.Load(() => {
			Level.Basic();
			door = new GameObject("Door");
			// The door starts inactive so the Activate command's effect can be seen.
			door.SetActive(false);
			Interaction lever = Program.Box("Lever", Entity.Type.Interactive, new Vector3(0f, 1f, 0f), 1f, 2f).gameObject.AddComponent<Interaction>();
			lever.dialogue = new TextAsset(":: A\nLocked.");
			lever.commands = new Command[] {
				new Command { type = Command.Type.Activate, target = door },
				new Command { type = Command.Type.Wait, data = "0.5" },
				new Command { type = Command.Type.Deactivate, target = door },
			};
		});
		Level.Press(KeyCode.E);
		Level.Frames(10);
		// Ten frames in, the first command has run and the 0.5 second wait is still blocking the
		// dialogue.
		Assert.True(door.activeSelf);
		Assert.Equal("", Said());
		Level.Frames(40);
		Assert.False(door.activeSelf);
		Assert.Equal("Locked.|", Said());
		// While "Locked." is shown, holding Right does not move the player.
		Level.Hold(20, KeyCode.RightArrow);
		Assert.Equal(0f, X());
	}

	[Fact]
	public void AHoldMountDropsOnReleasingInteractAndAToggleMountOnJump() {
		foreach (Mount.Type type in new[] { Mount.Type.Hold, Mount.Type.Toggle }) {
			Mount mount = null;
			Level.Load(() => {
				Level.Basic();
				mount = Program.Box("Bar", Entity.Type.Interactive, new Vector3(0f, 1f, 0f), 1f, 2f).gameObject.AddComponent<Mount>();
				mount.type = type;
			});
			// E stays held from the start, so both mount types pick the player up at once.
			Host.SetKey(KeyCode.E, true);
			Level.Frames(2);
			float[] xs = { 3f, 5f, 7f };
			for (int i = 0; i < 3; i++) {
				mount.transform.position = new Vector3(xs[i], 4f, 0f);
				Level.Frames(2);
				// The player follows the mount to x 3 for both types; at x 5 only Toggle still
				// carries it, because releasing E dropped Hold; at x 7 neither does, because the
				// one-frame jump with i = 1 dropped Toggle.
				Assert.Equal(i == 0 || (i == 1 && type == Mount.Type.Toggle), X() == xs[i]);
				Host.SetKey(KeyCode.E, false);
				Level.Hold(i, KeyCode.Space);
				Level.Frames(1);
			}
		}
	}
}
