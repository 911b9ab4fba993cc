/*
 * Each link registers in a static list for lookup by sceneName. Activate fades the screen out,
 * walks the player along direction and loads the target scene 0.6 seconds later, recording the
 * current scene and transition type first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneLink : MonoBehaviour
{
	public enum Type { OnCollide, PressUp, Interact }

	public string sceneName;
	public Type type;
	public Vector3 direction;

	private bool running;

	static List<SceneLink> sceneLinks = new List<SceneLink>();

	void Awake()
	{
		sceneLinks.Add(this);
	}

	void OnDestroy()
	{
		sceneLinks.Remove(this);
	}

	public static SceneLink GetBySceneName(string sceneName)
	{
		foreach (SceneLink sceneLink in sceneLinks) {
			if (sceneLink.sceneName == sceneName) {
				return sceneLink;
			}
		}
		return null;
	}

	public void Activate (Player player)
	{
		// Only the first activation counts, since Player calls Activate every frame while touching
		// an OnCollide link.
		if (running) {
			return;
		}
		running = true;
		Global.screenFader.FadeOut(0.5f);
		player.holdInput = direction;
		Invoke("LoadLevel", 0.6f);
	}

	void LoadLevel ()
	{
		Global.sceneTransition.lastScene = Application.loadedLevelName;
		Global.sceneTransition.type = SceneTransition.Type.SceneLink;
		Application.LoadLevel(sceneName);
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.position + direction);
	}
}
