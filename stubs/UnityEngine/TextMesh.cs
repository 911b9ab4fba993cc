// Stands in for the Unity engine: text in the world, kept as a string; nothing is drawn.
namespace UnityEngine {
	public class TextMesh : Component {
		public string text;
	}
}
