/*
 * Holds 128 serialized character slots, each with one sprite.
 */
using UnityEngine;

public class SpriteFont : MonoBehaviour {
	[System.Serializable]
	public class CharData {
		public Sprite sprite;
	}
	public CharData[] charDatas = new CharData[128];
}
