/*
 * Animates two shoulders and a spine with a breathing sway, smoothing each angle through its own
 * IIR1d. AnimeMethod loops forever, adding a sine of time scaled by br to the target angles li, ri
 * and si. The MotionWork setter swaps those targets by name, and the filters ease the joints
 * toward the new pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stigma : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer	myRenderer;
	[SerializeField]
	private Transform		leftShoulder;
	[SerializeField]
	private Transform		rightShoulder;
	[SerializeField]
	private Transform		spine;
	[SerializeField]
	private int				li;
	[SerializeField]
	private int				ri;
	[SerializeField]
	private int				si;
	private IIR1d	leftS	=new IIR1d(1);
	private IIR1d	rightS	=new IIR1d(1);
	private IIR1d	spineS	=new IIR1d(1);
	private float	br	=1;
	private Coroutine	cor;



	// Start is called before the first frame update
	private void Start()
	{
		// These overwrite any li and ri values serialized in the Inspector.
		li	=60;
		ri	=-60;
		StartCoroutine(AnimeMethod());
	}
	private IEnumerator	AnimeMethod()
	{
		yield return null;		yield return null;

		// pp is the spine's rest position, read once after two frames and used as the centre of
		// its bob.
		Vector3	pp	=spine.transform.localPosition;
		for (;;)
		{
			leftS.SetHz(0.2f);
			rightS.SetHz(0.2f);
			spineS.SetHz(0.2f);

			// With br = 1 the sway is plus or minus 2 degrees around the target, one cycle every 2
			// seconds; mot1 sets br to 0.25, cutting it to 0.5 degrees and the spine bob from 0.01
			// to 0.0025.
			leftShoulder.transform.localEulerAngles	=Vector3.forward*leftS.Put(li-Mathf.Sin(Time.time*Mathf.PI)*2*br);
			rightShoulder.transform.localEulerAngles	=Vector3.forward*rightS.Put(ri+Mathf.Sin(Time.time*Mathf.PI)*2*br);
			spine.transform.localEulerAngles		=Vector3.forward*spineS.Put(si+Mathf.Sin(Time.time*Mathf.PI)*2*br);

			spine.transform.localPosition			=pp+Mathf.Sin(Time.time*Mathf.PI)*0.01f*br*Vector3.up;

			if (cor!=null)	{yield return null;}
			else			{yield return new WaitForSeconds(0.1f);}
		}
	}






	/// <summary>
	/// Unknown names leave every target unchanged, and mot2 changes only the shoulders, so it keeps
	/// br and si from the previous motion.
	/// </summary>
	public string MotionWork {set {
		if (cor!=null)	{StopCoroutine(cor);}		cor	=null;

		switch (value)
		{
			case "mot0":
			li	=60;
			ri	=-60;
			br	=1;
			si	=0;
			break;

			case "mot1":
			br	=0.25f;
			li	=90;
			ri	=-30;
			si	=-45;
			break;

			case "mot2":
			li	=60;
			ri	=30;
			break;


			default:
			break;
		}}}
}
