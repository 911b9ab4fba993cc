/*
 * Keeps the latest string passed to SetText in a private field.
 */
using UnityEngine;

public class SpriteText : MonoBehaviour {
	private string text;

	public void SetText(string text) {
		this.text = text;
	}
}
