/*
 * Follow-camera rig that, in each LateUpdate, eases toward the player plus offset and adds
 * horizontal look-ahead from the player's movement. Height is tracked mainly from ground contact.
 * Shake, optional CameraData bounds and a sine drift are then applied. The rig holds x and y,
 * while the child mainCamera's local z is the zoom, which SetPosition and GetPosition pack into
 * the z of a single Vector3. Nothing moves while Global.player is unset.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
  /// <summary>
  /// The zoom moves linearly toward zoomTarget at this many units per second.
  /// </summary>
  const float zoomSpeed = 1f;

  public Camera mainCamera;
  public float followSpeed;
  public Vector3 offset;
  public float lookAhead;
  public float lookAheadSpeed;
  public float speedY;
  public Vector2 driftSpeed;
  public Vector2 driftOffset;
  public Vector2 driftAmount;
  public float limitY;

  /// <summary>
  /// When false, that axis stays at the value it had in Awake instead of following the target.
  /// </summary>
  public bool x = true;
  public bool y = true;

  private float shakeTimer;
  private Vector3 shake;
  private Vector3 targetPosition;
  private Vector3 originalPosition;
  private float currentLookAhead;
  private CameraData cameraData;
  private float targetY;
  private float currentY;
  private float zoomTarget;

  void Awake () {
    targetPosition = transform.position;
    currentY = transform.position.y;
    originalPosition = transform.position;

    // This may be null; every use below checks it first.
    cameraData = (CameraData)FindObjectOfType (typeof (CameraData));

    zoomTarget = mainCamera.transform.localPosition.z;
  }

  public void SetPosition (Vector3 position, float time = 0f, Tween.EaseType easeType = Tween.EaseType.Linear) {
    var cameraPosition = new Vector3 (position.x, position.y, 0f);
    var zoom = new Vector3 (0f, 0f, position.z);
    zoomTarget = position.z;
    // A zero time snaps both the rig and the zoom at once. Otherwise both tween over the same
    // duration and ease. zoomTarget is set either way, so LateUpdate keeps the zoom there
    // afterwards.
    if (time == 0) {
      transform.position = cameraPosition;
      mainCamera.transform.localPosition = zoom;
    }
    else {
      Tween.MoveTo (gameObject, cameraPosition, time, easeType);
      Tween.MoveTo (mainCamera.gameObject, zoom, time, easeType, true);
    }
  }

  public void SetPosition (Transform transform, float time = 0f, Tween.EaseType easeType = Tween.EaseType.Linear) {
    SetPosition (transform.position, time, easeType);
  }

  public Vector3 GetPosition () {
    return new Vector3 (transform.position.x, transform.position.y, mainCamera.transform.localPosition.z);
  }

  void LateUpdate () {
    if (Global.player) {
      // Do shake
      if (shakeTimer > 0f) {
        // When the timer runs out, the stored amount is reset to zero, so that a weaker later
        // Shake call is accepted again.
        shakeTimer -= Time.deltaTime;
        if (shakeTimer < 0f) {
          shake = Vector3.zero;
        }
      }

      // Stop looking ahead when we stop, or switch directions by first zeroing things out
      var target = Global.player.movingX * lookAhead;
      // The step is scaled by the remaining gap, so the value closes fast when far away and slows
      // near the target. For example, with lookAhead 2 and movingX flipping from 1 to -1, the
      // target is -2, the gap is 4, and the step is lookAheadSpeed*dt*4.
      currentLookAhead = Mathf.MoveTowards (currentLookAhead, Global.player.movingX * lookAhead, lookAheadSpeed * Time.deltaTime * Mathf.Abs (target - currentLookAhead));

      // Move horizontally
      targetPosition = Vector3.Lerp (targetPosition, Global.player.transform.position + offset, Time.deltaTime * followSpeed);

      // Smoothly move the vertical position
      Vector3 newPosition = new Vector3 (x ? targetPosition.x : originalPosition.x, y ? targetPosition.y : originalPosition.y, 0f);

      // The height target only updates while the player is grounded, so jumps don't move the
      // camera unless the player leaves the limitY band.
      if (Global.player.onGround) {
        targetY = Global.player.transform.position.y + offset.y;
      }

      // This uses the same gap-scaled easing as the look-ahead.
      currentY = Mathf.MoveTowards (currentY, targetY, speedY * Time.deltaTime * Mathf.Abs (targetY - currentY));

      if (cameraData && cameraData.constrainY) {
        Util.Constrain (ref currentY, cameraData.minY, cameraData.maxY);
      }

      newPosition.y = currentY;

      // This is a hard limit. If the player is more than limitY above or below currentY, the
      // camera snaps so the player sits exactly on the band edge, and targetY is reset. For
      // example, with limitY 3, currentY 0 and the player at 5, the result is y = 2.
      if (Global.player.transform.position.y > currentY + limitY) {
        newPosition.y = currentY = targetY = Global.player.transform.position.y - limitY;
      }
      else if (Global.player.transform.position.y < currentY - limitY) {
        newPosition.y = currentY = targetY = Global.player.transform.position.y + limitY;
      }

      // Look ahead from direction of movement
      newPosition += Vector3.right * currentLookAhead;

      newPosition += (shakeTimer > 0f) ? new Vector3 (Random.Range (-shake.x, shake.x), Random.Range (-shake.y, shake.y), Random.Range (-shake.z, shake.z)) : Vector3.zero;

      // The bounds are applied after look-ahead and shake but before drift, so drift can still
      // push the camera past them.
      if (cameraData) {
        if (cameraData.constrainX) {
          Util.Constrain (ref newPosition.x, cameraData.minX, cameraData.maxX);
        }

        if (cameraData.constrainY) {
          Util.Constrain (ref newPosition.y, cameraData.minY, cameraData.maxY);
        }
      }

      mainCamera.transform.localPosition = Vector3.MoveTowards (mainCamera.transform.localPosition, new Vector3 (0f, 0f, zoomTarget), Time.deltaTime * zoomSpeed);

      // Camera drift
      newPosition += new Vector3 (Mathf.Sin (Time.time * driftSpeed.x + driftOffset.x) * driftAmount.x, Mathf.Sin ((Time.time * driftSpeed.y) + driftOffset.y) * driftAmount.y, 0f);

      transform.position = newPosition;
    }
  }

  public void Zoom (float zoomTarget) {
    this.zoomTarget = zoomTarget;
  }

  public void Shake (Vector3 amount, float time) {
    // Only a stronger shake replaces the active one, and it restarts the timer.
    if (amount.sqrMagnitude > shake.sqrMagnitude) {
      shakeTimer = time;
      shake = amount;
    }
  }

  void OnDrawGizmosSelected () {
    Gizmos.color = Color.blue;

    // These gizmo lines mark the limitY band above and below the rig.
    Gizmos.DrawLine (transform.position + (Vector3.up * limitY) + (Vector3.left * 5f), transform.position + (Vector3.up * limitY) + (Vector3.right * 5f));
    Gizmos.DrawLine (transform.position + (Vector3.down * limitY) + (Vector3.left * 5f), transform.position + (Vector3.down * limitY) + (Vector3.right * 5f));
  }
}
