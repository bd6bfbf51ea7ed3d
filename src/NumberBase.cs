/*
 * Base number source; Num returns 0 unless a subclass overrides it.
 */
using UnityEngine;

public class NumberBase : MonoBehaviour
{
    public virtual int Num(TaskInfo info)
    {
        return 0;
    }
}
