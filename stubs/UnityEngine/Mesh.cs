// Stands in for the Unity engine: a mesh that keeps its data; nothing is drawn.
namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];

		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Optimize() { }
	}
}
