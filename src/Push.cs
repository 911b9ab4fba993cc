/*
 * While overlapping the player, moves the global player along this object's up axis at speed units
 * per second.
 */
using UnityEngine;

/// <summary>
/// Applies certain objects velocity
/// </summary>
public class Push : MonoBehaviour
{
	public float speed;
	
	private Entity entity;
	
	void Awake()
	{
		entity = GetComponent<Entity> ();
	}
	
	void Update()
	{
		if (entity.Collide(Entity.Type.Player)) {
			Global.player.GetComponent<Entity>().Move(transform.up * speed * Time.deltaTime);
		}
	}
}
