/*
 * The crasher takes no damage while it is in the Move state.
 */
using UnityEngine;
public class StigmaJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        if (info.me.Tgs == CrasherBase.CrashState.Move) return 0;
        return num;
    }
}
