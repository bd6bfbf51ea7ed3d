/*
 * Base target selector; Calc yields null here, and Put copies a subclass's Calc result into an
 * array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetBase : MonoBehaviour
{
    public virtual IEnumerable<CrasherBase> Calc(TaskInfo info)
    {
        return null;
    }

    public CrasherBase[] Put(TaskInfo info)
    {
        return Calc(info).ToArray();
    }
}
