using UnityEngine;

public class MonoJob : CalcExer
{
    public override int DamageCalc(ASS info, int num)
    {
        return 0;
    }
}
