/*
 * Prefab references, including the default bubble for CreateWordBubble.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour {
	public Player player;
	public WordBubble wordBubble;
	public GameObject blackSprite;
}
