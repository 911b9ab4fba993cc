// Stands in for the Unity engine: a sprite renderer that keeps its sprite and colour; nothing is drawn.
namespace UnityEngine {
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
}
