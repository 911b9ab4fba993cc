/*
 * Tints the sprite by type in Awake, one hex colour for each type, and puts the object back at its
 * starting position every frame.
 */
using UnityEngine;

public class Firefly : MonoBehaviour {
	public enum Type {
		Firefly, Murderfly
	}
	public Type type;
	public SpriteRenderer spriteRenderer;
	private Vector3 originalPosition;

	void Awake() {
		originalPosition = transform.position;
		if (type == Type.Firefly) {
			spriteRenderer.color = Util.ColorFromHex("F7AC0B");
		} else if (type == Type.Murderfly) {
			spriteRenderer.color = Util.ColorFromHex("F22F09");
		}
	}

	void Update() {
		transform.position = originalPosition;
	}
}
