/*
 * Copies the first src crasher's hp, atk and speed onto each target as a Fix ChangeState, with the
 * targets defaulting to info.me.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class TaskStateCopy : CardSingleTask
{
    [SerializeField]
    TargetBase src;
    [SerializeField]
    TargetBase targets;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        {
            return targets.Calc(info).ToList();
        }
        return new CrasherBase[] { info.me }.ToList();
    }

    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");

        // src is resolved once, before Ariser runs; First throws if src yields no crasher.
        CrasherBase srcs = src.Calc(info).First();
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(t =>
        {
            t.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = srcs.mywork.hp, power = srcs.mywork.atk, speed = srcs.mywork.speed });
        }
        );
        yield return null;
    }
}
