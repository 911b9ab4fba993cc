/*
 * Scene setup hook that Global calls whenever a scene starts.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
	public void InitScene() {

	}
}
