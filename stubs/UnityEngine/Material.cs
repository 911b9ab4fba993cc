// Stands in for the Unity engine: a material that keeps its colours.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public int renderQueue = 2000;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}
}
