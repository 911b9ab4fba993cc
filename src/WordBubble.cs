/*
 * Shows a speech bubble that types out its text. OpenAt parents it to the text layer, lines the
 * stem up with the speaker or places the bubble by position type, and drops the paging arrows for
 * one option or fewer. It then starts OpenEffect, which waits a frame and begins ScrollText.
 * ScrollText reveals wrapped text every 0.025 seconds, plays voice sounds and switches the speaker
 * between Talk and Idle.
 */
using UnityEngine;
using System.Collections;

public class WordBubble : MonoBehaviour {
	public string text;
	public Transform stem;
	public int charWrap;
	public TextMesh textMesh;

	public enum PositionType {
		WholeBubble, StemOnly, InWorld, Global
	}
	public PositionType positionType;
	public Vector3 offset;
	public bool centerTextMesh;
	public static Vector3 textPosition;

	public GameObject arrowPrev;
	public GameObject arrowNext;
	public Vector3 selectRectSize;
	public Vector3 selectRectCenter;
	public float arrowRadius;
	private Character character;

	public bool isScrolling {
		get;
		private set;
	}
	public bool isOpening {
		get;
		private set;
	}
	public bool isClosing {
		get;
		private set;
	}

	private void Awake() {
		textMesh.text = string.Empty;
		// A higher queue renders later, so the text draws over materials at their default queue.
		textMesh.renderer.material.renderQueue += 1000;
	}

	public void Say(string text) {
		StopAllCoroutines();
		StartCoroutine(ScrollText(text));
	}

	private IEnumerator ScrollText(string textInput) {
		isScrolling = true;
		float scrollTime = 0;
		int scrollLength = 0;

		// Make sure the TextMesh will be centered correctly
		if (centerTextMesh) {
			if (textInput.Length > charWrap) {
				textMesh.text = textInput.Substring(0, charWrap);
			} else {
				textMesh.text = textInput;
			}
			// Example: if the first charWrap characters render 4 units wide, extents.x is 2, so
			// the text starts at local x -2, centred.
			textMesh.transform.SetLocalPositionX(-textMesh.renderer.bounds.extents.x);
			textMesh.text = string.Empty;
		}

		SpriteAnimator spriteAnimator = character != null ? character.GetComponent<SpriteAnimator>() : null;
		if (spriteAnimator != null) {
			while (spriteAnimator.currentAnimation != null && spriteAnimator.currentAnimation.name == "Blink") {
				yield return null;
			}
			spriteAnimator.Play("Talk");
		}

		textMesh.text = string.Empty;
		int charSoundDelay = 0;
		int charSoundSwapDelay = Random.Range(3, 6);

		bool isBreak = false;
		string text = Util.WrapText(textInput, charWrap);
		while(scrollLength < text.Length) {
			isBreak = false;
			// At 60 fps the first frame adds about 0.017 and waits. The next reaches 0.033,
			// reveals one character and carries 0.008 over. A slow frame can reveal several
			// characters, capped at the text length.
			while(scrollTime < 0.025f) {
				scrollTime += Time.deltaTime;
				yield return null;
			}
			while(scrollTime >= 0.025f) {
				scrollTime -= 0.025f;
				scrollLength++;
				charSoundDelay--;
				if (scrollLength > text.Length) {
					scrollLength = text.Length;
				}
				if (scrollLength < text.Length) {
					if (text[scrollLength] == ' ' || text[scrollLength] == '-') {
						isBreak = true;
					}
				}
			}

			// The first revealed frame plays a sound, then one plays per five characters. With a
			// swap delay of 3, the fourth sound uses variant 1, and then a new delay of 3 to 5 is
			// drawn.
			if (character != null && charSoundDelay <= 0) {
				charSoundSwapDelay--;
				charSoundDelay = 5;
				if (charSoundSwapDelay < 0) {
					Global.sfx.PlayCharacterVoiceSound(character, 1);
					charSoundSwapDelay = Random.Range(3, 6);
				} else {
					Global.sfx.PlayCharacterVoiceSound(character, 0);
				}
			}

			textMesh.text = text.Substring(0, scrollLength);
		}
		isScrolling = false;

		if (spriteAnimator != null) {
			spriteAnimator.loop = false;
			while(spriteAnimator.playing) {
				yield return null;
			}
			spriteAnimator.Play("Idle");
		}
	}

	public void OpenAt(Vector3 position, Character character, int numOptions) {
		this.character = character;
		transform.position = Global.textLayer.transform.position;
		transform.parent = Global.textLayer.transform;
		if (stem != null) {
			// Maps the speaker's point through the main camera to the screen, then into text-layer
			// space, so the stem sits horizontally over the speaker.
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(position);
			Vector3 textLayerPoint = Global.textLayer.camera.ScreenToWorldPoint(screenPoint);
			stem.SetPositionX(textLayerPoint.x);
		}

		if (positionType == PositionType.InWorld) {
			transform.parent = null;
			transform.position = position + offset;
		} else if (positionType == PositionType.Global) {
			transform.localPosition = textPosition;
		}

		if (numOptions <= 1) {
			if (arrowPrev != null) {
				Destroy(arrowPrev);
			}
			if (arrowNext != null) {
				Destroy(arrowNext);
			}
		}
		StartCoroutine(OpenEffect());
	}

	private IEnumerator OpenEffect() {
		isOpening = true;
		yield return new WaitForSeconds(0);
		isOpening = false;
		StartCoroutine(ScrollText(text));
	}

	public void Close() {
		isClosing = true;
		Destroy(gameObject, 0);
	}

	public bool IsPointInRect(Vector3 point) {
		// Edges count as outside, and rotation and scale are ignored. For example, at the origin
		// with center (0,1) and size (4,2), x must lie in (-2,2) and y in (0,2).
		return (point.x > transform.position.x + selectRectCenter.x - selectRectSize.x / 2 &&
		        point.x < transform.position.x + selectRectCenter.x + selectRectSize.x / 2 &&
		        point.y > transform.position.y + selectRectCenter.y - selectRectSize.y / 2 &&
		        point.y < transform.position.y + selectRectCenter.y + selectRectSize.y / 2);
	}

	private void OnDrawGizmos() {
		if (arrowPrev != null) {
			Gizmos.DrawWireSphere(arrowPrev.transform.position, arrowRadius);
		}
		if (arrowNext != null) {
			Gizmos.DrawWireSphere(arrowNext.transform.position, arrowRadius);
		}

		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(selectRectCenter, selectRectSize);
	}
}
