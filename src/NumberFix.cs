/*
 * Returns the serialized num constant and ignores the TaskInfo entirely.
 */
using UnityEngine;

public class NumberFix : NumberBase
{
    [SerializeField]
    int num;

    public override int Num(TaskInfo info)
    {
        return num;
    }
}
