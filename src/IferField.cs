/*
 * True when info.me.InMyField is set, inverted when anti is set.
 */
using UnityEngine;

public class IferField : Ifer
{
    [SerializeField]
    bool anti;
    public override bool Task(TaskInfo info)
    {
        return info.me.InMyField ^ anti;
    }
}
