/*
 * Reduces a per-crasher statistic over a target set to one number. The first switch maps each
 * crasher from target to the value chosen by kind, and the second folds those values as chosen by
 * calcer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class NumberStats : NumberBase
{
    [SerializeField]
    TargetBase target;

    [SerializeField]
    StatsKind kind;
    [SerializeField]
    Calcer calcer;
    public override int Num(TaskInfo info)
    {
        IEnumerable<int> values = null;
        switch (kind)
        {
            case StatsKind.All:
                values = target.Calc(info).Select(t=>t.mywork.atk + t.mywork.speed + t.HP);
                break;
            case StatsKind.AntiLife:
                // AntiLife negates HP so that Max picks the lowest life: HP 4 and 7 give -4.
                values = target.Calc(info).Select(t => - t.HP);
                break;
            case StatsKind.Cost:
                values = target.Calc(info).Select(t => t.mywork.cost);
                break;
            case StatsKind.Power:
                values = target.Calc(info).Select(t => t.mywork.atk);
                break;
            case StatsKind.Speed:
                values = target.Calc(info).Select(t => t.mywork.speed);
                break;
            case StatsKind.Life:
                values = target.Calc(info).Select(t => t.HP);
                break;
            case StatsKind.One:
                // One yields 1 per crasher, so Sum counts the targets.
                values = target.Calc(info).Select(t => 1);
                break;
        }
        switch (calcer)
        {
            case Calcer.Sum:
                return values.Sum(t => t);
            case Calcer.Max:
                // DefaultIfEmpty makes an empty set give 0 instead of throwing; Sum already
                // returns 0 on an empty set.
                return values.DefaultIfEmpty().Max(t => t);
        }
        return 0;

    }
}
