/*
 * Every 0.075 seconds turns this object by up to 4.5 degrees per axis, with each axis following a
 * cosine of time at its own rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherTooth : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(MainMethod());
	}
	private IEnumerator MainMethod()
	{
		for (;;)
		{
			transform.Rotate(60*new Vector3(Mathf.Cos(Time.time), Mathf.Cos(1.5f*Time.time), Mathf.Cos(2*Time.time))*0.075f);
			yield return new WaitForSeconds(0.075f);
		}
	}
}
