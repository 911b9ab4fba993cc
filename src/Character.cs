/*
 * Interactable scene character. Interact runs the onInteract callback if one is set, and otherwise
 * passes the dialogue text to Global.twine. The head and word-bubble positions are local offsets
 * that are converted to world space.
 */
using UnityEngine;
using System;

public class Character : MonoBehaviour {
  public TextAsset dialogue;
  public Vector3 interactDir;
  public Vector3 headPosition;
  public Vector3 wordBubblePosition;
  public Action<Player> onInteract;

  public void Interact (Player player) {
    // The callback takes priority over the dialogue; when neither is set, nothing happens.
    if (onInteract != null) {
      onInteract (player);
    }
    else if (dialogue != null) {
      Global.twine.Run (dialogue.text);
    }
  }

  public Vector3 GetHeadPosition () {
    return transform.TransformPoint (headPosition);
  }

  public Vector3 GetWordBubblePosition () {
    return transform.TransformPoint (wordBubblePosition);
  }

  void OnDrawGizmos () {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere (transform.TransformPoint (headPosition), 0.125f);

    Gizmos.color = Color.blue;
    Gizmos.DrawWireSphere (transform.TransformPoint (wordBubblePosition), 0.125f);
  }
}
