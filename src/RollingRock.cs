/*
 * Applies a constant angular acceleration about z on each physics step, whatever the body's mass.
 */
using UnityEngine;

public class RollingRock : MonoBehaviour {
  public float rollTorque;

  void FixedUpdate () {
    rigidbody.AddTorque (0f, 0f, rollTorque, ForceMode.Acceleration);
  }
}
