/*
 * Holds two movement tuning values that Global fetches from its children.
 */
using UnityEngine;

public class Constants : MonoBehaviour {
	public float moveStep;
	public float slopeClimb;
}
