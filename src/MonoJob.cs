/*
 * All incoming damage becomes 0, regardless of info or num.
 */
using UnityEngine;

public class MonoJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        return 0;
    }
}
