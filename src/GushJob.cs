/*
 * Every hit deals exactly 1 damage, whatever num or info hold.
 */
using UnityEngine;
public class GushJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        return 1;
    }
}
