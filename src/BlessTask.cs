/*
 * Grants buffs to each target based on where its same-side crashers stand, using the configured
 * targets or only the caster when none are set. The four directions are checked independently, so
 * one target can gain up to four effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlessTask : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;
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
        CalcTarget(info).ForEach(delegate (CrasherBase target)
        {
            if (target == null)
            {
                return;
            }

            // Even if the target is in this array, its own coordinates never compare strictly less
            // or greater, so it never counts itself. Example: allies at x = 1 and x = 5 around a
            // target at x = 3 give it +2 power and +2 life.
            CrasherBase[] allies = CrashManager.CharaList.Where(t => t.OtherSide == target.OtherSide).ToArray();
            if (allies.Count(t => t.Pos.x < target.Pos.x) > 0)
            {
                target.ChangeState(new ChangeState { style = ChangeStyle.Add, power = 2 });
            }
            if (allies.Count(t => t.Pos.x > target.Pos.x) > 0)
            {
                target.ChangeState(new ChangeState { style = ChangeStyle.Add, life = 2 });
            }
            if (allies.Count(t => t.Pos.y < target.Pos.y) > 0)
            {
                target.ChangeState(new ChangeState { style = ChangeStyle.Add, speed = 2 });
            }
            if (allies.Count(t => t.Pos.y > target.Pos.y) > 0)
            {
                target.Shield(true);
            }
        });
        yield return null;
    }
}
