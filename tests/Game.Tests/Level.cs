using UnityEngine;
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a level the way the start does and runs it; the engine's state is static, so every test
/// starts with Load, which clears it.
/// </summary>
public static class Level {
	public static void Load(Action build) {
		Host.Clear();
		Host.AddLevel("Test", build);
		Host.AddLevel("Other", build);
		Application.LoadLevel(0);
		Host.Frame(Program.frameTime);
	}

	/// <summary>Global, camera, ground from x -20 to 20 with its top at 0, and the player at (x, y).</summary>
	public static void Basic(float x = 0f, float y = 0.5f) {
		Program.BuildGlobal();
		Program.BuildCamera();
		Program.Box("Ground", Entity.Type.Obstruction, new Vector3(0f, -0.5f, 0f), 40f, 1f);
		Program.BuildPlayer(new Vector3(x, y, 0f));
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Host.Frame(Program.frameTime);
		}
	}

	/// <summary>Holds the keys for that many frames, then lets them go.</summary>
	public static void Hold(int frames, params KeyCode[] keys) {
		for (int i = 0; i < frames; i++) {
			foreach (KeyCode key in keys) {
				Host.SetKey(key, true);
			}
			Host.Frame(Program.frameTime);
		}
		foreach (KeyCode key in keys) {
			Host.SetKey(key, false);
		}
	}

	public static void Press(KeyCode key) {
		Hold(1, key);
	}
}
