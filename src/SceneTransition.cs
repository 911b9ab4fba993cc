/// <summary>
/// Scene hand-off data that Global reads and resets after placing the player.
/// </summary>
[System.Serializable]
public class SceneTransition {
	public enum Type {
		None, SceneLink
	}
	public string lastScene;
	public Type type;
}
