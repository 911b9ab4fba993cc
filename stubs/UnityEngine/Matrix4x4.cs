// Stands in for the Unity engine: a transform's matrix, kept as its axes and origin; only handed to Gizmos.
namespace UnityEngine {
	public struct Matrix4x4 {
		public Vector3 right, up, forward, origin;
	}
}
