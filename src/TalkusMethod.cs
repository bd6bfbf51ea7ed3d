/*
 * Spawns a stream of letter effects: every 0.075 seconds it clones nine copies of talkusSpell
 * under spMother at its origin. A second loop advances the material's _Clock every 0.15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkusMethod : MonoBehaviour {
	[SerializeField]
	private GameObject talkusSpell;
	[SerializeField]
	private Transform spMother;
	[SerializeField]
	private MeshRenderer myRenderer;
	void Start()
	{
		StartCoroutine(MainMethod());
		StartCoroutine(TMethod());
	}

	private IEnumerator TMethod()
	{
		for (;;)
		{
			myRenderer.material.SetFloat("_Clock", Time.time*3);
			yield return new WaitForSeconds(0.15f);
		}
	}
	private IEnumerator MainMethod()
	{
		for (;;)
		{
			for (int	i = 0; i < 9; i++)
			{
				GameObject	obj	=Instantiate(talkusSpell);
				obj.transform.SetParent(spMother);
				// Activating each clone lets it run even if the template object is kept inactive.
				obj.gameObject.SetActive(true);
				obj.transform.localPosition	=Vector3.zero;
			}
			yield return new WaitForSeconds(0.075f);
		}
	}
}
