/*
 * Gives each target a copy of the kore task by cloning kore's GameObject under the target's mywork
 * and registering every CardTask on the clone with the target's CrashWorks through AddTask.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskTake : CardSingleTask
{
    [SerializeField]
    private CardTask kore;

    [SerializeField]
    private TargetBase targets;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.opp}.ToList();
    }
    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {
            if (t != null && t.gameObject != null)
            {
                GameObject copy = Object.Instantiate(kore.gameObject);
                // Setting the parent first and then zeroing localPosition puts the clone at its
                // new parent's origin.
                copy.transform.SetParent(t.mywork.transform);
                copy.SetActive(true);
                copy.transform.localPosition = Vector3.zero;
                t.GetComponentInChildren<CrashWorks>().AddTask(copy.GetComponents<CardTask>());
            }
        });
        yield return null;
    }
}
