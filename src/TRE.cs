/*
 * Drives a head rig from two loops that never stop, plus optional one-shot motions. MainMethod
 * runs every 0.1 seconds: it smooths the tilt target nooo and the scale target hanana through
 * IIR1d filters and eases sitaago and uwaago toward eulerSita and eulerUe. AnimeMethod sets those
 * angles from a sine of time, except while a motion coroutine is held in cor. The MotionWork
 * setter resets the targets, stops any running motion and starts one by name. Each motion clears
 * cor when it finishes, which lets the idle sway resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TRE : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer	myRenderer;
	[SerializeField]
	private Transform		masterRot;
	[SerializeField]
	private Transform		sitaago;
	[SerializeField]
	private Transform		uwaago;
	private float			hanana	=1;
	private float			eulerMaster;
	private float			eulerSita;
	private float			eulerUe;
	private float			nooo;
	private float			nooores;
	private IIR1d			hananaIIR	=new IIR1d(0.2f);
	private IIR1d			noooIIR	=new IIR1d(0.4f);
	private	Coroutine		cor;
	private	Vector3			uwaagoPos;



	// Start is called before the first frame update
	private void Start()
	{
		// This rest position of uwaago is put back whenever a motion is interrupted.
		uwaagoPos	=uwaago.localPosition;
		StartCoroutine(AnimeMethod());
		StartCoroutine(MainMethod());
	}
	public string MotionWork {set {
		hanana	=1;
		nooo	=0;
		// A stopped BigMouth would leave uwaago shifted, so it is restored here; masterRot's
		// parent is instead rewritten by MainMethod once cor is null.
		if (cor!=null)	{StopCoroutine(cor);	uwaago.localPosition	=uwaagoPos;}		cor	=null;

		switch (value)
		{
			case "talk":
			cor	=StartCoroutine(MiniNose());
			break;

			case "bigmouth":
			cor	=StartCoroutine(BigMouth(false));
			break;

			// These two only set the tilt target to 60, which MainMethod eases toward; cor stays
			// null.
			case "think":
			case "damage":
			nooo	=60;
			break;

			case "bignose":
			cor	=StartCoroutine(BigNose());
			break;

			// BigMouth resets nooo to 0 after its shaking steps, so this tilt lasts only about 1.5
			// seconds.
			case "comeon":
			nooo	=60;
			cor	=StartCoroutine(BigMouth(true));
			break;

			default:
			break;
		}}}
	private IEnumerator BigMouth(bool pt)
	{
		Vector3	mpos	=masterRot.parent.localPosition;
		Vector3	spos	=uwaago.localPosition;

		IIR	mp	=new IIR(0.2f);	mp.Put(Vector3.zero);


		// 30 steps of 0.05 seconds, about 1.5 seconds, push the parent up toward 0.5 plus or minus
		// 0.05, shaking 4 times a second.
		for (int i = 0; i < 30; i++)	
		{
			Vector3 offset	=mp.Put(Vector3.up*(Mathf.Sin(Time.time*Mathf.PI*8)*0.05f+0.5f));
			if (pt)
			{
				masterRot.parent.localPosition	=mpos+Quaternion.AngleAxis(60, Vector3.forward)*offset;
			}
			else
			{
				masterRot.parent.localPosition	=mpos+offset;
			}
            // uwaago is shifted against the offset, turned by its own local rotation.
            uwaago.localPosition = spos - uwaago.localRotation * offset;
            yield return new WaitForSeconds(0.05f);
		}
		nooo			=0;
		// Five more steps target zero before both positions are set back exactly.
		for (int i = 0; i < 5; i++)	
		{
			Vector3 offset	=mp.Put(Vector3.up*(0f));
			if (pt)
			{
				masterRot.parent.localPosition	=mpos+Quaternion.AngleAxis(60, Vector3.forward)*offset;
			}
			else
			{
				masterRot.parent.localPosition	=mpos+offset;
			}
            uwaago.localPosition = spos - uwaago.localRotation * offset;
            yield return new WaitForSeconds(0.05f);
		}

		masterRot.parent.localPosition	=mpos;
		uwaago.localPosition			=spos;

		// Clearing cor returns control to AnimeMethod's sway and MainMethod's tilt placement.
		cor	=null;
	}

	private IEnumerator MiniNose()
	{
		// This holds sitaago's target at -135 degrees for one second while cor blocks AnimeMethod
		// from changing it.
		eulerSita	=-135;
		yield return new WaitForSeconds(1);
		hanana	=1;
		cor	=null;
	}
	private IEnumerator BigNose()
	{
		eulerSita	=-90;
		hanana	=3;
		yield return new WaitForSeconds(2.5f);
		hanana	=1;
		cor	=null;
	}
	private IEnumerator ComeOn()
	{
		yield return null;
		cor	=null;
	}






	private IEnumerator AnimeMethod()
	{
		for (;;)
		{
			// While a motion runs, the sway angles keep whatever the motion set.
			if (cor!=null)	{yield return null; continue;}

			eulerSita	=Mathf.Sin(Time.time*Mathf.PI)*-15;
			eulerUe		=Mathf.Sin(Time.time*Mathf.PI)*20;

			yield return null;
		}
	}
	private IEnumerator MainMethod()
	{
		Quaternion	upperRot	=Quaternion.identity;
		yield return new WaitForSeconds(0.1f);
		for (;;)
		{
			nooores					=noooIIR.Put(nooo);

			if (cor==null)
			{
			// With nooo at 60 the parent settles near -60 degrees of roll and x = 0.2; at 0 both
			// return to zero.
			masterRot.parent.localEulerAngles	=-nooores*Vector3.forward;
			masterRot.parent.localPosition	=-nooores*Vector3.right*0.2f/-60;
			}


			sitaago.transform.localScale		=new Vector3(1, hananaIIR.Put(hanana), 1);
			// The 0.1 lerp keeps eulerMaster near 6: a sine of 1 gives 6 + (-10 - 6) * 0.1 = 4.4,
			// and a sine of -1 gives 6.4.
			eulerMaster	=Mathf.Lerp(6, Mathf.Sin(Time.time*Mathf.PI)*-10, 0.1f);
			masterRot.localEulerAngles		=Vector3.forward*eulerMaster;
			masterRot.localPosition			=new Vector3(eulerMaster*0.002f, -0.45f, 0);
			// The easing factor is hanana * 0.1, so 0.1 normally and 0.3 while BigNose sets hanana
			// to 3, which also stretches sitaago's Y scale toward 3.
			sitaago.localRotation			=Quaternion.Lerp(sitaago.localRotation, Quaternion.AngleAxis(eulerSita, Vector3.forward), hanana*0.1f);

			upperRot				=Quaternion.Lerp(upperRot, Quaternion.AngleAxis(eulerUe, Vector3.forward), 0.1f);
			// The smoothed tilt is applied on top of the eased upper rotation.
			uwaago.localRotation			=Quaternion.Euler(nooores*Vector3.forward)*upperRot;

			yield return new WaitForSeconds(0.1f);
		}
	}
}
