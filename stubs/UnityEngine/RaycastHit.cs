// Stands in for the Unity engine: what a physics query hit.
namespace UnityEngine {
	public struct RaycastHit {
		public Collider collider;
		public Vector3 normal;
		public Vector3 point;
	}
}
