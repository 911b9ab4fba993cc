/*
 * Holds a title object reference; Start does nothing.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	public GameObject title;

	void Start () {
	
	}
}
