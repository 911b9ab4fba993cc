using UnityEngine;

/// <summary>
/// Shows the frames of named animations on the SpriteRenderer on this object or under it. A frame
/// with a message sends it to this object when the frame shows.
/// </summary>
public class SpriteAnimator : MonoBehaviour {
	public Animation[] animations;

	[System.Serializable]
	public class Animation {
		public string name;
		public Frame[] frames;
		public float framesPerSecond;
		public bool loop;
	}

	[System.Serializable]
	public class Frame {
		public Sprite sprite;
		public string message;
	}

	public Animation currentAnimation { get; private set; }
	public bool loop;
	/// <summary>
	/// Turns false once a non-looping animation has shown its last frame for a full frame time; the
	/// last frame stays shown.
	/// </summary>
	public bool playing { get; private set; }

	private SpriteRenderer spriteRenderer;
	private int frame;
	private float frameTimer;

	void Awake() {
		spriteRenderer = GetComponentInChildren<SpriteRenderer>();
	}

	void Update() {
		if (currentAnimation == null || !playing) {
			return;
		}
		frameTimer += Time.deltaTime * currentAnimation.framesPerSecond;
		while (playing && frameTimer >= 1f) {
			frameTimer -= 1f;
			if (frame + 1 < currentAnimation.frames.Length) {
				ShowFrame(frame + 1);
			} else if (loop) {
				ShowFrame(0);
			} else {
				playing = false;
			}
		}
	}

	public void Play(string name) {
		Animation animation = Find(name);
		if (animation != null && !IsPlaying(name)) {
			Begin(animation, animation.loop, 0);
		}
	}

	public void Play(string name, bool loop) {
		Animation animation = Find(name);
		if (animation != null && !IsPlaying(name)) {
			Begin(animation, loop, 0);
		}
	}

	public void ForcePlay(string name) {
		Animation animation = Find(name);
		if (animation != null) {
			Begin(animation, animation.loop, 0);
		}
	}

	public void ForcePlay(string name, bool loop) {
		Animation animation = Find(name);
		if (animation != null) {
			Begin(animation, loop, 0);
		}
	}

	/// <summary>
	/// Switches to name at frame when from is playing, so one cycle carries on into the other;
	/// otherwise the same as Play(name).
	/// </summary>
	public void SlipPlay(string name, int frame, string from) {
		if (!IsPlaying(from)) {
			Play(name);
			return;
		}
		Animation animation = Find(name);
		if (animation != null) {
			Begin(animation, animation.loop, frame);
		}
	}

	public bool IsPlaying(string name) {
		return currentAnimation != null && currentAnimation.name == name && playing;
	}

	/// <summary>
	/// Faces right for a positive direction and left for a negative one; zero keeps the facing.
	/// </summary>
	public void FlipTo(float direction) {
		if (direction == 0f) {
			return;
		}
		Vector3 scale = spriteRenderer.transform.localScale;
		scale.x = Mathf.Abs(scale.x) * Mathf.Sign(direction);
		spriteRenderer.transform.localScale = scale;
	}

	public void FlipTo(Vector3 position) {
		FlipTo(position.x - transform.position.x);
	}

	public float GetFacing() {
		return Mathf.Sign(spriteRenderer.transform.localScale.x);
	}

	private Animation Find(string name) {
		if (animations != null) {
			foreach (Animation animation in animations) {
				if (animation.name == name) {
					return animation;
				}
			}
		}
		Debug.LogWarning("SpriteAnimator on " + gameObject.name + " has no animation named " + name);
		return null;
	}

	private void Begin(Animation animation, bool loop, int frame) {
		currentAnimation = animation;
		this.loop = loop;
		playing = true;
		frameTimer = 0f;
		if (frame >= animation.frames.Length) {
			frame = animation.frames.Length - 1;
		}
		ShowFrame(frame < 0 ? 0 : frame);
	}

	private void ShowFrame(int index) {
		frame = index;
		if (index >= currentAnimation.frames.Length) {
			return;
		}
		Frame shown = currentAnimation.frames[index];
		if (spriteRenderer != null) {
			spriteRenderer.sprite = shown.sprite;
		}
		if (!string.IsNullOrEmpty(shown.message)) {
			SendMessage(shown.message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
