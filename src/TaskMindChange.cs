/*
 * Calls OtherChange on each target, defaulting to the opponent alone, but only on the owning
 * client or in single mode, so in networked play the other client skips it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskMindChange : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.opp }.ToList();
    }
    public override IEnumerator Task(TaskInfo info)
    {
        if (info.IsMine || TotalManager.singleMode)
        {
            CalcTarget(info).ForEach(delegate (CrasherBase t)
            {
                t.OtherChange();
            });
        }
        yield return null;
    }
}
