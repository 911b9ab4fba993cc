/*
 * Axis-aligned 2D box that follows an attached transform, shifted by the x and y offsets, and is
 * used for point-containment and overlap tests and drawn as a wire gizmo. Every edge is recomputed
 * from the transform's current position on each access, so transform must be assigned before any
 * edge, IsPointIn or Collide call.
 */
using UnityEngine;
using System;

[Serializable]
public class BoundingBox {
  public float width;
  public float height;
  public float x;
  public float y;

  [HideInInspector]
  public Transform transform;

  public void DrawGizmos (Vector3 position) {
    Gizmos.DrawWireCube (position + new Vector3 (x, y, 0f), new Vector3 (width, height, 0f));
  }

  public bool IsPointIn (Vector3 point) {
    // The comparisons are strict, so a point lying exactly on an edge counts as outside.
    return (point.x > Left && point.x < Right && point.y < Top && point.y > Bottom);
  }

  public float Top {
    get {
      return transform.position.y + (height / 2) + y;
    }
  }

  public float Bottom {
    get {
      return transform.position.y - (height / 2) + y;
    }
  }

  public float Left {
    get {
      return transform.position.x - (width / 2) + x;
    }
  }

  public float Right {
    get {
      return transform.position.x + (width / 2) + x;
    }
  }

  public bool Collide (BoundingBox bb) {
    // A box with zero or negative width or height never collides. Boxes that only touch edges do
    // count as a hit, since only strict separation is rejected.
    if (bb.width > 0 && bb.height > 0 && width > 0 && height > 0) {
      return !(Left > bb.Right || Right < bb.Left || Top < bb.Bottom || Bottom > bb.Top);
    }

    return false;
  }
}
