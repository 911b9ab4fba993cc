/*
 * Holds an offset, a setOffset flag and a z value defaulting to -9.
 */
using UnityEngine;

public class Zoom : MonoBehaviour {
	public bool setOffset;
	public Vector3 offset;
	public float z = -9;
}
