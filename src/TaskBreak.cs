/*
 * Calls Destroy on each target, defaulting to info.opp, after RezCD("minishot"); null entries are
 * skipped. Unlike the antidote and bounce tasks, it never calls Ariser on me.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TaskBreak : CardSingleTask
{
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
        CalcTarget(info).ForEach(t => { if (t != null) { t.Destroy(); } }
        );
        yield return null;
    }

}
