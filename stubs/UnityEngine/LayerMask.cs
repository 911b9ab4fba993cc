// Stands in for the Unity engine: layer names; a new name takes the next free layer from 8 on.
using System.Collections.Generic;

namespace UnityEngine {
	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		public static int NameToLayer(string layerName) {
			int layer;
			if (!layers.TryGetValue(layerName, out layer)) {
				layers[layerName] = layer = 8 + layers.Count;
			}
			return layer;
		}
	}
}
