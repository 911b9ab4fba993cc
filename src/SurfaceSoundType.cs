/*
 * Surface sound kinds SFX uses to find clip lists. None, value 0, is the default.
 */
using UnityEngine;

public enum SurfaceSoundType {
	None, Normal
}
