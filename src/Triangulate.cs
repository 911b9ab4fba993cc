/*
 * Ear-clipping triangulation of a simple polygon in the xy plane, ignoring z, that returns vertex
 * indices in triples. Points uses Area's sign to order the vertices counter-clockwise. It then
 * repeatedly finds a convex corner that no other remaining vertex lies inside (Snip and
 * InsideTriangle), emits that corner as a triangle and removes its middle vertex.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Triangulate {
  //https://codereview.stackexchange.com/questions/81350/calculate-triangles-of-complex-shape
  public static int[] Points (List<Vector3> points) {
    List<int> indicies = new List<int>();

    int n = points.Count;
    // Fewer than three points yield an empty array.
    if (n < 3) return indicies.ToArray();

    int [] V = new int [n];
    // A positive signed area means the input is counter-clockwise; otherwise the index order is
    // reversed, so V is always counter-clockwise.
    if (Area (points) > 0) {
      for (int v = 0; v < n; v++) {
        V[v] = v;
      }
    }
    else {
      for (int v = 0; v < n; v++) {
        V[v] = (n - 1) - v;
      }
    }

    int nv = n;

    // If 2*nv attempts in a row find no ear, as with degenerate or self-intersecting input, the
    // triangles found so far are returned.
    int count = 2 * nv;

    for (int v = nv - 1; nv > 2;) {
      if ((count--) <= 0) {
        return indicies.ToArray();
      }

      // u, v and w are consecutive positions in V, wrapping around to 0.
      int u = v;
      if (nv <= u) u = 0;
      v = u + 1;
      if (nv <= v) v = 0;
      int w = v + 1;
      if (nv <= w) w = 0;

      if (Snip (points, u, v, w, nv, V)) {
        int a, b, c, s, t;

        a = V[u];
        b = V[v];
        c = V[w];

        indicies.Add(a);
        indicies.Add(b);
        indicies.Add(c);

        // The ear tip at v is removed by shifting the later entries one place left.
        for (s = v, t = v + 1; t < nv; s++, t++) {
          V[s] = V[t];
        }
        nv--;

        count = 2 * nv;
      }
    }

    // Reversing the whole list also flips each triangle's winding relative to the
    // counter-clockwise order used while clipping.
    indicies.Reverse();
    return indicies.ToArray();
  }

  private static float Area (List<Vector3> points) {
    int n = points.Count;
    float A = 0.0f;

    // This is the shoelace formula; p trails q by one, starting with the edge from the last point
    // to the first. For the unit square (0,0),(1,0),(1,1),(0,1) the sum is 2, giving an area of 1.
    for (int p = n - 1, q = 0; q < n; p = q++) {
      Vector3 pval = points [p];
      Vector3 qval = points [q];
      A += pval.x * qval.y - qval.x * pval.y;
    }
    return (A * 0.5f);
  }

  private static bool Snip (List<Vector3> points, int u, int v, int w, int n, int[] V) {
    int p;
    Vector3 A = points [V[u]];
    Vector3 B = points [V[v]];
    Vector3 C = points [V[w]];

    // This is the cross product of AB and AC. A value below float.Epsilon means a reflex or
    // collinear corner, which is not an ear.
    if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x)))) {
      return false;
    }

    for (p = 0; p < n; p++) {
      if ((p == u) || (p == v) || (p == w)) continue;
      Vector3 P = points [V[p]];
      if (InsideTriangle (A, B, C, P)) return false;
    }
    return true;
  }

  /// <summary>
  /// The Vector3 arguments convert implicitly to Vector2, dropping z.
  /// </summary>
  private static bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
    float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
    float cCROSSap, bCROSScp, aCROSSbp;

    ax = C.x - B.x; ay = C.y - B.y;
    bx = A.x - C.x; by = A.y - C.y;
    cx = B.x - A.x; cy = B.y - A.y;
    apx = P.x - A.x; apy = P.y - A.y;
    bpx = P.x - B.x; bpy = P.y - B.y;
    cpx = P.x - C.x; cpy = P.y - C.y;

    aCROSSbp = ax * bpy - ay * bpx;
    cCROSSap = cx * apy - cy * apx;
    bCROSScp = bx * cpy - by * cpx;

    // All three edge cross products must be non-negative, so a point on an edge counts as inside
    // and blocks the ear.
    return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
  }
}
