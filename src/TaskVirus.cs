/*
 * Calls Infected on each target, defaulting to the opponent alone, after RezCD with "minishot" and
 * Ariser on the caster; targets are not null-checked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskVirus : CardSingleTask
{
    [SerializeField]
    private bool absolute;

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
        CrasherBase.RezCD("minishot");
        if (info.me != null)
        {
            info.me.Ariser();

        }
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {t.Infected();
        });

        yield return null;
    }
}
