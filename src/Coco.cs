/*
 * Every 0.1 seconds bobs the visual renderer by a small vertical sine offset and tilts it around
 * the forward axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Coco : MonoBehaviour
{
    [SerializeField]
    Renderer visual;

    void Start()
    {
        StartCoroutine(MainMethod());
    }
    IEnumerator MainMethod()
    {
        for (; ; )
        {
            visual.transform.localPosition = Vector3.up * Mathf.Sin(Time.time * 2f) * 0.01f;
            // The tilt swings between 8 and 10 degrees, since the cosine adds plus or minus 1 to a
            // base of 9.
            visual.transform.localRotation = Quaternion.AngleAxis(9f + Mathf.Cos(Time.time * 2f) * 1, Vector3.forward);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
