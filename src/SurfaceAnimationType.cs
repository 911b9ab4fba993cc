/*
 * Four surface animation kinds. None is 0, so an unset field holds it.
 */
using UnityEngine;

public enum SurfaceAnimationType {
	None, Normal, Balance, Bounce
}
