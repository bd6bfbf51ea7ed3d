/*
 * ChangeState pairs a ChangeStyle with life, power and speed amounts, and TaskChangeState passes
 * its one configured instance to ChangeState on each target, or on the caster alone by default.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ChangeState
{
    [SerializeField]
    public ChangeStyle style;

    [SerializeField]
    public int life;
    [SerializeField]
    public int power;
    [SerializeField]
    public int speed;
}
public class TaskChangeState : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;
    public ChangeState states;
    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }
    public override IEnumerator Task(TaskInfo info)
    {
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {
            if (t != null)
            {
                // Every target receives the same states reference.
                t.ChangeState(states);
            }
        });
        yield return null;
    }
}
