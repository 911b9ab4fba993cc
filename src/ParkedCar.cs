/*
 * Lets a car top sag and lean while the player stands on any of its top entities. Once the player
 * leaves, it tweens the top back to its stored position and rotation over resetTime.
 */
using UnityEngine;
using System.Collections;

public class ParkedCar : StateMonoBehaviour {
	public GameObject graphics;
	public Transform top;
	public Vector3 topLowerTo;
	public float topLowerSpeed;
	public float leanAmount;
	public float boingAmount;
	public float resetTime;
	public Tween.EaseType resetEase;

	public Entity[] topEntities;
	private Vector3 originalTopPosition;

	void Awake() {
		originalTopPosition = top.localPosition;
	}

	void Start() {
		SetState(Normal);
	}

	private bool IsPlayerOn() {
		foreach (var entity in topEntities) {
			if (entity == Global.player.onEntity) {
				return true;
			}
		}
		return false;
	}

	IEnumerator Normal() {
		while (true) {
			if (IsPlayerOn()) {
				SetState(Wobble);
			}
			yield return null;
		}
	}

	IEnumerator Wobble() {
		Tween.Stop(top.gameObject);
		while (true) {
			if (!IsPlayerOn()) {
				SetState(UnWobble);
			}
			// The step is a share of the remaining gap, so the top slows as it nears topLowerTo.
			// With topLowerSpeed 5 at 60 fps it covers about 8% of the gap per frame.
			top.localPosition = Vector3.MoveTowards(top.localPosition, topLowerTo, (topLowerTo - top.localPosition).magnitude * Time.deltaTime * topLowerSpeed);
			// A leanAmount of 0 keeps the top upright, and 1 points it at the player.
			top.up = ((Global.player.transform.position - transform.position).normalized * leanAmount + Vector3.up * (1f - leanAmount));
			yield return null;
		}
	}

	IEnumerator UnWobble() {
		graphics.transform.up = Vector3.up;
		Tween.RotateTo(top.gameObject, Vector3.zero, resetTime, resetEase, true);
		Tween.MoveTo(top.gameObject, originalTopPosition, resetTime, resetEase, true);
		SetState(Normal);
		yield return null;
	}
}
