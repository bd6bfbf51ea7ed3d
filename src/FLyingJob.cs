using UnityEngine;
using System.Linq;
public class FLyingJob : CalcExer
{
    public override int DamageCalc(ASS info, int num)
    {
        if (info.me.Virus) return Mathf.Max(0, num - 2);
        return num;
    }
}
