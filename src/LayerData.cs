/*
 * Returns the depth or sorting order of the first entry whose open range contains y; a y exactly
 * on a bound, or outside all ranges, yields 0.
 */
using UnityEngine;

public class LayerData : MonoBehaviour {

	public LayerEntry[] layerEntries;

	[System.Serializable]
	public class LayerEntry {
		public string name;
		public float minY;
		public float maxY;
		public float spriteZ;
		public int orderInLayer;
	}

	public float GetSpriteZ(float y) {
		foreach (LayerEntry entry in layerEntries) {
			if (y > entry.minY && y < entry.maxY) {
				return entry.spriteZ;
			}
		}
		return 0;
	}

	public int GetOrderInLayer(float y) {
		foreach (LayerEntry entry in layerEntries) {
			if (y > entry.minY && y < entry.maxY) {
				return entry.orderInLayer;
			}
		}
		return 0;
	}
}
