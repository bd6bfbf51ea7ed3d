/*
 * True when the opponent's CrashWorks myname equals kore's.
 */
using UnityEngine;

public class IferTargetIs : Ifer
{
   [SerializeField]
    CrashWorks kore;

    public override bool Task(TaskInfo info)
    {
        return info.opp.mywork.myname == kore.myname;
    }
}
