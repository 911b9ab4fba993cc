/*
 * Wobbles a mailbox while the player stands on its entity. Normal polls for that, and Wobble leans
 * the graphics toward the player. UnWobble rights it with a punch rotation toward the player's
 * side and returns to Normal after 0.25 seconds.
 */
using UnityEngine;
using System.Collections;

public class Mailbox : StateMonoBehaviour {
	public GameObject graphics;

	private Entity entity;
	private SpriteAnimator spriteAnimator;

	void Awake() {
		entity = GetComponentInChildren<Entity>();
		spriteAnimator = GetComponent<SpriteAnimator>();
	}

	void Start() {
		SetState(Normal);
	}

	IEnumerator Normal() {
		while (true) {
			if (Global.player.onEntity == entity) {
				SetState(Wobble);
			}
			yield return null;
		}
	}

	IEnumerator Wobble() {
		iTween.Stop(graphics);
		spriteAnimator.Play("Wobble", false);
		while (true) {
			if (Global.player.onEntity != entity) {
				SetState(UnWobble);
			}
			// The direction is half toward the player and half up, so a player straight to the
			// side gives a 45 degree lean.
			graphics.transform.up = ((Global.player.transform.position - transform.position).normalized * 0.5f) + (Vector3.up * 0.5f);
			yield return null;
		}
	}

	IEnumerator UnWobble() {
		graphics.transform.up = Vector3.up;
		iTween.PunchRotation(graphics, new Vector3(0, 0, 25f * Mathf.Sign(Global.player.transform.position.x - transform.position.x)), 1f);
		yield return new WaitForSeconds(0.25f);
		SetState(Normal);
	}
}
