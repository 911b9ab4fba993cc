/*
 * On start, hands the assigned text asset's contents to the global twine runner.
 */
using UnityEngine;

public class RunTwine : MonoBehaviour
{
	public TextAsset text;
	
	void Start()
	{
		Global.twine.Run(text.text);
	}
}
