// Stands in for the Unity engine: a running coroutine; yielding one waits until it ends.
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingFor;
		internal int frame;
		internal float resumeTime;
	}
}
