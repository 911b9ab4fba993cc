/*
 * Holds the camera WordBubble uses to place bubble stems.
 */
using UnityEngine;

public class TextLayer : MonoBehaviour {
	public Camera camera;
}
