/*
 * Scatters flickering heal sparkles around the effect. Start spawns eight waves of three clones of
 * mine, 0.0175 seconds apart, each placed in an ellipsoid with half-extents of twice hani. It
 * destroys the whole effect, sparkles included, one second after the last wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealEffect : MonoBehaviour
{
    bool isSrc = true;
    [SerializeField]
    private GameObject mine;
    static HealEffect org;
    Vector3 hani;
    float halfSize;
    public static HealEffect Demand(Vector3 _hani)
    {
        HealEffect effect=Instantiate(org);
        effect.isSrc = false;
        effect.gameObject.SetActive(true);
        effect.hani = _hani;
        return effect;
    }
    IEnumerator PtWork(GameObject kore)
    {
        // halfSize is half of hani's length; with hani (1, 1, 0) it is about 0.71, so base sizes run
        // from about 0.18 to 0.71 before the 1.5 factor.
        float kiso = Random.Range(0.25f, 1f) *halfSize;
        kore.transform.localRotation = Quaternion.identity;
        for (int i = 0; i < 6; i++)
        {
            // Odd steps are 20 percent larger, giving a flicker over six twentieth-second steps,
            // about 0.3 seconds.
            kore.transform.localScale = Vector3.one * (1f + i % 2 * 0.2f) * kiso*1.5f;
            yield return new WaitForSeconds(1f / 20f);
        }
        Destroy(kore);
    }
    void Awake()
    {
        if (isSrc)
        {
            org = this;
            gameObject.SetActive(false);
        }
    }
    IEnumerator Start()
    {
        halfSize = hani.magnitude / 2f;
        for (int j = 0; j < 8; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                var t = Instantiate(mine);
                t.SetActive(true);
                t.hideFlags = HideFlags.HideInHierarchy;
                t.transform.SetParent(transform);
                t.transform.localPosition = Vector3.zero+Vector3.Scale(Random.insideUnitSphere,hani)*2f;
                StartCoroutine(PtWork(t));
            }
            yield return new WaitForSeconds(0.0175f);
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
