/*
 * Runs each target's Sync tasks, then in a second pass their SyncPlus tasks, passing the target
 * itself as the argument; the targets default to info.me, and null entries are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class TaskRiseSync : CardSingleTask
{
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
        CalcTarget(info).ForEach(t =>
        {
            if (t != null)
            {
                t.DoTask(TaskTrigger.Sync, t);
            }
        }
        );

        // CalcTarget is evaluated again here, so the second pass uses the selection as it stands
        // after the Sync tasks have run, and every Sync finishes before any SyncPlus starts.
        CalcTarget(info).ForEach(t =>
        {
            if (t != null)
            {
                t.DoTask(TaskTrigger.SyncPlus, t);
            }
        }
        );
        yield return null;
    }
}
