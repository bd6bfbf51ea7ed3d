/*
 * True when any target has Virus set, inverted by anti; the targets default to just info.opp when
 * no selector is configured.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
public class IferVirus : Ifer
{
    [SerializeField]
    bool anti;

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

    public override bool Task(TaskInfo info)
    {
        return CalcTarget(info).Where(t => t.Virus).Count() > 0 ^ anti;
    }
}
