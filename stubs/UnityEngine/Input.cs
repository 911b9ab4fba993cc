// Stands in for the Unity engine: keys and the mouse as Host gives them; a press is "down" for one frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseHeld, mousePressed, mouseDown;

		public static Vector3 mousePosition { get; private set; }

		internal static void SetKey(KeyCode key, bool isDown) {
			if (isDown && held.Add(key)) {
				pressed.Add(key);
			} else if (!isDown && held.Remove(key)) {
				released.Add(key);
			}
		}

		internal static void SetMouse(Vector3 position, bool leftDown) {
			mousePosition = position;
			mousePressed |= leftDown && !mouseHeld;
			mouseHeld = leftDown;
		}

		internal static void NextFrame() {
			down = pressed;
			up = released;
			pressed = new HashSet<KeyCode>();
			released = new HashSet<KeyCode>();
			mouseDown = mousePressed;
			mousePressed = false;
		}

		internal static void Reset() {
			held.Clear();
			pressed.Clear();
			released.Clear();
			mouseHeld = mousePressed = false;
			mousePosition = Vector3.zero;
			NextFrame();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		/// <summary>No axis is set up in this stand-in, so every axis reads 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
