/*
 * Holds a target, a position and a rotation, which subclasses such as Tracer and LightRay inherit.
 */
using UnityEngine;

public class EffectObj : MonoBehaviour
{
    public Transform target;
    public Vector3 fpos;
    public Quaternion rot;
}
