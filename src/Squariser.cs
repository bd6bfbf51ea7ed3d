/*
 * Spawns a square flash that squeezes into a tall thin bar over a quarter second and is then
 * destroyed. The inactive template registers as src; Demand clones it with position, roll angle
 * and scale, and keeps the scale in osc.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Squariser : MonoBehaviour
{
    [SerializeField]
    private Renderer myrend;
    bool org=true;
    static Squariser src;
    float osc;
    public static Squariser Demand(Vector3 pos, float scale=1f, float rot = 0f)
    {
        var returner = Instantiate(src);
        returner.transform.SetParent(src.transform.parent);
        returner.transform.localPosition = pos;
        returner.transform.localEulerAngles = Vector3.forward * rot;
        returner.transform.localScale = Vector3.one*scale;
        returner.gameObject.SetActive(true);
        returner.osc = scale;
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
        float shrink = 1f;
        for (float ratio = 0; ratio < 1; ratio += Time.deltaTime / 0.25f)
        {
            shrink = (1f - ratio) * (1f - ratio) * (1f - ratio) * (1f - ratio);
            // Width is (1 - ratio)^4 and height is its inverse capped at 6, both times twice osc;
            // the cap takes over past ratio 0.36, so at ratio 0.5 the size is 0.125 by 12 times
            // osc.
            transform.localScale =new Vector3(shrink,Mathf.Min(6f,1/shrink),0)*osc*2f;
            yield return null;
        }
        Destroy(gameObject);
    }
}
