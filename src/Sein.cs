/*
 * Exposes Wi, which always returns 1.
 */
using UnityEngine;

static class Sein
{
    public static float Wi
    {
        get { return 1f; }
    }
}
