/*
 * One-shot effect: on Start it grows from a tenth of its scale while its sprite fades to
 * transparent, then it is destroyed when both one-second tweens finish.
 */
using UnityEngine;

public class ConstellationWheelStarRing : MonoBehaviour {
  void Start () {
    float time = 1f;
    Tween.ScaleFrom (gameObject, new Vector3 (0.1f, 0.1f, 0f), time, Tween.EaseType.SineOut);
    Tween.SpriteColorTo (gameObject, new Color (1f, 1f, 1f, 0), time, Tween.EaseType.Linear);
    Destroy (gameObject, time);
  }
}
