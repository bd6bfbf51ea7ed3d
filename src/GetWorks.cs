/*
 * Defines a component whose Start and Update are empty, so attaching it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetWorks : MonoBehaviour
{
	private void Start()
	{
	}
	private void Update()
	{
	}
}
