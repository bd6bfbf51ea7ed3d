/*
 * Every 0.1 seconds, with leftover time carried over, turns leafbase 4 more degrees around Z plus
 * a sine swing of up to 90 degrees.
 */
using UnityEngine;

public class Vase : MonoBehaviour
{
	private float	waiter;
	private float	rott;

	[SerializeField]
	private GameObject	leafbase;


	// Update is called once per frame
	private void Update()
    {
		waiter	-=Time.deltaTime;
		if (waiter>0)	{return;}

        waiter	+=0.1f;

        rott            +=4;
        leafbase.transform.localEulerAngles =new Vector3(-45, 0, rott+Mathf.Sin(Time.time*3.14f/4)*90);
    }
}
