/*
 * Keeps a static registry of every awake entity and answers overlap queries against it, filtering
 * by the entity's single type, its active state and, for plain collision, one-way platform rules.
 * Overlap is an axis-aligned test on each entity's collideBox, shifted by an optional offset.
 * Movement splits a requested distance into small steps and passes each one to the stepX or stepY
 * delegate. Each step checks Obstruction entities by box and Obstruction-layer physics colliders
 * by sphere, and horizontal steps may lift the entity to climb slopes. Entities with outline
 * points get a generated mesh collider and are excluded from box overlap.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity : MonoBehaviour {
	public enum Type {
		None = 0,
		Obstruction,
		Character,
		SceneLink,
		Player,
		Interactive,
		PawsMode,
		Push,
		Fly,
		PawsModeSelect,
		PawsModeGrab,
		Zoom,
		FlareBlocker
	}

	/// <summary>
	/// Shared registry, filled in Awake and emptied in OnDestroy. Every query scans it in insertion
	/// order, so the first match returned depends on that order.
	/// </summary>
	public static List<Entity> allEntities = new List<Entity>();
	public Type type = Type.None;
	public SurfaceAnimationType surfaceAnimationType = SurfaceAnimationType.None;
	public SurfaceSoundType surfaceSoundType = SurfaceSoundType.None;
	public float Left {
		get { return collideBox.Left; }
	}
	public float Top {
		get { return collideBox.Top; }
	}
	public float Right {
		get { return collideBox.Right; }
	}
	public float Bottom {
		get { return collideBox.Bottom; }
	}
	public bool showCollideBox = false;
	public BoundingBox collideBox;
	public BoundingBox touchBox;
	/// <summary>
	/// When above zero, touch tests use a circle of this radius around the transform position
	/// instead of touchBox.
	/// </summary>
	public float touchRadius = 0f;
	public bool canTouch = false;
	public System.Action onLeftMouseDown;
	/// <summary>
	/// Per-axis step hooks. Awake points them at StepX and StepY, and MoveX and MoveY call whatever
	/// they hold, so replacing them after Awake changes how each step is resolved.
	/// </summary>
	public StepAction stepX;
	public StepAction stepY;
	/// <summary>
	/// Sphere used for the physics tests against the Obstruction layer, separate from collideBox.
	/// </summary>
	public float radius;
	public Vector2 radiusOffset = Vector2.zero;

	/// <summary>
	/// oneWay platforms block only from above. noFallThrough keeps a one-way platform solid even
	/// when the mover has ignoreOneWay set.
	/// </summary>
	public bool oneWay = false;
	public bool noFallThrough = false;
	public bool useNormal = false;
	/// <summary>
	/// Local-space outline; when non-empty, Awake builds a mesh collider from it and box overlap
	/// involving this entity always fails.
	/// </summary>
	public Vector3[] points;
	[HideInInspector]
	public bool ignoreOneWay = false;

	private Vector3 moving = Vector3.zero;
	private int layerMaskObstruction;

	private Entity lastCollidedEntity = null;

	/// <summary>
	/// Takes a signed step and may rewrite position in place; collidedEntity can stay null when the
	/// blocker has no Entity component. Returning false stops the move.
	/// </summary>
	public delegate bool StepAction(float movement, ref Vector3 position, ref Entity collidedEntity);

	private void Awake() {
		allEntities.Add(this);
		// The boxes need the transform to turn their local offsets into world edges, so this must
		// run before any query.
		collideBox.transform = transform;
		touchBox.transform = transform;
		stepX = StepX;
		stepY = StepY;
		// Bit mask selecting only the Obstruction layer for the sphere checks.
		layerMaskObstruction = 1 << LayerMask.NameToLayer("Obstruction");

		GenerateMesh();

		if (showCollideBox) {
			// Debug sprite scaled to the box size at its offset and parented so it follows the
			// entity.
			GameObject boxSprite = (GameObject)Instantiate(Global.prefabs.blackSprite, transform.position + new Vector3(collideBox.x, collideBox.y, 0), Quaternion.identity);
			boxSprite.transform.localScale = new Vector3(collideBox.width, collideBox.height, 0);
			boxSprite.transform.parent = transform;
		}
	}

	private void GenerateMesh() {
		if(points.Length > 0) {
			// Placing the object on the Obstruction layer lets the sphere checks in
			// CollideEntityAndObstructions find this mesh collider.
			gameObject.layer = LayerMask.NameToLayer("Obstruction");
			
			MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
			meshFilter.mesh = Util.GenerateMeshFromPoints(points, Vector3.forward, 0.5f);
			
			gameObject.AddComponent<MeshCollider>();
		}
	}

	private void OnDestroy() {
		allEntities.Remove(this);
	}

	/// <summary>
	/// No activity check is made here, so inactive entities of the type also receive the action.
	/// </summary>
	public static void CallbackAllOf(Type type, System.Action<Entity> action) {
		foreach (Entity entity in allEntities) {
			if (entity.type == type) {
				action(entity);
			}
		}
	}

	public static void SendAllOf(Type type, string message) {
		foreach (Entity entity in allEntities) {
			if (entity.type == type) {
				entity.SendMessage(message);
			}
		}
	}

	/// <summary>
	/// With the default None this finds only untyped entities, since the type must match exactly.
	/// </summary>
	public static Entity GetAt(Vector3 position, Type type = Type.None) {
		foreach (Entity entity in allEntities) {
			if (entity.type == type && entity.IsPointIn(position)) {
				return entity;
			}
		}
		return null;
	}

	public bool IsPointIn(Vector3 position) {
		// Comparisons are strict, so a point exactly on an edge counts as outside; Top is the
		// larger y.
		return position.x > Left && position.y < Top && position.x < Right && position.y > Bottom;
	}

	public bool IsPointInTouch(Vector3 position) {
		if (touchRadius > 0) {
			// Squared distances avoid a square root: with touchRadius 2, a point 1.5 away gives
			// 2.25 < 4 and counts as touching.
			return (transform.position - position).sqrMagnitude < (touchRadius * touchRadius);
		}
		return touchBox.IsPointIn(position);
	}

	public Entity Collide(Type type) {
		return Collide(type, Vector3.zero);
	}

	public Entity Collide(Type type, Vector3 offset) {
		foreach (Entity entity in allEntities) {
			if (entity != null && entity != this && entity.gameObject.activeInHierarchy && entity.type == type) {

				// Skips a one-way platform while this entity's bottom is below the platform's top,
				// so it can be entered from below and stood on from above.
				if(entity.oneWay && Bottom < entity.Top) {
					continue;
				}

				if(ignoreOneWay && entity.oneWay && !entity.noFallThrough) {
					continue;
				}

				if(Collide(entity, offset)) {
					return entity;
				}
			}
		}
		return null;
	}

	public Entity CollideAt(Vector3 position, params string[] types) {
		foreach (string type in types) {
			// Each name must match an enum member exactly, or Enum.Parse throws; types are tried
			// in the given order and the first hit wins.
			Entity result = CollideAt((Type)System.Enum.Parse(typeof(Type), type), position);
			if(result != null) {
				return result;
			}
		}

		return null;
	}

	public static Entity CollideBox(Type type, BoundingBox box, float dirX = 0) {
		// Mirrors the horizontal offset to face dirX: a box at x 0.5 with dirX -1 is checked at x
		// -0.5, and a dirX of 0 leaves it unchanged.
		if ((dirX > 0 && box.x < 0) || (dirX < 0 && box.x > 0)) {
			box.x *= -1;
		}
		
		foreach (Entity entity in allEntities) {
			if (entity != null && entity.gameObject.activeInHierarchy && entity.type == type && entity.CollideBox(box)) {
				return entity;
			}
		}
		return null;
	}

	public bool CollideBox(BoundingBox box) {
		return collideBox.Collide(box);
	}

	public Entity CollideAt(Type type, Vector3 position) {
		// Turns an absolute position into an offset, asking whether the box would collide if moved
		// there.
		Vector3 offset = position - transform.position;
		return Collide(type, offset);
	}

	public List<Entity> CollideAll(Type type) {
		return CollideAll(type, Vector3.zero);
	}
	
	/// <summary>
	/// Unlike Collide(type, offset), this applies no one-way rules, so one-way platforms are
	/// included.
	/// </summary>
	public List<Entity> CollideAll(Type type, Vector3 offset) {
		List<Entity> entitiesCollided = new List<Entity>();
		foreach (Entity entity in allEntities) {
			if (entity != null && entity != this && entity.gameObject.activeInHierarchy && entity.type == type && Collide(entity, offset)) {
				entitiesCollided.Add(entity);
			}
		}
		return entitiesCollided;
	}

	public List<Entity> CollideAllAt(Type type, Vector3 position) {
		Vector3 offset = position - transform.position;
		List<Entity> entitiesCollided = new List<Entity>();
		foreach (Entity entity in allEntities) {
			if (entity != null && entity != this && entity.gameObject.activeInHierarchy && entity.type == type && Collide(entity, offset)) {
				entitiesCollided.Add(entity);
			}
		}
		return entitiesCollided;
	}

	public bool CollideCallback(Type type, System.Action<Entity> action, Vector3 offset) {
		// Matches are gathered first and the action runs afterwards, so an action that adds or
		// removes entities does not change the list being enumerated.
		List<Entity> entitiesCollided = new List<Entity>();
		foreach (Entity entity in allEntities) {
			if (entity != null && entity != this && entity.gameObject.activeInHierarchy && entity.type == type && Collide(entity, offset)) {
				entitiesCollided.Add(entity);
			}
		}

		foreach (Entity entity in entitiesCollided) {
			action(entity);
		}

		return entitiesCollided.Count > 0;
	}

	public bool CollideAllMessage(Type type, string message, Object parameter) {
		return CollideAllMessage(type, message, parameter, Vector3.zero);
	}

	public bool CollideAllMessage(Type type, string message, Object parameter, Vector3 offset) {
		List<Entity> entitiesCollided = new List<Entity>();
		foreach (Entity entity in allEntities) {
			if (entity != null && entity != this && entity.gameObject.activeInHierarchy && entity.type == type && Collide(entity, offset)) {
				entitiesCollided.Add(entity);
			}
		}

		foreach (Entity entity in entitiesCollided) {
			entity.SendMessage(message, parameter);
		}

		// True when at least one entity received the message.
		return entitiesCollided.Count > 0;
	}

	public bool Collide(Entity entity, Vector3 offset) {
		// Polygon entities are reached only through their mesh collider, never by box overlap.
		if (points.Length > 0 || entity.points.Length > 0) {
			return false;
		}

		// A zero-width or zero-height box never collides.
		if (collideBox.width == 0 || collideBox.height == 0 ||
			entity.collideBox.width == 0 || entity.collideBox.height == 0) {
			return false;
		}

		// Edges that exactly touch count as overlap: with Right 2, offset 0 and the other's Left
		// 2, 2 < 2 is false, so that test does not reject.
		return !(Left + offset.x > entity.Right ||
				Right + offset.x < entity.Left ||
				Top + offset.y < entity.Bottom ||
				Bottom + offset.y > entity.Top);
	}
	
	/// <summary>
	/// X is resolved fully before Y, so a horizontal block does not stop the vertical move.
	/// </summary>
	public void Move(Vector3 amount, System.Action<Entity> OnCollideX = null, System.Action<Entity> OnCollideY = null) {
		MoveX(amount.x, OnCollideX);
		MoveY(amount.y, OnCollideY);
	}

	public bool MoveX(float amount, System.Action<Entity> onCollideX = null) {
		moving.x = amount;

		// The floor keeps the loop finite when the configured step is zero or negative.
		float moveStep = Global.constants.moveStep;
		if (moveStep < 0.001f) {
			moveStep = 0.001f;
		}

		float abs = Mathf.Abs(amount);
		Vector3 pos = transform.position;
		
		// Example: amount -0.25 with moveStep 0.1 gives steps of 0.1, 0.1 and 0.05, each applied
		// as negative.
		while(abs > 0) {
			float step = abs > moveStep ? moveStep : abs;
			Entity e = null;

			if(!stepX(step * Mathf.Sign(amount), ref pos, ref e)) {
				// On a block, pos already holds the last free position; it is written back before
				// the callback, which may receive null.
				transform.position = pos;
				if(onCollideX != null) {
					onCollideX(e);
				}
				return true;
			}

			abs -= step;
		}

		transform.position = pos;
		return false;
	}
	
	public bool MoveY(float amount, System.Action<Entity> onCollideY = null) {
		moving.y = amount;
		
		float moveStep = Global.constants.moveStep;
		if (moveStep < 0.001f) {
			moveStep = 0.001f;
		}
		
		float abs = Mathf.Abs(amount);
		Vector3 pos = transform.position;
		
		while(abs > 0) {
			float step = abs > moveStep ? moveStep : abs;
			Entity e = null;
			
			if(!stepY(step * Mathf.Sign(amount), ref pos, ref e)) {
				transform.position = pos;
				if(onCollideY != null) {
					onCollideY(e);
				}
				return true;
			}
			
			abs -= step;
		}
		
		transform.position = pos;
		return false;
	}

	private bool StepX(float step, ref Vector3 pos, ref Entity collidedEntity) {
		Vector3 oldPosition = pos;
		pos = pos + step * Vector3.right;

		if(CollideEntityAndObstructions(oldPosition, pos, ref collidedEntity)) {
			// When blocked, lifts the entity by the step size until slopeClimb is reached. With
			// slopeClimb 0.5 and a step of 0.125, up to four lifts are tried, and the first clear
			// height is kept.
			for(int i = 0; i < Global.constants.slopeClimb / Mathf.Abs(step); i ++) {
				pos = pos + Vector3.up * Mathf.Abs(step);
				if(!CollideEntityAndObstructions(oldPosition, pos, ref collidedEntity)) {
					return true;
				}
			}

			// No clear height was found, so the step is undone and reported as blocked.
			pos = oldPosition;
			return false;
		}

		return true;
	}

	private bool StepY(float step, ref Vector3 pos, ref Entity collidedEntity) {
		Vector3 oldPosition = pos;
		pos = pos + step * Vector3.up;
		
		if(CollideEntityAndObstructions(oldPosition, pos, ref collidedEntity)) {
			// Vertical steps have no climbing; a block simply restores the old position.
			pos = oldPosition;
			return false;
		}
		
		return true;
	}

	private bool IsOverlapping(Collider targetCollider, Vector3 position) {
		Collider[] c = Physics.OverlapSphere(position + (Vector3)radiusOffset, radius, layerMaskObstruction);
		foreach(Collider collideCollider in c) {
			if(collideCollider == targetCollider) {
				return true;
			}
		}
		return false;
	}

	public bool CollideEntityAndObstructions(Vector3 oldPosition, Vector3 position, ref Entity collidedEntity) {
		// Obstruction entity boxes are tested first; Obstruction-layer colliders are examined only
		// when none is hit.
		collidedEntity = CollideAt(Type.Obstruction, position);
		if (collidedEntity == null) {
			Collider[] c = Physics.OverlapSphere(position + (Vector3)radiusOffset, radius, layerMaskObstruction);
			bool plainCollider = false;
			foreach(Collider collideCollider in c) {
				collidedEntity = collideCollider.GetComponent<Entity>();
				if (collidedEntity != null) {
					// Ignores a collider the sphere already touched at oldPosition, so an entity
					// starting inside a mesh can move out.
					if(!IsOverlapping(collideCollider, oldPosition)) {
						// One-way meshes do not block upward motion, and they are passable under
						// ignoreOneWay unless noFallThrough is set.
						if((collidedEntity.oneWay && position.y - oldPosition.y > 0) ||
							(ignoreOneWay && collidedEntity.oneWay && !collidedEntity.noFallThrough)) {
							collidedEntity = null;
							continue;
						}
						return true;
					}

					collidedEntity = null;
				}
				else {
					// A collider without an Entity always blocks. The loop continues, so a
					// blocking Entity found later is reported instead.
					plainCollider = true;
				}
			}
			return plainCollider;
		}
		return true;
	}

	public bool CollideEntityAndObstructions(Vector3 position) {
		Entity collidedEntity = CollideAt(Type.Obstruction, position);

		// Simpler test with no old-position or one-way handling: any obstruction box or any
		// Obstruction-layer collider within the sphere blocks.
		return collidedEntity || Physics.CheckSphere(position + (Vector3)radiusOffset, radius, layerMaskObstruction);
	}



	private void OnDrawGizmos() {
		if(touchRadius > 0) {
			Gizmos.color = new Color(1, 1, 1, 0.25f);
			Gizmos.DrawWireSphere(transform.position, touchRadius);
		} else {
			Gizmos.color = new Color(1, 1, 1, 0.25f);
			if (touchBox != null) {
				touchBox.DrawGizmos(transform.position);
			}
		}

		if(Application.isEditor && !Application.isPlaying) {
			// In the editor outside play mode, keeps every entity at z 0.
			if(transform.position.z != 0) {
				transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			}
		}

		switch(type) {
			case Type.Obstruction: Gizmos.color = new Color(255/255f, 115/255f, 101/255f); break;
			case Type.SceneLink: Gizmos.color = new Color(199/255f, 239/255f, 89/255f); break;
			case Type.Interactive: Gizmos.color = new Color(23/255f, 202/255f, 198/255f); break;
			case Type.Zoom: Gizmos.color = new Color(0.25f, 0.25f, 0.25f); break;
			case Type.FlareBlocker: Gizmos.color = new Color(0.5f, 0.5f, 0.5f); break;
			default: Gizmos.color = new Color(199/255f, 239/255f, 89/255f); break;
		}
		Gizmos.DrawSphere(transform.position, 0.1f);

		collideBox.DrawGizmos(transform.position);

		Gizmos.DrawWireSphere(transform.position + (Vector3)radiusOffset, radius);

		if (points != null) {
			// Draws an open path; the last point is not joined back to the first.
			for(int i = 0; i < (points.Length-1); i++) {
				Gizmos.DrawLine(transform.TransformPoint(points[i]), transform.TransformPoint(points[i+1]));
			}
		}
	}
}
