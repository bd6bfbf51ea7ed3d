/*
 * Card task that calls Revert(true) on each target, defaulting to info.opp when no targets
 * selector is set. It first calls RezCD with "minishot" and, if there is a me, calls Ariser on it,
 * then finishes after one yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TaskBounce : CardSingleTask
{
    [SerializeField]
    bool absolute;
    [SerializeField]
    TargetBase targets;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        {
            return targets.Calc(info).ToList();
        }
        return new CrasherBase[] { info.opp }.ToList();
    }

    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(t => t.Revert(true));
        yield return null;
    }

}
