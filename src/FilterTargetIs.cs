/*
 * Keeps the crashers from src whose myname matches kore's. When superDest is set, each call
 * overwrites kore with the CrashWorks of the first crasher superDest yields, and that value stays
 * for later calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class FilterTargetIs : TargetBase
{
    [SerializeField]
    CrashWorks kore;

    [SerializeField]
    TargetBase src;
    
    [SerializeField]
    TargetBase superDest;
    public override IEnumerable<CrasherBase> Calc(TaskInfo info)
    {
        if (superDest != null)
        {
            kore = superDest.Calc(info).First().mywork;
        }
        return src.Calc(info).Where(t => t.mywork.myname == kore.myname);
        
    }
}
