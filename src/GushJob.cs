using UnityEngine;
public class GushJob : CalcExer
{
    public override int DamageCalc(ASS info, int num)
    {
        return 1;
    }
}
