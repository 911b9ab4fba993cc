using UnityEngine;
using System.Collections;

public class StateMonoBehaviour : MonoBehaviour {
	private Coroutine stateCoroutine;
	private int stateCount;

	/// <summary>
	/// Stops only the current state's coroutine. A state that sets another state during its first
	/// step is superseded by it and stopped as soon as StartCoroutine returns.
	/// </summary>
	public void SetState(System.Func<IEnumerator> state) {
		if (stateCoroutine != null) {
			StopCoroutine(stateCoroutine);
		}
		int count = ++stateCount;
		Coroutine coroutine = StartCoroutine(state());
		if (count == stateCount) {
			stateCoroutine = coroutine;
		} else {
			StopCoroutine(coroutine);
		}
	}
}
