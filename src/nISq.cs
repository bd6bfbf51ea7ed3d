/*
 * Drives an eye-like material on a renderer that copies the main camera's rotation every frame.
 * One loop bobs the renderer, and another blinks by driving _Eye. The MotionWork setter picks a
 * preset of shader values by name and sets eye_ratio, which scales both the open eye and each
 * blink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class nISq : MonoBehaviour
{
	[SerializeField]
	private Renderer	visual;
	private Coroutine	cor;




	// Start is called before the first frame update
	private void Start()
	{
		StartCoroutine(BlinkMethod());
		StartCoroutine(MainMethod());
	}




	public string MotionWork {set {
		if (cor!=null)	{StopCoroutine(cor);}		cor	=null;

		switch (value)
		{
			case "mot0":
			eye_ratio					=1;
			visual.material.SetFloat("_Eye", 0.5f*eye_ratio);
			visual.material.SetFloat("_EV", 10);
			visual.material.SetFloat("_ER", 0);
			visual.material.SetFloat("_EC", -0.3f);
			break;

			case "mot1":
			// mot1 narrows the open eye to 0.45 instead of 0.5.
			eye_ratio					=0.9f;
			visual.material.SetFloat("_Eye", 0.5f*eye_ratio);
			visual.material.SetFloat("_EV", 270);
			visual.material.SetFloat("_ER", -0.4f);
			visual.material.SetFloat("_EC", -1);
			break;

			case "mot2":
			eye_ratio					=1;
			visual.material.SetFloat("_Eye", 0.5f*eye_ratio);
			visual.material.SetFloat("_EV", 10);
			visual.material.SetFloat("_ER", 0.5f);
			visual.material.SetFloat("_EC", -0.3f);
			break;



			default:
			break;
		}}}
	private float	eye_ratio	=1;


	private IEnumerator BlinkMethod()
	{
		for (;;)
		{
			// ratio steps through 0, 0.25, 0.5 and 0.75, so the |cos| factor gives 1, 0.71, 0 and
			// 0.71: open, half, shut, half.
			for (float ratio = 0; ratio < 1; ratio += 0.25f)
			{
				visual.material.SetFloat("_Eye", 0.5f*eye_ratio*Mathf.Abs(Mathf.Cos(ratio*Mathf.PI)));
				yield return new WaitForSeconds(0.075f);
			}
			// The loop stops before ratio reaches 1, so the full opening is set back here.
			visual.material.SetFloat("_Eye", 0.5f*eye_ratio);

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 4f));
		}
	}



	// Update is called once per frame
	private void Update()
	{
		visual.transform.eulerAngles	=Camera.main.transform.eulerAngles;
	}
	private IEnumerator MainMethod()
	{
		for (;;)
		{
			// The renderer hovers at a height of 0.5 plus or minus 0.02.
			visual.transform.localPosition	=Vector3.up*(Mathf.Sin(Time.time*2)*0.02f+0.5f);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
