// Stands in for the Unity engine: holds the mesh of its object.
namespace UnityEngine {
	public class MeshFilter : Component {
		public Mesh mesh;
	}
}
