using UnityEngine;

public static class Bezier {
  // Quadratic bezier
  public static float Curve (float from, float control, float to, float t) {
    return (from * (1 - t) * (1 - t)) +
           (control * 2 * (1 - t) * t) +
           (to * t * t);
  }

  // Quadratic bezier
  public static Vector3 Curve (Vector3 from, Vector3 control, Vector3 to, float t) {
    // from is a struct copy, so overwriting its components leaves the caller's vector unchanged.
    from.x = Curve (from.x, control.x, to.x, t);
    from.y = Curve (from.y, control.y, to.y, t);
    from.z = Curve (from.z, control.z, to.z, t);
    return from;
  }

  // Returns control point for a given to and from, such that the
  // resulting arc is the same size as the original
  public static Vector3 Control (Vector3 from, Vector3 to, Vector3 curve) {
    var toDirection = Vector3.Normalize (to - from);
    var t = Vector3.Dot (toDirection, curve - from);
    var support = from + (toDirection * t);
    // Reflects curve across the from-to line; e.g. from (0,0), to (2,0), curve (1,1) gives control
    // (1,2).
    return support + ((curve - support) * 2);
  }
}
