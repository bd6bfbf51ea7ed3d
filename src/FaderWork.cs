/*
 * Plays a stepped fade on the material of this object's UI Image, started through the static Work
 * call on the instance held in self.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaderWork : MonoBehaviour
{
    private Material mymat;
    public static FaderWork self;
    private void Start()
    {
        mymat = GetComponent<Image>().material;
    }
    public static void Work(bool on)
    {
        // Work does nothing while self is null or before Start has fetched the material.
        if (self == null) return;
        if (self.mymat == null) return;
        self.StartCoroutine(self.WorkCor(on));
    }
    private IEnumerator WorkCor(bool on)
    {
        mymat.SetInt("_Anti", on ? -1 : 1);
        // Thirteen steps from 0 to 1, one per twentieth of a second, so the sweep lasts about 0.65
        // seconds.
        for (int i = 0; i <= 12; i++)
        {
            mymat.SetFloat("_Phase", i / 12f);
            yield return new WaitForSeconds(1f / 20f);
        }
    }
}
