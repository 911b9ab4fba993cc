/*
 * Cycles the object's local scale through scales in order, holding each for delay seconds and
 * looping forever; an empty array leaves the scale untouched.
 */
using UnityEngine;
using System.Collections;

public class FlickerScale : MonoBehaviour
{
	public Vector3[] scales;
	public float delay;
		
	void Awake()
	{
		StartCoroutine(Flicker());
	}
	
	IEnumerator Flicker()
	{
		if (scales.Length == 0)
		{
			yield break;
		}
		
		while (true)
		{
			for (int i = 0; i < scales.Length; i++)
			{
				transform.localScale = scales[i];
				yield return new WaitForSeconds(delay);
			}
		}
	}
}
