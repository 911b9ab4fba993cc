// Stands in for the Unity engine: a mesh collider; there is no physics world.
namespace UnityEngine {
	public class MeshCollider : Collider {
	}
}
