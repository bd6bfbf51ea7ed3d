/*
 * Damage to a crasher flagged Virus drops by 2, floored at 0; others take it unchanged.
 */
using UnityEngine;
using System.Linq;
public class FLyingJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        if (info.me.Virus) return Mathf.Max(0, num - 2);
        return num;
    }
}
