/*
 * Blocks damage unless the opponent is moving vertically in the direction tied to this crasher's
 * side.
 */
using UnityEngine;
public class ChimeraJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        if (Mathf.Abs(info.opp.V.y) < 0.1)
        {
            return 0;
        }
        // The comparison binds before the xor: with OtherSide false, only an opp.V.y above 0 lets
        // damage through.
        if (info.me.OtherSide ^ info.opp.V.y <= 0)
        {
            return 0;
        }
        return num;
    }
}
