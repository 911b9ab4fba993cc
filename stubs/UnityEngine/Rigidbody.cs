// Stands in for the Unity engine: a rigid body; there is no physics world, so forces do nothing.
namespace UnityEngine {
	public class Rigidbody : Component {
		public void AddTorque(float x, float y, float z, ForceMode mode) { }
	}
}
