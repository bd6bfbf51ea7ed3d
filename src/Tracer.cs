/*
 * Each LateUpdate moves this object onto its target's position when a target is set.
 */
using UnityEngine;

public class Tracer : EffectObj
{
    private void LateUpdate()
    {
        if (target != null) transform.position = target.transform.position;
    }
}
