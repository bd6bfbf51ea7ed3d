/*
 * Logs the clip's sample count, then passes the clip and outputname to Sound2.WriteClip.
 */
using UnityEngine;

public class writeaudion : MonoBehaviour
{
	public AudioClip src;

	public string outputname;

	public void Run()
	{
		Debug.Log(src.samples);
		Sound2.WriteClip(src, outputname);
	}
}
