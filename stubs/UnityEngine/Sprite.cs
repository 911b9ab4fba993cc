// Stands in for the Unity engine: a sprite; missing art stays blank.
namespace UnityEngine {
	public class Sprite : Object {
	}
}
