/*
 * Inspector-filled list of character records that are looked up by name.
 */
using UnityEngine;

public class CharacterDatabase : MonoBehaviour {
  public CharacterData[] characterDatas;

  public CharacterData GetCharacterData (string characterName) {
    // This is a linear search that returns the first record whose name matches exactly, or null
    // when none does.
    foreach (CharacterData characterData in characterDatas) {
      if (characterData.name == characterName) {
        return characterData;
      }
    }
    return null;
  }

  [System.Serializable]
  public class CharacterData {
    public string name;
    public string location;
  }
}
