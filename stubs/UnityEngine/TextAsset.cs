// Stands in for the Unity engine: a text file of the project.
namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
