// Stands in for the Unity engine: a shader known by its name.
namespace UnityEngine {
	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
