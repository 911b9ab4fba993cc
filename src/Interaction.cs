/*
 * Runs the configured commands in order when an interaction message arrives; each one, including
 * any wait, finishes before the next starts. If a dialogue asset is set, it then puts the global
 * player into its interact state and passes the dialogue text to the global twine runner.
 */
using UnityEngine;
using System.Collections;

public class Interaction : MonoBehaviour {

	public TextAsset dialogue;
	public Command[] commands;

	public void OnInteract(Player player) {
		StartCoroutine(Execute());
	}

	private IEnumerator Execute() {
		foreach (Command command in commands) {
			yield return StartCoroutine(command.Execute());
		}

		if (dialogue != null) {
			Global.player.SetState(Global.player.Interact);
			Global.twine.Run(dialogue.text);
		}
	}
}

[System.Serializable]
public class Command {
	public enum Type {
		None = 0,
		Activate,
		Deactivate,
		Toggle,
		SendMessage,
		Wait,
		SFX
	}

	public Type type;
	public string data;
	public GameObject target;

	public IEnumerator Execute() {
		switch (type) {
		case Type.Activate:
			target.SetActive(true);
			break;
		case Type.Deactivate:
			target.SetActive(false);
			break;
		case Type.Toggle:
			target.SetActive(!target.activeSelf);
			break;
		case Type.SendMessage:
			target.SendMessage(data);
			break;
		case Type.Wait:
			// data must parse as a float number of seconds, or float.Parse throws.
			yield return new WaitForSeconds(float.Parse(data));
			break;
		case Type.SFX:
			break;
		}
	}
}
