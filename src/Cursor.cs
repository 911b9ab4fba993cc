/*
 * Moves this object every frame to the mouse's world position, after the other updates.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {
  void LateUpdate () {
    transform.position = Global.GetWorldPosition (Input.mousePosition);
  }
}
