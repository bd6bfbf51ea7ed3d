/*
 * Turns three flame renderers to match the main camera's heading each frame and draws two of them
 * with sorting order 1. SetMDir separately turns vis to a given angle around the vertical axis.
 */
using UnityEngine;

public class Mold : MonoBehaviour
{
	[SerializeField]
	private Renderer	fire1;
	[SerializeField]
	private Renderer	fire2;
	[SerializeField]
	private Renderer	fire3;
	[SerializeField]
	private Transform	vis;




	private void Start()
	{
		fire1.sortingOrder	=1;
		fire2.sortingOrder	=1;
	}
	
	
	
	private void Update()
	{
		// Only the camera's Y angle is copied, so the flames turn around the vertical axis but
		// keep a fixed 90 degree roll.
		fire1.transform.eulerAngles	=Camera.main.transform.eulerAngles.y*Vector3.up+Vector3.forward*90;
		fire2.transform.eulerAngles	=Camera.main.transform.eulerAngles.y*Vector3.up+Vector3.forward*90;
		fire3.transform.eulerAngles	=Camera.main.transform.eulerAngles.y*Vector3.up+Vector3.forward*90;
	}
    public void SetMDir(int angle)
    {
        vis.transform.localEulerAngles = Vector3.up * angle;
    }
}
