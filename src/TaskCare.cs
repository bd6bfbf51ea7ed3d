/*
 * Calls Care on each target with an amount from num, defaulting to the caster when no targets are
 * configured.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskCare : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;

    [SerializeField]
    public NumberBase num;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }

    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {
            if (t != null)
            {
                // num.Num is evaluated again for each target rather than once before the loop.
                t.Care(num.Num(info));
            }
        });
        yield return null;
    }
}
