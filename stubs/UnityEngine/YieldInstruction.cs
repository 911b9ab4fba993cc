// Stands in for the Unity engine: what a coroutine may yield besides null.
namespace UnityEngine {
	public class YieldInstruction {
	}
}
