/*
 * Animates one floating letter for two seconds and then destroys its object. Speed, spin, spread,
 * start angle, color and letter are drawn at random once. Every 0.075 seconds the letter grows,
 * fades from red to its color and then out, and swirls outward on a spiral while drifting down and
 * to the left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkusSpell : MonoBehaviour 
{
	[SerializeField]
	private TextMesh myText;
	void Start()
	{
		StartCoroutine(MyLife());
	}

	private IEnumerator MyLife()
	{
		float	speed	=-UnityEngine.Random.Range(60f, 240f);
		float	spin		=UnityEngine.Random.Range(0f, 360f);
		float	spread		=UnityEngine.Random.Range(0f, 0.6f);
		// Squaring twice and doubling favours small spreads: 0.6 becomes 0.36, then 0.36 * 0.72 ≈
		// 0.26, the largest possible value.
		spread	*=spread;
		spread	*=spread*2;
		// The integer overload is used, so fKaku is a whole degree from 0 to 359.
		float	fKaku	=UnityEngine.Random.Range(0, 360);
		string	letters	="abcdefghijklmnopqrstuvyxyz";

		Color	nColor	=Color.Lerp(new Color(0.8f, 0.4f, 0.9f), new Color(0.4f, 0.1f, 0.5f), UnityEngine.Random.Range(0f, 1f));
		nColor	=Color.Lerp(Color.black, nColor, UnityEngine.Random.Range(0.2f, 1f));


		string	letter	=letters.Substring(UnityEngine.Random.Range(0, 26), 1);
		myText.text	=letter;
		float	startTime	=Time.time;
		while (startTime+2>Time.time)
		{
			float	a	=(Time.time-startTime)/2;
			// The color blend finishes one second in (a = 0.5); alpha stays 1 until a ≈ 0.83, then
			// falls to 0 at the end.
			myText.color	=Color.Lerp(Color.red, new Color(nColor.r, nColor.g, nColor.b, Mathf.Clamp01((1-a)*6)), Mathf.Clamp01(a*2));
			// Scale reaches its full 0.065 at a ≈ 0.67.
			this.transform.localScale	=Vector3.one*0.065f*Mathf.Clamp01(a*1.5f);
			this.transform.localEulerAngles	=Vector3.forward*(spin+fKaku-a*a*speed);
			this.transform.localPosition	=Quaternion.AngleAxis(fKaku-a*a*speed, Vector3.forward)*Vector3.up*a*(0.4f+spread)+new Vector3(-0.3f, -0.3f)*a;
			yield return new WaitForSeconds(0.075f);
		}
		Destroy(this.gameObject);
	}
}
