/*
 * Paints the first four vertex colors of its mesh white and the rest black. Every 0.1 seconds it
 * then feeds a repeating time value to the material and bobs the renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ovalizer : MonoBehaviour
{
	[SerializeField]
	private MeshFilter		myFilter;
	[SerializeField]
	private	MeshRenderer	myRenderer;


	private void Start()
	{
		MakeMesh();
		StartCoroutine(MainMethod());
	}
	private IEnumerator MainMethod()
	{
		for (;;)
		{
			// _MyTime rises from 0 to just under 2 and wraps every two thirds of a second.
			myRenderer.material.SetFloat("_MyTime", (Time.time*3)%2);
			myRenderer.transform.localPosition	=Vector3.up*Mathf.Sin(Time.time*2)*0.02f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void MakeMesh()
	{
		Mesh			m	=myFilter.mesh;
		Color[]			c	=new Color[24];
		// Writes exactly 24 colors, so the mesh is expected to have 24 vertices.
		for (int i = 0; i < 24; i++)
		{
			c[i]	=(i<4)?Color.white:Color.black;
		}

		m.colors	=c;
		myFilter.mesh	=m;
	}
}
