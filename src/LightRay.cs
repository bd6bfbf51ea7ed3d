using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a 3D sound at spawn, then narrows its width from 2 to 0 over 0.5 seconds at a fixed height
/// of 12, and destroys itself.
/// </summary>
public class LightRay : EffectObj
{
    IEnumerator Start()
	{
        Sound2.PlaySE3D("ose", transform.position);
        for (var ratio = 0f; ratio < 1; ratio += Time.deltaTime / 0.5f)
        {
            gameObject.transform.localScale = new Vector3(2 * (1 - ratio), 12, 1);
            yield return null;
        }
        Destroy(gameObject);
	}
}
