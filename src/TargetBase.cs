using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetBase : MonoBehaviour
{
    public virtual IEnumerable<CrasherBase> Calc(ASS info)
    {
        return null;
    }

    public CrasherBase[] Put(ASS info)
    {
        return Calc(info).ToArray();
    }
}
