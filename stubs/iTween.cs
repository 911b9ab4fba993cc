// Stands in for the iTween library: a small working replacement with only what Mailbox calls.
using UnityEngine;

/// <summary>
/// A punch: turns the object by amount at once, then swings it back and forth about its rest
/// rotation with shrinking swings, and leaves it exactly at rest after time.
/// </summary>
public class iTween : MonoBehaviour {
	const float swings = 3f;

	private Vector3 amount;
	private float time;
	private Quaternion rest;
	private float timer;

	public static void PunchRotation(GameObject target, Vector3 amount, float time) {
		iTween punch = target.AddComponent<iTween>();
		punch.amount = amount;
		punch.time = time;
		punch.rest = target.transform.localRotation;
		target.transform.localRotation = punch.rest * Quaternion.Euler(amount);
	}

	public static void Stop(GameObject target) {
		foreach (iTween punch in target.GetComponents<iTween>()) {
			Destroy(punch);
		}
	}

	void Update() {
		timer += Time.deltaTime;
		if (timer >= time) {
			transform.localRotation = rest;
			Destroy(this);
			return;
		}
		float t = timer / time;
		transform.localRotation = rest * Quaternion.Euler(amount * (Mathf.Cos(t * swings * 2f * Mathf.PI) * (1f - t)));
	}
}
