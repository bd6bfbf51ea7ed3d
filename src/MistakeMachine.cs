/*
 * Spawns a copy of kore and animates it on the static self, so Demand needs Start to have run. The
 * copy pops up, holds for 0.5 seconds, shrinks to nothing over 0.25 seconds, and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MistakeMachine : MonoBehaviour
{
    [SerializeField] private GameObject kore;
    private static MistakeMachine self;

    void Start()
    {
		self = this;
    }

    public static GameObject Demand()
    {
        var bom = Instantiate(self.kore);
        bom.SetActive(true);
        self.StartCoroutine(self.AnWork(bom));
        return bom;
    }

    IEnumerator AnWork(GameObject g)
    {
        yield return MyRX.FadeCor(1f, (float t) =>
        { g.transform.localScale = Vector3.one * 2 * (Mathf.Sin(t * Mathf.PI * 4) * Mathf.Pow(0.5f, t * 8) + 1-Mathf.Pow(0.5f,t*8)); });
        yield return new WaitForSeconds(0.5f);
        yield return MyRX.FadeCor(0.25f, (float t) => { g.transform.localScale = Vector3.one * 2 * (1 - t); });
        Destroy(g);
    }
}
