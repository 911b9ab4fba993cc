/*
 * On start, hands the text field to the global twine runner's RunText.
 */
using UnityEngine;

public class RunText : MonoBehaviour
{
	public string text;
	
	void Start()
	{
		Global.twine.RunText(text);
	}
}
