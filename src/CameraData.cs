/*
 * Per-scene camera bounds; CameraControl uses the one it finds and clamps each enabled axis.
 */
using UnityEngine;

public class CameraData : MonoBehaviour {
  public bool constrainX;
  public float minX;
  public float maxX;
  public bool constrainY;
  public float minY;
  public float maxY;
}
