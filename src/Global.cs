/*
 * Runs one persistent object whose static fields serve the rest of the game. The first instance to
 * wake survives scene loads and gathers service components from its children, and later copies
 * destroy themselves. On each scene start it re-finds per-scene objects, lets the game state set
 * up and, after a scene-link transition, places the player beside the scene link found by the
 * previous scene's name. Each frame it routes left clicks to the nearest touchable entity, and it
 * tracks the word bubbles it creates so they can all close together.
 */
using UnityEngine;
using System.Collections.Generic;

public class Global : MonoBehaviour {
	// Singletons
	public static Constants constants;
	public static GameState gameState;
	public static Prefabs prefabs;
	public static Music music;
	public static SFX sfx;
	public static TextLayer textLayer;
	public static Twine twine;
	public static SceneTransition sceneTransition;

	public static CameraControl cameraControl;
	public static ScreenFader screenFader;
	public static Player player;

	/// <summary>
	/// The first Global to wake. Every later copy compares itself against this one.
	/// </summary>
	private static Global instance;

	/// <summary>
	/// Every bubble made through CreateWordBubble, kept until CloseAllWordBubbles clears the list.
	/// </summary>
	private static List<WordBubble> wordBubbles = new List<WordBubble>();

	private void Awake() {
		if (!instance) {
			InitFirstTime();
		} else {
			Destroy(gameObject);
		}
	}

	private void Start() {
		// This check keeps a copy that lost the race in Awake from setting up the scene.
		if (instance == this) {
			InitScene();
		}
	}

	private void OnLevelWasLoaded() {
		// Start runs once per object, so scenes loaded after the first reach scene setup through
		// this callback instead.
		if (instance == this) {
			InitScene();
		}
	}

	private void InitFirstTime() {
		Debug.LogWarning("InitFirstTime");
		instance = this;

		DontDestroyOnLoad(gameObject);

		constants = GetComponentInChildren<Constants>();
		gameState = GetComponentInChildren<GameState>();
		music = GetComponentInChildren<Music>();
		prefabs = GetComponentInChildren<Prefabs>();
		screenFader = GetComponentInChildren<ScreenFader>();
		sfx = GetComponentInChildren<SFX>();
		textLayer = GetComponentInChildren<TextLayer>();
		twine = GetComponentInChildren<Twine>();

		sceneTransition = new SceneTransition();
		plane = new Plane(-Vector3.forward, Vector3.zero);
	}

	private void InitScene() {
		cameraControl = FindObjectOfType(typeof(CameraControl)) as CameraControl;
		player = FindObjectOfType(typeof(Player)) as Player;
		screenFader = FindObjectOfType(typeof(ScreenFader)) as ScreenFader;

		if (gameState) {
			gameState.InitScene();
		}

		Debug.Log("sceneTransition.type: " + sceneTransition.type);
		// Example: a link at x 10 with width 2, direction.x 1 and player width 1 gives 10 - 1 -
		// 0.5 - 0.25 = 8.25. The player stands a quarter unit clear of the link's edge, opposite
		// its direction, raised by its own height plus 0.1.
		if (sceneTransition.type == SceneTransition.Type.SceneLink) {
			SceneLink sceneLinkSpawn = SceneLink.GetBySceneName(sceneTransition.lastScene);
			if (sceneLinkSpawn != null) {
				float maxStep = 0.25f;
				float posX = sceneLinkSpawn.transform.position.x;
				posX += sceneLinkSpawn.GetComponent<Entity>().collideBox.width * -sceneLinkSpawn.direction.x * 0.5f;
				posX += player.GetComponent<Entity>().collideBox.width * 0.5f * -sceneLinkSpawn.direction.x;
				posX += -sceneLinkSpawn.direction.x * maxStep;
				float posY = sceneLinkSpawn.transform.position.y + player.GetComponent<Entity>().collideBox.height + 0.1f;
				player.transform.position = new Vector3(posX, posY, 0);

				// Cleared so later loads don't move the player again. If no link matches, both
				// fields stay set.
				sceneTransition.lastScene = string.Empty;
				sceneTransition.type = SceneTransition.Type.None;
				player.FlipTo(-sceneLinkSpawn.direction.x);
			} else {
				Debug.LogWarning("Couldn't find sceneLink named: " + sceneTransition.lastScene);
			}
		}
	}

	private static Plane plane;
	public static Vector3 GetWorldPosition(Vector2 point, Camera camera = null) {
		if (camera == null) {
			camera = Camera.main;
		}
		if (camera) {
			Ray ray = camera.ScreenPointToRay(point);
			float distance = 0;
			// Intersects the screen ray with the z = 0 plane. With no camera, or a ray that misses
			// the plane, the result is Vector3.zero.
			if (plane.Raycast(ray, out distance)) {
				Vector3 worldPoint = ray.GetPoint(distance);
				return worldPoint;
			}
		}
		return Vector3.zero;
	}

	private void Update() {
		UpdateMouse();
		UpdateDebug();
	}

	private void UpdateMouse() {
		if (Input.GetMouseButtonDown(0)) {
			Entity closestEntity = null;
			// -1 marks that nothing has matched yet. Squared distances are compared, and on a tie
			// the first entity found keeps the click.
			float closestDistance = -1;
			Vector3 mousePosition = Global.GetWorldPosition(Input.mousePosition);
			foreach (var entity in Entity.allEntities) {
				if (entity.canTouch && entity.IsPointInTouch(mousePosition)) {
					float distance = (entity.transform.position - mousePosition).sqrMagnitude;
					if (closestDistance < 0 || distance < closestDistance) {
						closestEntity = entity;
						closestDistance = distance;
					}
				}
			}
			if (closestEntity != null && closestEntity.onLeftMouseDown != null) {
				closestEntity.onLeftMouseDown();
			}
		}
	}

	private void UpdateDebug() {
		if (Application.isEditor) {
			if (Input.GetKeyDown(KeyCode.Tab)) {
				Time.timeScale = 8;
			} else if (Input.GetKeyUp(KeyCode.Tab)) {
				Time.timeScale = 1;
			}
		}
	}

	public static WordBubble CreateWordBubble(Vector3 position, string text, Character character, int numOptions) {
		return CreateWordBubble(Global.prefabs.wordBubble, position, text, character, numOptions);
	}

	public static WordBubble CreateWordBubble(WordBubble prefabWordBubble, Vector3 position, string text, Character character, int numOptions) {
		WordBubble wordBubble = (WordBubble)GameObject.Instantiate(prefabWordBubble);
		// The text is assigned after OpenAt, but OpenEffect waits a frame before reading it, so
		// the scroll still picks it up.
		wordBubble.OpenAt(position, character, numOptions);
		wordBubble.text = text;
		wordBubbles.Add(wordBubble);
		return wordBubble;
	}

	public static void CloseAllWordBubbles() {
		foreach (var wordBubble in wordBubbles) {
			wordBubble.Close();
		}
		wordBubbles.Clear();
	}
}
