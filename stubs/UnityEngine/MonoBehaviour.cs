// Stands in for the Unity engine: a script; Host calls its messages and runs its coroutines and invokes.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null) {
				routine.done = true;
			}
		}

		public void StopAllCoroutines() {
			foreach (Coroutine coroutine in Host.coroutines) {
				if (coroutine.owner == this) {
					coroutine.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName) {
			Host.invokes.RemoveAll(invocation => invocation.owner == this && invocation.methodName == methodName);
		}
	}
}
