/*
 * Deals damage from num to each target, defaulting to the opponent alone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskDamage : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;


    [SerializeField]
    public NumberBase num;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.opp }.ToList();
    }

    public override IEnumerator Task(TaskInfo info)
    {
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CrasherBase.RezCD("minishot");
        // The amount is computed once and reused for every target; targets are not null-checked,
        // so each must exist.
        int calcnum = num.Num(info);
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {
            t.Damage(calcnum);
        });
        yield return null;
    }
}
