// Stands in for the Unity engine: resumes a coroutine once that many seconds of game time have passed.
namespace UnityEngine {
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
