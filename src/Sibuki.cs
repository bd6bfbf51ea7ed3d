/*
 * Bursts 24 streaks outward from a parent transform in a fan around a given angle. The template
 * needs org ticked to register as src. DemandSibuki clones it at the parent's origin with inner
 * color c1, outer color c2 and angle vx. The clone destroys itself half a second after starting
 * its streaks, which are its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sibuki : MonoBehaviour
{
    [SerializeField]
    private GameObject para;
    public float rot;
    public Color c1;
    public Color c2;
    static Sibuki src;
    [SerializeField]
    bool org=false;
    public static Sibuki DemandSibuki(Transform oya, Color c1, Color c2, float vx)
    {
        var returner=Instantiate(src);
        returner.transform.SetParent(oya);
        returner.transform.localPosition = Vector3.zero;
        returner.transform.localEulerAngles = Vector3.zero;
        returner.gameObject.SetActive(true);
        returner.c1 = c1;
        returner.rot = vx;
        returner.c2 = c2;
        returner.org = false;
        returner.gameObject.hideFlags = HideFlags.HideInHierarchy;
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
        for(int i = 0; i < 24; i++)
        {
            StartCoroutine(Pararan());
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
    IEnumerator Pararan()
    {
        Color c3=c2;
        GameObject p = Instantiate(para);
        p.SetActive(true);
        MeshRenderer rend=p.GetComponentInChildren<MeshRenderer>();
        rend.material.SetColor("_ColorI", c1);
        rend.material.SetColor("_ColorO", c3);
        p.transform.SetParent(transform);
        // Integer Random.Range gives a whole-degree spread from -60 to 59 around rot.
        float angle = rot +Random.Range(-60, 60);
        float size = Random.Range(0.25f, 1f);
        p.transform.localPosition = Vector3.zero;
        p.transform.eulerAngles = Vector3.forward*(angle+90);
        p.transform.localScale = Vector3.zero;
        float startAlpha = c3.a;
        // Over 0.2 seconds the streak travels about 1.2 times size units and grows to (0.1, 1, 0.1)
        // times size.
        for (float ratio = 0; ratio < 1; ratio += Time.deltaTime / 0.2f)
        {
            p.transform.localPosition += Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right * Time.deltaTime*size*6f;
            // Outer alpha stays at its starting value until halfway, then falls to zero.
            c3.a = startAlpha * Mathf.Clamp01((1-ratio)*2);
            rend.material.SetColor("_ColorO", c3);
            p.transform.localScale =new Vector3(0.1f,1f,0.1f)*ratio*size;
            yield return null;
        }
        Destroy(rend.material);
        Destroy(p);
    }

}
