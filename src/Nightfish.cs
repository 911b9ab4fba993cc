/*
 * Moves a fish left at moveSpeed while it bobs on a sine wave around its starting height and tilts
 * with the wave. All of this runs in one coroutine state set in Awake.
 */
using UnityEngine;
using System.Collections;

public class Nightfish : StateMonoBehaviour {
	public float moveSpeed;
	public float waveSpeed;
	public float waveMagnitude;
	public float upness;
	public float waveTimerOffset;

	private float waveTimer;
	private float y;

	private void Awake() {
		y = transform.position.y;
		SetState(Normal);
	}

	private IEnumerator Normal() {
		while(true) {
			Vector3 pos = transform.position;
			pos += Vector3.left * moveSpeed * Time.deltaTime;
			pos.y = y + Mathf.Sin(waveTimer * waveSpeed + waveTimerOffset) * waveMagnitude;
			transform.position = pos;

			// The tilt peaks where the fish crosses the middle of its wave.
			float up = Mathf.Sin(waveTimer * waveSpeed + waveTimerOffset + Mathf.PI / 2) * upness;
			// With upness 0.5 at the peak, up is 0.5 and the fish leans 45 degrees right.
			transform.up = Vector3.up * (1f - up) + Vector3.right * up;

			waveTimer += Time.deltaTime;
			yield return null;
		}
	}
}
