/*
 * Spawns a bubble pop from the inactive template: the clone grows by 1.35 every twentieth of a
 * second for five steps while the shader value _Aki rises, then is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bubbler : MonoBehaviour
{
    static Bubbler src;
    [SerializeField]
    private Renderer myrend;
    bool org=true;
    public static Bubbler Demand(Vector3 pos, float scale=1f)
    {
        var returner = Instantiate(src);
        returner.transform.SetParent(src.transform.parent);
        returner.transform.localPosition = pos;
        returner.transform.localScale = Vector3.one*scale;
        returner.gameObject.SetActive(true);
        returner.org = false;
        return returner;
    }
    IEnumerator Start()
    {
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            yield break;
        }
        // Up to 0.065 of jitter, so _Aki runs from 0.285 to 0.35 on the first step and from 0.545
        // to 0.61 on the fifth.
        float jitter = UnityEngine.Random.Range(0f, 0.065f);
        transform.localEulerAngles=Vector3.forward*UnityEngine.Random.Range(0,360);
        for (int i = 1; i < 6; i++)
        {
            myrend.material.SetFloat("_Aki", 0.25f+i*0.065f+jitter-0.03f);
            // Compounds on the current scale, so after five steps the bubble is about 4.48 times
            // its spawn size.
            transform.localScale = transform.localScale * 1.35f;
            yield return new WaitForSeconds(1f/20f);
        }
        Destroy(gameObject);
    }
}
