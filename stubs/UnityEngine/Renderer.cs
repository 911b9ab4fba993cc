// Stands in for the Unity engine: a renderer that keeps its state; nothing is drawn.
namespace UnityEngine {
	public class Renderer : Component {
		Material ownMaterial;
		public int sortingOrder;

		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material(Shader.Find("Default"))); }
			set { ownMaterial = value; }
		}

		/// <summary>Nothing is drawn, so the bounds are an empty box at the object.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
