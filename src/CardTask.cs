/*
 * Defines the base CardTask, whose Task coroutine does nothing by default, and composite tasks
 * that run other CardTask components with a TaskInfo. For, Tuple and SrcRiser start child
 * coroutines on this component and finish after one frame without waiting for them. If and Oncer
 * yield the child enumerator, so Unity runs it as a nested coroutine and waits for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class CardSingleTask : CardTask
{
    
}
public class CardTask : MonoBehaviour
{//すべてのタスクを実装
    [SerializeField]
    public TaskTrigger trigger;

    [SerializeField]
    public int assaultRange;

    public virtual IEnumerator Task(TaskInfo info)
    {
        yield break;
    }
}

public class CardTaskFor : CardTask
{
    [SerializeField]
    NumberBase num;
    [SerializeField]
    CardTask to;

    public override IEnumerator Task(TaskInfo info)
    {
        // num.Num is evaluated once before the loop, and a count of zero or less starts nothing.
        for(int i=0, count=num.Num(info);i<count;i++)
        {
            StartCoroutine(to.Task(info));

        }
        yield return null;
    }
}

public class CardTaskIf : CardTask
{
    [SerializeField]
    Ifer ifer;
    [SerializeField]
    CardTask to;

    [SerializeField]
    CardTask elseto;

    public override IEnumerator Task(TaskInfo info)
    {
        if(ifer.Checker(info))
        {
            if(to!=null)
            { yield return to.Task(info); }
        }
        else
        {
            if(elseto!=null)
            { yield return elseto.Task(info); }
        }
    }
}

public class CardTaskTuple : CardTask
{
    [SerializeField]
    CardTask[] tasks;

    public override IEnumerator Task(TaskInfo info)
    {
        foreach(CardTask t in tasks)
        {
            StartCoroutine(t.Task(info));
        }
        yield return null;
    }
}

public class TaskOncer : CardTask
{
    [SerializeField]
    CardTask to;

    /// <summary>
    /// Flag kept per component instance and set only after the inner task finishes, so later calls
    /// on this same component do nothing.
    /// </summary>
    bool done;
    public override IEnumerator Task(TaskInfo info)
    {
        if(done)
        { yield break; }
        yield return to.Task(info);
        done= true;
    }
}

public class TaskSrcRiser : CardTask
{
    [SerializeField]
    TargetBase src;
    [SerializeField]
    bool srcin;

    [SerializeField]
    CardTask to;
    public override IEnumerator Task(TaskInfo info)
    {
        foreach (var t in src.Calc(info))
        {
            // Each source crasher becomes the new opp, and its Pos and OtherSide replace pos and
            // otherside, while me and isMine carry over from the incoming info.
            StartCoroutine(to.Task(new TaskInfo { me = info.me, opp = t, pos = t.Pos, otherside = t.OtherSide, isMine = info.isMine }));
        }
        yield return null;
    }
}
