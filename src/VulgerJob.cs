/*
 * Damage passes only after TotalManager.PhasingTime exceeds 0.5; until then it is 0.
 */
using UnityEngine;
public class VulgerJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        if (TotalManager.PhasingTime <= 0.5f) return 0;
        return num;
    }
}
