using UnityEngine;
using System.Collections.Generic;

public static class Util {
	public static void Constrain(ref float value, float min, float max) {
		value = Mathf.Clamp(value, min, max);
	}

	/// <summary>
	/// Reads "RRGGBB" as an opaque color.
	/// </summary>
	public static Color ColorFromHex(string hex) {
		float r = System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
		float g = System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
		float b = System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
		return new Color(r, g, b, 1f);
	}

	/// <summary>
	/// Breaks lines at spaces so each holds at most charWrap characters; a longer word gets a line
	/// of its own. Existing line breaks are kept.
	/// </summary>
	public static string WrapText(string text, int charWrap) {
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Split('\n')) {
			string line = null;
			foreach (string word in paragraph.Split(' ')) {
				if (line == null) {
					line = word;
				} else if (line.Length + 1 + word.Length <= charWrap) {
					line += " " + word;
				} else {
					lines.Add(line);
					line = word;
				}
			}
			lines.Add(line);
		}
		return string.Join("\n", lines.ToArray());
	}

	public static void SetPositionX(this Transform transform, float x) {
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	public static void SetLocalPositionX(this Transform transform, float x) {
		Vector3 localPosition = transform.localPosition;
		localPosition.x = x;
		transform.localPosition = localPosition;
	}

	/// <summary>
	/// Extrudes the polygon of points along direction by depth into a closed mesh. The first
	/// points.Length vertices are the front cap, the rest the back cap. Sides face outward whichever
	/// way the points wind.
	/// </summary>
	public static Mesh GenerateMeshFromPoints(Vector3[] points, Vector3 direction, float depth) {
		int n = points.Length;
		Vector3[] vertices = new Vector3[n * 2];
		Vector3 area = Vector3.zero;
		for (int i = 0; i < n; i++) {
			vertices[i] = points[i];
			vertices[i + n] = points[i] + direction * depth;
			area += Vector3.Cross(points[i], points[(i + 1) % n]);
		}

		int[] cap = Triangulate.Points(new List<Vector3>(points));
		List<int> triangles = new List<int>(cap);
		for (int i = 0; i < cap.Length; i += 3) {
			triangles.Add(cap[i] + n);
			triangles.Add(cap[i + 2] + n);
			triangles.Add(cap[i + 1] + n);
		}

		bool outward = Vector3.Dot(area, direction) > 0f;
		for (int i = 0; i < n; i++) {
			int j = (i + 1) % n;
			if (outward) {
				triangles.AddRange(new int[] { i, j, j + n, i, j + n, i + n });
			} else {
				triangles.AddRange(new int[] { i, j + n, j, i, i + n, j + n });
			}
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		return mesh;
	}
}
