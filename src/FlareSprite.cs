/*
 * Follows the mouse in world space each frame and fades its two sprites toward their minimum
 * alphas while the Entity on the same object overlaps any active FlareBlocker, and back toward
 * their maximums otherwise. The Entity is fetched in Awake and must be present.
 */
using UnityEngine;

public class FlareSprite : MonoBehaviour {

	public float minHaloAlpha;
	public float maxHaloAlpha;
	public float minCenterAlpha;
	public float maxCenterAlpha;

	public float speed;

	public SpriteRenderer spriteCenter;
	public SpriteRenderer spriteHalo;

	private Entity entity;

	private void Awake() {
		entity = GetComponent<Entity>();
	}

	void Update () {
		transform.position = Global.GetWorldPosition(Input.mousePosition);

		if(entity.Collide(Entity.Type.FlareBlocker)){
			float alphaCenter = spriteCenter.color.a;
			// MoveTowards changes alpha by at most speed per second without overshooting; at speed
			// 2 and 60 frames per second that is about 0.033 per frame.
			alphaCenter = Mathf.MoveTowards(alphaCenter, minCenterAlpha, speed * Time.deltaTime);
			spriteCenter.color = new Color(spriteCenter.color.r, spriteCenter.color.g, spriteCenter.color.b, alphaCenter);

			float alphaHalo = spriteHalo.color.a;
			alphaHalo = Mathf.MoveTowards(alphaHalo, minHaloAlpha, speed * Time.deltaTime);
			spriteHalo.color = new Color(spriteHalo.color.r, spriteHalo.color.g, spriteHalo.color.b, alphaHalo);
		} else {
			float alphaCenter = spriteCenter.color.a;
			alphaCenter = Mathf.MoveTowards(alphaCenter, maxCenterAlpha, speed * Time.deltaTime);
			spriteCenter.color = new Color(spriteCenter.color.r, spriteCenter.color.g, spriteCenter.color.b, alphaCenter);
			
			float alphaHalo = spriteHalo.color.a;
			alphaHalo = Mathf.MoveTowards(alphaHalo, maxHaloAlpha, speed * Time.deltaTime);
			spriteHalo.color = new Color(spriteHalo.color.r, spriteHalo.color.g, spriteHalo.color.b, alphaHalo);
		}
	}
}
