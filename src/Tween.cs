using UnityEngine;

/// <summary>
/// Shared base type for the tween components. It adds no behaviour.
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
		// The clamp makes the last frame land exactly on end. time must be above zero, because 0/0
		// gives NaN.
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
			// Removes only this component and leaves the object at its end value.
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
		// Progress runs from 0 to 1 and then holds at 1, because this tween never removes itself.
		float value = timer/time;
		transform.localScale = start + (Mathf.Sin(value * Mathf.PI * 2.0f) * Vector3.right * (1.0f-value)) + (Mathf.Sin(value * Mathf.PI * 2.0f + Mathf.PI) * Vector3.right * (1.0f-value));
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
			// Slerp follows the shortest arc between the two rotations.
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
		
		// colorName is a shader property name such as "_Color". Accessing renderer.material gives
		// this object its own material instance.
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
		// Needs a SpriteRenderer on the same GameObject.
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
	
	int state;	
	
	/// <summary>
	/// Spins up to maxAngularSpeed, holds for time seconds, then slows down and removes itself.
	/// </summary>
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
			// This uses up the time field, so reusing the component needs time set again.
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
		
		// Speeds are in degrees per second around axis, applied as local Euler angles.
		gameObject.transform.localEulerAngles += angularSpeed * axis * Time.deltaTime;
	}
}
