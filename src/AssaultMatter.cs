/*
 * Animates four objects as a brief vertical burst: their y scale grows from 0 to 2, holds for
 * 0.375 seconds, shrinks back to 0, and then this object destroys itself. mts needs at least four
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssaultMatter : MonoBehaviour
{
    [SerializeField] private GameObject[] mts;

    IEnumerator Start()
	{
		float ratio = 0;
		while (ratio < 1)
		{
			for (int i = 0; i < 4; i++) mts[i].transform.localScale = new Vector3(1, ratio * 2, 1);
			yield return null;
			// Dividing by 0.125 and doubling makes each ramp last about 0.0625 seconds; at 60 fps
			// ratio rises by about 0.27 per frame.
			ratio += Time.deltaTime/0.125f*2;
		} 
		for (int i = 0; i < 4; i++) mts[i].transform.localScale = new Vector3(1, 2, 1);
		yield return new WaitForSeconds(0.375f);
		ratio = 0;
		while (ratio < 1)
		{
			for (int i = 0; i < 4; i++) mts[i].transform.localScale = new Vector3(1, 2-ratio * 2, 1);
			yield return null;
			ratio += Time.deltaTime / 0.125f*2;
		}
		Destroy(gameObject);
	}
}
