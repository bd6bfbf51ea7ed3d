/*
 * Reduces incoming damage by 1, never below 0; for example, 1 becomes 0.
 */
using UnityEngine;
using System.Linq;
public class GockJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        return Mathf.Max(0,num - 1);
    }
}
