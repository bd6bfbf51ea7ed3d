/*
 * Spawns warning markers using the same template pattern as DamagerX. The org instance becomes src
 * and hides, and Demand makes active clones that destroy themselves after autodel seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dangerer : MonoBehaviour
{
    [SerializeField] private SpriteRenderer myrend;
    [SerializeField] private bool org = true;
	static Dangerer src;
	float limitter;

    public static Dangerer Demand(Vector3 pos,float autodel=6)
    {
        var bom= Instantiate(src);
		bom.limitter = autodel;
        bom.transform.SetParent(src.transform.parent);
        // Placed 16 units above pos in local space and scaled up tenfold.
        bom.transform.localPosition = pos+Vector3.up*16;
        bom.transform.localScale = Vector3.one * 10;
        bom.gameObject.SetActive(true);
        bom.org = false;
        return bom;
    }

    IEnumerator Start()
    {
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            yield break;
        }
		yield return new WaitForSeconds(limitter);
        Destroy(gameObject);
    }
}
