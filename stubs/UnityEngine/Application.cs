// Stands in for the Unity engine: the platform and level loading; a load happens at the end of the frame.
namespace UnityEngine {
	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get { return loadedLevel < 0 ? null : Host.levels[loadedLevel]; } }

		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name) { Host.LoadLevel(Host.levels.IndexOf(name)); }
	}
}
