/*
 * Main registers two level builders with the host, loads the first, then turns each valid input
 * line into a set of held keys and a run of frames before printing Status. Each builder calls
 * BuildLevel, which sets up the Global hierarchy, camera, ground, player and a link through the
 * helpers Box, Child, Clip, Animation and Animate. Street then adds Mia with her dialogue,
 * animations and music. Status reads back objects these builders created, through Global and the
 * scene's WordBubble components, so it depends on a level having been built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The start: builds the levels Street and Hill in code, as their scenes would, loads Street, and
/// runs frames of 1/60 s on lines of standard input, "KEYS FRAMES", KEYS being KeyCode names joined
/// with + (or - for none). After each line it prints one status line.
/// </summary>
public static class Program {
	/// <summary>
	/// 1/60 s, about 0.0167 s, so an input line with FRAMES 60 advances one second of game time.
	/// </summary>
	public const float frameTime = 1f / 60f;

	/// <summary>
	/// Twine source for Mia. Twine.Run starts at the first passage, Start, whose two links become
	/// the choices "Tell me more" and "Bye". Lines beginning "Mia:" are matched to the Character
	/// whose GameObject is named Mia, the same name the SFX voice entry in BuildGlobal uses.
	/// </summary>
	public const string dialogue = ":: Start\nMia: Hello! Out for a walk?\nMia: The hill is past the end of the street.\n[[Tell me more|More]] [[Bye|Bye]]\n:: More\nMia: Follow the street east and keep going.\n:: Bye\nMia: See you around.\n";

	public static void Main() {
		AddLevels();
		Application.LoadLevel(0);
		// A single frame is stepped before any input is read; each line then adds its frames on
		// top of it.
		Host.Frame(frameTime);
		var held = new List<KeyCode>();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Lines that are not exactly two words, blank lines included, are skipped without
			// stepping frames or printing a status.
			if (words.Length != 2) {
				continue;
			}
			// Keys held for the previous line are released only when the next valid line arrives.
			// A line with FRAMES 0 therefore just releases them and prints the status.
			foreach (KeyCode key in held) {
				Host.SetKey(key, false);
			}
			held.Clear();
			foreach (string name in words[0].Split('+')) {
				if (name != "-") {
					// Enum.Parse is case-sensitive here and throws ArgumentException on a name
					// that is not a KeyCode, which ends the program. A KEYS word of "-" alone
					// leaves the set empty. For example, "RightArrow+LeftShift 30" holds both keys
					// for 30 frames, which is half a second.
					held.Add((KeyCode)Enum.Parse(typeof(KeyCode), name));
				}
			}
			// The count is parsed again on every pass. A negative count runs no frames, and a
			// non-number throws FormatException.
			for (int frame = 0; frame < int.Parse(words[1]); frame++) {
				foreach (KeyCode key in held) {
					// Every held key is set down again before each frame, not only before the
					// first.
					Host.SetKey(key, true);
				}
				Host.Frame(frameTime);
			}
			Console.WriteLine(Status());
		}
	}

	public static string Status() {
		Player player = Global.player;
		SpriteAnimator animator = player.GetComponent<SpriteAnimator>();
		var bubbles = new List<string>();
		foreach (WordBubble bubble in UnityEngine.Object.FindObjectsOfType(typeof(WordBubble))) {
			// Newlines in bubble text become spaces, so each status stays on one output line.
			bubbles.Add("\"" + bubble.textMesh.text.Replace("\n", " ") + "\"");
		}
		// The audio shortcut gets the AudioSource on the Music object. Its clip name is printed
		// only while it is playing; otherwise the field shows "-".
		AudioSource music = Global.music.audio;
		return string.Format("{0} player {1} onGround {2} facing {3} {4} camera {5} bubbles [{6}] music {7}",
			Application.loadedLevelName, player.transform.position, player.onGround, animator.GetFacing(), animator.currentAnimation.name,
			Global.cameraControl.GetPosition(), string.Join(", ", bubbles), music.isPlaying ? music.clip.name : "-");
	}

	public static void AddLevels() {
		Host.AddLevel("Street", () => {
			// Street's link to Hill sits at x 16 and points right, and Hill's link back sits at x
			// -10 and points left. Both lie within the ground, which spans x -20 to 20.
			BuildLevel("Hill", 16f, 1f);
			// Mia stands at x 6 in a 1 by 2 box. Twine's speaker lookup needs both her Entity type
			// Character and the GameObject name Mia.
			Character mia = Box("Mia", Entity.Type.Character, new Vector3(6f, 1f, 0f), 1f, 2f).gameObject.AddComponent<Character>();
			mia.dialogue = new TextAsset(dialogue);
			mia.interactDir = Vector3.left;
			mia.headPosition = new Vector3(0f, 1.5f, 0f);
			mia.wordBubblePosition = new Vector3(0f, 2f, 0f);
			// Mia's box has no SpriteRenderer, so Animate gives her a Sprite child for the
			// animator to draw on.
			Animate(mia.gameObject, Animation("Idle", 2, 2f, true), Animation("Talk", 2, 8f, true));
			// Only Street gets a PlayMusic component; Hill's builder adds none.
			mia.gameObject.AddComponent<PlayMusic>().clipMusic = Clip("street", 60f);
		});
		Host.AddLevel("Hill", () => {
			BuildLevel("Street", -10f, -1f);
		});
	}

	/// <summary>Global, input, camera, ground from x -20 to 20, the player and a link at linkX to the other level.</summary>
	public static void BuildLevel(string otherLevel, float linkX, float linkDirection) {
		BuildGlobal();
		BuildCamera();
		// The ground is 40 wide and 1 high, centred at y -0.5, so its top is at y 0. Its Normal
		// sound type matches the single SFX surface entry.
		Box("Ground", Entity.Type.Obstruction, new Vector3(0f, -0.5f, 0f), 40f, 1f).surfaceSoundType = SurfaceSoundType.Normal;
		BuildPlayer(new Vector3(0f, 0.5f, 0f));
		SceneLink link = Box("To " + otherLevel, Entity.Type.SceneLink, new Vector3(linkX, 1f, 0f), 2f, 2f).gameObject.AddComponent<SceneLink>();
		link.sceneName = otherLevel;
		link.direction = new Vector3(linkDirection, 0f, 0f);
	}

	public static GameObject BuildGlobal() {
		GameObject global = new GameObject("Global");
		global.AddComponent<Global>();
		Constants constants = Child(global, "Constants").AddComponent<Constants>();
		constants.moveStep = 0.1f;
		constants.slopeClimb = 0.3f;
		Child(global, "GameState").AddComponent<GameState>();
		GameObject music = Child(global, "Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>();
		Prefabs prefabs = Child(global, "Prefabs").AddComponent<Prefabs>();
		// Both prefab roots are inactive and kept across level loads. BuildGlobal runs on every
		// level build, so each load makes new ones.
		prefabs.wordBubble = BuildWordBubble();
		prefabs.blackSprite = new GameObject("BlackSprite");
		prefabs.blackSprite.AddComponent<SpriteRenderer>();
		prefabs.blackSprite.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefabs.blackSprite);
		SFX sfx = Child(global, "SFX").AddComponent<SFX>();
		// Each surface list holds one clip, so SFX.PickOne always returns that clip. Clip lengths
		// come from Clip; for example, the step clip lasts 0.1 s.
		sfx.surfaceSounds = new SFX.SurfaceSounds[] { new SFX.SurfaceSounds { type = SurfaceSoundType.Normal, footsteps = new AudioClip[] { Clip("step", 0.1f) }, jumps = new AudioClip[] { Clip("jump", 0.2f) }, lands = new AudioClip[] { Clip("land", 0.2f) } } };
		sfx.characterSounds = new SFX.CharacterSounds[] { new SFX.CharacterSounds { name = "Mia", voices = new AudioClip[] { Clip("blip", 0.05f), Clip("blop", 0.05f) } } };
		GameObject textLayer = Child(global, "TextLayer");
		// The text layer sits at y 100, apart from the level, with its own camera 10 units behind
		// it along z.
		textLayer.transform.position = new Vector3(0f, 100f, 0f);
		GameObject textCamera = Child(textLayer, "TextCamera");
		textCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		textLayer.AddComponent<TextLayer>().camera = textCamera.AddComponent<Camera>();
		Child(global, "Twine").AddComponent<Twine>();
		Input8 input = Child(global, "Input8").AddComponent<Input8>();
		input.deadZone = 0.2f;
		// "Horizontal" and "Interact" are the names Twine reads for paging choices and advancing
		// lines.
		input.axisEntries = new Input8.AxisEntry[] { Axis("Horizontal", KeyCode.LeftArrow, KeyCode.RightArrow), Axis("Vertical", KeyCode.DownArrow, KeyCode.UpArrow) };
		input.buttonEntries = new Input8.ButtonEntry[] { Button("Jump", KeyCode.Space), Button("Interact", KeyCode.E), Button("Walk", KeyCode.LeftShift), Button("Reset", KeyCode.R) };
		return global;
	}

	/// <summary>An inactive root, as the engine takes a prefab; it outlives level loads as an asset does.</summary>
	static WordBubble BuildWordBubble() {
		GameObject root = new GameObject("WordBubble");
		WordBubble bubble = root.AddComponent<WordBubble>();
		GameObject text = Child(root, "Text");
		text.AddComponent<MeshRenderer>();
		bubble.textMesh = text.AddComponent<TextMesh>();
		bubble.stem = Child(root, "Stem").transform;
		bubble.arrowPrev = Child(root, "ArrowPrev");
		bubble.arrowNext = Child(root, "ArrowNext");
		bubble.charWrap = 24;
		bubble.positionType = WordBubble.PositionType.InWorld;
		bubble.selectRectSize = new Vector3(4f, 2f, 0f);
		root.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(root);
		return bubble;
	}

	public static CameraControl BuildCamera() {
		GameObject rig = new GameObject("CameraRig");
		GameObject camera = Child(rig, "MainCamera");
		// The MainCamera tag lets Camera.main find this camera. It sits 10 units back along z from
		// the rig, which carries CameraControl.
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		CameraControl control = rig.AddComponent<CameraControl>();
		control.mainCamera = camera.AddComponent<Camera>();
		control.followSpeed = 5f;
		control.lookAhead = 1f;
		control.lookAheadSpeed = 2f;
		control.speedY = 3f;
		control.limitY = 3f;
		control.offset = new Vector3(0f, 1f, 0f);
		camera.AddComponent<ScreenFader>();
		return control;
	}

	public static Player BuildPlayer(Vector3 position) {
		Entity entity = Box("Player", Entity.Type.Player, position, 1f, 2f);
		entity.collideBox.y = 1f;
		GameObject gameObject = entity.gameObject;
		GameObject pivot = Child(gameObject, "Pivot");
		// This renderer under Pivot is created before Animate runs, so Animate finds it through
		// GetComponentInChildren and adds no second Sprite child. The animator then flips this
		// nested renderer.
		SpriteRenderer spriteRenderer = Child(pivot, "Sprite").AddComponent<SpriteRenderer>();
		// Walk sends OnWalkStep on frames 0 and 4 of its 8 frames at 12 fps, which is one step
		// every 1/3 s. Run sends OnRunStep on frames 0 and 8 of its 16 frames at 20 fps, one every
		// 0.4 s. The three Jump animations and Slide do not loop.
		Animate(gameObject, Animation("Idle", 2, 2f, true), Animation("Walk", 8, 12f, true, "OnWalkStep", 4), Animation("Run", 16, 20f, true, "OnRunStep", 8),
			Animation("Slide", 3, 12f, false), Animation("Fall", 2, 8f, true), Animation("Jump_1", 4, 12f, false), Animation("Jump_2", 4, 12f, false), Animation("Jump_3", 6, 12f, false));
		Player player = gameObject.AddComponent<Player>();
		player.pivot = pivot.transform;
		player.centerPivot = Child(gameObject, "CenterPivot").transform;
		player.spriteRenderer = spriteRenderer;
		player.interactIndicator = Child(gameObject, "InteractIndicator");
		player.interactIndicator.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		player.interactIndicator.SetActive(false);
		player.interactBox = new BoundingBox { width = 1f, height = 2f, x = 0.75f, y = 1f };
		player.walkSpeed = 4f;
		player.runSpeed = 8f;
		player.balanceSpeed = 2f;
		player.accel = 40f;
		player.friction = 40f;
		player.jump = 10f;
		player.tripleJump = 14f;
		player.gravity = 30f;
		player.terminal = -20f;
		player.pivotSpeed = 5f;
		player.jumpGrace = 0.1f;
		player.jumpBuffer = 0.1f;
		player.inputRunThreshold = 0.5f;
		player.hangThreshold = 1f;
		player.tripleJumpTime = 0.3f;
		player.momentumFriction = 10f;
		return player;
	}

	/// <summary>
	/// Only the width and height of collideBox are set here; callers such as BuildPlayer adjust its
	/// offsets afterwards.
	/// </summary>
	public static Entity Box(string name, Entity.Type type, Vector3 position, float width, float height) {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = position;
		Entity entity = gameObject.AddComponent<Entity>();
		entity.type = type;
		entity.collideBox = new BoundingBox { width = width, height = height };
		return entity;
	}

	public static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		// Setting the parent keeps the child's world position, so the local position is zeroed
		// afterwards to place the child exactly on its parent.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	public static AudioClip Clip(string name, float seconds) {
		// In mono at 44100 samples a second, 60 s gives 2,646,000 samples. The count is truncated
		// to a whole sample.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>Blank frames; every frame a multiple of messageEvery sends message.</summary>
	public static SpriteAnimator.Animation Animation(string name, int frames, float framesPerSecond, bool loop, string message = null, int messageEvery = 1) {
		var animation = new SpriteAnimator.Animation { name = name, frames = new SpriteAnimator.Frame[frames], framesPerSecond = framesPerSecond, loop = loop };
		for (int i = 0; i < frames; i++) {
			// Each frame gets an empty Sprite. For 8 frames with messageEvery 4, frames 0 and 4
			// carry the message. With the default of 1 every frame carries it, and a null message
			// means none do.
			animation.frames[i] = new SpriteAnimator.Frame { sprite = new Sprite(), message = i % messageEvery == 0 ? message : null };
		}
		return animation;
	}

	public static SpriteAnimator Animate(GameObject gameObject, params SpriteAnimator.Animation[] animations) {
		// Any renderer already under the object is reused; a Sprite child is added only when none
		// exists. Either way, the renderer exists before the animator is added.
		if (gameObject.GetComponentInChildren<SpriteRenderer>() == null) {
			Child(gameObject, "Sprite").AddComponent<SpriteRenderer>();
		}
		SpriteAnimator animator = gameObject.AddComponent<SpriteAnimator>();
		animator.animations = animations;
		return animator;
	}

	static Input8.AxisEntry Axis(string name, KeyCode negative, KeyCode positive) {
		// Empty code arrays, rather than null, leave keys as the only source. keyCodes holds the
		// negative key first and the positive key second, and Button fills its entry the same way.
		return new Input8.AxisEntry { name = name, axisCodes = new Input8.AxisCode[0], keyCodes = new KeyCode[] { negative, positive } };
	}

	static Input8.ButtonEntry Button(string name, KeyCode key) {
		return new Input8.ButtonEntry { name = name, buttonCodes = new Input8.ButtonCode[0], keyCodes = new KeyCode[] { key } };
	}
}
