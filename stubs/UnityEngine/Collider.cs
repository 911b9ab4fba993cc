// Stands in for the Unity engine: a collider; there is no physics world.
namespace UnityEngine {
	public class Collider : Component {
	}
}
