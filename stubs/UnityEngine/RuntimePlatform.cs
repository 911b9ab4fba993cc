// Stands in for the Unity engine: the platforms the scripts ask about.
namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }
}
