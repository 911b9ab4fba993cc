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
		if (!playing) {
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
		Begin(name, null, 0, false);
	}

	public void Play(string name, bool loop) {
		Begin(name, loop, 0, false);
	}

	public void ForcePlay(string name) {
		Begin(name, null, 0, true);
	}

	public void ForcePlay(string name, bool loop) {
		Begin(name, loop, 0, true);
	}

	/// <summary>
	/// Switches to name at frame when from is playing, so one cycle carries on into the other;
	/// otherwise the same as Play(name).
	/// </summary>
	public void SlipPlay(string name, int frame, string from) {
		Begin(name, null, IsPlaying(from) ? frame : 0, IsPlaying(from));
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
		foreach (Animation animation in animations) {
			if (animation.name == name) {
				return animation;
			}
		}
		Debug.LogWarning("SpriteAnimator on " + gameObject.name + " has no animation named " + name);
		return null;
	}

	/// <summary>
	/// A null loop takes the animation's own; without force an animation already playing goes on
	/// from its frame, taking the loop again.
	/// </summary>
	private void Begin(string name, bool? loop, int frame, bool force) {
		Animation animation = Find(name);
		if (animation == null) {
			return;
		}
		this.loop = loop ?? animation.loop;
		if (!force && IsPlaying(name)) {
			return;
		}
		currentAnimation = animation;
		playing = true;
		frameTimer = 0f;
		ShowFrame(frame);
	}

	private void ShowFrame(int index) {
		frame = index;
		Frame shown = currentAnimation.frames[index];
		spriteRenderer.sprite = shown.sprite;
		if (!string.IsNullOrEmpty(shown.message)) {
			SendMessage(shown.message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
