/*
 * Shuttles the object along x between minX and maxX, and on passing a bound turns back, mirrors
 * the graphics and pauses for a random time before moving again.
 */
using UnityEngine;

public class AmbientCar : MonoBehaviour {

	public GameObject graphics;
	public float speed = 10;
	public int dir;
	public float minX;
	public float maxX;
	public float delayMin;
	public float delayMax;

	private bool delaying;

	void Update () {
		if (delaying == false) {
			// Movement scales with dir's size, so a dir of 2 moves at twice speed.
			transform.position += dir * Vector3.right * Time.deltaTime * speed;
			if (dir < 0 && transform.position.x < minX) {
				dir = dir * -1;
				graphics.transform.localScale = new Vector3(-1,1,1);
				// Update skips movement until Invoke calls EndDelay by name after the delay.
				delaying = true;
				Invoke("EndDelay", Random.Range(delayMin, delayMax));
			} else if (dir > 0 && transform.position.x > maxX) {
				dir = dir * -1;
				graphics.transform.localScale = new Vector3(1,1,1);
				delaying = true;
				Invoke("EndDelay", Random.Range(delayMin, delayMax));
			}
		}
	}

	void EndDelay () {
		delaying = false;
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		// Shows the two bounds in the editor at this object's height.
		Gizmos.DrawSphere(new Vector3(minX, transform.position.y,0), 0.25f);
		Gizmos.DrawSphere(new Vector3(maxX, transform.position.y,0), 0.25f);
		Gizmos.DrawLine(new Vector3(minX, transform.position.y,0), new Vector3(maxX, transform.position.y,0));
	}
}
