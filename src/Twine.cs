using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays a story in Twine's plain-text form one line at a time in word bubbles, and frees the
/// player with InteractComplete when it ends.
/// </summary>
public class Twine : MonoBehaviour {
	private Dictionary<string, string> passages = new Dictionary<string, string>();
	private Coroutine running;

	/// <summary>
	/// Passages are headed by ":: Name", optionally followed by [tags] or {metadata}, which are
	/// ignored. Text before the first header is ignored, and a repeated name keeps the first passage.
	/// </summary>
	public void Run(string source) {
		passages.Clear();
		string first = null;
		string name = null;
		foreach (string line in source.Split('\n')) {
			if (line.StartsWith("::")) {
				name = line.Substring(2).Trim();
				int tags = name.IndexOfAny(new char[] { '[', '{' });
				if (tags > 0) {
					name = name.Substring(0, tags).Trim();
				}
				if (first == null) {
					first = name;
				}
				if (passages.ContainsKey(name)) {
					name = null;
				} else {
					passages[name] = string.Empty;
				}
			} else if (name != null) {
				passages[name] += line + "\n";
			}
		}
		Begin(first != null ? passages[first] : null);
	}

	public void RunText(string text) {
		passages.Clear();
		Begin(text);
	}

	private void Begin(string body) {
		if (running != null) {
			StopCoroutine(running);
			Global.CloseAllWordBubbles();
		}
		running = StartCoroutine(Play(body));
	}

	private IEnumerator Play(string body) {
		// Waits a frame so a story started from a Start call sees Global.player set.
		yield return null;
		while (body != null) {
			List<string> labels = new List<string>();
			List<string> targets = new List<string>();
			foreach (string line in Parse(body, labels, targets)) {
				Character character = null;
				string words = line;
				int colon = line.IndexOf(':');
				if (colon > 0) {
					character = FindCharacter(line.Substring(0, colon).Trim());
					if (character != null) {
						words = line.Substring(colon + 1).Trim();
					}
				}
				if (words.Length == 0) {
					continue;
				}
				Vector3 position = character != null ? character.GetWordBubblePosition() : Global.player.transform.position;
				WordBubble bubble = Global.CreateWordBubble(position, words, character, 1);
				do {
					yield return null;
				} while (!IsDone(bubble) || !(Input8.GetButtonDown("Interact") || IsClicked(bubble)));
				Global.CloseAllWordBubbles();
			}
			body = null;
			if (labels.Count > 0) {
				int choice = 0;
				float lastAxis = Input8.GetAxis("Horizontal");
				WordBubble bubble = Global.CreateWordBubble(Global.player.transform.position, labels[0], null, labels.Count);
				while (true) {
					yield return null;
					// Say stops the bubble's coroutines, so paging waits until the bubble has opened.
					if (bubble.isOpening) {
						continue;
					}
					float axis = Input8.GetAxis("Horizontal");
					if (axis != 0 && lastAxis == 0) {
						choice = (choice + (axis > 0 ? 1 : labels.Count - 1)) % labels.Count;
						bubble.Say(labels[choice]);
					}
					lastAxis = axis;
					if (Input8.GetButtonDown("Interact")) {
						break;
					}
				}
				Global.CloseAllWordBubbles();
				if (!passages.TryGetValue(targets[choice], out body)) {
					Debug.LogWarning("Twine: no passage named " + targets[choice]);
				}
			}
		}
		Global.CloseAllWordBubbles();
		yield return null;
		Global.player.InteractComplete();
		running = null;
	}

	/// <summary>
	/// Returns the passage's non-blank lines with every [[Label]] or [[Label|Passage]] taken out and
	/// collected into labels and targets, in order.
	/// </summary>
	private List<string> Parse(string body, List<string> labels, List<string> targets) {
		List<string> lines = new List<string>();
		foreach (string rawLine in body.Split('\n')) {
			string line = rawLine;
			int start;
			int end;
			while ((start = line.IndexOf("[[")) >= 0 && (end = line.IndexOf("]]", start)) >= 0) {
				string link = line.Substring(start + 2, end - start - 2);
				int bar = link.IndexOf('|');
				labels.Add((bar < 0 ? link : link.Substring(0, bar)).Trim());
				targets.Add(link.Substring(bar + 1).Trim());
				line = line.Remove(start, end + 2 - start);
			}
			line = line.Trim();
			if (line.Length > 0) {
				lines.Add(line);
			}
		}
		return lines;
	}

	private Character FindCharacter(string name) {
		foreach (Entity entity in Entity.allEntities) {
			if (entity.type == Entity.Type.Character && entity.gameObject.name == name) {
				Character character = entity.GetComponent<Character>();
				if (character != null) {
					return character;
				}
			}
		}
		return null;
	}

	private bool IsDone(WordBubble bubble) {
		return !bubble.isOpening && !bubble.isScrolling;
	}

	private bool IsClicked(WordBubble bubble) {
		return Input.GetMouseButtonDown(0) && bubble.IsPointInRect(Global.GetWorldPosition(Input.mousePosition, bubble.positionType == WordBubble.PositionType.InWorld ? null : Global.textLayer.camera));
	}
}
