/*
 * Drives a platformer player as coroutine states passed to SetState. Normal handles walking,
 * running, jumping and interaction each frame, and Crouch, Mounted, InteractWithCharacter,
 * Interact and Cutscene replace it until they or calls such as InteractComplete switch back.
 * Horizontal speed lives in speedX and moves through Entity.MoveX. Vertical speed lives in speedY
 * and moves through UpdateFall and Entity.MoveY, whose callback OnCollideY is the only place
 * onGround becomes true. Jump timers, the triple-jump chain and the platform-following offset are
 * fields shared across frames and states.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Top level class for controlling the player.
/// </summary>
public class Player : StateMonoBehaviour
{
	/// <summary>
	/// Down must be held on the ground for longer than this many seconds before Normal switches to
	/// Crouch, so a brief tap does not crouch.
	/// </summary>
	const float crouchHoldTime = 0.05f;

	public Transform pivot;
	public Transform centerPivot;
	public GameObject interactIndicator;
	public float walkSpeed;
	public float runSpeed;
	public float balanceSpeed;
	public float accel;
	public float friction;
	public float jump;
	public float tripleJump;
	public float gravity;
	public float terminal;
	public SpriteRenderer spriteRenderer;
	public float pivotSpeed;
	/// <summary>
	/// Seconds after leaving the ground without jumping during which Jump still succeeds.
	/// </summary>
	public float jumpGrace;
	/// <summary>
	/// Seconds a jump press that could not jump is remembered; landing inside that time jumps at
	/// once.
	/// </summary>
	public float jumpBuffer;
	public float inputRunThreshold;
	public float hangThreshold;
	public float hangGravityMultiplier;
	/// <summary>
	/// When non-zero, this replaces stick input in Normal; SceneLink sets it to its direction so
	/// the player keeps walking during the exit fade.
	/// </summary>
	public Vector3 holdInput;
	public BoundingBox interactBox;
	public float tripleJumpTime;
	public float momentumFriction;

	private SpriteAnimator spriteAnimator;
	private Entity entity;
	private float speedX;
	private float speedY;
	private int layerMaskObstruction;
	
	private float jumpGraceTimer;
	private bool jumping;
	private LayerData layerData;
	private float jumpBufferTimer;
	/// <summary>
	/// Counts down the chain window; -1 marks a reset chain, and landing then sets it to 0 rather
	/// than reopening the window.
	/// </summary>
	private float tripleJumpTimer;
	private int jumpCounter;
	private float tripleJumpDir;
	private Vector3 interactIndicatorOffset;
	private int slidingTo;
	private bool interactIndicatorOn;
	private Mount mount;
	private bool forceJump;
	private bool bounceJump;
	private float crouchHoldTimer;
	private float fallDistance;
	private Character character;
	private int soundFrame;

	private bool running;

	private SurfaceAnimationType surfaceAnimationType;
	private SurfaceSoundType surfaceSoundType;

	private bool wasOnGround;
	private bool wasCrouchInput;
	private float lastJumpDir;
	private float targetSpriteZ;

	private Vector3 momentum;
	private Transform lastObstruction;
	private Vector3 lastObstructionPosition;
	private Vector3 lastObstructionLocalPosition;

	public float movingX { get; private set; }
	public Entity onEntity { get; private set; }
	public bool onGround { get; private set; }

	void Awake ()
	{
		entity = gameObject.GetComponent<Entity> ();
		spriteAnimator = gameObject.GetComponent<SpriteAnimator> ();
		layerMaskObstruction = 1 << LayerMask.NameToLayer ("Obstruction");
		layerData = FindObjectOfType (typeof(LayerData)) as LayerData;
		interactBox.transform = transform;
		interactIndicatorOffset = interactIndicator.transform.localPosition;
	}

	void Start ()
	{
		SetState (Normal);
		SnapToFloor ();
	}

	/// <summary>
	/// Steps the entity down 0.01 units at a time until MoveY returns true. If more than 2 units
	/// (about 200 steps) pass first, the starting height is restored.
	/// </summary>
	void SnapToFloor ()
	{
		float maxDist = 2f;
		float initialY = transform.position.y;
		float amt = 0.01f;
		float dist = 0f;
		bool foundGround = true;

		while (!entity.MoveY(-amt)) {
			dist += amt;
			if (dist > maxDist) {
				foundGround = false;
				break;
			}
		}

		if (!foundGround) {
			transform.position = new Vector3(transform.position.x, initialY, 0f);
		}
	}

	public void FlipTo (float direction)
	{
		spriteAnimator.FlipTo (direction);
	}

	IEnumerator Normal ()
	{
		bool wasOnGround = false;
		speedX = 0f;
		spriteAnimator.Play ("Idle");
		Vector3 onNormal = Vector3.up;

		while (true) {
			Transform obstruction = null;
			RaycastHit hit;
			// A 0.1-radius sphere cast starts half a unit above the pivot and reaches half a unit
			// below it, finding the obstruction underfoot and its normal.
			if (Physics.SphereCast(pivot.position + Vector3.up * 0.5f, 0.1f, Vector3.down, out hit, 1f, layerMaskObstruction)) {
				obstruction = hit.collider.transform;
				onNormal = hit.normal;
			} else {
				onNormal = Vector3.up;
			}

			// For platform following, the stored local point is taken after all of last frame's
			// movement, so its drift in world space is only the obstruction's own motion. For
			// example, a platform that moved 0.1 right carries the player 0.1 right.
			if (obstruction != null && lastObstruction == obstruction) {
				Vector3 diff = obstruction.TransformPoint(lastObstructionLocalPosition) - transform.position;
				entity.Move(diff, null, OnCollideY);
			}
			

			lastObstruction = obstruction;
			if (lastObstruction != null) {
				lastObstructionPosition = lastObstruction.position;
			}

			if (tripleJumpTimer > 0f) {
				tripleJumpTimer -= Time.deltaTime;
			}

			if (jumpBufferTimer > 0f) {
				jumpBufferTimer -= Time.deltaTime;
				if (jumpBufferTimer < 0f) {
					jumpBufferTimer = 0f;
					ResetTripleJump ();
				}
			}

			if (jumpGraceTimer > 0f) {
				jumpGraceTimer -= Time.deltaTime;
			}
			
			surfaceAnimationType = SurfaceAnimationType.Normal;
			surfaceSoundType = SurfaceSoundType.Normal;

			Entity collidedEntity = null;
			// Probes one moveStep below the feet; the entity found there supplies this frame's
			// surface animation and footstep sound types.
			entity.CollideEntityAndObstructions(transform.position, transform.position + Vector3.up * -Global.constants.moveStep, ref collidedEntity);
			onEntity = collidedEntity;

			if (forceJump) {
				ForceJump ();
				forceJump = false;
			}

			if (bounceJump) {
				ResetTripleJump ();
				if (jumpBufferTimer > 0f) {
					ForceJump (tripleJump);
				} else {
					ForceJump ();
				}
				bounceJump = false;
			}

			if (!onGround) {
				running = false;
			}
			
			if (Input.GetKeyDown(KeyCode.F)) {
				ForceJump();
			}

			string idleAnimation = "Idle";
			string walkAnimation = "Walk";

			if (collidedEntity != null) {
				surfaceAnimationType = collidedEntity.surfaceAnimationType;
				surfaceSoundType = collidedEntity.surfaceSoundType;
				if (collidedEntity.surfaceAnimationType == SurfaceAnimationType.Balance) {
					idleAnimation = "BalanceIdle";
					walkAnimation = "BalanceWalk";
				}
			}

			// Outside a jump, standing clears the grace timer and the first frame off the ground
			// opens it, so stepping off a ledge still allows a late Jump. Landing with a press
			// still buffered jumps immediately.
			if (!jumping) {
				if (onGround) {
					jumpGraceTimer = 0f;
				}
				else if (!onGround && wasOnGround) {
					jumpGraceTimer = jumpGrace;
				}

				if (onGround && !wasOnGround && jumpBufferTimer > 0f) {
					Jump();
				}
			}

			wasOnGround = onGround;

			Vector3 targetNormal = Vector3.up;
			// A short 0.08 ray picks the normal the pivot tilts toward; an entity with useNormal
			// false keeps it upright.
			if (Physics.Raycast(pivot.position, Vector3.down, out hit, 0.08f, layerMaskObstruction)) {
				Entity normalsEntity = hit.collider.GetComponent<Entity>();
				if (normalsEntity == null || normalsEntity.useNormal) {
					targetNormal = hit.normal;
				}
			}

			Vector3 move = new Vector3(Input8.GetAxisRaw("Horizontal"), Input8.GetAxisRaw("Vertical"));

			if (tripleJumpDir != 0f && Mathf.Sign(move.x) != tripleJumpDir) {
				ResetTripleJump ();
			}

			if (holdInput != Vector3.zero) {
				move = holdInput;
			}

			movingX = move.x == 0f ? movingX : Mathf.Sign (move.x);

			if (move.y < -0.9f) {
				if (onGround) {
					if (surfaceAnimationType != SurfaceAnimationType.Balance) {
						// wasCrouchInput stays true until down is released, so holding down after
						// leaving Crouch does not re-enter it; the break ends this coroutine after
						// SetState.
						if (!wasCrouchInput) {
							crouchHoldTimer += Time.deltaTime;
							if (crouchHoldTimer > crouchHoldTime) {
								crouchHoldTimer = 0f;
								wasCrouchInput = true;
								SetState(Crouch);
								break;
							}
						}
					}
					else {
						// On a balance surface, down plus Jump drops through one-way floors.
						// ignoreOneWay also skips the jump check further down this frame and is
						// cleared at the frame's end.
						if (Input8.GetButtonDown ("Jump")) {
							wasCrouchInput = true;
							entity.ignoreOneWay = true;
						}
					}
				}
			}
			else {
				crouchHoldTimer = 0f;
				wasCrouchInput = false;
			}
			
			// A running turnaround on the ground starts one Slide toward the new direction;
			// slidingTo keeps it from restarting each frame and is applied as the facing once
			// Slide stops.
			if (running && onGround && move.x != 0f && Mathf.Sign(move.x) != spriteAnimator.GetFacing() && slidingTo != (int)Mathf.Sign(move.x)) {
				slidingTo = (int)Mathf.Sign(move.x);
				spriteAnimator.ForcePlay("Slide", false);
			}

			if (move.x != 0f) {
				// Speed builds by accel per second and is then clamped. For example, accel 40 with
				// 0.02 s frames adds 0.8 per frame.
				speedX += Mathf.Sign(move.x) * accel * Time.deltaTime;

				bool ran = false;
				if (!Input8.GetButton("Walk") && surfaceAnimationType != SurfaceAnimationType.Balance) {
					// Running needs the stick past inputRunThreshold, or a slide in progress, with
					// Walk not held and the surface not Balance. Otherwise the walk or balance
					// limit applies.
					if (Mathf.Abs (move.x) > inputRunThreshold || slidingTo != 0) {
						running = true;
						Util.Constrain(ref speedX, -runSpeed, runSpeed);
						if (onGround && !spriteAnimator.IsPlaying("Slide")) {
							spriteAnimator.SlipPlay("Run", 13, walkAnimation);
						}
						if (onGround && !spriteAnimator.IsPlaying("Slide")) {
							spriteAnimator.FlipTo(move.x);
						}
						entity.MoveX(Time.deltaTime * speedX);
						ran = true;
					}
				}
				if (!ran) {
					if (surfaceAnimationType == SurfaceAnimationType.Balance) {
						Util.Constrain(ref speedX, -balanceSpeed, balanceSpeed);
					}
					else {
						Util.Constrain(ref speedX, -walkSpeed, walkSpeed);
					}
					if (onGround && !spriteAnimator.IsPlaying("Slide")) {
						spriteAnimator.SlipPlay(walkAnimation, 0, "Run");
					}
					if (onGround && !spriteAnimator.IsPlaying("Slide")) {
						spriteAnimator.FlipTo(move.x);
					}
					entity.MoveX(Time.deltaTime * speedX);
				}
			} else {
				speedX = Mathf.MoveTowards(speedX, 0f, Time.deltaTime * friction);
				if (speedX != 0f) {
					spriteAnimator.FlipTo(speedX);
					entity.MoveX(Time.deltaTime * speedX);
				}

				if (onGround && speedX == 0f) {
					running = false;
					spriteAnimator.Play(idleAnimation);
				}
			}

			if (!spriteAnimator.IsPlaying ("Slide") && slidingTo != 0) {
				spriteAnimator.FlipTo(slidingTo);
				slidingTo = 0;
			}

			if (!onGround && !jumping && fallDistance > 0.4f) {
				spriteAnimator.Play("Fall");
			}

			// A press that cannot jump now is buffered for jumpBuffer seconds and picked up on
			// landing.
			if (!entity.ignoreOneWay && Input8.GetButtonDown("Jump") && !Jump()) {
				jumpBufferTimer = jumpBuffer;
			}

			if (momentum != Vector3.zero) {
				Debug.LogWarning("momentum: " + momentum);
				// Momentum moves the player and decays linearly. For example, 10 units per second
				// with momentumFriction 20 fades out in half a second.
				entity.Move (momentum * Time.deltaTime, null, OnCollideY);
				momentum = Vector3.MoveTowards (momentum, Vector3.zero, Time.deltaTime * momentumFriction);
			}

			pivot.up = Vector3.MoveTowards(pivot.up, targetNormal, pivotSpeed * Time.deltaTime);

			UpdateFall ();
			UpdateLayerData();
			UpdateZoom();
			UpdateInteract();
			UpdateSceneLink();
			UpdateDebug();

			if (lastObstruction != null) {
				lastObstructionLocalPosition = lastObstruction.InverseTransformPoint(transform.position);
			}

			entity.ignoreOneWay = false;
			yield return null;
		}
	}

	void OnWalkStep ()
	{
		Global.sfx.PlaySurfaceFootstep (surfaceSoundType, transform.position, 0.5f);
	}

	void OnRunStep ()
	{
		Global.sfx.PlaySurfaceFootstep (surfaceSoundType, transform.position, 1f);
	}

	/// <summary>
	/// Squashes the pivot to three-quarter height until down is released. Jump on the ground sets
	/// ignoreOneWay before returning to Normal, dropping through one-way floors, and after a break
	/// the scale tween back runs in the same step.
	/// </summary>
	IEnumerator Crouch ()
	{
		spriteAnimator.ForcePlay("Idle");
		float tweenTime = 0.25f;
		Tween.ScaleTo(pivot.gameObject, new Vector3(1f, 0.75f, 1f), tweenTime, Tween.EaseType.BackOut);

		while (true) {
			Vector2 move = new Vector3(Input8.GetAxis("Horizontal"), Input8.GetAxisRaw("Vertical"));
			if (move.y >= 0f) {
				SetState(Normal);
				break;
			}
			
			if (onGround && Input8.GetButtonDown("Jump")) {
				entity.ignoreOneWay = true;
				SetState(Normal);
				break;
			}

			UpdateFall();
			UpdateSceneLink();
			UpdateDebug();

			yield return null;
		}

		Tween.Stop(pivot.gameObject);
		Tween.ScaleTo(pivot.gameObject, Vector3.one, tweenTime, Tween.EaseType.BackOut);
	}

	IEnumerator Cutscene ()
	{
		while (true) {
			yield return null;
		}
	}

	public IEnumerator Interact()
	{
		interactIndicatorOn = false;
		spriteAnimator.Play("Idle");
		while (true) {
			yield return null;
		}
	}

	/// <summary>
	/// Waits until grounded, applying gravity, then for characters with an interactDir walks to
	/// 1.75 units from the character on the player's current side before calling its Interact. It
	/// relies on the character field left by the UpdateInteract that chose this state, which is not
	/// run here.
	/// </summary>
	IEnumerator InteractWithCharacter()
	{
		interactIndicatorOn = false;
		while (!onGround) {
			UpdateFall();
			yield return null;
		}
		
		if (character.interactDir != Vector3.zero) {
			Vector3 diff = transform.position - character.transform.position;
			// For example, with the character at x 5 and the player at x 4, diff.x is -1 and
			// targetX is 3.25, so the player walks left until below it.
			float targetX = character.transform.position.x + Mathf.Sign(diff.x) * 1.75f;
			spriteAnimator.FlipTo(targetX - transform.position.x);
			spriteAnimator.Play("Walk");
			while (true) {
				if (diff.x < 0f) {
					if (transform.position.x < targetX) {
						break;
					}
				}
				if (diff.x > 0f) {
					if (transform.position.x > targetX) {
						break;
					}
				}

				entity.MoveX(Mathf.Sign (diff.x) * walkSpeed * Time.deltaTime);
				yield return null;
			}
			spriteAnimator.FlipTo(character.transform.position);
		}

		spriteAnimator.Play("Idle");

		character.Interact(this);

		while (true) {
			yield return null;
		}
	}

	void ResetTripleJump ()
	{
		Debug.Log ("ResetTripleJump");
		tripleJumpDir = 0f;
		// -1 is the reset marker read by OnCollideY.
		tripleJumpTimer = -1f;
		jumpCounter = 0;
	}

	public void GiveMomentum (Vector3 momentum)
	{
		this.momentum += momentum;
	}

	/// <summary>
	/// Succeeds on the ground or inside the grace window; false lets the caller buffer the press.
	/// </summary>
	bool Jump ()
	{
		if (onGround || jumpGraceTimer > 0f) {
			ForceJump ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// With the window open and horizontal input, the first continuing jump must match the last
	/// jump's direction and later ones the chain's, or the chain resets. Otherwise a new chain
	/// starts with the window at tripleJumpTime. Trace: jump (Jump_1), land, jump the same way
	/// (counter 1, Jump_2), land, jump again (counter 2, Jump_3 at tripleJump speed, then reset).
	/// </summary>
	void ForceJump (float overrideSpeedY = 0f)
	{
		Global.sfx.PlaySurfaceJump (surfaceSoundType, transform.position);
		float inputX = Input8.GetAxis ("Horizontal");
		if (tripleJumpTimer > 0f && inputX != 0f) {
			if (jumpCounter == 0) {
				if (Mathf.Sign(inputX) == lastJumpDir) {
					Debug.Log ("Starting triple jump!");
					tripleJumpDir = Mathf.Sign (inputX);
					jumpCounter++;
				}
			} else {
				if (inputX != 0f && Mathf.Sign (inputX) == tripleJumpDir) {
					jumpCounter++;
					Debug.Log ("Incrementing triple jump to " + jumpCounter);
				} else {
					Debug.LogWarning ("not the same direction... resetTripleJump");
					ResetTripleJump ();
				}
			}
		} else {
			Debug.Log ("Clearing tripleJumpTimer: " + tripleJumpTimer + " inputX: " + inputX);
			tripleJumpDir = Mathf.Sign (inputX);
			jumpCounter = 0;
			tripleJumpTimer = tripleJumpTime;
		}

		jumpBufferTimer = 0f;
		string animation = "Jump_" + (jumpCounter + 1);
		spriteAnimator.ForcePlay (animation, false);

		if (jumpCounter == 2) {
			speedY = tripleJump;
			ResetTripleJump ();
		} else {
			speedY = jump;
		}

		if (overrideSpeedY != 0f) {
			speedY = overrideSpeedY;
		}
		jumpGraceTimer = 0f;
		onGround = false;
		jumping = true;
		lastJumpDir = Mathf.Sign (inputX);
	}

	void UpdateFall ()
	{
		float gravityMultiplier = 1f;
		// While Jump is held and the speed magnitude is below hangThreshold, gravity is halved.
		// speedY is floored at terminal; for example, gravity 30 with 0.02 s frames subtracts 0.6
		// per frame.
		if (Input8.GetButton("Jump") && Mathf.Abs(speedY) < hangThreshold) {
			gravityMultiplier = 0.5f;
		}
		
		speedY += -gravity * gravityMultiplier * Time.deltaTime;
		if (speedY < terminal) {
			speedY = terminal;
		}

		// A false result marks the player airborne and adds to the fall distance; true resets it.
		if (!entity.MoveY (speedY * Time.deltaTime, OnCollideY)) {
			onGround = false;
			fallDistance += Mathf.Abs(speedY * Time.deltaTime);
		} else {
			fallDistance = 0f;
		}
	}

	void UpdateLayerData ()
	{
		// Depth and sort order follow layerData only while grounded, so a jump keeps the depth of
		// the ground it left.
		if (onGround && layerData != null) {
			targetSpriteZ = layerData.GetSpriteZ(pivot.position.y);
			spriteRenderer.sortingOrder = layerData.GetOrderInLayer(pivot.position.y);
		}

		Vector3 localPosition = spriteRenderer.transform.localPosition;
		localPosition.z = targetSpriteZ;
		spriteRenderer.transform.localPosition = localPosition;
	}
	
	void UpdateZoom ()
	{
		Entity zoomEntity = entity.Collide(Entity.Type.Zoom);
		if (zoomEntity != null) {
			Zoom zoom = zoomEntity.GetComponent<Zoom>();
			Global.cameraControl.Zoom(zoom.z);
			if (zoom.setOffset) {
				Global.cameraControl.offset = zoom.offset;
			}
		}
	}

	/// <summary>
	/// Picks one interactable in priority order: a directional character found by interactBox in
	/// the moving direction, then an overlapping character without an interactDir, then an
	/// overlapping Interactive entity. The pick places and shows the indicator, and an Interact
	/// press acts on it.
	/// </summary>
	void UpdateInteract ()
	{
		Entity indicatorEntity = null;
		character = null;

		Entity interactiveWhileMovingHorzEntity = Entity.CollideBox(Entity.Type.Character, interactBox, movingX);
		if (interactiveWhileMovingHorzEntity != null) {
			character = interactiveWhileMovingHorzEntity.GetComponent<Character>();
			// A directional character counts only when the dot product of the direction from it to
			// the player with its interactDir exceeds 0.5.
			if (character.interactDir == Vector3.zero
				|| Vector3.Dot((transform.position - character.transform.position).normalized, character.interactDir) <= 0.5f) {
				character = null;
			}
		}

		if (character == null) {
			interactiveWhileMovingHorzEntity = Entity.CollideBox(Entity.Type.Character, entity.collideBox, 0f);
			if (interactiveWhileMovingHorzEntity != null) {
				character = interactiveWhileMovingHorzEntity.GetComponent<Character>();
				if (character.interactDir != Vector3.zero) {
					character = null;
				}
			}
		}

		if (character != null) {
			interactIndicator.transform.position = character.GetHeadPosition() + interactIndicatorOffset;
			interactIndicatorOn = true;
		} else {
			interactiveWhileMovingHorzEntity = Entity.CollideBox(Entity.Type.Interactive, entity.collideBox, 0f);
			if (interactiveWhileMovingHorzEntity != null) {
				indicatorEntity = interactiveWhileMovingHorzEntity;
				interactIndicator.transform.position = interactIndicatorOffset
					+ indicatorEntity.transform.position.x * Vector3.right 
					+ indicatorEntity.Top * Vector3.up;
				interactIndicatorOn = true;
			} else {
				interactIndicatorOn = false;
			}
		}

		if (character != null && Input8.GetButtonDown("Interact")) {
			SetState(InteractWithCharacter);
		}

		if (indicatorEntity != null && Input8.GetButtonDown("Interact")) {
			indicatorEntity.SendMessage("OnInteract", this);
			interactIndicatorOn = false;
		}
	}
	
	void UpdateSceneLink ()
	{
		// PressUp links need the vertical axis above 0.75. Interact links show the indicator,
		// overriding UpdateInteract's choice since this runs later.
		Entity sceneLinkEntity = entity.Collide(Entity.Type.SceneLink);
		if (sceneLinkEntity != null) {
			SceneLink sceneLink = sceneLinkEntity.GetComponent<SceneLink>();
			if (sceneLink != null) {
				switch (sceneLink.type) {
				case SceneLink.Type.OnCollide:
					sceneLink.Activate(this);
					break;
				case SceneLink.Type.PressUp:
					if (Input8.GetAxis("Vertical") > 0.75f) {
						sceneLink.Activate(this);
					}
					break;
				case SceneLink.Type.Interact:
					interactIndicator.transform.position = transform.position + interactIndicatorOffset;
					interactIndicatorOn = true;
					if (Input8.GetButtonDown("Interact")) {
						sceneLink.Activate(this);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Any hit while falling counts as landing. It reopens the chain window after a jump unless the
	/// chain was reset, plays a landing sound after a fall past 0.4, and grounds the player. Every
	/// hit, including a ceiling while rising, leaves speedY at -2.
	/// </summary>
	void OnCollideY (Entity entity)
	{
		if (speedY < 0f) {
			if (jumping) {
				if (tripleJumpTimer == -1f) {
					tripleJumpTimer = 0f;
				} else {
					tripleJumpTimer = tripleJumpTime;
				}
			}
			
			if (!onGround && fallDistance > 0.4f) {
				if (entity != null) {
					Global.sfx.PlaySurfaceLand(entity.surfaceSoundType, transform.position);
				} else {
					Global.sfx.PlaySurfaceLand(SurfaceSoundType.Normal, transform.position);
				}
			}
			onGround = true;
			jumping = false;
			
			if (entity != null && entity.surfaceAnimationType == SurfaceAnimationType.Bounce) {
				bounceJump = true;
			}
		}
		speedY = -2f;
	}

	/// <summary>
	/// Snaps the transform to 1 unit above the first collider within 1 unit straight down; for
	/// example, a hit at y 3 puts the player at y 4.
	/// </summary>
	bool CastGround ()
	{
		float distance = 1f;
		RaycastHit result;
		Ray ray = new Ray(transform.position, Vector3.down);
		if (Physics.Raycast(ray, out result, distance)) {
			Vector3 pos = transform.position;
			pos.y = result.point.y + distance;
			transform.position = pos;
			return true;
		}
		return false;
	}

	void UpdateDebug ()
	{
		if (Input8.GetButtonDown("Reset")) {
			Application.LoadLevel(Application.loadedLevel);
		}
		
		for (int i = 0; i < 9; i++) {
			if (Input.GetKeyDown(KeyCode.Alpha1 + i)) {
				Application.LoadLevel(i);
			}
		}
	}

	void LateUpdate ()
	{
		// Visibility is applied once per frame, after every state and update has set
		// interactIndicatorOn.
		if (interactIndicatorOn != interactIndicator.activeSelf) {
			interactIndicator.gameObject.SetActive(interactIndicatorOn);
		}
	}
	
	public void InteractComplete ()
	{
		SetState (Normal);
	}

	/// <summary>
	/// Follows the mount's position and up vector each frame. Jump, or releasing Interact on a Hold
	/// mount, dismounts and sets forceJump so Normal jumps off.
	/// </summary>
	IEnumerator Mounted ()
	{
		spriteAnimator.ForcePlay("Idle");
		while (true) {
			transform.position = mount.transform.position;
			centerPivot.up = mount.transform.up;

			bool preventJumpOff = mount.type == Mount.Type.Hold;

			if (Input8.GetButtonDown ("Jump") || (preventJumpOff && !Input8.GetButton("Interact"))) {
				centerPivot.up = Vector3.up;
				forceJump = true;
				mount.Dismount(this);
				mount = null;
				SetState(Normal);
				yield break;
			}
			yield return null;
		}
	}

	public void MountMount (Mount mount)
	{
		this.mount = mount;
		SetState (Mounted);
	}

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.blue;
		interactBox.DrawGizmos(transform.position);
	}

	void OnGUI ()
	{
	}
}
