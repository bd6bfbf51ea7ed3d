/*
 * Condition base class; Checker delegates to the virtual Task, which returns true unless
 * overridden.
 */
using UnityEngine;
public class Ifer : MonoBehaviour
{
    public bool Checker(TaskInfo info)
    {
        return Task(info);
    }
    public virtual bool Task(TaskInfo info)
    {
        return true;
    }
}
