// Stands in for the Unity engine: marks a field the inspector does not show.
namespace UnityEngine {
	public sealed class HideInInspector : System.Attribute {
	}
}
