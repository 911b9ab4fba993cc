/*
 * Animates transform and colour values over time by attaching one short-lived component per tween.
 * The Tween methods capture the current value as start and fill in the component's fields. Each
 * component then advances its own timer in Update, eases timer/time through EaseValue and writes
 * the interpolated value; the move, scale, rotate and colour tweens remove themselves when the
 * time is used up. Stop removes all TweenBase components at once, and TweenWobbler, TweenColor and
 * TweenSpin get their fields from whoever adds them.
 */
using UnityEngine;

/// <summary>
/// Starts tweens by adding the matching Tween component to an object; each begins from the
/// object's current value.
/// </summary>
public static class Tween {
	public enum EaseType {
		Linear, SineOut, BackOut
	}

	/// <summary>
	/// With this constant BackOut gives, at t = 0, 1 × (-2.70158 + 1.70158) + 1 = 0, and at t = 0.8
	/// about 1.0465, the overshoot past 1.
	/// </summary>
	const float backOutOvershoot = 1.70158f;

	/// <summary>
	/// Maps progress t in 0..1 to eased progress, 0 at t = 0 and 1 at t = 1; BackOut passes 1 before
	/// settling.
	/// </summary>
	public static float EaseValue(EaseType easeType, float t) {
		switch (easeType) {
		case EaseType.SineOut:
			return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.BackOut:
			t -= 1f;
			return t * t * ((backOutOvershoot + 1f) * t + backOutOvershoot) + 1f;
		default:
			return t;
		}
	}

	public static void MoveTo(GameObject gameObject, Vector3 to, float time, EaseType easeType, bool isLocal = false) {
		TweenMove tween = gameObject.AddComponent<TweenMove>();
		// isLocal picks local or world space both for the captured start and for what TweenMove
		// writes, so the two stay in the same space.
		tween.start = isLocal ? gameObject.transform.localPosition : gameObject.transform.position;
		tween.end = to;
		tween.time = time;
		tween.easeType = easeType;
		tween.isLocal = isLocal;
	}

	public static void ScaleTo(GameObject gameObject, Vector3 to, float time, EaseType easeType) {
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.start = gameObject.transform.localScale;
		tween.end = to;
		tween.time = time;
		tween.easeType = easeType;
	}

	/// <summary>
	/// Jumps the scale to from and eases it back to the scale it had.
	/// </summary>
	public static void ScaleFrom(GameObject gameObject, Vector3 from, float time, EaseType easeType) {
		// The current scale must be read before it is overwritten, since it becomes the target.
		Vector3 to = gameObject.transform.localScale;
		gameObject.transform.localScale = from;
		ScaleTo(gameObject, to, time, easeType);
	}

	public static void RotateTo(GameObject gameObject, Vector3 eulerAngles, float time, EaseType easeType, bool isLocal) {
		TweenRotate tween = gameObject.AddComponent<TweenRotate>();
		tween.start = isLocal ? gameObject.transform.localRotation : gameObject.transform.rotation;
		// The target is an absolute orientation, not an offset from the current one.
		tween.end = Quaternion.Euler(eulerAngles);
		tween.time = time;
		tween.easeType = easeType;
		tween.isLocal = isLocal;
	}

	public static void SpriteColorTo(GameObject gameObject, Color to, float time, EaseType easeType) {
		TweenSpriteColor tween = gameObject.AddComponent<TweenSpriteColor>();
		// Requires a SpriteRenderer; TweenSpriteColor also caches it in its Awake, which runs
		// inside AddComponent.
		tween.start = gameObject.GetComponent<SpriteRenderer>().color;
		tween.end = to;
		tween.time = time;
		tween.easeType = easeType;
	}

	public static void Stop(GameObject gameObject) {
		foreach (TweenBase tween in gameObject.GetComponents<TweenBase>()) {
			// Destroying the components halts each tween where it is, without jumping to its end
			// value.
			Object.Destroy(tween);
		}
	}
}

/// <summary>
/// Empty base type so Stop can find every tween component with one GetComponents call.
/// </summary>
public class TweenBase : MonoBehaviour
{
}

public class TweenMove : TweenBase
{
	public Vector3 start;
	public Vector3 end;
	public float time;
	public Tween.EaseType easeType;
	public bool isLocal;
	
	float timer;
	
	void Update()
	{
		timer += Time.deltaTime;
		// Clamping makes the last frame evaluate EaseValue at exactly 1, which every ease type
		// maps to 1, so the object lands on end just before the component destroys itself.
		if (timer > time) timer = time;
		
		if (isLocal)
		{
			transform.localPosition = start + ((end - start) * Tween.EaseValue(easeType, timer/time));
		}
		else
		{
			transform.position = start + ((end - start) * Tween.EaseValue(easeType, timer/time));
		}
		
		if (timer >= time)
		{
			Destroy(this);
		}
	}
}

public class TweenWobbler : TweenBase
{
	public float amount;
	public Vector3 axis;
	public Vector3 start;
	public float time;
	
	float timer;
	
	void Update()
	{		
		timer += Time.deltaTime;
		if (timer > time) timer = time;
		float value = timer/time;
		// Scale wobbles once with x and y in opposite phase and a linearly shrinking amplitude: at
		// value 0.25 x gains 0.75 and y loses 0.75, and at value 1 both offsets are 0, leaving
		// start.
		transform.localScale = start + (Mathf.Sin(value * Mathf.PI * 2.0f) * Vector3.right * (1.0f-value)) + (Mathf.Sin(value * Mathf.PI * 2.0f + Mathf.PI) * Vector3.up * (1.0f-value));
	}
}

public class TweenScale : TweenBase
{
	public Vector3 start;
	public Vector3 end;
	public float time;
	public Tween.EaseType easeType;
	
	float timer;
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > time) timer = time;
		
		transform.localScale = start + ((end - start) * Tween.EaseValue(easeType, timer/time));
		
		if (timer >= time)
		{
			Destroy(this);
		}
	}
}

public class TweenRotate : TweenBase
{
	public Quaternion start;
	public Quaternion end;
	public float time;
	public Tween.EaseType easeType;
	public bool isLocal;
	
	float timer;
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > time) timer = time;
		
		if (isLocal)
		{
			// Quaternion.Slerp clamps its parameter to 0..1, so BackOut's overshoot does not
			// appear in rotations.
			transform.localRotation = Quaternion.Slerp(start, end, Tween.EaseValue(easeType, timer/time));
		}
		else
		{
			transform.rotation = Quaternion.Slerp(start, end, Tween.EaseValue(easeType, timer/time));
		}
		
		if (timer >= time)
		{
			Destroy(this);
		}
	}
}

public class TweenColor : TweenBase
{
	public Color start;
	public Color end;
	public float time;
	public Tween.EaseType easeType;
	public string colorName;
	
	float timer;
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > time) timer = time;
		
		// colorName is the shader property on the renderer's material that receives the colour.
		renderer.material.SetColor(colorName, start + ((end - start) * Tween.EaseValue(easeType, timer/time)));
		
		if (timer >= time)
		{
			Destroy(this);
		}
	}
}

public class TweenSpriteColor : TweenBase
{
	public Color start;
	public Color end;
	public float time;
	public Tween.EaseType easeType;
	
	float timer;
	SpriteRenderer spriteRenderer;
	
	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > time) timer = time;
		
		spriteRenderer.color = start + ((end - start) * Tween.EaseValue(easeType, timer/time));
		
		if (timer >= time)
		{
			Destroy(this);
		}
	}
}

public class TweenSpin : TweenBase
{
	public float maxAngularSpeed;
	public float angularSpeed;
	public float acceleration;
	public float deceleration;
	public float time;
	public Vector3 axis;
	
	/// <summary>
	/// 0 accelerates up to maxAngularSpeed, 1 holds that speed while time counts down, and 2 slows
	/// until the speed drops below zero and the component destroys itself.
	/// </summary>
	int state;	
	
	void Update()
	{
		if (state == 0) //increasing speed
		{
			angularSpeed += Time.deltaTime * acceleration;
			if (angularSpeed > maxAngularSpeed)
			{
				angularSpeed = maxAngularSpeed;
				state = 1;
			}
		}
		else if (state == 1) //waiting to decelerate
		{
			time -= Time.deltaTime;
			if (time < 0)
			{
				state = 2;
			}
		}
		else if (state == 2) //decreasing speed
		{
			angularSpeed -= Time.deltaTime * deceleration;
			if (angularSpeed < 0)
			{
				Destroy(this);
			}
		}
		
		// Applied every frame after the state step, at angularSpeed degrees per second about axis.
		gameObject.transform.localEulerAngles += angularSpeed * axis * Time.deltaTime;
	}
}
